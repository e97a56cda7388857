namespace Warehouse.Data
{
    /// <summary>
    /// A named value passed to an SQL command as a parameter.
    /// </summary>
    public class DbParam
    {
        public DbParam(string parameterName, object value)
        {
            ParameterName = parameterName;
            Value = value;
        }

        public string ParameterName { get; }

        public object Value { get; set; }

        public override string ToString()
        {
            return ParameterName + "=" + Value;
        }
    }
}
