/// <summary>
/// Marks a driver that ships with the program (as opposed to one loaded from an add-in).
/// </summary>
internal interface IBuiltInDriver
{
}
