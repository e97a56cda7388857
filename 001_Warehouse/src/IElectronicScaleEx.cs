/// <summary>
/// Marks a scale driver that answers a weight request with a framed reply of its own.
/// </summary>
internal interface IElectronicScaleEx
{
}
