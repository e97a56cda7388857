namespace Warehouse.Business
{
    /// <summary>
    /// A group of settings an add-in adds to the application configuration; its members marked
    /// with ConfigurationMemberAttribute are loaded and saved with the configuration.
    /// </summary>
    public interface IConfigurationAddin
    {
    }
}
