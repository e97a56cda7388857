namespace Warehouse.Business
{
    /// <summary>
    /// Kind of a logistics document.
    /// </summary>
    public enum DocumentType
    {
        Reception,
        Movement,
        Sale
    }
}
