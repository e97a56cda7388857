namespace Warehouse.Sync
{
    internal static partial class SyncHelper
    {
        #region Progress and messages

        /// <summary>
        /// Opens a progress dialog with no fixed end (see <see cref="SyncHelperBase.StartGenericProgress"/>).
        /// </summary>
        internal static object StartGenericProgress()
        {
            return SyncHelperBase.StartGenericProgress();
        }

        /// <summary>
        /// Takes the object StartGenericProgress returned; the same object goes to CloseProgress
        /// when the work ends.
        /// </summary>
        internal static void Pulse(object dialog)
        {
            SyncHelperBase.Pulse(dialog);
        }

        internal static void CloseProgress(object dialog)
        {
            SyncHelperBase.CloseProgress(dialog);
        }

        internal static void ShowErrorMessage(string message)
        {
            SyncHelperBase.ShowErrorMessage(message);
        }

        #endregion
    }
}
