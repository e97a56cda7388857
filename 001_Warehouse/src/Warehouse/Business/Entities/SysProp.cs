namespace Warehouse.Business.Entities
{
    /// <summary>
    /// Keys of operation properties that the program itself sets on operations.
    /// </summary>
    public static class SysProp
    {
        /// <summary>
        /// Id of the location (object) the operation is for, when it differs from its own location.
        /// </summary>
        public const string IntObject = "IntObject";

        /// <summary>
        /// State of the operation, as an int.
        /// </summary>
        public const string IntOperationState = "IntOperationState";
    }
}
