/*
 * Item property that links an item to a partner: the partner id lives in the inherited IntValue
 * column, and the Partner object is looked up lazily from the partner cache.
 */
using System;
using Newtonsoft.Json;
using Warehouse.Business.Operations;

namespace Warehouse.Business.Entities
{
	public class ItemPartnerCodeProperty : ItemProperty
	{
		public static Guid StaticTypeId = new Guid("110c1cac-680a-11e9-aca1-0800200c9a66");

		/// <summary>
		/// Id do parceiro no qual este é um codigo na descrição do item
		/// </summary>
		[JsonIgnore]
		public Int64? PartnerId
		{
			get { return IntValue; }
			set { IntValue = value; }
		}

		private Partner _partner;
		[JsonIgnore]
		public Partner Partner
		{
			get { return _partner ?? (_partner = PartnerId.HasValue ? Partner.Cache.GetById(PartnerId.Value) : null); }
			set
			{
				_partner = value;
				PartnerId = value?.Id;
			}
		}

		[JsonIgnore]
		public String PartnerName
		{
			get { return Partner?.Name ?? String.Empty; }
			set
			{
				// Looks up by name first, then by code; if neither matches, both Partner and
				// PartnerId become null.
				Partner = Partner.Cache.GetByName(value) ?? Partner.Cache.GetByCode(value);
			}
		}
	}
}
