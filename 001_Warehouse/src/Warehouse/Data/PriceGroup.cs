namespace Warehouse.Data
{
    /// <summary>
    /// Which of an item's prices applies. The code names the same price groups in several ways
    /// (Retail / RegularPrice, PriceGroup1 / Group1 / FirstCustomerPriceGroup / CLevel, …); each
    /// such name has the number of its group. The numbers are stored with partners, locations and
    /// promotions.
    /// </summary>
    public enum PriceGroup
    {
        /// <summary>The price group of the partner (or location) of the operation.</summary>
        ToCustomer = -1,
        Unspecified = 0,

        RegularPrice = 1,
        Wholesale = 2,
        PriceGroup1 = 3,
        PriceGroup2 = 4,
        PriceGroup3 = 5,
        PriceGroup4 = 6,
        PriceGroup5 = 7,
        PriceGroup6 = 8,
        PriceGroup7 = 9,
        PriceGroup8 = 10,
        Group9 = 11,
        Group10 = 12,
        Group11 = 13,
        Group12 = 14,
        Group13 = 15,

        /// <summary>The purchase price.</summary>
        Cost = 100,

        Retail = RegularPrice,
        RetailItemPriceGroup = RegularPrice,
        Standard = RegularPrice,
        MasterSalePrice = RegularPrice,
        WholesaleItemPriceGroup = Wholesale,
        MasterPurchasingPrice = Cost,
        WholesaleWithVat = Cost,

        Group1 = PriceGroup1,
        Group2 = PriceGroup2,
        Group3 = PriceGroup3,
        Group4 = PriceGroup4,
        Group5 = PriceGroup5,
        Group6 = PriceGroup6,
        Group7 = PriceGroup7,
        Group8 = PriceGroup8,

        FirstCustomerPriceGroup = PriceGroup1,
        SecondCustomerPriceGroup = PriceGroup2,
        ThirdCustomerPriceGroup = PriceGroup3,
        FourthCustomerPriceGroup = PriceGroup4,
        FifthCustomerPriceGroup = PriceGroup5,
        SixthCustomerPriceGroup = PriceGroup6,
        SeventhCustomerPriceGroup = PriceGroup7,
        EighthCustomerPriceGroup = PriceGroup8,
        NinthCustomerPriceGroup = Group9,
        TenthCustomerPriceGroup = Group10,

        ALevel = RegularPrice,
        BLevel = Wholesale,
        CLevel = PriceGroup1,
        DLevel = PriceGroup2,
        ELevel = PriceGroup3,
        FLevel = PriceGroup4,
        GLevel = PriceGroup5,
        HLevel = PriceGroup6,
        ILevel = PriceGroup7
    }
}
