/*
 * Represents one typed value attached to a user, kept in one of several nullable slots (integer,
 * number, string, date) with order, status and timestamps. Every setter that changes a value marks
 * the object dirty and raises PropertyChanged, and CommitChanges writes only while that flag is
 * set. GetAll loads properties, swaps each for an instance of the subtype registered for its
 * TypeId when there is one, and hands the list to the shared cache. Two static events let
 * subscribers rewrite field values as they are read from or written to the database.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Threading;
using Warehouse.Data;
using Warehouse.Data.Model;

namespace Warehouse.Business.Entities
{
	public class UserProperty : ICacheableProperty<UserProperty>, ICloneable, ISerializationNotifiableObject
	{
		public UserProperty()
		{
		}

		#region Fields
		private long _id;
		private long _userId;
		private Guid _typeId;
		private long? _intValue;
		private double? _numberValue;
		private string _stringValue;
		private DateTime? _dateValue;
		private int _order;
		private DateTime _createdAt;
		private DateTime _timestamp;
		private StatusType _status;
		/// <summary>
		/// Set by every value-changing setter and cleared by CommitChanges and GetAll; it decides
		/// whether CommitChanges saves anything.
		/// </summary>
		private bool _dirty;

		public enum StatusType
		{
			Active = 0,
			Inactive = 1,
		}
		#endregion

		#region Properties
		[DbColumn(DataField.user_property_id)]
		public long Id
		{
			get { return _id; }
			set
			{
				if (_id == value) return;
				_id = value;
				OnPropertyChanged("Id");
			}
		}


		[DbColumn(DataField.user_property_user_id)]
		public long UserId {
			get { return _userId; }
			set
			{
				if (_userId == value) return;
				_userId = value;
				OnPropertyChanged("UserId");
			}
		}

		
		[DbColumn(DataField.user_property_type_id)]
		public Guid TypeId {
			get { return _typeId; }
			set
			{
				if (_typeId == value) return;
				_typeId = value;
				OnPropertyChanged("TypeId");
			}
		}
		

		[DbColumn(DataField.user_property_int_value)]
		public long? IntValue {
			get { return _intValue; }
			set
			{
				if (_intValue == value) return;
				_intValue = value;
				OnPropertyChanged("IntValue");
			}
		}


		[DbColumn(DataField.user_property_number_value)]
		public double? NumberValue {
			get { return _numberValue; }
			set
			{
				if (_numberValue == value) return;
				_numberValue = value;
				OnPropertyChanged("NumberValue");
			}
		}


		[DbColumn(DataField.user_property_string_value)]
		public string StringValue {
			get { return _stringValue; }
			set
			{
				if (_stringValue == value) return;
				_stringValue = value;
				OnPropertyChanged("StringValue");
			}
		}


		[DbColumn(DataField.user_property_date_value)]
		public DateTime? DateValue {
			get { return _dateValue; }
			set
			{
				if (_dateValue == value) return;
				_dateValue = value;
				OnPropertyChanged("DateValue");
			}
		}

		[DbColumn(DataField.user_property_order)]
		public int Order {
			get { return _order; }
			set
			{
				if (_order == value) return;
				_order = value;
				OnPropertyChanged("Order");
			}
		}


		[DbColumn(DataField.user_property_created_at)]
		public DateTime CreatedAt {
			get { return _createdAt; }
			set
			{
				if (_createdAt == value) return;
				_createdAt = value;
				OnPropertyChanged("CreatedAt");
			}
		}

		
		[DbColumn(DataField.user_property_timestamp)]
		public DateTime TimeStamp {
			get { return _timestamp; }
			set
			{
				if (_timestamp == value) return;
				_timestamp = value;
				OnPropertyChanged("TimeStamp");
			}
		}


		[DbColumn(DataField.user_property_status)]
		public StatusType Status {
			get { return _status; }
			set
			{
				if (_status == value) return;
				_status = value;
				OnPropertyChanged("Status");
			}
		}

		public bool IsDirty
		{
			get { return _dirty; }
			set { _dirty = value; }
		}

		#endregion Properties

		#region INotifyPropertyChanged
		public event PropertyChangedEventHandler PropertyChanged;

		private void OnPropertyChanged(string propName)
		{
			// Marks dirty before notifying, so handlers already see IsDirty as true; setters
			// return early on equal values, so reassigning the same value leaves the flag alone.
			IsDirty = true;
			if (PropertyChanged != null)
				PropertyChanged(this, new PropertyChangedEventArgs(propName));
		}
		#endregion

		public static CachePropertyCollection<UserProperty> Cache
		{
			get { return _listCache; }
		}

		#region Save
		
		public UserProperty CommitChanges()
		{
			// A clean object is returned as is, with no database call.
			if (IsDirty) {
				BusinessDomain.DataAccessProvider.AddUpdateUserProperty(this);
				// Cleared only after AddUpdateUserProperty returns, so a failed save leaves the
				// object dirty for another try.
				IsDirty = false;
				// Callers get back the first item of the list the cache returns, which need not be
				// this object.
				return _listCache.Set(new List<UserProperty> { this }, true)[0];
			}
			return this;
		}

		private UserProperty CreateInstance()
		{
			Type type;
			// With no subtype registered for this TypeId, the same object is returned, not a copy.
			if (!_regTypeList.TryGetValue(_typeId, out type)) return this;
			var inst = (UserProperty)Activator.CreateInstance(type);
			// Fields are assigned directly rather than through the setters, so copying raises no
			// PropertyChanged and does not set the dirty flag.
			inst._id = _id;
			inst._userId = _userId;
			inst._typeId = _typeId;
			inst._intValue = _intValue;
			inst._numberValue = _numberValue;
			inst._stringValue = _stringValue;
			inst._dateValue = _dateValue;
			// Order, CreatedAt, TimeStamp and Status are copied as well, so the subtype instance
			// keeps every loaded value.
			inst._order = _order;
			inst._createdAt = _createdAt;
			inst._timestamp = _timestamp;
			inst._status = _status;
			inst.IsDirty = IsDirty;
			return inst;
		}

		#endregion Save
		#region Get
		/// <summary>
		/// Maps a TypeId to the UserProperty subtype that CreateInstance builds for it.
		/// </summary>
		private static readonly Dictionary<Guid, Type> _regTypeList = new Dictionary<Guid, Type>();
		private static readonly CachePropertyCollection<UserProperty> _listCache = new CachePropertyCollection<UserProperty>();

		public static List<UserProperty> GetAll(Int64? userId)
		{
			List<UserProperty> list = BusinessDomain.DataAccessProvider.GetAllUserProperties<UserProperty>(userId);
			for(var i = 0; i < list.Count; i++) {
				// Each loaded element is replaced in place and marked clean, so CommitChanges
				// won't write it back until something changes it.
				var prop = list[i].CreateInstance();
				prop.IsDirty = false;
				list[i] = prop;
			}
			// Returns what the cache's Set gives back for the list, called with false, not the
			// local list.
			return _listCache.Set(list, false);
		}
		#endregion Get
		#region Delete

		public static void Delete(Int64 propertyId)
		{
			BusinessDomain.DataAccessProvider.DeleteUserProperty(propertyId);
			// If DeleteUserProperty throws, the cached entry stays.
			_listCache.Remove(propertyId, true);
		}
		#endregion Delete
		#region Property

		public long EntityId
		{
			get { return _userId; }
		}

		public List<UserProperty> GetAllPropertiesById(long entityId) { return GetAll(entityId); }
		public List<UserProperty> GetAllProperties() { return GetAll(null); }
		#endregion Property

		/// <summary>
		/// Shallow copy: the clone shares PropertyChanged subscribers with the original and keeps
		/// its IsDirty value.
		/// </summary>
		public object Clone()
		{
			return MemberwiseClone();
		}

		private static EventHandler<DbFieldEventArgs> _propDeserialized;
		public static event EventHandler<DbFieldEventArgs> PropertyDeserialized {
			// Lock-free subscribe: combine with the value just read and store it only if the field
			// still holds that value, else retry with the newer one, so concurrent add or remove
			// calls are not lost.
			add { EventHandler<DbFieldEventArgs> initHandler, currentValue = _propDeserialized; do { initHandler = currentValue; EventHandler<DbFieldEventArgs> newValue = (EventHandler<DbFieldEventArgs>)Delegate.Combine(initHandler, value); currentValue = Interlocked.CompareExchange(ref _propDeserialized, newValue, initHandler); } while (currentValue != initHandler); }
			remove { EventHandler<DbFieldEventArgs> initHandler, currentValue = _propDeserialized; do { initHandler = currentValue; EventHandler<DbFieldEventArgs> newValue = (EventHandler<DbFieldEventArgs>)Delegate.Remove(initHandler, value); currentValue = Interlocked.CompareExchange(ref _propDeserialized, newValue, initHandler); } while (currentValue != initHandler); }
		}

		private static EventHandler<DbFieldEventArgs> _propSerialized;
		public static event EventHandler<DbFieldEventArgs> PropertySerialized {
			add { EventHandler<DbFieldEventArgs> initHandler, currentValue = _propSerialized; do { initHandler = currentValue; EventHandler<DbFieldEventArgs> newValue = (EventHandler<DbFieldEventArgs>)Delegate.Combine(initHandler, value); currentValue = Interlocked.CompareExchange(ref _propSerialized, newValue, initHandler); } while (currentValue != initHandler); }
			remove { EventHandler<DbFieldEventArgs> initHandler, currentValue = _propSerialized; do { initHandler = currentValue; EventHandler<DbFieldEventArgs> newValue = (EventHandler<DbFieldEventArgs>)Delegate.Remove(initHandler, value); currentValue = Interlocked.CompareExchange(ref _propSerialized, newValue, initHandler); } while (currentValue != initHandler); }
		}

		public object OnPropertyDeserialized(DbField dbField, object value)
		{
			// With no subscriber the value passes through unchanged; otherwise all handlers share
			// one args object, so each sees and may replace the Value left by the one before.
			// Example: 5 in, one handler setting Value to 7, returns 7.
			var handler = _propDeserialized;
			if (handler == null) return value;
			var arg = new DbFieldEventArgs(dbField) { Value = value };
			handler(this, arg);
			return arg.Value;
		}


		/// <summary>
		/// Works like OnPropertyDeserialized for outgoing values and also hands handlers the
		/// column's maximum length, which may be null.
		/// </summary>
		public object OnPropertySerialized(DbField dbField, object value, int? maxLength)
		{
			var handler = _propSerialized;
			if (handler == null) return value;
			var arg = new DbFieldEventArgs(dbField) { Value = value, MaxLength = maxLength };
			handler(this, arg);
			return arg.Value;
		}
	}
}
