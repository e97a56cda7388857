using System.Collections.Generic;

namespace Warehouse.Data
{
    /// <summary>
    /// 8 values kept together. Two containers are equal when their values are equal, so a
    /// container can be a dictionary key.
    /// </summary>
    public class ObjectsContainer<T1, T2, T3, T4, T5, T6, T7, T8>
    {
        public ObjectsContainer()
        {
        }

        public ObjectsContainer(T1 value1, T2 value2, T3 value3, T4 value4, T5 value5, T6 value6, T7 value7, T8 value8)
        {
            Value1 = value1;
            Value2 = value2;
            Value3 = value3;
            Value4 = value4;
            Value5 = value5;
            Value6 = value6;
            Value7 = value7;
            Value8 = value8;
        }

        public T1 Value1 { get; set; }

        public T2 Value2 { get; set; }

        public T3 Value3 { get; set; }

        public T4 Value4 { get; set; }

        public T5 Value5 { get; set; }

        public T6 Value6 { get; set; }

        public T7 Value7 { get; set; }

        public T8 Value8 { get; set; }

        public override bool Equals(object obj)
        {
            ObjectsContainer<T1, T2, T3, T4, T5, T6, T7, T8> other = obj as ObjectsContainer<T1, T2, T3, T4, T5, T6, T7, T8>;
            if (other == null)
                return false;

            return EqualityComparer<T1>.Default.Equals(Value1, other.Value1) &&
                EqualityComparer<T2>.Default.Equals(Value2, other.Value2) &&
                EqualityComparer<T3>.Default.Equals(Value3, other.Value3) &&
                EqualityComparer<T4>.Default.Equals(Value4, other.Value4) &&
                EqualityComparer<T5>.Default.Equals(Value5, other.Value5) &&
                EqualityComparer<T6>.Default.Equals(Value6, other.Value6) &&
                EqualityComparer<T7>.Default.Equals(Value7, other.Value7) &&
                EqualityComparer<T8>.Default.Equals(Value8, other.Value8);
        }

        public override int GetHashCode()
        {
            unchecked
            {
                int hash = 17;
                hash = hash * 31 + EqualityComparer<T1>.Default.GetHashCode(Value1);
                hash = hash * 31 + EqualityComparer<T2>.Default.GetHashCode(Value2);
                hash = hash * 31 + EqualityComparer<T3>.Default.GetHashCode(Value3);
                hash = hash * 31 + EqualityComparer<T4>.Default.GetHashCode(Value4);
                hash = hash * 31 + EqualityComparer<T5>.Default.GetHashCode(Value5);
                hash = hash * 31 + EqualityComparer<T6>.Default.GetHashCode(Value6);
                hash = hash * 31 + EqualityComparer<T7>.Default.GetHashCode(Value7);
                hash = hash * 31 + EqualityComparer<T8>.Default.GetHashCode(Value8);
                return hash;
            }
        }

        public override string ToString()
        {
            return "(" + Value1 + ", " + Value2 + ", " + Value3 + ", " + Value4 + ", " + Value5 + ", " + Value6 + ", " + Value7 + ", " + Value8 + ")";
        }
    }
}
