namespace Android.Business
{
    /// <summary>
    /// How a list of locations or partners is shown. All is the plain full list (DefaultList) and
    /// Custom the user's own list (CustomList); Medium and Long are the row sizes of the full list.
    /// </summary>
    public enum EntityView
    {
        DefaultList = 0,
        CustomList = 1,
        CustomLayout = 2,
        Medium = 3,
        Long = 4,
        All = DefaultList,
        Custom = CustomList
    }
}
