/*
 * Exception thrown for an invalid license, optionally wrapping the exception that caused it.
 */
using System;

namespace Warehouse.Business.Licensing
{
	public class InvalidLicenseException : SystemException
	{
		public InvalidLicenseException()
			: base("Invalid license.")
		{
		}

		public InvalidLicenseException(Exception innerException)
			: base("Invalid license.", innerException)
		{
		}
	}
}
