/*
 * Event arguments that carry a list of items through a settable Collection property.
 */
using System;
using System.Collections.Generic;

namespace Warehouse.Business.Entities
{
	public class CollectionEventArgs<T> : EventArgs
	{
		private List<T> _collection;

		public CollectionEventArgs()
		{ }

		public List<T> Collection
		{
			get
			{
				return _collection;
			}
			set
			{
				_collection = value;
			}
		}

	}
}
