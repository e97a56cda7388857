using System.Collections.Generic;

namespace Warehouse.Data
{
    /// <summary>
    /// 2 values kept together. Two containers are equal when their values are equal, so a
    /// container can be a dictionary key.
    /// </summary>
    public class ObjectsContainer<T1, T2>
    {
        public ObjectsContainer()
        {
        }

        public ObjectsContainer(T1 value1, T2 value2)
        {
            Value1 = value1;
            Value2 = value2;
        }

        public T1 Value1 { get; set; }

        public T2 Value2 { get; set; }

        /// <summary>
        /// The second value, the object the first one stands for.
        /// </summary>
        public T2 Object
        {
            get { return Value2; }
        }

        public override bool Equals(object obj)
        {
            ObjectsContainer<T1, T2> other = obj as ObjectsContainer<T1, T2>;
            if (other == null)
                return false;

            return EqualityComparer<T1>.Default.Equals(Value1, other.Value1) &&
                EqualityComparer<T2>.Default.Equals(Value2, other.Value2);
        }

        public override int GetHashCode()
        {
            unchecked
            {
                int hash = 17;
                hash = hash * 31 + EqualityComparer<T1>.Default.GetHashCode(Value1);
                hash = hash * 31 + EqualityComparer<T2>.Default.GetHashCode(Value2);
                return hash;
            }
        }

        public override string ToString()
        {
            return "(" + Value1 + ", " + Value2 + ")";
        }
    }
}
