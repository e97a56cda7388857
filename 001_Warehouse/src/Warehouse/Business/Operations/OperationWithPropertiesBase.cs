/*
 * Two generic operation bases, for one or two detail types, that keep the note as an operation
 * property under NOTE_KEY and fall back to the base Note.
 */
namespace Warehouse.Business.Operations
{
    public class OperationWithPropertiesBase<T> : Operation<T>
        where T : OperationDetail, new()
    {
        [Newtonsoft.Json.JsonIgnore]
        public override string Note
        {
            // A null property value falls back to base.Note. The setter raises change notification
            // only when SetPropertyValue returns true.
            get { return GetStringPropertyValue(OperationProperty.NOTE_KEY) ?? base.Note; }
            set
            {
                if (SetPropertyValue(OperationProperty.NOTE_KEY, value, false))
                {
                    OnPropertyChanged(OperationProperty.NOTE_KEY);
                }
            }
        }
    }

    public class OperationWithPropertiesBase<T, T2> : Operation<T, T2>
        where T : OperationDetail, new()
        where T2 : OperationDetail, new()
    {
        [Newtonsoft.Json.JsonIgnore]
        public override string Note
        {
            get { return GetStringPropertyValue(OperationProperty.NOTE_KEY) ?? base.Note; }
            set
            {
                if (SetPropertyValue(OperationProperty.NOTE_KEY, value, false))
                {
                    OnPropertyChanged(OperationProperty.NOTE_KEY);
                }
            }
        }
    }
}
