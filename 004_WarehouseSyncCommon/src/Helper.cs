/*
 * Maps culture codes onto the few locales used by the SeldaNex pages and UI, and queues change
 * requests as internal log entries. Each entry starts with a tag (EOP, EOA, UP, NP or EDN)
 * followed by pipe-separated fields in the invariant culture. The Get methods read entries back
 * through InternalLogEntry.GetAll and parse fields by position, so a writer and its reader must
 * keep the same field order. Results are sets, so a repeated request appears once.
 */
using Warehouse.Business;
using Warehouse.Business.Entities;
using Warehouse.Business.Operations;

using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text.RegularExpressions;
using System.Threading;

using Newtonsoft.Json;

namespace Warehouse.Sync.Common
{
	public static class Helper
	{
		/// <summary>
		/// Uses the given locale, or else the current thread culture's lowercased two-letter
		/// language. That name is just "sr" for Serbian, so sr-cyrl and sr-latn match only when
		/// passed in. Every "/en/" is replaced, e.g. "/en/help" with "bs" becomes "/hr/help"; other
		/// locales return the url unchanged.
		/// </summary>
		public static string GetLocalizedSeldaNexUrl(this string url, string locale = null)
		{
			var effectiveLocale = locale ?? Thread.CurrentThread.CurrentCulture.TwoLetterISOLanguageName.ToLower();
			switch (effectiveLocale)
			{
				case "mk":
					return url.Replace("/en/", "/mk/");
				case "bs":
				case "hr":
				case "sr-cyrl":
				case "sr-latn":
					return url.Replace("/en/", "/hr/");
			}
			return url;
		}

		/// <summary>
		/// Matching is exact and case-sensitive, so "EN", "de" or null all fall to "en".
		/// </summary>
		public static string GetSeldaNexUILocale(this string locale)
		{
			switch(locale)
			{
				case "en":
				case "mk":
				case "hr":
					return locale;
				case "bs":
				case "sr-cyrl":
				case "sr-latn":
					return "hr";
				default:
					return "en";
			}
		}

		/// <summary>
		/// Unlike GetSeldaNexUILocale, Serbian Latin keeps its own locale here, while Cyrillic
		/// still maps to "hr".
		/// </summary>
		public static string GetSeldaNexDistributorUILocale(this string locale)
		{
			switch(locale)
			{
				case "en":
				case "mk":
				case "hr":
				case "sr-latn":
					return locale;
				case "bs":
				case "sr-cyrl":
					return "hr";
				default:
					return "en";
			}
		}

		public static string[] GetSeldaNexEmailLocales()
		{
			return new string[] { "en", "mk", "hr", "bs", "sr-latn" };
		}

		/// <summary>
		/// Serializes the operation, plus its payments when it has any, with TypeNameHandling.All
		/// so the JSON carries .NET type names, then writes it as EOP entries. A transfer takes its
		/// target location from its loaded details; if LoadDetails throws ArgumentException, it
		/// returns false and logs nothing. Other operations use their own LocationId.
		/// </summary>
		public static bool RequestOperationEdit(Operation operation)
		{
			OperationEditRequest operationEditRequest = new OperationEditRequest {
				Operation = operation
			};
			if(operation.Payments.Count > 0)
			{
				operationEditRequest.Payments = operation.Payments.ToArray();
			}
			
			string packedOperationEditRequest = JsonConvert.SerializeObject(
				operationEditRequest,
				new JsonSerializerSettings {
					TypeNameHandling = TypeNameHandling.All
				}
			);
			
			// Cuts the JSON into chunks of at most 2800 characters: 6000 characters give 2800,
			// 2800 and 400, three parts.
			System.Collections.Generic.List<string> parts = new System.Collections.Generic.List<string>();
			while(packedOperationEditRequest.Length > 0)
			{
				var substringLength = Math.Min(packedOperationEditRequest.Length, 2800);
				parts.Add(packedOperationEditRequest.Substring(0, substringLength));
				packedOperationEditRequest = packedOperationEditRequest.Substring(substringLength);
			}

			Transfer transfer = operation as Transfer;
			long operationTargetLocationId;
			if(transfer != null)
			{
				try
				{
					transfer.LoadDetails(false);
				}
				catch(ArgumentException)
				{
					return false;
				}
				
				operationTargetLocationId = transfer.TargetLocationId;
			}
			else
			{
				operationTargetLocationId = operation.LocationId;
			}

			// Each entry is EOP|type|id|targetLocation|partCount|partIndex|chunk, with a
			// zero-based index, so a reader can tell when all parts are present and join them in
			// order.
			for(int i = 0; i < parts.Count; i++)
			{
				InternalLogEntry.AddNew(string.Format("EOP|{0}|{1}|{2}|{3}|{4}|{5}",
					((int)operation.OperationType).ToString(CultureInfo.InvariantCulture),
					operation.Id.ToString(CultureInfo.InvariantCulture),
					operationTargetLocationId.ToString(CultureInfo.InvariantCulture),
					parts.Count.ToString(CultureInfo.InvariantCulture),
					i.ToString(CultureInfo.InvariantCulture),
					parts[i])
				);
			}
			
			return true;
		}
		
		/// <summary>
		/// Returns without logging when the operation is null, when
		/// DatabaseRegistry.IsPendingCreationAvailable is false for its type and location, or when
		/// a transfer's LoadDetails throws ArgumentException. Otherwise it writes
		/// EOA|type|id|targetLocation|userId, which dereferences BusinessDomain.LoggedInUser.
		/// </summary>
		public static void RequestOperationAnnul(Operation operation)
		{
			if(operation == null)
			{
				return;
			}
			
			if(!DatabaseRegistry.IsPendingCreationAvailable(operation.OperationType, operation.LocationId))
			{
				return;
			}

			long operationTargetLocationId;
			Transfer transfer = operation as Transfer;
			if(transfer != null)
			{
				try
				{
					transfer.LoadDetails(false);
				}
				catch(ArgumentException)
				{
					return;
				}
				
				operationTargetLocationId = transfer.TargetLocationId;
			}
			else
			{
				operationTargetLocationId = operation.LocationId;
			}

			InternalLogEntry.AddNew(string.Format("EOA|{0}|{1}|{2}|{3}",
				((int)operation.OperationType).ToString(CultureInfo.InvariantCulture),
				operation.Id.ToString(CultureInfo.InvariantCulture),
				operationTargetLocationId.ToString(CultureInfo.InvariantCulture),
				BusinessDomain.LoggedInUser.Id.ToString(CultureInfo.InvariantCulture)
			));
		}
		
		public static HashSet<long> GetAllOperationAnnulmentRequests(Warehouse.Data.OperationType operationType)
		{
			HashSet<long> allAnnulmentRequests = new HashSet<long>();

			foreach(InternalLogEntry item in InternalLogEntry.GetAll("EOA"))
			{
				var message = item.Message;
				// Substring(4) drops the "EOA|" prefix, leaving type, id, target location and user
				// at indexes 0 to 3.
				var splitter = message.Substring(4).Split('|');
				
				if(splitter.Length < 3)
				{
					continue;
				}
				
				long operationId;
				// Index 2 is the target location: it only has to parse, and its value is not used.
				if(!long.TryParse(splitter[2], out operationId))
				{
					continue;
				}
				
				// Unlike the other fields, the type is read with Convert.ToInt32, which throws
				// rather than skipping when it is not a number. A TransferPending query also
				// accepts TransferOrder entries; any other type must match exactly.
				Warehouse.Data.OperationType itemOperationType = (Warehouse.Data.OperationType)Convert.ToInt32(splitter[0]);
				if(itemOperationType != operationType && !(operationType == Warehouse.Data.OperationType.TransferPending && itemOperationType == Warehouse.Data.OperationType.TransferOrder))
				{
					continue;
				}
				
				long id;
				if(!long.TryParse(splitter[1], out id))
				{
					continue;
				}
				
				allAnnulmentRequests.Add(id);
			}

			return allAnnulmentRequests;
		}
		
		/// <summary>
		/// Only the type and id at the start of each EOP entry are parsed, so the chunk entries of
		/// one edit request add the same id once. The TransferOrder rule matches the annulment
		/// reader.
		/// </summary>
		public static HashSet<long> GetAllOperationEditRequests(Warehouse.Data.OperationType operationType)
		{
			HashSet<long> allEditRequests = new HashSet<long>();
			
			foreach(InternalLogEntry item in InternalLogEntry.GetAll("EOP"))
			{
				var message = item.Message;
				Match m = System.Text.RegularExpressions.Regex.Match(message, @"^EOP\|(\d+)\|(\d+)");
				if(!m.Success)
				{
					continue;
				}
				
				Warehouse.Data.OperationType itemOperationType = (Warehouse.Data.OperationType)Convert.ToInt32(m.Groups[1].Value);
				if(itemOperationType != operationType && !(operationType == Warehouse.Data.OperationType.TransferPending && itemOperationType == Warehouse.Data.OperationType.TransferOrder))
				{
					continue;
				}

				long id;
				if(!long.TryParse(m.Groups[2].Value, out id))
				{
					continue;
				}
				
				allEditRequests.Add(id);
			}
			
			return allEditRequests;
		}
		
		/// <summary>
		/// A payment with a negative id and Unknown mode returns true without logging. The series
		/// field is the operation id when it is positive or below -10. For ids from -10 to 0 it is
		/// "D" plus the parent operation's first detail id, e.g. detail 57 gives "D57". With no
		/// parent, no detail or a negative detail id, it returns false.
		/// </summary>
		public static bool RequestPaymentEdit(Payment payment)
		{
			if(payment.OperationType == Warehouse.Data.OperationType.WorkPass)
			{
				// WorkPass не подлежи на уплатни операции
				return false;
			}
			
			if(payment.Id < 0 && payment.Mode == Warehouse.Data.PaymentMode.Unknown)
			{
				return true;
			}

			string operationSeriesString;
			if(payment.OperationId > 0 || payment.OperationId < -10)
			{
				operationSeriesString = payment.OperationId.ToString(CultureInfo.InvariantCulture);
			}
			else if(payment.ParentOperation != null)
			{
				OperationDetail operationDetail = payment.ParentOperation.DetailsBase.FirstOrDefault();
				if(operationDetail == null || operationDetail.DetailId < 0)
				{
					return false;
				}
				operationSeriesString = "D" + operationDetail.DetailId.ToString(CultureInfo.InvariantCulture);
			}
			else
			{
				return false;
			}

			string packedPayment = JsonConvert.SerializeObject(
				payment,
				new JsonSerializerSettings {
					TypeNameHandling = TypeNameHandling.All
				}
			);

			// A positive id writes UP|id|location|series|type|json; an id of zero or below writes
			// NP with the same fields minus the id.
			if(payment.Id > 0)
			{
				InternalLogEntry.AddNew(string.Format("UP|{0}|{1}|{2}|{3}|{4}",
					payment.Id.ToString(CultureInfo.InvariantCulture),
					payment.LocationId.ToString(CultureInfo.InvariantCulture),
					operationSeriesString,
					((int)payment.OperationType).ToString(CultureInfo.InvariantCulture),
					packedPayment
				));
			}
			else
			{
				InternalLogEntry.AddNew(string.Format("NP|{0}|{1}|{2}|{3}",
					payment.LocationId.ToString(CultureInfo.InvariantCulture),
					operationSeriesString,
					((int)payment.OperationType).ToString(CultureInfo.InvariantCulture),
					packedPayment
				));
			}
			
			return true;
		}
		
		public static HashSet<string> GetAllPaymentEditRequests()
		{
			HashSet<string> changes = new HashSet<string>();
			
			foreach(InternalLogEntry item in InternalLogEntry.GetAll("UP"))
			{
				var message = item.Message;
				// Both patterns are tried on each entry returned for "UP", and the key is type
				// then series: "UP|12|3|D57|5|{...}" gives "5|D57". Entries matching neither
				// pattern are ignored, and the JSON is not read.
				Match m = System.Text.RegularExpressions.Regex.Match(message, @"^UP\|(\d+)\|(-?\d+)\|([A-z]?\d+)\|(\d+)");
				if(m.Success)
				{
					changes.Add(
						m.Groups[4].Value + "|" + m.Groups[3].Value
					);
					continue;
				}
				
				m = System.Text.RegularExpressions.Regex.Match(message, @"^NP\|(\d+)\|([A-z]?\d+)\|(\d+)");
				if(m.Success)
				{
					changes.Add(
						m.Groups[3].Value + "|" + m.Groups[2].Value
					);
				}
			}
			
			return changes;
		}

		/// <summary>
		/// Logs EDN|documentId|location|detailId only for a document with a non-negative id and an
		/// accepted operation whose first detail has a non-negative DetailId. Otherwise it returns
		/// without logging.
		/// </summary>
		public static void RequestDocumentNumberRefresh(Warehouse.Business.Documents.InvoiceBase document, Operation operation)
		{
			if(document == null || document.Id < 0)
			{
				return;
			}
			
			if(operation == null || operation.State != Warehouse.Data.OperationState.OperationAccepted)
			{
				return;
			}
			
			OperationDetail operationDetail = operation.DetailsBase.FirstOrDefault();
			if(operationDetail == null || operationDetail.DetailId < 0)
			{
				return;
			}
			
			InternalLogEntry.AddNew("EDN|" + document.Id.ToString(CultureInfo.InvariantCulture) + "|" + operation.LocationId.ToString(CultureInfo.InvariantCulture) + "|" + operationDetail.DetailId.ToString(CultureInfo.InvariantCulture));
		}
	}
}
