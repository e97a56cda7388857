namespace Warehouse.Business.Entities
{
    /// <summary>
    /// Called by Validate for each problem found. Returning false stops the validation.
    /// </summary>
    public delegate bool ValidateCallback(ValidationErrorArgs args);
}
