namespace Warehouse.Business.Entities
{
    /// <summary>
    /// Access level of a user. Values rise with rank, so levels are compared with &lt; and &gt;.
    /// </summary>
    public enum UserAccessLevel
    {
        Operator = 0,
        Manager = 1,
        Administrator = 2,
        Owner = 3,

        /// <summary>Same level as Operator.</summary>
        Regular = Operator,
        /// <summary>Same level as Manager.</summary>
        Supervisor = Manager,
        /// <summary>Same level as Owner.</summary>
        SuperUser = Owner
    }
}
