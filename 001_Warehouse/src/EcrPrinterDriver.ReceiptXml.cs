using System;
using System.Collections.Generic;
using System.Linq;
using System.Security.Cryptography.X509Certificates;
using System.Xml.Linq;
using Warehouse.Business;
using Warehouse.Business.Devices;
using Warehouse.Business.Documents;
using Warehouse.Business.Entities;
using Warehouse.Business.Operations;
using Warehouse.Data;
using Warehouse.Hardware;
using Warehouse.Hardware.Drivers;
using Warehouse.Hardware.Obrarix.Tanzania;

sealed partial class EcrPrinterDriver : CashReceiptPrinterBase<EmptyDeviceConnector>
{
	/// <summary>
	/// Builds the signed receipt XML of a sale, or returns null when no receipt counters can be
	/// obtained. The certificate passed in is used for signing.
	/// </summary>
	string BuildReceiptXml(X509Certificate2 serialNumber, Sale sale)
	{
		var builder = new ReceiptXmlBuilder { Driver = this };
		var receipt = sale.Receipt;
		if (!Counters.TryGetReceiptCounters(receipt, out var receiptIndex, out var zReportNumber, out var now))
			return null;

		var partner = Partner.Cache.GetById(sale.PartnerId);
		// Only the first document property is considered. A passport listed after another kind of
		// document is not used; the TIN or CUSTOMER_ID fallback applies instead.
		var identityProperty = partner.Properties.OfType<PartnerDocumentProperty>().FirstOrDefault();
		string idType;
		string idNumber;
		if (identityProperty?.Type == PartnerDocumentProperty.DocumentType.DriverLicense && !string.IsNullOrWhiteSpace(identityProperty.Number))
		{
			idType = "DL";
			idNumber = identityProperty.Number;
		}
		else if (identityProperty?.Type == PartnerDocumentProperty.DocumentType.VoterNumber && !string.IsNullOrWhiteSpace(identityProperty.Number))
		{
			idType = "VID";
			idNumber = identityProperty.Number;
		}
		else if (identityProperty?.Type == PartnerDocumentProperty.DocumentType.Passport && !string.IsNullOrWhiteSpace(identityProperty.Number))
		{
			idType = "PASSPORT";
			idNumber = identityProperty.Number;
		}
		else if (identityProperty?.Type == PartnerDocumentProperty.DocumentType.BirthCertificate && !string.IsNullOrWhiteSpace(identityProperty.Number))
		{
			idType = "BCR";
			idNumber = identityProperty.Number;
		}
		else if (!string.IsNullOrWhiteSpace(partner.Bulstat))
		{
			idType = "TIN";
			idNumber = partner.Bulstat;
		}
		else
		{
			// With no usable document and no TIN, the id number is sent empty.
			idType = "CUSTOMER_ID";
			idNumber = string.Empty;
		}

		// Payments are loaded only when the sale holds none, so payments already attached are not
		// added twice.
		if (sale.Payments.Count == 0)
			sale.Payments.AddRange(Warehouse.Business.Entities.Payment.GetForOperation(sale, PaymentMode.Paid));

		var netVatSales = new Dictionary<string, double>();
		var netSales = new Dictionary<string, double>();
		double totalVat = 0;
		double totalVatlessPrice = 0;
		foreach (var detail in sale.Details)
		{
			var groupCode = detail.VatGroupCode;
			string vatCode;
			// Four group codes pass through unchanged. One other code is mapped to the last of
			// those four, and every remaining code falls to a single default code.
			if (groupCode == StringTable.GetString2(-1981894629) || groupCode == StringTable.GetString2(-1981897636) ||
				groupCode == StringTable.GetString2(-1981897644) || groupCode == StringTable.GetString2(-1981894173))
				vatCode = detail.VatGroupCode;
			else if (groupCode == StringTable.GetString2(-1981823603))
				vatCode = StringTable.GetString2(-1981894173);
			else
				vatCode = StringTable.GetString2(-1981894637);

			// Line amounts are per-unit values times quantity and are not rounded here. Rounding
			// happens once per code below.
			var amount = detail.VatOut * detail.Quantity;
			if (netVatSales.ContainsKey(vatCode))
				netVatSales[vatCode] += amount;
			else
				netVatSales[vatCode] = amount;
			totalVat += amount;

			amount = detail.PriceOutWithoutVAT * detail.Quantity;
			if (netSales.ContainsKey(vatCode))
				netSales[vatCode] += amount;
			else
				netSales[vatCode] = amount;
			totalVatlessPrice += amount;
		}

		builder.VatAmountsByCode = new SortedDictionary<string, double>();
		builder.AmountsByCode = new Dictionary<string, double>();

		// This is the relative gap between the sale's VAT and the sum of its lines, spread
		// proportionally over the codes. With sale VAT 18.00 and line sum 17.90 it is 0.1/18,
		// about 0.0056, so a code holding 9.00 becomes 9.05. A zero sale VAT leaves the sums as
		// they are.
		var validVat = sale.VAT.IsZero() ? 0 : (sale.VAT - totalVat) / sale.VAT;
		var validNoVat = sale.TotalWithoutVAT.IsZero() ? 0 : (sale.TotalWithoutVAT - totalVatlessPrice) / sale.TotalWithoutVAT;

		// Both dictionaries are filled in the same loop with the same keys, so netSales[pair.Key]
		// always finds an entry.
		foreach (var pair in netVatSales)
		{
			var sum = (1 + validVat) * pair.Value;

			builder.VatAmountsByCode.Add(pair.Key, Currency.Round(sum, sale.TotalsPriceType));
			sum = (1 + validNoVat) * netSales[pair.Key];
			builder.AmountsByCode.Add(pair.Key, Currency.Round(sum, sale.TotalsPriceType));
		}

		var content = new XElement(StringTable.GetString2(-1982033688),
			new XElement(StringTable.GetString2(-1982034315), now.ToString("yyyy-MM-dd")),
			new XElement(StringTable.GetString2(-1982034310), now.ToString("HH:mm:ss")),
			new XElement(StringTable.GetString2(-1982035565), registration.TIN),
			new XElement(StringTable.GetString2(-1982035530), registration.RegId),
			new XElement(StringTable.GetString2(-1982033666), registration.Serial),
			new XElement(StringTable.GetString2(-1982033714), idType),
			new XElement(StringTable.GetString2(-1982033699), idNumber),
			new XElement(StringTable.GetString2(-1982033760), partner.Name),
			new XElement(StringTable.GetString2(-1982033743), partner.Telephone?.Filter(c => char.IsDigit(c)) ?? string.Empty),
			new XElement(StringTable.GetString2(-1982034334), receipt.ReceiptId),
			new XElement(StringTable.GetString2(-1982033791), receiptIndex),
			new XElement(StringTable.GetString2(-1982034205), receipt.ReceiptId),
			new XElement(StringTable.GetString2(-1982033784), zReportNumber),
			new XElement(StringTable.GetString2(-1982033763), receipt.ECRReceiptID),
			new XElement(StringTable.GetString2(-1982033809), sale.Details.Select(builder.BuildItemElement)),
			new XElement(StringTable.GetString2(-1982033805),
				new XElement(StringTable.GetString2(-1982033850), sale.TotalWithoutVAT.ToString("0.00", numberFormat)),
				new XElement(StringTable.GetString2(-1982033837), sale.TotalPlusVAT.ToString("0.00", numberFormat)),
				new XElement(StringTable.GetString2(-1982033888), Currency.Round(sale.Details.Sum(d => d.NetDiscountAmount), PriceType.Sale).ToString("0.00", numberFormat))),
			new XElement(StringTable.GetString2(-1982033871), sale.Payments.Where(p => p.Mode == PaymentMode.Paid).GroupBy(p => p.Type).SelectMany(builder.BuildPaymentElements)),
			new XElement(StringTable.GetString2(-1982033918), builder.VatAmountsByCode.SelectMany(builder.BuildAmountElements))
		);

		// The signature covers the content serialized without formatting. The content must not
		// change after this call, because the same element is wrapped below.
		var data = SignWithCertificate(serialNumber, content.ToString(SaveOptions.DisableFormatting));

		var doc = new XDocument(
			new XElement("EFDMS",
				content,
				new XElement("Data", data)
			)
		);

		return doc.ToString(SaveOptions.DisableFormatting);
	}

	// get Z report
	void RunZReport(X509Certificate2 serialNumber)
	{
		// All Z report numbering and counter updates run under this lock, so concurrent calls do
		// not interleave their changes.
		lock (Counters.SyncRoot)
		{
			var counters = Counters.Load(registration);
			if (counters.CurrentZReportNumber == 0)
				throw new HardwareErrorException(new ErrorState(StringTable.GetString2(-1982026450), HardwareErrorSeverity.Error), null);

			// A zero last-created number is treated as the report before the current one, so
			// catching up starts from there.
			if (counters.LastCreatedZReportNumber == 0)
				counters.LastCreatedZReportNumber = Counters.GetPrevZReportNumber(counters.CurrentZReportNumber);

			var currentZReportNumber = Counters.GetZReportNumber();
			var prevZReportNumber = Counters.GetPrevZReportNumber(currentZReportNumber);

			// When every report up to the previous one already exists, there is nothing to create,
			// and this is raised as an error.
			if (counters.LastCreatedZReportNumber >= prevZReportNumber)
				throw new HardwareErrorException(new ErrorState(StringTable.GetString2(-1982026450), HardwareErrorSeverity.Error), null);

			// Each pass moves to the day after the last created report and produces that day's
			// report, until the previous report number is reached.
			for (; counters.LastCreatedZReportNumber < prevZReportNumber; )
			{
				var dateToPrint = Counters.GetZReportDate(counters.LastCreatedZReportNumber).AddDays(1);

				counters.LastCreatedZReportNumber = Counters.GetZReportNumber(dateToPrint);
				counters.CurrentZReportNumber = counters.LastCreatedZReportNumber;

				var allReceiptsByDate = ECRReceipt.Get(null, null, registration.Serial, null, null, dateToPrint, dateToPrint).OrderBy(r => r.ReceiptId).ToList();
				var allSales = allReceiptsByDate.Select(r => r.Object as Sale).Where(o => o != null && o.Type == OperationType.Sale).ToList();
				var content = BuildZReportXml(serialNumber, counters, allReceiptsByDate, allSales, out var report);
				PrintReport(report);

				InternalLogEntry.AddNew("Print Z report for Serial get number: " + registration.Serial + StringTable.GetString2(-1981909794) + report.ZNumber + StringTable.GetString2(-1981909794) + serialNumber.SerialNumber + StringTable.GetString2(-1981909794) + content);

				wakeSignal.Set();

				// Only receipts in one of two states are moved to their matching new state and
				// committed. Receipts in any other state are left untouched.
				foreach (var ecrReceipt in allReceiptsByDate)
				{
					if (ecrReceipt.ECRFMemoryID == StringTable.GetString2(-1981894576))
					{
						ecrReceipt.ECRFMemoryID = StringTable.GetString2(-1982033696);
						ecrReceipt.CommitChanges();
					}
					else if (ecrReceipt.ECRFMemoryID == StringTable.GetString2(-1981897684))
					{
						ecrReceipt.ECRFMemoryID = StringTable.GetString2(-1982034870);
						ecrReceipt.CommitChanges();
					}
				}

				counters.LastZReportExecution = BusinessDomain.Now;
				// Counters are committed after each day, so if a later day fails, the reports
				// already created stay recorded.
				counters.CommitChanges(registration);
			}
		}
	}

	void PrintReport(ZReportDocument report)
	{
		var request = new ZReportPrintRequest { Form = report };
		BusinessDomain.DeviceManager.TryReceiptPrinterCommand(request.PrintForm, false, MessageButtons.All);
	}
}
