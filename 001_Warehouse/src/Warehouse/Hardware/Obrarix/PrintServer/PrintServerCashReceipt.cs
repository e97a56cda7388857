/*
 * Holds the data for a cash receipt sent to a print server. It carries operation identification,
 * location, USN, ECR receipt identifiers and timestamp, an optional invoice link, three behaviour
 * flags, and a list of payments. PrintServerCashReceipt is a mutable bag of get/set properties.
 * PrintServerCashReceiptPayment is immutable, and its values are fixed in the constructor.
 */
#pragma warning disable 0436
namespace Warehouse.Hardware.Obrarix.PrintServer
{
	using System;
	using System.Collections.Generic;
	using Warehouse.Data;

	public class PrintServerCashReceipt
	{
		private string _operationId;
		/// <summary>
		/// Nullable, so null means no operation type has been assigned.
		/// </summary>
		private OperationType? _operationType;
		private string _location;
		private string _usn;
		private string _eCRReceiptID;
		private DateTime _eCRReceiptTimestamp;
		private string _eCRFMemoryID;
		/// <summary>
		/// Nullable, so null means no invoice id was assigned.
		/// </summary>
		private long? _invoiceId;
		private bool _invoiceOriginal;
		private bool _retainECRReceipt;
		private bool _manualCancelOnError;
		private List<PrintServerCashReceiptPayment> _payments;

		public PrintServerCashReceipt() { }

		public string OperationId
		{
			get => this._operationId;
			set => this._operationId = value;
		}

		public OperationType? OperationType
		{
			get => this._operationType;
			set => this._operationType = value;
		}

		public string Location
		{
			get => this._location;
			set => this._location = value;
		}

		public string USN
		{
			get => this._usn;
			set => this._usn = value;
		}

		public string ECRReceiptID
		{
			get => this._eCRReceiptID;
			set => this._eCRReceiptID = value;
		}

		public DateTime ECRReceiptTimestamp
		{
			get => this._eCRReceiptTimestamp;
			set => this._eCRReceiptTimestamp = value;
		}

		public string ECRFMemoryID
		{
			get => this._eCRFMemoryID;
			set => this._eCRFMemoryID = value;
		}

		public long? InvoiceId
		{
			get => this._invoiceId;
			set => this._invoiceId = value;
		}

		public bool InvoiceOriginal
		{
			get => this._invoiceOriginal;
			set => this._invoiceOriginal = value;
		}

		public bool RetainECRReceipt
		{
			get => this._retainECRReceipt;
			set => this._retainECRReceipt = value;
		}

		public bool ManualCancelOnError
		{
			get => this._manualCancelOnError;
			set => this._manualCancelOnError = value;
		}

		public List<PrintServerCashReceiptPayment> Payments
		{
			// The getter creates an empty list on first read, so callers can add payments without
			// a null check. Assigning null just makes the next read create a fresh empty list.
			get => this._payments ?? (this._payments = new List<PrintServerCashReceiptPayment>());
			set => this._payments = value;
		}
	}

	public class PrintServerCashReceiptPayment
	{
		private readonly long _paymentTypeId;
		private readonly double _amount;

		/// <summary>
		/// Stores both values as given, with no check on sign or zero. There are no setters, so a
		/// payment cannot change after construction.
		/// </summary>
		public PrintServerCashReceiptPayment(long paymentTypeId, double amount)
		{
			this._paymentTypeId = paymentTypeId;
			this._amount = amount;
		}

		public long PaymentTypeId
		{
			get => this._paymentTypeId;
		}

		public double Amount
		{
			get => this._amount;
		}
	}
}
#pragma warning restore 0436
