/*
 * Holds one localized value for a table, row id, column and locale, mapped to database columns
 * through DbColumn attributes. Each setter marks the entry dirty only when the stored value really
 * changes.
 */
using System;
using Warehouse.Data;

namespace Warehouse.Business.Entities
{
	public class LocalizationEntry
	{
		private Int64 id;
		private String table;
		private Int64 tableId;
		private String column;
		private String locale;
		private String localizedValue;
		private Boolean isDirty;

		public LocalizationEntry()
		{
		}

		[DbColumn(DataField.LocalizationId)]
		public Int64 Id
		{
			get { return id; }
			set
			{
				if (id == value)
					return;

				id = value;
				isDirty = true;
			}
		}

		[DbColumn(DataField.LocalizationTable, 45)]
		public String Table
		{
			get { return table; }
			set
			{
				// String == compares values, so assigning an equal string leaves isDirty
				// unchanged.
				if (table == value)
					return;

				table = value;
				isDirty = true;
			}
		}

		[DbColumn(DataField.LocalizationTableId)]
		public Int64 TableId
		{
			get { return tableId; }
			set
			{
				if (tableId == value)
					return;

				tableId = value;
				isDirty = true;
			}
		}

		[DbColumn(DataField.LocalizationColumn, 45)]
		public String Column
		{
			get { return column; }
			set
			{
				if (column == value)
					return;

				column = value;
				isDirty = true;
			}
		}

		[DbColumn(DataField.LocalizationLocale, 45)]
		public String Locale
		{
			get { return locale; }
			set
			{
				if (locale == value)
					return;

				locale = value;
				isDirty = true;
			}
		}

		[DbColumn(DataField.LocalizationValue, 1024)]
		public String Value
		{
			get { return localizedValue; }
			set
			{
				if (localizedValue == value)
					return;

				localizedValue = value;
				isDirty = true;
			}
		}

		/// <summary>
		/// The flag is writable so callers can clear it. Setting a property to its current value
		/// never sets it.
		/// </summary>
		public Boolean IsDirty
		{
			get { return isDirty; }
			set { isDirty = value; }
		}

		/// <summary>
		/// Makes a shallow copy that includes the current isDirty state.
		/// </summary>
		public LocalizationEntry Clone()
		{
			return (LocalizationEntry)MemberwiseClone();
		}
	}
}
