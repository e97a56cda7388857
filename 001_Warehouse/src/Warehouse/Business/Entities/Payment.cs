/*
 * Holds one payment tied to an operation and a partner. Its properties map to database fields
 * through DbColumn attributes and are saved through BusinessDomain.DataAccessProvider. A payment
 * is either built from an Operation, which fills in the amount, date, sign and turnover defaults,
 * or created empty and filled by the data layer. CommitChanges saves ordinary payments, and
 * CommitAdvance saves advances together with an optional cash book entry in one transaction. The
 * static DistributeAdvances overloads spend advance amounts against outstanding dues of the same
 * sign, committing one paid payment per match. Sign (1 income, -1 expense, 0 unknown) and the
 * first quantity set, kept in originalQuantity, drive most of these sums.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Data.SqlTypes;
using System.Globalization;
using System.Linq;
using System.Text.RegularExpressions;
using Newtonsoft.Json;
using Warehouse.Business.Operations;
using Warehouse.Data;
using Warehouse.Data.Model;

namespace Warehouse.Business.Entities
{
	public partial class Payment : ICloneable, INotifyPropertyChanged, IStrongEntity
	{
		private string partnerCode;
		private string partnerName;
		private double quantity;
		/// <summary>
		/// Null until a quantity is first set through the Quantity setter or read through
		/// OriginalQuantity. It then keeps that first amount, so later reductions can be measured
		/// against it.
		/// </summary>
		private double? originalQuantity;
		private string userName;
		private DateTime timeStamp;
		private DateTime createdAt;
		private PaymentType type;
		private Operation parentOperation;
		private long locationId;
		private string locationName;
		private string locationCode;
		/// <summary>
		/// Read as 1 for income and -1 for expense by Income, Expense and QuantityWithSign. Any
		/// other value, such as 0, counts as neither.
		/// </summary>
		private int sign;
		private CashBookEntry cashBookEntry;
		private string documentNumber;
		private DateTime documentDate;
		private string description;
		private long turnoverTypeId;
		private TurnoverType turnoverType;
		private long paymentAccountId;
		/// <summary>
		/// A negative id marks a payment that has not been stored yet; CommitChanges, CommitAdvance
		/// and Delete all test id &lt; 0 to detect this.
		/// </summary>
		private long id = -1L;
		private long operationId = -1L;
		/// <summary>
		/// An out-of-range enum value used as the "no operation" default until a constructor or the
		/// data layer assigns a real type.
		/// </summary>
		private OperationType operationType = (OperationType)(-1);
		private long partnerId = -1L;
		private PaymentMode mode = PaymentMode.Due;
		private DateTime date = BusinessDomain.Today;
		private long userId = -1L;
		private long typeId = 1L;
		private string transactionNumber = string.Empty;
		private DateTime endDate = BusinessDomain.Today;

		public Payment()
		{
		}

		/// <summary>
		/// Copies the operation's id, type, partner, location and user. The amount is the
		/// operation's total plus VAT. A Due payment takes the operation's date, while any other
		/// mode is dated today. The sign and turnover type are derived from the operation type, so
		/// a Purchase gives sign -1 and the matching default turnover type.
		/// </summary>
		public Payment(Operation operation, long paymentTypeId, PaymentMode paymentMode)
		{
			operationId = operation.Id;
			operationType = operation.OperationType;
			ParentOperation = operation;
			partnerId = operation.PartnerId;
			// Assigned to the field directly, so originalQuantity stays unset and OriginalQuantity
			// later falls back lazily to this amount.
			quantity = operation.TotalPlusVAT;
			userId = operation.LoggedInUserId;
			date = paymentMode == PaymentMode.Due ? operation.Date : BusinessDomain.Today;
			typeId = paymentTypeId;
			mode = paymentMode;
			locationId = operation.LocationId;
			Sign = GetDefaultSign(operationType);
			PaymentAccountId = 1L;
			// Must come after Sign is set, because the default turnover id depends on both the
			// operation type and the sign.
			TurnoverTypeId = TurnoverType.GetDefaultId(operationType, Sign);
		}

		[DbColumn(DataField.PaymentId)]
		public long Id
		{
			get => id;
			set => id = value;
		}

		[DbColumn(DataField.PaymentOperationId)]
		public long OperationId
		{
			get => operationId;
			set => operationId = value;
		}

		[DbColumn(DataField.PaymentOperationType)]
		public OperationType OperationType
		{
			get => operationType;
			set => operationType = value;
		}

		[DbColumn(DataField.PaymentPartnerId)]
		public long PartnerId
		{
			get => partnerId;
			set => partnerId = value;
		}

		[DbColumn(DataField.PartnerCode, true), JsonIgnore]
		public string PartnerCode
		{
			get => partnerCode;
			set => partnerCode = value;
		}

		[DbColumn(DataField.PartnerName, true), JsonIgnore]
		public string PartnerName
		{
			get => partnerName;
			set => partnerName = value;
		}

		[DbColumn(DataField.PaymentQuantity)]
		public double Quantity
		{
			get => quantity;
			set
			{
				// Setting an equal value does nothing, which also keeps originalQuantity from
				// being captured by a no-op assignment.
				if (Number.IsEqualTo(quantity, value))
					return;

				quantity = value;
				OnPropertyChanged("Quantity");

				// Only the first real change is recorded as the original. For example, setting 100
				// and then 40 leaves OriginalQuantity at 100.
				if (originalQuantity.HasValue)
					return;

				originalQuantity = value;
				OnPropertyChanged("OriginalQuantity");
			}
		}

		public double OriginalQuantity
		{
			get
			{
				// The getter writes back the current quantity when no original exists yet, so the
				// first read fixes the value from then on.
				if (!originalQuantity.HasValue)
					originalQuantity = quantity;

				return originalQuantity.Value;
			}
			set => originalQuantity = value;
		}

		/// <summary>
		/// Quantity 25 with sign -1 gives -25, and any sign of 0 gives 0.
		/// </summary>
		[JsonIgnore]
		public double QuantityWithSign => quantity * Sign;

		[DbColumn(DataField.PaymentMode)]
		public PaymentMode Mode
		{
			get => mode;
			set => mode = value;
		}

		[DbColumn(DataField.PaymentDate)]
		public DateTime Date
		{
			get => date;
			set => date = value;
		}

		[DbColumn(DataField.PaymentUserId)]
		public long UserId
		{
			get => userId;
			set => userId = value;
		}

		[DbColumn(DataField.PaymentUserName, true), JsonIgnore]
		public string UserName
		{
			get => userName;
			set => userName = value;
		}

		[DbColumn(DataField.PaymentTimeStamp)]
		public DateTime TimeStamp
		{
			get => timeStamp;
			set => timeStamp = value;
		}

		[DbColumn(DataField.PaymentCreateDate)]
		public DateTime CreatedAt
		{
			get => createdAt;
			set => createdAt = value;
		}

		[DbColumn(DataField.PaymentType)]
		public long TypeId
		{
			get => typeId;
			// Clearing the cached type makes the Type getter reload it for the new id on its next
			// read.
			set { typeId = value; type = null; }
		}

		[JsonIgnore]
		public PaymentType Type
		{
			get
			{
				// Reloaded from the cache whenever TypeId is set, so a clone that sets it gets a
				// type of its own.
				if (type == null || type.Id != typeId)
					type = PaymentType.Cache.GetById(typeId);

				return type;
			}
		}

		[DbColumn(DataField.PaymentTransactionNumber, 255)]
		public string TransactionNumber
		{
			get => transactionNumber;
			set => transactionNumber = value;
		}

		[DbColumn(DataField.PaymentEndDate)]
		public DateTime EndDate
		{
			get => endDate;
			set => endDate = value;
		}

		[JsonIgnore]
		public Operation ParentOperation
		{
			get => parentOperation;
			set => parentOperation = value;
		}
		
		[DbColumn(DataField.PaymentLocationId)]
		public long LocationId
		{
			get => locationId;
			set => locationId = value;
		}

		[DbColumn(DataField.LocationName, true)]
		[JsonIgnore]
		public string LocationName
		{
			get => locationName;
			set => locationName = value;
		}

		[DbColumn(DataField.LocationCode, true)]
		[JsonIgnore]
		public string LocationCode
		{
			get => locationCode;
			set => locationCode = value;
		}

		[DbColumn(DataField.PaymentSign)]
		public int Sign
		{
			get => sign;
			set => sign = value;
		}

		[JsonIgnore]
		public CashBookEntry CashBookEntry
		{
			get => cashBookEntry;
			set => cashBookEntry = value;
		}

		[DbColumn(DataField.DocumentNumber, true)]
		[JsonIgnore]
		public string DocumentNumber
		{
			get => documentNumber;
			set => documentNumber = value;
		}

		[DbColumn(DataField.DocumentDate, true)]
		[JsonIgnore]
		public DateTime DocumentDate
		{
			get => documentDate;
			set => documentDate = value;
		}

		[DbColumn(DataField.PaymentDescription, 255)]
		public string Description
		{
			get => description;
			set => description = value;
		}

		[DbColumn(DataField.PaymentTurnoverType)]
		public long TurnoverTypeId
		{
			get => turnoverTypeId;
			set => turnoverTypeId = value;
		}

		[JsonIgnore]
		public TurnoverType TurnoverType
		{
			get
			{
				// Same lazy reload scheme as Type: the cached object is replaced whenever its Id
				// no longer matches TurnoverTypeId.
				if (turnoverType == null || turnoverType.Id != TurnoverTypeId)
					turnoverType = TurnoverType.Cache.GetById(TurnoverTypeId);

				return turnoverType;
			}
		}

		[DbColumn(DataField.AccountId)]
		public long PaymentAccountId
		{
			get => paymentAccountId;
			set => paymentAccountId = value;
		}

		/// <summary>
		/// A sign of 0 puts the amount in neither Income nor Expense.
		/// </summary>
		public double Income => Sign == 1 ? quantity : 0;
		public double Expense => Sign == -1 ? quantity : 0;

		[JsonIgnore]
		public long? VoucherId
		{
			get
			{
				// Reads the voucher id stored in the transaction number as "VHR-" followed by
				// digits. For example, "VHR-42" gives 42, and text without that pattern gives
				// null.
				if (String.IsNullOrWhiteSpace(transactionNumber))
					return null;

				// The pattern is not anchored, so the first "VHR-" digit run found anywhere in the
				// text is used. Convert.ToInt64 throws OverflowException if the digit run does not
				// fit in a long.
				Match match = Regex.Match(transactionNumber, "VHR-(?<id>[0-9]+)");

				if (!match.Success)
					return null;

				return Convert.ToInt64(match.Groups["id"].Value);
			}

			// Setting a value overwrites the whole transaction number, and setting null clears it.
			// The number is written with the invariant culture so the getter can parse it back.
			set => transactionNumber = value == null
				? (string)null
				: "VHR-" + value.Value.ToString(CultureInfo.InvariantCulture);
		}

		public void CommitChanges(bool silent = false)
		{
			// When RequestPaymentEdit returns true, the method returns before any of the saving
			// below.
			if (BusinessDomain.RequestPaymentEdit(this))
				return;

			// Captured before the save call, so the Advance check below reflects whether the
			// payment existed before this commit.
			bool isNew = id < 0;
			// Saves the payment, then raises OnPaymentCommitted unless silent is true.
			BusinessDomain.DataAccessProvider.AddUpdatePayment(this);

			if (!silent)
				BusinessDomain.OnPaymentCommitted(this);

			// An existing advance saved with a zero amount also has its advance operation id
			// deleted. DeleteAllForOperation relies on this when it zeroes an advance.
			if (!isNew && operationType == OperationType.Advance && Number.IsZero(quantity))
				BusinessDomain.DataAccessProvider.DeleteOperationId(OperationType.Advance, id);

			// A payment whose transaction number carries a voucher id marks a one-time, active
			// voucher as Passive after the payment is saved. Vouchers that are missing, reusable
			// or already inactive are left alone.
			long? voucherId = VoucherId;

			if (voucherId == null)
				return;

			Voucher voucher = Voucher.Cache.GetById(voucherId.Value);

			if (voucher == null || !voucher.IsOneTimeUse || voucher.Status != VoucherStatus.Active)
				return;

			voucher.Status = VoucherStatus.Passive;
			voucher.CommitChanges();
		}

		/// <summary>
		/// Saves an advance payment inside a ReadCommitted transaction. A new advance with a zero
		/// amount is skipped entirely.
		/// </summary>
		public void CommitAdvance(OperationType operType = OperationType.Advance)
		{
			bool isNew = id < 0;

			if (isNew && Number.IsZero(quantity))
				return;

			using (var transaction = new DbTransaction(BusinessDomain.DataAccessProvider, IsolationLevel.ReadCommitted))
			{
				transaction.SnapshotObject(this, false);

				// A new advance is stamped as Paid by the logged-in user. A sign of 0 defaults to
				// 1 and location 0 defaults to 1. It also gets a fresh operation number, taken per
				// location only when DocumentNumbersPerLocation is on and otherwise from the
				// shared series 0.
				if (isNew)
				{
					mode = PaymentMode.Paid;
					userId = BusinessDomain.LoggedInUser.Id;
					operationType = operType;

					if (Sign == 0)
						Sign = 1;

					if (locationId == 0)
						locationId = 1;

					long numberLocationId = BusinessDomain.AppConfiguration.DocumentNumbersPerLocation ? locationId : 0;
					operationId = BusinessDomain.DataAccessProvider.CreateNewOperationId(OperationType.Advance, numberLocationId, (OperationState)(-1));
				}

				BusinessDomain.DataAccessProvider.AddUpdatePayment(this);

				// Only new advances whose payment type is cash get a cash book entry. If
				// TurnoverType is null, the default turnover for the operation type and sign is
				// used, falling back to that id cast to BaseTurnoverType.
				if (isNew && Sign != 0 && Type.BaseType == BasePaymentType.Cash)
				{
					TurnoverType defaultTurnoverType = TurnoverType ?? TurnoverType.Cache.GetById(TurnoverType.GetDefaultId(operationType, Sign));

					CashBookEntry = new CashBookEntry(this)
					{
						OperationNumber = OperationId,
						PartnerName = PartnerName,
						TurnoverType = defaultTurnoverType?.BaseType ?? (BaseTurnoverType)TurnoverType.GetDefaultId(operationType, Sign),
						DescriptionTemplate = Translator.GetString("CashAdvanceTemplate"),
						LocationId = locationId
					};

					CashBookEntry.CommitChanges();
				}

				// Complete is called only after both the payment and the cash entry are committed;
				// an exception before it skips Complete.
				transaction.Complete();
			}

			// Raised after the transaction scope has closed, and only for advances created by this
			// call.
			if (isNew)
				BusinessDomain.OnPaymentCommitted(this);
		}

		/// <summary>
		/// Builds an unsaved, negative-signed copy of this advance that records its use against an
		/// operation, or against none when operation is null. The location comes from the operation
		/// when one is given, otherwise from the advance. Calling it on a payment that is not an
		/// advance throws.
		/// </summary>
		public Payment CreateAdvanceUsage(Operation operation)
		{
			if (operationType != OperationType.Advance)
				throw new Exception("AdvanceOnlyException");

			// MemberwiseClone copies every field, including originalQuantity, CashBookEntry and
			// the PropertyChanged subscribers. Any field not reset below therefore still matches
			// the advance.
			var payment = (Payment)Clone();
			payment.Id = -1;
			payment.Sign = -1;
			payment.TypeId = TypeId;
			payment.Type.BaseType = BasePaymentType.ElctronicCreditCard;
			payment.LocationId = operation?.LocationId ?? LocationId;
			payment.ParentOperation = operation;
			payment.TurnoverTypeId = TurnoverTypeId;
			payment.PaymentAccountId = PaymentAccountId;
			return payment;
		}

		public static Payment GetById(long paymentId) => BusinessDomain.DataAccessProvider.GetPaymentById<Payment>(paymentId);

		/// <summary>
		/// Location and partner locks of the logged-in user are passed on only when they are
		/// positive; zero or negative means no lock.
		/// </summary>
		public static LazyListModel<Payment> GetAll(DateTime? fromDate = null, DateTime? toDate = null, bool onlyPaid = false, PartnerType partnerType = PartnerType.All, PaymentBalanceState paidState = PaymentBalanceState.All, bool includeDocumentData = false)
		{
			// ensure we set the location lock only when it makes sense to be set!
			long? locationLock = null;

			if (BusinessDomain.LoggedInUser.LockedLocationId > 0)
				locationLock = BusinessDomain.LoggedInUser.LockedLocationId;

			long? partnerLock = null;

			if (BusinessDomain.LoggedInUser.LockedPartnerId > 0)
				partnerLock = BusinessDomain.LoggedInUser.LockedPartnerId;

			return BusinessDomain.DataAccessProvider.GetAllPaymentsPerOperation<Payment>(fromDate, toDate, locationLock, partnerLock, onlyPaid, partnerType, paidState, includeDocumentData);
		}

		public static IManageableListModel<Payment> GetAll(DataQuery dataQuery) => BusinessDomain.DataAccessProvider.GetAllPayments<Payment>(dataQuery);

		/// <summary>
		/// Purchase-side operations (Ask, DeliveryNote, ProductionOut, Waste, Purchase) give -1.
		/// Sale-side and advance operations give 1, and every other type gives 0.
		/// </summary>
		public static int GetDefaultSign(OperationType operType)
		{
			switch (operType)
			{
				case OperationType.Ask:
				case OperationType.DeliveryNote:
				case OperationType.ProductionOut:
				case OperationType.Waste:
				case OperationType.Purchase:
					return -1;
				case OperationType.Sale:
				case OperationType.InitialStockCount:
				case OperationType.WorksheetForStockCount:
				case OperationType.Order:
				case OperationType.Invoice:
				case OperationType.Advance:
				case OperationType.Offer:
				case OperationType.DebtAssignment:
				case OperationType.ProductionIn:
					return 1;
				default:
					return 0;
			}
		}

		/// <summary>
		/// The -2 entry stands for "All" in these pick lists and is not a value any payment's Sign
		/// or Mode is given by this class.
		/// </summary>
		public static KeyValuePair<int, string>[] GetAllSignTypes() => new KeyValuePair<int, string>[]
		{
			new KeyValuePair<int, string>(-2, Translator.GetString("All")),
			new KeyValuePair<int, string>(1, Translator.GetString("Income")),
			new KeyValuePair<int, string>(-1, Translator.GetString("Expense")),
			new KeyValuePair<int, string>(0, Translator.GetString("Unknown", "PaymentType")),
		};

		public static KeyValuePair<int, string>[] GetAllModeTypes() => new KeyValuePair<int, string>[]
		{
			new KeyValuePair<int, string>(-2, Translator.GetString("All")),
			new KeyValuePair<int, string>(-1, Translator.GetString("Planned")),
			new KeyValuePair<int, string>(1, Translator.GetString("Paid")),
		};

		public static KeyValuePair<PaymentBalanceState, string>[] GetAllBalanceStates() => new KeyValuePair<PaymentBalanceState, string>[]
		{
			new KeyValuePair<PaymentBalanceState, string>(PaymentBalanceState.All, Translator.GetString("AllEntities", "PaymentBalanceState")),
			new KeyValuePair<PaymentBalanceState, string>(PaymentBalanceState.PartiallyPaid, Translator.GetString("Paid", "PaymentBalanceState")),
			new KeyValuePair<PaymentBalanceState, string>(PaymentBalanceState.FullyPaid, Translator.GetString("FullyPaid", "PaymentBalanceState")),
		};

		public static IManageableListModel<Payment> GetAdvancesInfo(long partnerId) => BusinessDomain.DataAccessProvider.GetAdvancePaymentsInfo<Payment>(partnerId);

		public static IManageableListModel<Payment> GetAdvances(DataQuery dataQuery)
		{
			// Adds the partner lock filter to the caller's own DataQuery, so the passed query
			// object is changed.
			if (BusinessDomain.LoggedInUser.LockedPartnerId > 0)
			{
				dataQuery.Filters.Add(new DataFilter(new DbField(DataField.PaymentPartnerId))
				{
					Values = new object[] { BusinessDomain.LoggedInUser.LockedPartnerId }
				});
			}

			return BusinessDomain.DataAccessProvider.GetAdvancePayments<Payment>(dataQuery);
		}

		public static LazyListModel<Payment> GetDuePerOperation(long partnerId, bool incomming) => BusinessDomain.DataAccessProvider.GetDuePaymentsPerOperation<Payment>(partnerId, incomming);

		/// <summary>
		/// A shallow copy: reference fields such as ParentOperation, CashBookEntry and the cached
		/// types are shared with the source.
		/// </summary>
		public object Clone()
		{
			return MemberwiseClone();
		}

		/// <summary>
		/// Checks whether the advances can be spread over the operations. It returns true when the
		/// advances match the outstanding total exactly, or when they exceed it for at most one
		/// partner. When they fall short, it returns true only if no operation mixes VAT groups. As
		/// a side effect, it loads details and fills in a missing Debt on each operation.
		/// </summary>
		public static bool CanDistributeAdvances(IEnumerable<Payment> advances, IEnumerable<Operation> operations, out string errorMessage)
		{
			errorMessage = null;

			double operationSum = 0;
			HashSet<long> partners = new HashSet<long>();

			Operation constraintFailure = null;

			foreach (Operation operation in operations)
			{
				operation.LoadDetails(false);

				if (operation.Debt == null)
					operation.Debt = GetForOperation(operation, PaymentMode.Due).FirstOrDefault() ?? new Payment(operation, 1, PaymentMode.Due);

				// Adds the unpaid rest of each operation with its default sign. For example, a
				// Sale with debt 100 and 30 paid adds +70, and a Purchase with debt 50 and nothing
				// paid adds -50, giving 20.
				operationSum += GetDefaultSign(operation.OperationType) * (operation.Debt.Quantity - GetForOperation(operation, PaymentMode.Paid).Sum(paid => paid.Quantity));

				partners.Add(operation.PartnerId);
				// Only the last operation found with more than one VAT group is kept for the error
				// text.
				if (operation.DetailsBase.GroupBy(detail => detail.VatGroup.Id).Count() > 1)
					constraintFailure = operation;
			}

			// The absolute value is taken, so a net expense balance is compared with advances the
			// same way as a net income balance.
			operationSum = Currency.Round(Math.Abs(operationSum), PriceType.Unknown);

			var advancesSum = Currency.Round(advances.Sum(p => p.Quantity), PriceType.Unknown);
			if (Number.IsEqualTo(operationSum, advancesSum))
				return true;

			// Advances larger than the outstanding total are only allowed when every operation
			// belongs to the same partner, or when there are no operations.
			if (operationSum < advancesSum)
			{
				if (partners.Count <= 1)
					return true;

				errorMessage = String.Format(Translator.GetString("AdvanceDistributionNeedsSamePartnerException"));
				return false;
			}

			if (constraintFailure == null)
				return true;

			errorMessage = String.Format(Translator.GetString("AdvanceDistributionNeedsSameVatException" +
				Translator.GetOperationTypeName(constraintFailure.OperationType) + " " + constraintFailure.FormattedOperationNumber + "P2"));

			return false;
		}

		/// <summary>
		/// Spends the given advances on the partner's dues, earliest EndDate first. It returns the
		/// paid payments created. Advances used up are removed from the list.
		/// </summary>
		public static List<Payment> DistributeAdvances(IList<Payment> advances, long partnerId)
		{
			var result = new List<Payment>();
			var duePayments = Partner.GetDuePayments(partnerId).OrderBy(p => p.EndDate).ToArray();

			// When the dues exceed the advances, only dues whose operation still exists and has a
			// single VAT group are kept for the spreading.
			if (duePayments.Sum(p => p.Quantity) > advances.Sum(p => p.Quantity))
				duePayments = duePayments.Where(p =>
				{
					Operation operation = Operation.GetById(p.OperationType, p.OperationId);
					if (operation == null)
						return false;

					operation.LoadDetails(false);
					return operation.DetailsBase.GroupBy(detail => detail.VatGroup.Id).Count() == 1;
				}).ToArray();

			long typeId;
			long locationId, paymentAccountId;

			// A single advance passes its type, location and account on to any balancing advance
			// created below; otherwise fixed ids are used.
			if (advances.Count == 1)
			{
				typeId = advances[0].TypeId;
				locationId = advances[0].LocationId;
				paymentAccountId = advances[0].PaymentAccountId;
			}
			else
			{
				typeId = 4;
				locationId = 1;
				paymentAccountId = 1;
			}

			DistributeAdvances(advances, duePayments, result);

			// After the first pass, the positive-signed and negative-signed dues left over are
			// summed separately.
			var advancesSum = duePayments.Where(p => p.Sign > 0).Sum(p => p.Quantity);
			var otherSum = duePayments.Where(p => p.Sign < 0).Sum(p => p.Quantity);

			// When both signs are left with the same nonzero amount, a matching pair of advances
			// (+amount and -amount) is added so the two sides can cancel out. The partner's
			// advance info is then appended and a second pass is run.
			if (Number.IsEqualTo(advancesSum, otherSum) && otherSum > 0)
			{
				var newAdvance = new Payment { Date = BusinessDomain.Today, Sign = 1, Quantity = otherSum, TypeId = typeId, LocationId = locationId, PaymentAccountId = paymentAccountId, UserId = BusinessDomain.LoggedInUser.Id };
				advances.Add(newAdvance);

				newAdvance = (Payment)newAdvance.Clone();
				newAdvance.Sign = -1;
				advances.Add(newAdvance);

				foreach (Payment info in GetAdvancesInfo(partnerId))
					advances.Add(info);

				DistributeAdvances(advances, duePayments, result);
			}

			// When nothing was due and nothing was spent, the advances themselves are returned as
			// the result.
			if (Number.IsZero(otherSum) && Number.IsZero(advancesSum) && result.Count == 0)
				result.AddRange(advances);

			return result;
		}

		/// <summary>
		/// Spreads advances over the unpaid rest of the given operations. Each operation's Debt is
		/// cloned and reduced by what is already paid, so the Debt objects themselves are not
		/// reduced.
		/// </summary>
		public static List<Payment> DistributeAdvances(IList<Payment> advances, IEnumerable<Operation> operations)
		{
			var result = new List<Payment>();
			var dues = operations.Select(operation => {
				if (operation.Debt == null)
					operation.Debt = GetForOperation(operation, PaymentMode.Due).FirstOrDefault() ?? new Payment(operation, 1, PaymentMode.Due);

				var clone = (Payment)operation.Debt.Clone();
				clone.Quantity -= GetForOperation(operation, PaymentMode.Paid).Sum(paid => paid.Quantity);
				return clone;
			}).ToArray();

			long typeId;
			long locationId, paymentAccountId;

			if (advances.Count == 1)
			{
				typeId = advances[0].TypeId;
				locationId = advances[0].LocationId;
				paymentAccountId = advances[0].PaymentAccountId;
			}
			else
			{
				typeId = 4;
				locationId = 1;
				paymentAccountId = 1;
			}

			DistributeAdvances(advances, dues, result);

			var advancesSum = dues.Where(p => p.Sign > 0).Sum(p => p.Quantity);
			var otherSum = dues.Where(p => p.Sign < 0).Sum(p => p.Quantity);

			if (Number.IsEqualTo(advancesSum, otherSum) && otherSum > 0)
			{
				var newAdvance = new Payment { Date = BusinessDomain.Today, Sign = 1, Quantity = otherSum, TypeId = typeId, LocationId = locationId, PaymentAccountId = paymentAccountId, UserId = BusinessDomain.LoggedInUser.Id };
				advances.Add(newAdvance);

				newAdvance = (Payment)newAdvance.Clone();
				newAdvance.Sign = -1;
				advances.Add(newAdvance);

				DistributeAdvances(advances, dues, result);
			}

			if (Number.IsZero(otherSum) && Number.IsZero(advancesSum) && result.Count == 0)
				result.AddRange(advances);

			// A second balancing step by amount sign: dues still owed are compared with dues that
			// are overpaid (negative remaining amounts). When they are equal, a zero-amount
			// advance is added and the dues are processed from the most negative upward.
			advancesSum = dues.Where(p => p.Quantity > 0).Sum(p => p.Quantity);
			otherSum = dues.Where(p => p.Quantity < 0).Sum(p => -p.Quantity);

			if (Number.IsEqualTo(advancesSum, otherSum) && advancesSum > 0)
			{
				var newAdvance = new Payment { Date = BusinessDomain.Today, Sign = 1, Quantity = 0, TypeId = typeId, LocationId = locationId, PaymentAccountId = paymentAccountId, UserId = BusinessDomain.LoggedInUser.Id };
				advances.Add(newAdvance);

				DistributeAdvances(advances, dues.OrderBy(p => p.Quantity).ToList(), result);
			}

			if (Number.IsZero(otherSum) && Number.IsZero(advancesSum) && result.Count == 0)
				result.AddRange(advances);

			return result;
		}

		/// <summary>
		/// The core pass used by both overloads. Each advance is spent, in list order, on dues that
		/// share its sign and still have an amount left. Both the advance and the due are reduced
		/// in place. Advances that reach zero are removed from the list.
		/// </summary>
		public static void DistributeAdvances(IList<Payment> advances, IList<Payment> duePayments, ICollection<Payment> addedPayments)
		{
			for (int i = 0; i < advances.Count; i++)
			{
				Payment advanceClone = advances[i];

				// Captures the starting amount before any spending, so the usage recorded after
				// the loop can be worked out.
				if (!advanceClone.originalQuantity.HasValue)
					advanceClone.originalQuantity = advanceClone.quantity;

				foreach (Payment payment in duePayments)
				{
					// ignore payments of different signs!
					if (Number.IsZero(payment.Quantity) || payment.Sign != advanceClone.Sign)
						continue;

					var advPayment = (Payment)payment.Clone();
					advPayment.Id = -1;
					advPayment.Mode = PaymentMode.Paid;
					advPayment.Date = advanceClone.Date;
					// Each match pays the smaller of the two amounts. For example, advance 100
					// against dues 60 and 70 pays 60 and then 40. That stops the loop with 30
					// still due on the second.
					advPayment.Quantity = Math.Min(advanceClone.Quantity, payment.Quantity);
					advPayment.TypeId = advanceClone.TypeId;
					advPayment.TurnoverTypeId = advanceClone.TurnoverTypeId;

					// A zero turnover type or account on the advance falls back to the operation's
					// default turnover and account 1.
					if (advPayment.TurnoverTypeId == 0)
						advPayment.TurnoverTypeId = TurnoverType.GetDefaultId(advPayment.OperationType, advPayment.Sign);

					advPayment.PaymentAccountId = advanceClone.PaymentAccountId;

					if (advPayment.PaymentAccountId == 0)
						advPayment.PaymentAccountId = 1;

					PaymentAccountRule.ApplyForPayment(null, advPayment);
					advPayment.Description = advanceClone.Description;

					// The advance's location replaces the due's location only when it is positive
					// and not 1.
					if (advanceClone.LocationId != 1 && advanceClone.LocationId > 0)
						advPayment.LocationId = advanceClone.LocationId;

					advPayment.UserId = advanceClone.UserId;
					advPayment.CommitChanges(silent: false);
					addedPayments.Add(advPayment);

					advanceClone.Quantity -= advPayment.Quantity;
					payment.Quantity -= advPayment.Quantity;

					// For cash payments, the advance's own cash book entry, if any, is set to the
					// amount left. A new entry records this payment, marked as incoming advance
					// cash for a positive sign and outgoing refund cash otherwise.
					if (advPayment.Type.BaseType == BasePaymentType.Cash)
					{
						if (advanceClone.CashBookEntry != null)
						{
							advanceClone.CashBookEntry.Amount = advanceClone.quantity;
							advanceClone.CashBookEntry.CommitChanges();
						}

						var entry = new CashBookEntry(advPayment)
						{
							OperationNumber = advPayment.OperationId,
							PartnerName = advPayment.PartnerName,
							LocationId = advPayment.LocationId,
							Description = String.Format("{0} {1} {2}", Translator.GetOperationTypeGlobalName(advPayment.OperationType),
								Operation.GetFormattedOperationNumber(advPayment.OperationId), advPayment.PartnerName)
						};

						if (advPayment.Sign > 0)
						{
							entry.PaymentDirection = TurnoverDirection.Incoming;
							entry.TurnoverType = BaseTurnoverType.PartnerAdvanceCash;
						}
						else
						{
							entry.PaymentDirection = TurnoverDirection.Outgoing;
							entry.TurnoverType = BaseTurnoverType.PartnerAdvanceRefundCash;
						}

						entry.CommitChanges();
						advPayment.CashBookEntry = entry;
					}

					if (Number.IsZero(advanceClone.Quantity))
						break;
				}

				// A stored advance (Id > 0) that was partly or fully spent gets a negative usage
				// payment for the spent amount. For example, an original of 100 with 40 left
				// records 60.
				if (advanceClone.Quantity < advanceClone.OriginalQuantity && advanceClone.Id > 0)
				{
					var partialPayment = advanceClone.CreateAdvanceUsage(null);
					partialPayment.Date = BusinessDomain.Today;
					partialPayment.Quantity = advanceClone.OriginalQuantity - advanceClone.Quantity;
					partialPayment.Description = advanceClone.Description;

					if (advanceClone.LocationId != 1)
						partialPayment.LocationId = advanceClone.LocationId;

					partialPayment.CommitAdvance();
				}

				if (!Number.IsZero(advanceClone.Quantity))
					continue;

				// Stepping the index back keeps the next advance from being skipped after the
				// removal.
				advances.RemoveAt(i);
				i--;
			}
		}

		/// <summary>
		/// Deletion stores the payment with a zero amount through the normal save call and writes a
		/// log entry with the previous amount. OnPaymentDeleting is raised only for Paid payments.
		/// </summary>
		public void Delete()
		{
			if (mode == PaymentMode.Paid)
				BusinessDomain.OnPaymentDeleting(this);

			bool isNew = id < 0;

			double oldQuantity = quantity;
			// Set through the field, so no PropertyChanged is raised and originalQuantity is left
			// unchanged.
			quantity = 0;
			BusinessDomain.DataAccessProvider.AddUpdatePayment(this);

			if (!isNew && operationType == OperationType.Advance)
				BusinessDomain.DataAccessProvider.DeleteOperationId(OperationType.Advance, id);

			ApplicationLogEntry.AddNew(String.Format(Translator.GetString("PaymentDeletedX"), Translator.GetOperationTypeGlobalName(OperationType),
				Operation.GetFormattedOperationNumber(OperationId), PartnerName, Currency.ToString(oldQuantity, PriceType.Sale)));
		}

		/// <summary>
		/// Zeros this payment, or all paid payments of its operation, and saves. It returns false
		/// on a failed save, a missing operation or when nothing was paid.
		/// </summary>
		public bool DeleteAllForOperation(Action<string> onWarning)
		{
			if (OperationType == OperationType.Advance)
			{
				// For an advance, CommitChanges with a zero amount also deletes the advance
				// operation id.
				Quantity = 0;

				try
				{
					CommitChanges();
				}
				catch (Exception ex)
				{
					ErrorHandling.LogException(ex, null, ErrorSeverity.Error);
					return false;
				}

				return true;
			}

			var operation = Operation.GetById(OperationType, OperationId);

			if (operation == null)
				return false;

			operation.Payments.AddRange(GetForOperation(operation, PaymentMode.Paid));

			// This check is also true when the list is empty, so an operation without payments
			// triggers the warning too.
			if (operation.Payments.All(p => p.Mode != PaymentMode.Paid))
			{
				if (onWarning != null)
					onWarning(Translator.GetString("PaymentsNotInitiated"));

				return false;
			}

			foreach (Payment payment in operation.Payments)
				payment.Quantity = 0;

			try
			{
				operation.CommitPayments();
			}
			catch (Exception ex)
			{
				ErrorHandling.LogException(ex, null, ErrorSeverity.Error);
				return false;
			}

			return true;
		}

		public static IEnumerable<string> GetRecentDescriptions() => BusinessDomain.DataAccessProvider.GetRecentPaymentDescriptions();

		public event PropertyChangedEventHandler PropertyChanged;

		/// <summary>
		/// Within this class, only the Quantity setter raises this event.
		/// </summary>
		private void OnPropertyChanged(string propertyName)
		{
			if (this.PropertyChanged != null)
				this.PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
		}

		/// <summary>
		/// Runs each check in turn. The callback decides whether to go on, and returning false
		/// stops with false. If the callback accepts every error, the method still returns true.
		/// The last two checks both report index 3.
		/// </summary>
		public bool Validate(ValidateCallback callback, StateHolder state)
		{
			if (callback == null)
				throw new ArgumentNullException("callback");

			if (Quantity <= 0 && !callback(new ValidationErrorArgs(Translator.GetString("ValueShouldBeDifferentThanZero"), ErrorSeverity.Error, 0, state)))
				return false;

			if (Type == null && !callback(new ValidationErrorArgs(Translator.GetString("PaymentTypeRequired"), ErrorSeverity.Error, 1, state)))
				return false;

			if (Partner.Cache.GetById(partnerId) == null && !callback(new ValidationErrorArgs(Translator.GetString("PartnerNotSpecified"), ErrorSeverity.Error, 2, state)))
				return false;

			if (TurnoverType == null && !callback(new ValidationErrorArgs(Translator.GetString("TurnoverTypeRequired"), ErrorSeverity.Error, 3, state)))
				return false;

			if (PaymentAccount.Cache.GetById(PaymentAccountId) == null && !callback(new ValidationErrorArgs(Translator.GetString("PaymentAccountIsRequired"), ErrorSeverity.Error, 3, state)))
				return false;

			return true;
		}
	}
}
