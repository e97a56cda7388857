namespace Warehouse.Business
{
    /// <summary>
    /// Saved answer of a confirmation dialog; NotSaved (-1) means nothing has been stored yet.
    /// </summary>
    public enum AskDialogState
    {
        NotSaved = -1,
        No = 0,
        Yes = 1,
        /// <summary>
        /// PerDocument means the user is asked again for every document.
        /// </summary>
        PerDocument = 2,
        /// <summary>
        /// Names the settings list (Translator.GetAskDialogStates) gives to Yes and No.
        /// </summary>
        Visible = Yes,
        Hidden_ButShowNext = No
    }
}
