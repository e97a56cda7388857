using System;

namespace Warehouse.Business.Entities
{
    /// <summary>
    /// Kinds of an item; an item may have several, so the values are flags.
    /// </summary>
    [Flags]
    public enum ItemType
    {
        None = 0,
        Good = 1,
        Service = 2,
        ProductOrMaterial = 4,
        Preparation = 8,
        Discount = 16,
        DistributedCharge = 32,
        FixedPrice = 64,
        Variable = 128,
        NonStandard = 256,
        Modifier = 512,
        ComboIngredient = 1024,
        PackagingUnit = 2048,
        AddonUnit = 4096
    }
}
