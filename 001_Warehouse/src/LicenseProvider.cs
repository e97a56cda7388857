/*
 * Each getter runs one BusinessDomain check and returns a new License if it passes, or null if it
 * fails; GetLicense skips its check when checkLicense is false.
 */
using Warehouse.Business;
using Warehouse.Business.Licensing;

internal sealed class LicenseProvider
{
	public License GetLicense(bool checkLicense)
	{
		if (checkLicense && !BusinessDomain.CheckHasLicense())
		{
			return null;
		}
		return new License();
	}

	public License GetProLicense()
	{
		if(!BusinessDomain.CheckHasProLicense())
		{
			return null;
		}
		return new License();
	}

	public License GetStarterLicense()
	{
		if(!BusinessDomain.CheckHasStarterLicense())
		{
			return null;
		}
		return new License();
	}
}
