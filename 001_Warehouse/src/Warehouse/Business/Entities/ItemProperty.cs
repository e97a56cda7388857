/*
 * Per-item property record stored as one row with typed value columns (int, number, string, date),
 * with changes tracked by a dirty flag and a static cache shared by all instances. GetAll loads
 * rows, rebuilds each one as the subclass registered for its TypeId, and stores the results in the
 * cache. CommitChanges writes only dirty properties and refreshes the cache, and Delete removes
 * both the row and the cache entry. Subclasses give the value columns their own meaning and can
 * override the hooks, which do nothing here.
 */
using System;
using System.Linq;
using System.ComponentModel;
using System.Collections.Generic;
using Warehouse.Data;
using Warehouse.Business.Operations;

namespace Warehouse.Business.Entities
{
	public class ItemProperty : ICacheableProperty<ItemProperty>, ICloneable
	{
		/// <summary>
		/// Shared by the base class and every subclass; reads, commits and deletes here all go
		/// through it.
		/// </summary>
		private static readonly CachePropertyCollection<ItemProperty> _cache = new CachePropertyCollection<ItemProperty>();

		public static Dictionary<Guid, Type> AllPropertyTypes
		{
			get
			{
				// Built on first access. A new property subclass must be added here, or GetAll
				// returns its rows as plain ItemProperty.
				return _allPropertyTypes ?? (_allPropertyTypes = new Dictionary<Guid, Type>
				{
					{ItemExpirationPeriodProperty.StaticTypeId, typeof(ItemExpirationPeriodProperty)},
					{ItemPartnerCodeProperty.StaticTypeId, typeof(ItemPartnerCodeProperty)}
				});
			}
		}
		private static Dictionary<Guid, Type> _allPropertyTypes;

		private Int64 _id, _itemId;

		[DbColumn(DataField.Id_ItemProperty)]
		public Int64 Id
		{
			get { return _id; }
			set
			{
				// Each setter returns early on an unchanged value, so assigning the same value
				// neither raises PropertyChanged nor marks the property dirty.
				if (_id == value) return;
				_id = value;
				OnPropertyChanged("Id");
			}
		}

		[DbColumn(DataField.Id_ItemProperty_Item)]
		public Int64 ItemId
		{
			get { return _itemId; }
			set
			{
				if (_itemId == value) return;
				_itemId = value;
				OnPropertyChanged("ItemId");
			}
		}

		private Guid _typeId;

		[DbColumn(DataField.Id_ItemProperty_Type)]
		public Guid TypeId
		{
			get { return _typeId; }
			set
			{
				if (_typeId == value) return;
				_typeId = value;
				OnPropertyChanged("TypeId");
			}
		}

		private long? _intValue;

		[DbColumn(DataField.Id_ItemProperty_IntValue)]
		public long? IntValue
		{
			get { return _intValue; }
			set
			{
				if (_intValue == value)
					return;
				_intValue = value;
				OnPropertyChanged("IntValue");
			}
		}

		private double? _numberValue;

		[DbColumn(DataField.Id_ItemProperty_NumberValue)]
		public double? NumberValue
		{
			get { return _numberValue; }
			set
			{
				if (_numberValue == value)
					return;
				_numberValue = value;
				OnPropertyChanged("NumberValue");
			}
		}

		private string _stringValue;

		[DbColumn(DataField.Id_ItemProperty_StringValue)]
		public string StringValue
		{
			get { return _stringValue; }
			set
			{
				if (_stringValue == value) return;
				_stringValue = value;
				OnPropertyChanged("StringValue");
			}
		}

		private DateTime? _dateValue;

		[DbColumn(DataField.Id_ItemProperty_DateValue)]
		public DateTime? DateValue
		{
			get { return _dateValue; }
			set
			{
				if (_dateValue == value)
					return;
				_dateValue = value;
				OnPropertyChanged("DateValue");
			}
		}

		private Int32 _order;

		[DbColumn(DataField.Id_ItemProperty_Order)]
		public Int32 Order
		{
			get { return _order; }
			set
			{
				if (_order == value)
					return;
				_order = value;
				OnPropertyChanged("Order");
			}
		}

		private DateTime _createdAt;

		[DbColumn(DataField.Id_ItemProperty_CreatedAt)]
		public DateTime CreatedAt
		{
			get { return _createdAt; }
			set
			{
				if (_createdAt == value)
					return;
				_createdAt = value;
				OnPropertyChanged("CreatedAt");
			}
		}

		private DateTime _timestamp;

		[DbColumn(DataField.Id_ItemProperty_Timestamp)]
		public DateTime Timestamp
		{
			get { return _timestamp; }
			set
			{
				if (_timestamp == value)
					return;
				_timestamp = value;
				OnPropertyChanged("Timestamp");
			}
		}

		public enum StatusType
		{
			Active = 0,
			Inactive = 1
		}

		private StatusType _status;

		[DbColumn(DataField.Id_ItemProperty_Status)]
		public StatusType Status
		{
			get { return _status; }
			set
			{
				if (_status == value) return;
				_status = value;
				OnPropertyChanged("Status");
			}
		}

		#region INotifyPropertyChanged implementation

		/// <summary>
		/// Set by every setter through OnPropertyChanged and cleared after a commit or a fresh
		/// load; it decides whether CommitChanges writes anything.
		/// </summary>
		private bool _isDirty;

		public bool IsDirty
		{
			get { return _isDirty; }
			set { _isDirty = value; }
		}

		public event PropertyChangedEventHandler PropertyChanged;

		private void OnPropertyChanged(String propertyName)
		{
			// Marked before the event fires, so handlers already see the property as dirty.
			IsDirty = true;

			if (PropertyChanged != null)
				PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
		}

		#endregion

		public static CachePropertyCollection<ItemProperty> Cache
		{
			get { return _cache; }
		}

		/// <summary>
		/// Persiste as alterações da propriedade de um item
		/// </summary>
		public ItemProperty CommitChanges()
		{
			// A clean property is returned as is, with no database call and no cache update.
			if (IsDirty)
			{
				BusinessDomain.DataAccessProvider.AddUpdateItemProperty(this);
				// Cleared before caching so the cached entry is not seen as dirty; callers should
				// use the returned instance, which comes from the cache's Set.
				IsDirty = false;
				return _cache.Set(new List<ItemProperty> { this }, true).First();
			}

			return this;
		}

		/// <summary>
		/// These hooks do nothing in the base class, and registered subclasses may override them;
		/// the three-argument overload returns true by default.
		/// </summary>
		public virtual void AfterItemEvaluate(OperationDetail detail)
		{

		}

		public virtual void AfterOperationCommit(Operation operation)
		{

		}

		public virtual bool AfterOperationCommit(OperationProperty property, Operation operation, OperationDetail detail)
		{
			return true;
		}

		private ItemProperty NewItemProperty()
		{
			// For an unregistered TypeId the object itself is returned, so it stays a plain
			// ItemProperty.
			if (!AllPropertyTypes.TryGetValue(_typeId, out var type))
				return this;

			// Needs a public parameterless constructor. Fields are copied directly, bypassing the
			// setters, so the copy raises no events and does not mark itself dirty; the flag is
			// carried over explicitly instead.
			var property = (ItemProperty)Activator.CreateInstance(type);
			// Order, CreatedAt, Timestamp and Status are copied along with the values.
			property._id = _id;
			property._itemId = _itemId;
			property._typeId = _typeId;
			property._intValue = _intValue;
			property._numberValue = _numberValue;
			property._stringValue = _stringValue;
			property._dateValue = _dateValue;
			property._order = _order;
			property._createdAt = _createdAt;
			property._timestamp = _timestamp;
			property._status = _status;
			property.IsDirty = IsDirty;

			return property;
		}


		public static List<ItemProperty> GetAll(long? itemId, Guid? typeId = null, long? intValue = null, string stringValue = null)
		{
			var properties = BusinessDomain.DataAccessProvider.GetAllItemProperties<ItemProperty>(itemId, typeId, intValue, stringValue);
			for (var i = 0; i < properties.Count; i++)
			{
				var property = properties[i].NewItemProperty();
				// Freshly loaded rows are marked clean so that a later CommitChanges does not
				// rewrite them unchanged.
				property.IsDirty = false;
				properties[i] = property;
			}

			// Entries are replaced by index, so the provider's order is kept; callers receive the
			// list returned by the cache.
			return _cache.Set(properties, false);
		}

		/// <summary>
		/// Exclui uma propriedade de um item.
		/// </summary>
		public static void Delete(long propertyId)
		{
			BusinessDomain.DataAccessProvider.DeleteItemProperty(propertyId);
			_cache.Remove(propertyId, true);
		}

		/// <summary>
		/// Propriedade que determina a entidade (entityId) que esta property representa.
		/// </summary>
		public long EntityId => _itemId;

		/// <summary>
		/// Obtém todas as propriedades de uma determinada entidade.
		/// </summary>
		/// <param name="entityId">Id da entidade para filtrar as propriedades.</param>
		public List<ItemProperty> GetAllPropertiesById(long entityId)
		{
			// Goes through GetAll, so the result is rebuilt as registered subclasses and written
			// into the cache.
			return GetAll(entityId);
		}

		/// <summary>
		/// Obtém todas as propriedades de todas as entidades.
		/// </summary>
		public List<ItemProperty> GetAllProperties()
		{
			return GetAll(null);
		}

		/// <summary>
		/// Clona a propriedade de um item.
		/// </summary>
		public object Clone()
		{
			// A shallow copy: the clone shares the PropertyChanged subscribers and keeps the dirty
			// flag.
			return MemberwiseClone();
		}
	}
}
