/*
 * Holds the choices from a payment dialog (amount entered, payment type, use of advances, and
 * print or export flags) and turns them into payments, printing and a follow-up screen.
 * EnsurePayment adds cash and advance payments to an operation and returns the list to print.
 * PrintPayments sends that list, together with a sale, to the device manager, retrying or deleting
 * payments on hardware errors. GetAfterSaleIntent then chooses whether to open the invoice or
 * waybill flow. GetPayment builds a standalone cash payment for a partner.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Android.Content;
using Android.OS;
using Android.Views;

using Android.Widget;
using Warehouse.Business;
using Warehouse.Business.Entities;
using Warehouse.Business.Devices;
using Warehouse.Business.Operations;
using Warehouse.Data;
using Warehouse.Data.DataBinding;

namespace LanviTia.Controls
{
    class PaymentDialogResult
    {
        public double TotalToPay { get; set; }
        public double PaymentEntered { get; set; }
        public long PaymentTypeId { get; set; }

        public bool UseAdvances { get; set; }
        public bool PrintCashReceipt { get; set; }
        public bool PrintCustomerOrder { get; set; }
        public bool PrintInvoice { get; set; }
        public bool SendToRsGe { get; set; }
        

        public List<Payment> Advances { get; set; }

        public bool IsPayOut { get; set; }

        /// <summary>
        /// op.Payments receives the amount that actually settles the operation, while finalPayments
        /// holds what the customer handed over, for the receipt. For example, with a total of 80
        /// and 100 entered, op gets 80 and finalPayments gets 100.
        /// </summary>
        public void EnsurePayment(Warehouse.Business.Operations.Operation op, out List<Payment> finalPayments)
        {
            long? ruleAccountId;
            long? ruleTurnoverTypeId;

            Warehouse.Business.Entities.PaymentAccountRule.ApplyForPayment(op, PaymentTypeId, out ruleAccountId,
                out ruleTurnoverTypeId);

            // The account chosen by the payment rule is used only if it exists in the cache.
            // Otherwise account 1 is used, which is also the fallback when the rule names none.
            long accountId = PaymentAccount.Cache.GetById(ruleAccountId ?? 1L)?.Id ?? 1L;
            // Without a rule, the turnover type falls back to the default for the operation type
            // and its default payment sign.
            long turnoverTypeId = ruleTurnoverTypeId ?? Warehouse.Business.Entities.TurnoverType.GetDefaultId(op.OperationType, Payment.GetDefaultSign(op.OperationType));

            var paid = Math.Min(PaymentEntered, TotalToPay);
            if (paid > 0)
            {
                op.Payments.Add(new Payment(op, PaymentTypeId, PaymentMode.Cash)
                {
                    Quantity = paid, PaymentAccountId = accountId, TurnoverTypeId = turnoverTypeId 
                });
            }

            finalPayments = new List<Payment>();

            if (PaymentEntered > 0)
            {
                finalPayments.Add(new Payment(op, PaymentTypeId, PaymentMode.Cash)
                {
                    Quantity = PaymentEntered, PaymentAccountId = accountId, TurnoverTypeId = turnoverTypeId 
                });
            }

            // Advances must be set whenever UseAdvances is true, because the list is enumerated
            // below.
            if (!UseAdvances)
            {
                return;
            }

            // Advances cover whatever the cash left unpaid of the VAT-inclusive operation total,
            // not of TotalToPay.
            var toBeUsed = op.TotalPlusVAT - paid;
            // A single combined advance payment is created lazily from the first advance used and
            // grows with each later advance. None is created if the cash already covers the total.
            Payment advancePayment = null;
            foreach (var advance in Advances)
            {
                if (toBeUsed <= 0)
                {
                    return;
                }


                // The clone gets Id -1 and today's date, and is re-pointed at this operation, its
                // location and the logged-in user. It starts at quantity 0, and account rules are
                // reapplied for the new operation.
                if (advancePayment == null)
                {
                    advancePayment = (Payment)advance.Clone();
                    advancePayment.Id = -1;
                    advancePayment.Sign = 1;
                    advancePayment.Date = BusinessDomain.Today;
                    advancePayment.TypeId = 4;
                    advancePayment.Type.BaseType = BasePaymentType.AdvancePayment;
                    advancePayment.OperationType = op.OperationType;
                    advancePayment.OperationId = op.Id;
                    advancePayment.LocationId = op.LocationId;
                    advancePayment.ParentOperation = op;
                    advancePayment.Quantity = 0;
                    advancePayment.UserId = BusinessDomain.LoggedInUser.Id;
                    Warehouse.Business.Entities.PaymentAccountRule.ApplyForPayment(op, advancePayment);
                    op.Payments.Add(advancePayment);
                    finalPayments.Add(advancePayment);
                }

                // Each advance contributes at most what remains. For example, with 70 left and
                // advances of 50 and 40, it uses 50 then 20, giving an advance payment of 70 and
                // two external usages.
                double used = Math.Min(toBeUsed, advance.Quantity);
                var externalPayment = advance.CreateAdvanceUsage(op);
                externalPayment.Quantity = Currency.Round(used);
                op.ExternalPayments.Add(externalPayment);
                advancePayment.Quantity = Currency.Round(advancePayment.Quantity + used);
                toBeUsed = toBeUsed - used;
            }
        }

        /// <summary>
        /// The payment uses account 1 and a sign of -1 for pay-outs. partner must not be null.
        /// </summary>
        public Payment GetPayment(Partner partner)
        {
            return new Payment()
                {
                    Date = BusinessDomain.Today,
                    Quantity = PaymentEntered,
                    Sign = IsPayOut ? -1 : 1,
                    Mode = PaymentMode.Cash,
                    PartnerId = partner.Id,
                    PartnerName = partner.Name,
                    TypeId = PaymentTypeId,
                    UserId = BusinessDomain.LoggedInUser.Id,
                    PaymentAccountId = 1
                };
        }

        /// <summary>
        /// Returns false when printing failed and the user chose not to retry, or when no sale
        /// could be built; in both cases the payments are deleted if deletePaymentsOnHardwareError
        /// is set. Returns true after printing, and also when there is neither a sale nor any
        /// payment.
        /// </summary>
        public bool PrintPayments(IList<Payment> payments, Operation operation = null, bool deletePaymentsOnHardwareError = true)
        {
            // A cash receipt is printed only when requested.
            FinalizeAction printerAction = FinalizeAction.NoAction;

            if (PrintCashReceipt)
            {
                var pt = PaymentType.Cache.GetById(PaymentTypeId);
                // The drawer opens and a receipt prints if money was entered, advances were used,
                // or the payment type asks for full-payment printing on partly paid sales.
                if (PaymentEntered > 0 || UseAdvances || pt != null && pt.PrintFullPaymentIfSaleNotFullyPaid)
                {
                    printerAction |= FinalizeAction.OpenCashDrawer | FinalizeAction.PrintCashReceipt;
                }
            }

            // When any payment is negative, only the leading positive payments are kept. For
            // example, 10, 5, -3, 7 becomes 10, 5, because the loop stops at the first
            // non-positive one.
            if (payments.Any(p => p.Quantity < 0))
            {
                var newPayments = new List<Payment>();
                foreach (var payment in payments)
                {
                    if (payment.Quantity <= 0)
                    {
                        break;
                    }
                    newPayments.Add(payment);
                }
                payments = newPayments;
            }

            Sale sale = operation as Sale;
            HardwareErrorResponse response = default(HardwareErrorResponse);

            if (sale != null || payments.Count > 0)
            {
                // When no sale was passed in, the first payment whose sale has a receipt with a
                // unique sale number supplies the sale. Sales without such a receipt are skipped.
                if (sale == null)
                {
                    foreach (var payment in payments)
                    {
                        if (payment.OperationType == OperationType.Sales)
                        {
                            sale = Sale.GetById(payment.OperationId);
                            if (sale != null)
                            {
                                sale.Receipt = ECRReceipt.GetForOperation(sale).FirstOrDefault();
                                if (sale.Receipt?.CheckContainsUniqueSaleNumber()==true)
                                {
                                    break;
                                }
                                sale = null;
                            }
                        }
                    }
                }

                if (sale != null && sale.Receipt == null)
                {
                    sale.Receipt = ECRReceipt.GetForOperation(sale).FirstOrDefault();
                }

                // No sale was found, so payments is non-empty here, and GetFakeSale builds a sale
                // from them.
                if (sale == null)
                {
                    sale = GetFakeSale(payments);
                }

                if (sale != null)
                {
                    // Loops while the hardware error handler asks for a retry. A successful call
                    // leaves Retry false and ends the loop.
                    do
                    {
                        response.Retry = false;
                        try
                        {
                            BusinessDomain.DeviceManager.FinalizeOperation(
                                new FinalizeOperationOptions
                                    {
                                        CashReceiptSale = sale,
                                        FinalPayments = new BindList<Payment>(payments),
                                        Action = printerAction,
                                        PrimaryPaymentTypeId = PaymentTypeId,
                                    }
                                );
                        }
                        catch (HardwareErrorException ex)
                        {
                            response = BusinessDomain.DeviceManager.HandleHardwareError(ex);
                            if (!response.Retry)
                            {
                                if (deletePaymentsOnHardwareError)
                                {
                                    foreach (var payment in payments)
                                    {
                                        payment.Delete();
                                    }
                                }
                                return false;
                            }
                        }
                    } while (response.Retry);

                }
                else
                {
                    if (deletePaymentsOnHardwareError)
                    {
                        foreach (var payment in payments)
                        {
                            payment.Delete();
                        }
                    }
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// Needs at least one payment; the first one supplies partner, location and user. A missing
        /// location name is filled from the location cache. The sale has one detail, item 1 with
        /// quantity 1, priced with VAT at the sum of all payments (for example, 30 and 20 give 50).
        /// Returns null if the workflow rejects the item.
        /// </summary>
        private static Sale GetFakeSale(IList<Payment> payments)
        {
            var payment0 = payments.First();
            if (string.IsNullOrWhiteSpace(payment0.LocationName) && payment0.LocationId > 0)
            {
                var loc = Location.Cache.GetById(payment0.LocationId);
                if (loc != null)
                {
                    payment0.LocationName = loc.Name2;
                    payment0.LocationCode = loc.Code;
                }
            }
            var sale = new Sale()
                {
                    PartnerId = payment0.PartnerId,
                    PartnerName2 = payment0.PartnerName,
                    LocationId = payment0.LocationId,
                    Location2 = payment0.LocationName,
                    UserId = payment0.UserId,
                    UserName2 = BusinessDomain.LoggedInUser.Name,
                };
            var detail = new SaleDetail
                {
                    ItemId = 1L, 
                    ItemName = Translator.GetString("Advance Payment"), Quantity = 1,
                };
            detail.OriginalPriceOut = detail.SetWithVAT(payments.Sum(p => p.Quantity));
            sale.Details.Add(detail);
            if (!BusinessDomain.WorkflowManager.OnSaleItemEvaluating(sale))
            {
                return null;
            }
            return sale;
        }

        /// <summary>
        /// The invoice flag takes precedence, and its intent also carries the waybill flag when
        /// SendToRsGe is set. Returns null when neither flag is set or the sale has no details.
        /// </summary>
        public Intent GetAfterSaleIntent(Context context, Sale sale)
        {
            if (PrintInvoice)
            {
                var detail = sale.Details.FirstOrDefault();
                if (detail != null)
                {
                    var intent = new Intent(context, typeof(Activities.Root));
                    intent.PutExtra("locationId", sale.LocationId);
                    intent.PutExtra("partnerId", sale.PartnerId);
                    // The date is passed in the sortable "s" format, for example
                    // 2000-01-31T13:45:00.
                    intent.PutExtra("taxDate", sale.Date.ToString("s"));
                    intent.PutExtra("detailId", detail.DetailId);
                    intent.PutExtra("doInvoice", true);
                    intent.PutExtra("printCashReceipt", PrintCashReceipt);
                    intent.PutExtra("paymentType", PaymentTypeId);
                    if (SendToRsGe)
                    {
                        intent.PutExtra("doRsGeWaybill", true);
                    }

                    intent.AddFlags(ActivityFlags.ClearTop | ActivityFlags.NewTask);
                    return intent;
                }
            }
            else if (SendToRsGe)
            {
                var detail = sale.Details.FirstOrDefault();
                if (detail != null)
                {
                    var intent = new Intent(context, typeof(Activities.Root));
                    intent.PutExtra("locationId", sale.LocationId);
                    intent.PutExtra("partnerId", sale.PartnerId);
                    intent.PutExtra("detailId", detail.DetailId);
                    intent.PutExtra("doRsGeWaybill", true);
                    intent.AddFlags(ActivityFlags.ClearTop | ActivityFlags.NewTask);
                    return intent;
                }
            }
            return null;
        }
    }
}
