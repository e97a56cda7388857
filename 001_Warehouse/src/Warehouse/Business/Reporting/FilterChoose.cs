using System;
using System.Collections.Generic;
using System.Linq;
using Warehouse.Data;

namespace Warehouse.Business.Reporting
{
    /// <summary>
    /// A filter with a list of choices (key and shown text): the rows whose field equals the
    /// chosen key. The choice <see cref="InvalidValue"/> (usually "All") does not restrict the
    /// rows.
    /// </summary>
    public class FilterChoose<T> : FilterBase
    {
        private readonly KeyValuePair<T, string>[] values;

        public FilterChoose(bool canChangeVisibility, bool columnVisible, KeyValuePair<T, string>[] values, DataFilterLabel fieldFunction, params DbField[] fields)
            : base(canChangeVisibility, columnVisible, fieldFunction, fields)
        {
            this.values = values ?? new KeyValuePair<T, string>[0];
            Value = this.values.Length > 0 ? this.values[0].Key : default(T);
        }

        /// <summary>
        /// The choices offered.
        /// </summary>
        public KeyValuePair<T, string>[] Values
        {
            get { return values; }
        }

        /// <summary>
        /// The chosen key.
        /// </summary>
        public T Value { get; set; }

        /// <summary>
        /// The key that means no restriction.
        /// </summary>
        public T InvalidValue { get; set; }

        public override bool IsValid
        {
            get { return !EqualityComparer<T>.Default.Equals(Value, InvalidValue); }
        }

        /// <summary>
        /// Takes the chosen key (as a T, or a value that converts to one).
        /// </summary>
        public void SetData(object data)
        {
            Value = ToKey(data);
        }

        public override void Clear()
        {
            base.Clear();
            Value = values.Length > 0 ? values[0].Key : InvalidValue;
        }

        protected override DataFilterLogic GetLogic()
        {
            return DataFilterLogic.Equal;
        }

        protected override object[] GetValues()
        {
            return new object[] { Value };
        }

        protected override void SetValues(DataFilterLogic logic, object[] values)
        {
            Value = values.Length > 0 ? ToKey(values[0]) : InvalidValue;
        }

        private T ToKey(object data)
        {
            if (data is T)
                return (T)data;

            if (data == null)
                return InvalidValue;

            var type = Nullable.GetUnderlyingType(typeof(T)) ?? typeof(T);
            try
            {
                if (type.IsEnum)
                    return (T)Enum.ToObject(type, Convert.ToInt64(data));

                return (T)Convert.ChangeType(data, type);
            }
            catch (FormatException)
            {
            }
            catch (InvalidCastException)
            {
            }
            catch (OverflowException)
            {
            }

            var match = values.FirstOrDefault(v => Equals(v.Value, data));
            return match.Value != null ? match.Key : InvalidValue;
        }
    }
}
