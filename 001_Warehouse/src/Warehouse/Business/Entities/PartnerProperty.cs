/*
 * Holds one typed value (integer, number, string or date) attached to a partner, and maps each
 * field to a database column through DbColumn. Every setter ignores a value equal to the current
 * one; otherwise it stores the value, marks the object dirty and raises PropertyChanged. GetAll
 * loads rows from the data access provider, converts each to the subclass registered for its
 * TypeId, marks it clean and passes the list through the shared cache. CommitChanges writes only
 * dirty objects and refreshes the cache, and Delete removes the row from storage and then from the
 * cache. Serialization hooks let static event handlers rewrite column values in both directions.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using Warehouse.Data;

namespace Warehouse.Business.Entities
{
	public class PartnerProperty : ICacheableProperty<PartnerProperty>, ICloneable, ISerializationNotifiableObject
	{
		public PartnerProperty()
		{
		}

		#region IPropterty properties

		[DbColumn(DataField.Id)]
		public long Id
		{
			get { return id; }

			set
			{
				// Assigning the current value returns here, so no event fires and IsDirty keeps
				// its state.
				if (id == value)
				{
					return;
				}

				id = value;

				// OnPropertyChanged also sets IsDirty, so every effective assignment marks the
				// object for the next CommitChanges.
				OnPropertyChanged(StringTable.GetString2(-1981923312));
			}
		}
		private long id;

		[DbColumn(DataField.PartnerId)]
		public long PartnerId
		{
			get { return partnerId; }

			set
			{
				if (partnerId == value)
				{
					return;
				}

				partnerId = value;

				OnPropertyChanged(StringTable.GetString2(-1981839613));
			}
		}
		private long partnerId;

		[DbColumn(DataField.TypeId)]
		public Guid TypeId
		{
			get { return typeId; }

			set
			{
				if (typeId == value)
				{
					return;
				}

				typeId = value;

				OnPropertyChanged(StringTable.GetString2(-1981825309));
			}
		}
		private Guid typeId;

		[DbColumn(DataField.IntValue)]
		public long? IntValue
		{
			get { return intValue; }

			set
			{
				// Lifted nullable equality treats null == null as true, so clearing an already
				// empty value is a no-op.
				if (intValue == value)
				{
					return;
				}

				intValue = value;

				OnPropertyChanged(StringTable.GetString2(-1981825290));
			}
		}
		private long? intValue;


		[DbColumn(DataField.NumberValue)]
		public double? NumberValue
		{
			get { return numberValue; }

			set
			{
				// A NaN is never equal to itself, so assigning NaN over NaN passes this check and
				// still marks the object dirty.
				if (numberValue == value)
				{
					return;
				}

				numberValue = value;

				OnPropertyChanged(StringTable.GetString2(-1981825337));
			}
		}
		private double? numberValue;

		[DbColumn(DataField.StringValue)]
		public string StringValue
		{
			get { return stringValue; }

			set
			{
				// String equality compares contents, so an equal but separate string instance does
				// not count as a change.
				if (stringValue == value)
				{
					return;
				}

				stringValue = value;

				OnPropertyChanged(StringTable.GetString2(-1981825323));
			}
		}
		private string stringValue;

		[DbColumn(DataField.DateValue)]
		public DateTime? DateValue
		{
			get { return dateValue; }

			set
			{
				if (dateValue == value)
				{
					return;
				}

				dateValue = value;

				OnPropertyChanged(StringTable.GetString2(-1981825373));
			}
		}
		private DateTime? dateValue;

		[DbColumn(DataField.Order)]
		public int Order
		{
			get { return order; }

			set
			{
				if (order == value)
				{
					return;
				}

				order = value;

				OnPropertyChanged(StringTable.GetString2(-1981828028));
			}
		}
		private int order;

		[DbColumn(DataField.CreatedAt)]
		public DateTime CreatedAt
		{
			get { return createdAt; }

			set
			{
				if (createdAt == value)
				{
					return;
				}

				createdAt = value;

				OnPropertyChanged(StringTable.GetString2(-1981825357));
			}
		}
		private DateTime createdAt;

		[DbColumn(DataField.TimeStamp)]
		public DateTime TimeStamp
		{
			get { return timeStamp; }

			set
			{
				if (timeStamp == value)
				{
					return;
				}

				timeStamp = value;

				OnPropertyChanged(StringTable.GetString2(-1981840726));
			}
		}
		private DateTime timeStamp;

		[DbColumn(DataField.Status)]
		public StatusType Status
		{
			get { return status; }

			set
			{
				if (status == value)
				{
					return;
				}

				status = value;

				OnPropertyChanged(StringTable.GetString2(-1981934832));
			}
		}
		private StatusType status;



		/// <summary>
		/// The setter writes the flag directly and raises no event; CommitChanges and GetAll use it
		/// to reset the state.
		/// </summary>
		public bool IsDirty
		{
			get { return isDirty; }
			set { isDirty = value; }
		}
		private bool isDirty;

		public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged
		{
			add
			{
				// Lock-free subscription: build the combined delegate and publish it only if the
				// field still holds the delegate read earlier, otherwise retry with the newer one.
				var oldHandler = propertyChanged;
				System.ComponentModel.PropertyChangedEventHandler assumed;
				do
				{
					assumed = oldHandler;
					var newHandler = (System.ComponentModel.PropertyChangedEventHandler)System.Delegate.Combine(assumed, value);
					oldHandler = System.Threading.Interlocked.CompareExchange(ref propertyChanged, newHandler, assumed);
				} while (oldHandler != assumed);
			}
			remove
			{
				var oldHandler = propertyChanged;
				System.ComponentModel.PropertyChangedEventHandler assumed;
				do
				{
					assumed = oldHandler;
					// Delegate.Remove returns the list unchanged when the handler is not
					// subscribed, so the loop then stores the same delegate back.
					var newHandler = (System.ComponentModel.PropertyChangedEventHandler)System.Delegate.Remove(assumed, value);
					oldHandler = System.Threading.Interlocked.CompareExchange(ref propertyChanged, newHandler, assumed);
				} while (oldHandler != assumed);
			}
		}

		System.ComponentModel.PropertyChangedEventHandler propertyChanged;

		/// <summary>
		/// Marks the object dirty before notifying, so handlers already see IsDirty as true.
		/// </summary>
		private void OnPropertyChanged(string propertyName)
		{
			IsDirty = true;

			propertyChanged?.Invoke(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
		}
		#endregion // IPropterty properties region ends

		/// <summary>
		/// Maps property type ids to the classes inheriting this class, so fetched properties
		/// can be turned into instances of their specific class.
		/// </summary>
		static readonly Dictionary<Guid, Type> propertyTypes = new Dictionary<Guid, Type>{
			{PartnerBirthdayProperty.StaticTypeId, typeof(PartnerBirthdayProperty)},
			{PartnerCountryProperty.StaticTypeId, typeof(PartnerCountryProperty)},
			{PartnerDocumentIssueCountryProperty.StaticTypeId, typeof(PartnerDocumentIssueCountryProperty)},
			{PartnerDocumentProperty.StaticTypeId, typeof(PartnerDocumentProperty)},
			{PartnerGenderProperty.StaticTypeId, typeof(PartnerGenderProperty)},
			{PartnerPreferredCurrencyProperty.StaticTypeId, typeof(PartnerPreferredCurrencyProperty)},
			{PartnerPreferredLocaleProperty.StaticTypeId, typeof(PartnerPreferredLocaleProperty)}
		};

		/// <summary>
		/// Singleton cache holding previously fetched PartnerProperty properties from persisted storage for faster lookup.
		/// </summary>
		static readonly CachePropertyCollection<PartnerProperty> cache = new CachePropertyCollection<PartnerProperty>();

		public static CachePropertyCollection<PartnerProperty> Cache
		{
			get { return cache; }
		}

		/// <summary>
		/// Saves pending changes and updates the cache
		/// </summary>
		public PartnerProperty CommitChanges()
		{
			// A clean object skips storage and the cache and is returned as is.
			if (IsDirty)
			{
				BusinessDomain.DataAccessProvider.AddUpdatePartnerProperty(this);

				IsDirty = false;

				// The result is the element the cache hands back for this object, so callers
				// should keep the returned reference.
				return Cache.Set(new List<PartnerProperty> { this }, true)[0];
			}

			return this;
		}
		PartnerProperty CloneAsTypedProperty()
		{
			Type propertyType;
			// An unregistered type id returns this same instance, not a copy.
			if (!propertyTypes.TryGetValue(typeId, out propertyType))
			{
				return this;
			}

			// Each registered subclass needs a parameterless constructor for
			// Activator.CreateInstance.
			PartnerProperty clonedProperty = (PartnerProperty)Activator.CreateInstance(propertyType);

			// Fields are copied directly instead of through the setters, so no events fire and
			// subscribers of the source object are not carried over.
			clonedProperty.id = id;
			clonedProperty.partnerId = partnerId;
			clonedProperty.typeId = typeId;
			clonedProperty.intValue = intValue;
			clonedProperty.numberValue = numberValue;
			clonedProperty.stringValue = stringValue;
			clonedProperty.dateValue = dateValue;
			clonedProperty.order = order;
			clonedProperty.createdAt = createdAt;
			clonedProperty.timeStamp = timeStamp;
			clonedProperty.status = status;
			clonedProperty.IsDirty = IsDirty;

			return clonedProperty;
		}

		public static List<PartnerProperty> GetAll(long? partnerId)
		{
			// A null partnerId is passed straight to the provider, which is how GetAllProperties
			// asks for properties without a partner filter.
			List<PartnerProperty> properties = BusinessDomain.DataAccessProvider.GetAllPartnerProperties<PartnerProperty>(partnerId);

			for (int i = 0; i < properties.Count; ++i)
			{
				PartnerProperty clonedProperty = properties[i].CloneAsTypedProperty();

				// Rows just read from storage match what is persisted, so they start clean.
				clonedProperty.IsDirty = false;

				properties[i] = clonedProperty;
			}

			// The returned list is the one the cache produces, not necessarily the list built
			// above.
			return Cache.Set(properties, false);
		}

		public static void Delete(long propertyId)
		{
			// Storage is deleted first; if that call throws, the cache entry stays.
			BusinessDomain.DataAccessProvider.DeletePartnerProperty(propertyId);

			Cache.Remove(propertyId, true);
		}

		#region ICacheableProperty members

		/// <summary>
		/// Reports the owning partner's id, not this property's own Id.
		/// </summary>
		public long EntityId
		{
			get { return partnerId; }
		}

		/// <summary>
		/// Ignores the instance's own fields and calls the static loader.
		/// </summary>
		public List<PartnerProperty> GetAllPropertiesById(long entityId)
		{
			return GetAll(entityId);
		}

		public List<PartnerProperty> GetAllProperties()
		{
			return GetAll(null);
		}
		#endregion

		#region ICloneable members

		/// <summary>
		/// MemberwiseClone also copies the propertyChanged field, so the copy notifies the same
		/// handlers as the original.
		/// </summary>
		public object Clone()
		{
			// Only perform shallow copy since most of the values contains value types
			return MemberwiseClone();
		}
		#endregion

		#region Static Static usage

		/// <summary>
		/// Built on the first call to GetAllCountries and then reused.
		/// </summary>
		static List<KeyValuePair<string, string>> allCountries;

		public static List<KeyValuePair<string, string>> GetAllCountries()
		{
			if (allCountries == null)
			{
				// Keyed by region name, so several cultures for one region collapse into one
				// entry, the last one seen winning.
				Dictionary<string, string> cultures = new Dictionary<string, string>();

				foreach (System.Globalization.CultureInfo culture
					in System.Globalization.CultureInfo.GetCultures(System.Globalization.CultureTypes.SpecificCultures))
				{
					try
					{
						// RegionInfo can throw ArgumentException for some culture ids; those
						// cultures are skipped by the empty catch.
						System.Globalization.RegionInfo ri = new System.Globalization.RegionInfo(culture.LCID);
						cultures[ri.Name] = ri.EnglishName;
					}
					catch (ArgumentException)
					{
					}
				}

				// Written after the loop, so this entry is added or replaces whatever the loop
				// stored under the same key.
				cultures[StringTable.GetString2(-1981840211)] = StringTable.GetString2(-1981840207);

				// Sorted by English name ascending; for example, Austria comes before Germany
				// regardless of their codes.
				allCountries = cultures.OrderBy(item => item.Value).Select(kvItem => new KeyValuePair<string, string>(kvItem.Key, kvItem.Value)).ToList();

				// An empty key and name pair at index 0 serves as a blank choice ahead of every
				// country.
				allCountries.Insert(0, new KeyValuePair<string, string>(string.Empty, string.Empty));
			}

			// Every call returns the same list instance, so changing it changes what later callers
			// receive.
			return allCountries;
		}

		public static event EventHandler<DbFieldEventArgs> PropertyDeserialized;
		public static event EventHandler<DbFieldEventArgs> PropertySerialized;
		#endregion // Static usage

		#region ISerializationNotifiableObject implementation

		/// <summary>
		/// Passes the value through the PropertyDeserialized handlers and returns args.Value as
		/// they leave it; with no subscriber the input comes back unchanged.
		/// </summary>
		public object OnPropertyDeserialized(DbField dbField, object value)
		{
			// Reading the event into a local keeps the null check and the call on the same
			// delegate even if handlers are removed meanwhile.
			var callback = PropertyDeserialized;

			if (callback != null)
			{
				// Create event args with defaults for maxLength, if not specified in event handler
				DbFieldEventArgs args = new DbFieldEventArgs(dbField) { Value = value };

				// Since Event Handler are set to modify Value hence ignore the 'value' being returned
				callback(this, args);

				return args.Value;
			}

			return value;
		}

		/// <summary>
		/// Like OnPropertyDeserialized, but handlers also receive the column's maxLength, which may
		/// be null.
		/// </summary>
		public object OnPropertySerialized(DbField dbField, object value, int? maxLength)
		{
			var callback = PropertySerialized;

			if (callback != null)
			{
				// Create event args for event handler to modify 'Value'
				DbFieldEventArgs args = new DbFieldEventArgs(dbField) { Value = value, MaxLength = maxLength };

				// Since Event Handler are set to modify Value hence ignore the 'value' being returned
				callback(this, args);

				return args.Value;
			}

			return value;
		}

		#endregion // ISerializationNotifiableObject implementation region ends

		/// <summary>
		/// Active is the first member and value zero, so a new PartnerProperty starts with Status
		/// Active.
		/// </summary>
		public enum StatusType
		{
			Active,
			Inactive,
		}
	}
}
