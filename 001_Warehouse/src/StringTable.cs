/// <summary>
/// Stand-in for the program's hidden string table. The real table is not part of the first commit and is not
/// decoded: GetString2 gives back the key's own text, so code that shows or compares these strings runs, but
/// where a real hidden string is needed (driver keys, some SQL, some captions) the result is not the real one.
/// </summary>
public static class StringTable
{
    public static string GetString2(int key)
    {
        return key.ToString(System.Globalization.CultureInfo.InvariantCulture);
    }
}
