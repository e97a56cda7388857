/*
 * Describes how one database field's values are encrypted: the field, an algorithm name, an IV and
 * a key. DbFieldByNameJsonConverter writes the field to JSON by its name. Replicate copies one
 * setting onto further fields.
 */
using Newtonsoft.Json;
using System;

namespace Warehouse.Sync.Common.GDPR
{
	public class FieldSettingsDescription : ICloneable
	{
		/// <summary>
		/// Се додава на почетокот од вредноста бидејќи шифрираните полиња може да не се
		/// валидни UTF16 вредности, а binarywriter/reader не се справува добро со тоа
		/// </summary>
		public const string ENCRYPTED_VALUE_PREFIX = "\xA0#";
		
		private Warehouse.Data.DbField field;
		private string algorithm;
		private byte[] iv, key;
		
		public FieldSettingsDescription()
		{
			
		}

		[JsonConverter(typeof(Warehouse.Data.DbFieldByNameJsonConverter))]
		public Warehouse.Data.DbField Field
		{
			get { return field; }
			set { field = value; }
		}
		
		public string Algorithm
		{
			get { return algorithm; }
			set { algorithm = value; }
		}
		
		public byte[] IV
		{
			get { return iv; }
			set { iv = value; }
		}
		
		public byte[] Key
		{
			get { return key; }
			set { key = value; }
		}

		/// <summary>
		/// Returns a copy for this field first, then one copy per argument with only Field
		/// replaced. For example, Replicate(a, b) gives three entries: this field, a and b.
		/// </summary>
		public FieldSettingsDescription[] Replicate(params Warehouse.Data.DataField[] otherFields)
		{
			System.Collections.Generic.List<FieldSettingsDescription> result = new System.Collections.Generic.List<FieldSettingsDescription>();
			result.Add((FieldSettingsDescription)this.Clone());
			
			foreach(var otherField in otherFields)
			{
				FieldSettingsDescription clone = (FieldSettingsDescription)this.Clone();
				clone.Field = (Warehouse.Data.DbField)otherField;
				result.Add(clone);
			}
			return result.ToArray();
		}

		/// <summary>
		/// MemberwiseClone is shallow, so every copy shares the same IV and Key arrays.
		/// </summary>
		public object Clone()
		{
			return this.MemberwiseClone();
		}
	}
}
