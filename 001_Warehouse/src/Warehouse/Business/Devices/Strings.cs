namespace Warehouse.Business.Devices
{
    /// <summary>
    /// Translation keys of the footer lines the device manager prints under a receipt.
    /// </summary>
    public static class Strings
    {
        public const string Footer1Line2 = "Footer1Line2";
        public const string Footer1Line3 = "Footer1Line3";
        public const string Footer1Line4 = "Footer1Line4";
        public const string Footer1Line5 = "Footer1Line5";
        public const string Footer2Line1 = "Footer2Line1";
        public const string Footer2Line2 = "Footer2Line2";
        public const string Footer3Line1 = "Footer3Line1";
        public const string Footer3Line2 = "Footer3Line2";
        public const string ProformaTitle = "ProformaTitle";
    }
}
