/// <summary>
/// Marks a receipt printer driver of the Warehouse printer family.
/// </summary>
internal interface IWarehouseDriver
{
}
