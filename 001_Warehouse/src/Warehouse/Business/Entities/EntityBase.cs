/*
 * Abstract base for warehouse entities that holds the shared identity, hierarchy, layout and
 * appearance fields every derived type inherits. Each property setter compares the new value with
 * its backing field and calls OnPropertyChanged only when the value differs, so listeners in
 * XmlEntityBase see real edits only. Equals adds every field here to the base comparison, and
 * Clone returns a shallow MemberwiseClone copy. The self-referencing generic constraint lets
 * Equals read the private fields of both arguments typed as T.
 */
using Newtonsoft.Json;
using Warehouse.Data;

namespace Warehouse.Business.Entities
{
    /// <summary>
    /// Derive all regular warehouse entities from this class.
    /// </summary>
    public abstract class EntityBase<T> : XmlEntityBase<T> where T : EntityBase<T>
    {
        #region Properties

        /// <summary>
        /// Has no JsonProperty attribute, so it is always serialized. Its backing field starts at
        /// -1, so a freshly constructed instance reports -1 until an id is assigned.
        /// </summary>
        public long EntityId
        {
            get => entityId;
            set
            {
                // The early return stops OnPropertyChanged from firing when the assigned value
                // equals the current one; every setter here follows this pattern.
                if (entityId == value) return;
                entityId = value;
                OnPropertyChanged(nameof(EntityId));
            }
        }

        /// <summary>
        /// NullValueHandling.Ignore leaves this property out of the JSON when it is null; the same
        /// holds for each property below that carries the attribute.
        /// </summary>
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public long? ParentEntityId
        {
            get => parentEntityId;
            set
            {
                if (parentEntityId == value) return;
                parentEntityId = value;
                OnPropertyChanged(nameof(ParentEntityId));
            }
        }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public string Type
        {
            get => type;
            set
            {
                if (type == value) return;
                type = value;
                OnPropertyChanged(nameof(Type));
            }
        }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public string Name
        {
            get => name;
            set
            {
                if (name == value) return;
                name = value;
                OnPropertyChanged(nameof(Name));
            }
        }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public int? X
        {
            get => x;
            set
            {
                if (x == value) return;
                x = value;
                OnPropertyChanged(nameof(X));
            }
        }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public int? Y
        {
            get => y;
            set
            {
                if (y == value) return;
                y = value;
                OnPropertyChanged(nameof(Y));
            }
        }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public int? Width
        {
            get => width;
            set
            {
                if (width == value) return;
                width = value;
                OnPropertyChanged(nameof(Width));
            }
        }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public int? Height
        {
            get => height;
            set
            {
                if (height == value) return;
                height = value;
                OnPropertyChanged(nameof(Height));
            }
        }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public int? Order
        {
            get => order;
            set
            {
                if (order == value) return;
                order = value;
                OnPropertyChanged(nameof(Order));
            }
        }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public string Icon
        {
            get => icon;
            set
            {
                if (icon == value) return;
                icon = value;
                OnPropertyChanged(nameof(Icon));
            }
        }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public ColorSetting? Color
        {
            get => color;
            set
            {
                // Treats two nulls as equal, and two set values as equal when ColorSetting's ==
                // says so. For example, null to null returns silently, while null to a value, or a
                // value to null, falls through and raises the event.
                if ((color.HasValue && value.HasValue && color.Value == value.Value)
                    || (!color.HasValue && !value.HasValue)) return;
                color = value;
                OnPropertyChanged(nameof(Color));
            }
        }

        #endregion

        #region Fields

        private long entityId = -1;
        private long? parentEntityId;
        private string type;
        private string name;
        private int? x;
        private int? y;
        private int? width;
        private int? height;
        private int? order;
        private string icon;
        private ColorSetting? color;

        #endregion


        /// <summary>
        /// Protected, so only derived types can create instances.
        /// </summary>
        protected EntityBase() { }

        public override bool Equals(T a, T b)
        {
            // The base XmlEntityBase comparison runs first and can reject on its own, so the
            // checks below only add conditions to it.
            if (!base.Equals(a, b)) return false;
            // Colors match when both are null, or when both are set and their Red, Green and Blue
            // components agree; this compares components rather than using the == that the Color
            // setter relies on.
            return a.entityId == b.entityId && a.parentEntityId == b.parentEntityId
                                && a.type == b.type && a.name == b.name
                                && a.x == b.x && a.y == b.y
                                && a.width == b.width && a.height == b.height
                                && a.order == b.order && a.icon == b.icon
                                && ((!a.color.HasValue && !b.color.HasValue)
                                    || (a.color.HasValue && b.color.HasValue
                                        && a.color.Value.Red == b.color.Value.Red
                                        && a.color.Value.Green == b.color.Value.Green
                                        && a.color.Value.Blue == b.color.Value.Blue));
        }

        public override string ToString()
        {
            return $"({id} ),  {type} ({entityId}): {entityId}";
        }

        public override object Clone()
        {
            // The copy is shallow, but the fields declared here are strings or value types, so
            // assigning them on the copy leaves the original unchanged.
            return MemberwiseClone();
        }
    }
}
