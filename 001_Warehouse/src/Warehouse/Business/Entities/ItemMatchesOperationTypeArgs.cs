/*
 * Event data pairing an item with an operation type, plus a settable Result flag, which starts
 * false, for a handler to fill in.
 */
using System;
using Warehouse.Data;

namespace Warehouse.Business.Entities
{
	public class ItemMatchesOperationTypeArgs : EventArgs
	{
		private Item _item;
		private OperationType _forOperationType;
		private Boolean _result;

		public Item Item
		{
			get { return _item; }
			set { _item = value; }
		}

		public OperationType ForOperationType
		{
			get { return _forOperationType; }
			set { _forOperationType = value; }
		}

		public Boolean Result
		{
			get { return _result; }
			set { _result = value; }
		}
	}
}
