using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Warehouse.Business.Entities;
using System.Xml.Linq;
using Newtonsoft.Json;

namespace Warehouse.Hardware.Obrarix.Tanzania
{
	/// <summary>
	/// Represents data received from the server after registration.
	/// </summary>
	public class RegistrationResponse
	{
		/// <summary>
		/// Gets or sets the ack code.
		/// </summary>
		[JsonProperty("AckCode")]
		public string AckCode { get; set; }

		/// <summary>
		/// Gets or sets the message.
		/// </summary>
		[JsonProperty("AckMessage")]
		public string AckMessage { get; set; }

		/// <summary>
		/// Gets or sets the unique id for the customer
		/// in the vendor's customer database.
		/// Just returned for VFD.
		/// </summary>
		/// <value>
		/// The reg id.
		/// </value>
		[JsonProperty("RegId")]
		public string RegId { get; set; }

		/// <summary>
		/// Gets or sets the serial number.
		/// Just returned for VFD.
		/// </summary>
		/// <value>
		/// The customer serial.
		/// </value>
		[JsonProperty("Serial")]
		public string Serial { get; set; }

		/// <summary>
		/// Gets or sets the uin.
		/// Just returned for VFD.
		/// </summary>
		/// <value>
		/// The uin.
		/// </value>
		[JsonProperty("UIN")]
		public string UIN { get; set; }

		/// <summary>
		/// Gets or sets the tin.
		/// Just returned for VFD.
		/// </summary>
		/// <value>
		/// The tin.
		/// </value>
		[JsonProperty("TIN")]
		public string TIN { get; set; }

		/// <summary>
		/// Gets or sets the vrn.
		/// Just returned for VFD.
		/// </summary>
		/// <value>
		/// The vrn.
		/// </value>
		[JsonProperty("VRN")]
		public string VRN { get; set; }

		/// <summary>
		/// Gets the mobile number.
		/// Just returned for VFD.
		/// </summary>
		/// <value>
		/// The mobile.
		/// </value>
		[JsonProperty("Mobile")]
		public string Mobile { get; set; }

		/// <summary>
		/// Gets or sets the address.
		/// Just returned for VFD.
		/// </summary>
		/// <value>
		/// The address.
		/// </value>
		[JsonProperty("Address")]
		public string Address { get; set; }

		/// <summary>
		/// Gets or sets the street.
		/// </summary>
		[JsonProperty("Street")]
		public string Street { get; set; }

		/// <summary>
		/// Gets or sets the city.
		/// Just returned for VFD.
		/// </summary>
		/// <value>
		/// The city.
		/// </value>
		[JsonProperty("City")]
		public string City { get; set; }

		/// <summary>
		/// Gets or sets the country.
		/// Just returned for VFD.
		/// </summary>
		/// <value>
		/// The country.
		/// </value>
		[JsonProperty("Country")]
		public string Country { get; set; }

		/// <summary>
		/// Gets or sets the name.
		/// </summary>
		/// <value>
		/// The name.
		/// </value>
		[JsonProperty("Name")]
		public string Name { get; set; }

		/// <summary>
		/// Gets or sets the customer receipt code.
		/// Just returned for VFD.
		/// </summary>
		/// <value>
		/// The receipt code.
		/// </value>
		[JsonProperty("ReceiptCode")]
		public string ReceiptCode { get; set; }

		/// <summary>
		/// Gets or sets the region.
		/// Just returned for VFD.
		/// </summary>
		/// <value>
		/// The region.
		/// </value>
		[JsonProperty("Region")]
		public string Region { get; set; }

		/// <summary>
		/// Gets or sets the routing key.
		/// </summary>
		/// <value>
		/// The routing key.
		/// </value>
		[JsonProperty("RoutingKey")]
		public string RoutingKey { get; set; }

		/// <summary>
		/// This is starting receipt number or online document number.
		/// Vendor just returns the first number.  You have to add 1 yourself.
		/// Just returned for VFD.
		/// </summary>
		/// <value>
		/// The global counter.
		/// </value>
		[JsonProperty("GlobalCounter")]
		public long GlobalCounter { get; set; }

		/// <summary>
		/// Gets or sets the tax office.
		/// </summary>
		[JsonProperty("TaxOffice")]
		public string TaxOffice { get; set; }

		/// <summary>
		/// Gets or sets the user name.
		/// Just returned for VFD and the only connection is UDP VAT.
		/// </summary>
		/// <value>
		/// The name of the user.
		/// </value>
		[JsonProperty("UserName")]
		public string UserName { get; set; }

		/// <summary>
		/// Gets or sets the password.
		/// Just returned for VFD and the only connection is UDP VAT.
		/// </summary>
		/// <value>
		/// The password.
		/// </value>
		[JsonProperty("Password")]
		public string Password { get; set; }

		/// <summary>
		/// Gets or sets the token path.
		/// Just returned for VFD and the only connection is UDP VAT.
		/// </summary>
		/// <value>
		/// The token path.
		/// </value>
		[JsonProperty("TokenPath")]
		public string TokenPath { get; set; }
		
		/// <summary>
		/// Gets or sets the tax codes.
		/// Just returned for VFD.
		/// </summary>
		/// <value>
		/// The tax codes.
		/// </value>
		[JsonProperty("TaxCodes")]
		public Dictionary<string, double> TaxCodes { get; set; } = new Dictionary<string, double>();

		/// <summary>
		/// Gets a value indicating whether this instance is vat registered.
		/// </summary>
		/// <value>
		///   <c>true</c> if this instance is vat registered; otherwise, <c>false</c>.
		/// </value>
		[JsonIgnore]
		public bool IsVatRegistered
		{
			get
			{
				if (VRN == null)
				{
					return false;
				}
				// Registration counts only when VRN holds at least one digit; an empty string or a
				// placeholder made only of letters or dashes reads as not registered.
				return VRN.Any(x => char.IsDigit(x));
			}
		}

		/// <summary>
		/// Gets the tax codes.  If particular tax rate is not defined in the
		/// registration response, make a 0%, wihtout name (which is the
		/// same as tax-exempt tax).
		/// </summary>
		/// <returns></returns>
		public Dictionary<string, double> GetTaxCodes()
		{
			// Add a 0%, without a name (which is the same as tax-exempt tax)
			// to the list even if the certification doesn't have one.
			TaxCodes[""] = 0;
			// This mutates and returns the stored dictionary itself, so callers share it, and each
			// call leaves the empty-named 0% entry in TaxCodes, which is then also saved by
			// CommitChanges.
			return TaxCodes;
		}

		/// <summary>
		/// Parses the specified response.
		/// </summary>
		/// <param name="response">The response.</param>
		/// <returns></returns>
		public static RegistrationResponse Parse(string response)
		{
			// XDocument.Parse throws on malformed XML rather than returning null; null is returned
			// only when the Response/Response_Message path is absent.
			XDocument xDoc = XDocument.Parse(response);
			var root =
				xDoc.Element("Response")?.Element("Response_Message");
			if (root == null)
			{
				return null;
			}
			// Materialised once because the children are walked twice: first for the
			// acknowledgement, then for the payload.
			var elements = root.Elements().ToList();
			RegistrationResponse registerResponse = new RegistrationResponse();
			foreach (var element in elements)
			{
				switch (element.Name.LocalName)
				{
					case "AckCode":
						registerResponse.AckCode = element.Value;
						break;
					case "AckMessage":
						registerResponse.AckMessage = element.Value;
						break;
				}
			}
			// Only acknowledgement codes "0" and "-1" carry the full set of fields; any other
			// code, or a missing AckCode (null), returns just the code and message with every
			// other field left at its default.
			if (registerResponse.AckCode != "0" && registerResponse.AckCode != "-1")
			{
				return registerResponse;
			}
			foreach (var element in elements)
			{
				string name = element.Name.LocalName;
				switch (name)
				{
					case "RegId":
						registerResponse.RegId = element.Value;
						break;
					case "Serial":
						registerResponse.Serial = element.Value;
						break;
					case "UIN":
						registerResponse.UIN = element.Value;
						break;
					case "TIN":
						registerResponse.TIN = element.Value;
						break;
					case "VRN":
						registerResponse.VRN = element.Value;
						break;
					case "Mobile":
						registerResponse.Mobile = element.Value;
						break;
					case "Address":
						registerResponse.Address = element.Value;
						break;
					case "Street":
						registerResponse.Street = element.Value;
						break;
					case "City":
						registerResponse.City = element.Value;
						break;
					case "Country":
						registerResponse.Country = element.Value;
						break;
					case "Name":
						registerResponse.Name = element.Value;
						break;
					case "ReceiptCode":
						registerResponse.ReceiptCode = element.Value;
						break;
					case "Region":
						registerResponse.Region = element.Value;
						break;
					case "RoutingKey":
						registerResponse.RoutingKey = element.Value;
						break;
					case "GlobalCounter":
						// Convert.ToInt64 throws on a non-numeric or out-of-range value, which
						// aborts the whole parse; an empty element also throws.
						registerResponse.GlobalCounter = Convert.ToInt64(element.Value);
						break;
					case "TaxOffice":
						registerResponse.TaxOffice = element.Value;
						break;
					case "UserName":
						registerResponse.UserName = element.Value;
						break;
					case "Password":
						registerResponse.Password = element.Value;
						break;
					case "TokenPath":
						registerResponse.TokenPath = element.Value;
						break;
					case "TaxCodes":
						// This one is different, it should be handled separately.
						var childElements = element.Elements().ToList();
						foreach (var childElement in childElements)
						{
							string childName = childElement.Name.LocalName;
							// Child names are matched case-sensitively; the text after the
							// four-letter prefix becomes the key, e.g. element "codeA" with
							// "18.00" gives TaxCodes["A"] = 18. A bare "code" element yields the
							// empty key, which GetTaxCodes later overwrites with 0.
							if (childName.StartsWith("code"))
							{
								// Rates are parsed with the invariant culture so a dot is always
								// the decimal separator whatever the device locale; unparseable
								// values are skipped silently instead of failing.
								if (double.TryParse(childElement.Value, NumberStyles.Any, CultureInfo.InvariantCulture, out double childValue))
								{
									// Indexer assignment means a repeated code keeps the last
									// value rather than throwing on the duplicate key.
									registerResponse.TaxCodes[childName.Substring(4)] = childValue;
								}
							}
						}
						break;
				}
			}
			return registerResponse;
		}

		/// <summary>
		/// Stores the response to configuration so that every time the device is
		/// recreated, it will read the business name, address and other things
		/// from stored data.
		/// </summary>
		/// <param name="certThumbprint">Certificate thumbprint (device unique identifier).</param>
		public void CommitChanges(string certThumbprint)
		{
			// Check for duplicates.
			CustomConfig certConfig = CustomConfig.Get("VendorResponse", "",
				certThumbprint, "json",
				null, null, false).FirstOrDefault();
			// A row is created only when none exists for this thumbprint, so repeated commits
			// overwrite the same record instead of adding another.
			if (certConfig == null)
			{
				certConfig = new CustomConfig();
				certConfig.Category = "VendorResponse";
				certConfig.Profile = "";
				certConfig.Key = certThumbprint;
				certConfig.SubKey = "json";
				certConfig.Format = "application/UTF-8";
			}
			// The whole object, including Password and the TaxCodes dictionary, is serialized;
			// JsonIgnore keeps the computed IsVatRegistered out of the stored data.
			certConfig.SetJsonData(this);
			certConfig.CommitChanges();
		}

		/// <summary>
		/// Loads the specified cert thumbprint.
		/// </summary>
		/// <param name="certThumbprint">The cert thumbprint.</param>
		/// <returns></returns>
		public static RegistrationResponse Load(string certThumbprint)
		{
			var config = CustomConfig.Get("VendorResponse", "", 
				certThumbprint, "json",
				null, null, false).FirstOrDefault();
			// Returns null when nothing has been stored for this thumbprint.
			return config?.GetJsonData<RegistrationResponse>();
		}

		/// <summary>
		/// Deletes the specified certificate thumbprint responses.
		/// </summary>
		/// <param name="certThumbprint">The certificate thumbprint.</param>
		public void Delete(string certThumbprint)
		{
			// Unlike Load and CommitChanges, this query passes true as the last argument, and
			// every matching row is removed, not just the first.
			var configList = CustomConfig.Get("VendorResponse", "",
			certThumbprint, "json",
			null, null, true);
			foreach (var config in configList)
			{
				CustomConfig.Delete(config.Id);
			}
		}

	}
}
