using System;
using Newtonsoft.Json;
using Warehouse.Business.Operations;

namespace Warehouse.Business.Entities
{
	public class ItemExpirationPeriodProperty : ItemProperty
	{
		public static Guid StaticTypeId = new Guid("3b9ddd6c-680a-11e9-aca1-0800200c9a66");

		public enum PeriodTypes
		{
			None = 0,
			Days = 1,
			Weeks = 2,
			Months = 3,
			Years = 4
		}

		/// <summary>
		/// Tipo de período da validade do produto.
		/// </summary>
		public PeriodTypes PeriodType
		{
			get
			{
				// A missing IntValue reads as None, since None is 0.
				return (PeriodTypes)(IntValue ?? 0);
			}
			set
			{
				IntValue = (int)value;
			}
		}

		/// <summary>
		/// Quantidade de períodos da validade do produto.
		/// </summary>
		public int PeriodLength
		{
			get
			{
				// The stored double is truncated toward zero, so 2.9 reads as 2 and a missing
				// value as 0.
				return (int)(NumberValue ?? 0);
			}
			set
			{
				NumberValue = value;
			}
		}
	}
}
