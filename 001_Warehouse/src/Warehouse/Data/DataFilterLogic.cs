namespace Warehouse.Data
{
    /// <summary>
    /// How a <see cref="DataFilter"/> compares its fields with its values. Several names stand for
    /// the same comparison.
    /// </summary>
    public enum DataFilterLogic
    {
        Equal = 0,
        NotEqual = 1,
        Greater = 2,
        GreaterOrEqual = 3,
        Less = 4,
        LessOrEqual = 5,
        /// <summary>The field equals one of the values.</summary>
        In = 6,
        /// <summary>The text field contains the value, ignoring case.</summary>
        Contains = 7,
        /// <summary>The field lies between Values [0] and Values [1]; a null bound leaves that side open.</summary>
        InRange = 8,

        IsEqualTo = Equal,
        Equals = Equal,
        IsNotEqualTo = NotEqual,
        NotEquals = NotEqual,
        IsGreaterThan = Greater,
        GreaterThanOrEqual = GreaterOrEqual,
        IsGreaterThanOrEqualTo = GreaterOrEqual,
        IsLessThan = Less,
        IsLessThanOrEqualTo = LessOrEqual
    }
}
