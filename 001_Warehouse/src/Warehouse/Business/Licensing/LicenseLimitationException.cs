/*
 * Exception for a license limitation, carrying a message supplied by the caller.
 */
using System;

namespace Warehouse.Business.Licensing
{
	public class LicenseLimitationException : SystemException
	{
		public LicenseLimitationException(string message)
			: base(message)
		{
		}
	}
}
