/*
 * Prints a fiscal receipt for an operation on `cashReceiptPrinter` and registers cash expenses on
 * it. `PrintReceipt` first completes the final payments and tops up a partial payment when the
 * primary payment type asks for it. It then chooses one of four ways to print the item rows, based
 * on printer attributes, printer capabilities and app configuration. After that it prints any
 * discount line, then payments, partner balance, signature and barcode. Each device call goes
 * through `TryDeviceCommand` with `options.SilentMode`, and progress is reported as a share of
 * detail rows plus final payments.
 */
using Warehouse.Business.Devices;
using Warehouse.Business.Entities;
using Warehouse.Business.Operations;
using Warehouse.Data;
using System;
using System.Linq;

namespace Warehouse.Business
{
    public abstract partial class DeviceManagerBase: IDisposable
    {
        private void PrintReceipt(FinalizeOperationOptions options, Warehouse.Business.Operations.Operation operation)
        {
	        // For a posted operation with no payments supplied, the paid payments are loaded from
	        // storage so the totals below reflect what was actually paid.
	        if (operation.State == OperationState.Posted && options.FinalPayments.Count == 0)
	        {
		        options.FinalPayments.AddRange(Payment.GetForOperation(operation, PaymentMode.Paid));
	        }

	        var finalPaymentsPayedAmount = options.FinalPayments.Sum(p => p.GetAmount());

	        // Partial payment top-up: with a total of 100 and 60 paid, 40 is added to the existing
	        // payment of the primary type, or to a new one, when that type has the flag set.
	        if (finalPaymentsPayedAmount < operation.TotalPlusVAT && options.PrimaryPaymentTypeId > 0L)
	        {
		        var paymentType = PaymentType.Cache.GetById(options.PrimaryPaymentTypeId);

		        if (paymentType?.PrintFullPaymentIfSaleNotFullyPaid ?? false)
		        {
			        var amountForPayment = Currency.Round(operation.TotalPlusVAT - finalPaymentsPayedAmount);

			        var paymentForType = options.FinalPayments.FirstOrDefault(p =>
				        p.TypeId == paymentType.Id);

			        if (paymentForType != null)
			        {
				        paymentForType.Quantity += amountForPayment;
			        }
			        else
			        {
				        options.FinalPayments.Add(new Payment(operation, paymentType.Id, PaymentMode.Paid)
				        {
					        Quantity = amountForPayment
				        });
			        }
		        }
	        }

	        double? vatPercentUsedToPrint = null;
	        FiscalPrinterTaxGroup? vatCodeUsedToPrint = null;
	        // VAT-exempt operations print every single-amount line at 0% with the exempt group
	        // code, falling back to group C when no exempt group exists.
	        if (operation.IsVATExempt)
	        {
		        vatPercentUsedToPrint = 0;
		        vatCodeUsedToPrint = VATGroup.GetExemptGroup()?.CodeValue ?? FiscalPrinterTaxGroup.C;
	        }

	        var details = operation.DetailsBase.ToList();
	        // Denominator for progress: one step per detail row plus one per final payment.
	        var total = details.Count + options.FinalPayments.Count;

	        var discountString = Translator.GetString("Discount");
	        var groupDiscountString = Translator.GetString("Group Discount");

	        // For non-exempt operations, the VAT percent and code of the last detail row are used
	        // for lines that print a lump amount.
	        var vatPercent = vatPercentUsedToPrint ?? details.Last().VatPercent;
	        var vatCodeValue = vatCodeUsedToPrint ?? details.Last().VatCodeValue;

	        var isSimpleDiscountVATGrouped =
		        details.Any(d => d.DiscountDocumentDetailId <= 0 && d.DiscountPercent > 0 && d.Discount > 0);

	        // Printer attributes are looked up by keys from the string table; a missing key counts
	        // as false.
	        var printingOptions = cashReceiptPrinter.GetAttributes();
	        var allowPrintingAllDetailRowsWithoutVATGroping =
		        printingOptions.TryGetValue(StringTable.GetString2(-1981897715), out var hasVatGroping) && (bool)hasVatGroping;
	        var allowPrintingTotalDiscount =
		        printingOptions.TryGetValue(StringTable.GetString2(-1981897462), out var doesntAllowDiscount) && (bool)doesntAllowDiscount;

	        var simpleDiscountAlreadyPrinted = details.Any(d =>
		        d.DiscountDocumentDetailId > 0 || d.DiscountPercent > 0 ||
		        d.DiscountedGoodsCode > 0 && d.Discount > 0);

	        // A subtotal discount is only printed when configuration enables it, the printer
	        // supports the command and some row carries a discount.
	        var printDiscountInDetailRows = BusinessDomain.AppConfiguration.PrintDiscountInSubtotalOnReceipts
	                                        && cashReceiptPrinter.SupportedCommands.Contains(
		                                        DeviceCommands.PrintDiscountInSubtotalOnReceipt)
	                                        && (isSimpleDiscountVATGrouped || simpleDiscountAlreadyPrinted);

	        // The rounded paid amount in base currency is compared with `TotalPlusVAT` in the
	        // branches below to detect a partially paid receipt.
	        var payedAmount = Currency.Round(
		        options.FinalPayments.Sum(p => p.GetAmountInBaseCurrency()));

	        // Printers that print totals only get a single item for the paid amount when the sale
	        // is partly paid, or else one item per VAT group.
	        if (cashReceiptPrinter.PrintTotalOnly)
	        {
		        printDiscountInDetailRows = false;

		        if (payedAmount < operation.TotalPlusVAT)
		        {
			        TryDeviceCommand(() => { AddItem(payedAmount, vatPercent, vatCodeValue); }, options.SilentMode, true);
		        }
		        else
		        {
			        foreach (var vatKvp in operation.TotalWithVATGrouped)
			        {
				        TryDeviceCommand(() => { AddItem(vatKvp, discountString, vatCodeValue); },
					        options.SilentMode, true);
			        }
		        }

		        // The whole detail share of progress is reported at once because rows are not
		        // printed individually here.
		        RaiseProgressStep((double)(details.Count * 100.0 / total), options);
	        }
	        else if (!allowPrintingTotalDiscount && payedAmount < operation.TotalPlusVAT)
	        {
		        printDiscountInDetailRows = false;

		        for (var i = 0; i < details.Count; i++)
		        {
			        var detail = details[i];

			        TryDeviceCommand(
				        () => { AddDetailRow(detail, discountString, groupDiscountString); },
				        options.SilentMode, true);

			        RaiseProgressStep(((i + 1) * 100.0) / total, options);
		        }
		        
		        TryDeviceCommand(() => { AddItem(payedAmount, vatPercent, vatCodeValue); }, options.SilentMode, true);
	        }
	        else if (!printDiscountInDetailRows && !allowPrintingAllDetailRowsWithoutVATGroping && simpleDiscountAlreadyPrinted)
	        {
		        for (var i = 0; i < details.Count; i++)
		        {
			        var detail = details[i];

			        TryDeviceCommand(
				        () => { AddDetailRow(detail, discountString, groupDiscountString); },
				        options.SilentMode, true);

			        RaiseProgressStep(((i + 1) * 100.0) / total, options);
		        }

		        foreach (var vatKvp in operation.TotalWithVATGrouped)
		        {
			        TryDeviceCommand(() => { AddItem(vatKvp, discountString, vatCodeValue); },
				        options.SilentMode, true);
		        }
	        }
	        else
	        {
		        var skipPriceCheck = false;

		        if (
			        printingOptions.TryGetValue(StringTable.GetString2(-1981897420), out var paysFiscalDiscount)
			        )
		        {
			        skipPriceCheck = (bool)paysFiscalDiscount;
		        }

		        // Rows with zero or negative quantity are moved to the end, scanning backwards so
		        // that moved rows are not visited again. Their order is reversed: A(-1), B(2),
		        // C(-3) becomes B, C, A.
		        if (simpleDiscountAlreadyPrinted && !printDiscountInDetailRows)
		        {
			        for (var i = details.Count - 1; i >= 0; i--)
			        {
				        var detail = details[i];

				        if (detail.Quantity <= 0)
				        {
					        details.RemoveAt(i);
					        details.Add(detail);
				        }
			        }
		        }

		        for (var i = 0; i < details.Count; i++)
		        {
			        var detail = details[i];

			        // Negative rows are left out here because the discount is printed afterwards
			        // as one operation discount.
			        if (detail.Quantity < 0 && printDiscountInDetailRows)
			        {
				        continue;
			        }

			        TryDeviceCommand(
				        () => { AddDetailRow(detail, discountString, groupDiscountString, skipPriceCheck); },
				        options.SilentMode, true);

			        RaiseProgressStep(((i + 1) * 100.0) / total, options);
		        }
	        }

	        if (printDiscountInDetailRows)
	        {
		        // The discount sums each row's `DiscountBase`, plus, for rows with a positive
		        // `CashDiscount`, that cash discount and `Quantity` times `FullBonusBase`.
		        var discountAmount = details.Sum(d => d.DiscountBase) + details.Where(d => d.CashDiscount > 0)
			        .Sum(d => d.CashDiscount + d.Quantity * d.FullBonusBase);

		        TryDeviceCommand(() => { AddOperationDiscount(discountAmount); }, options.SilentMode, true);
	        }
	        else if (BusinessDomain.AppConfiguration.PrintTotalDiscountOnReceipts && isSimpleDiscountVATGrouped)
	        {
                // Otherwise the total of discount-document amounts is printed as a label and value
                // spread across the printer's text width.
                var discountAmount =
		            Currency.ToString(details.Sum(d => d.DiscountDocumentDetailOperationAmountOnly));

                discountAmount = Str.ToKeyValue(Translator.GetString(StringTable.GetString2(-1981921760)),
	                discountAmount, cashReceiptPrinter.FiscalTextCharsPerLine, ' ');

                TryDeviceCommand(() =>
                {
	                PrintDiscountInSubtotalOnReceipt(discountAmount, printedTotal: false);
                }, options.SilentMode, true);
	        }

	        // Only the first payment of each `TypeId` is kept, ordered by `BasePaymentType`
	        // descending. When there are none, a cash payment with zero quantity is added; it is
	        // not printed but still advances progress.
	        var payments = options.FinalPayments.GroupBy(p => p.TypeId).Select(g => g.First()).
		        OrderByDescending(p => p.BasePaymentType).ToList();

	        if (payments.Count == 0)
	        {
		        payments.Add(new Payment
		        {
			        TypeId = (long)BasePaymentType.Cash
		        });
	        }

	        for (var i = 0; i < payments.Count; i++)
	        {
		        var payment = payments[i];

		        // Payments with zero or negative quantity print nothing.
		        if (payment.Quantity > 0)
		        {
			        TryDeviceCommand(() =>
			        {
				        // `SubtractCashChange` is applied before formatting, and the amount is
				        // padded or trimmed to the printer's line width; card payments are flagged
				        // separately.
				        var amountInBaseCurrency =
					        Currency.ToString(Entities.Payment.SubtractCashChange(payment.Quantity));

				        PrintPayment(
					        amountInBaseCurrency.PadOrTrimLeft(cashReceiptPrinter.FiscalTextCharsPerLine),
					        payment.BasePaymentType, payment.BasePaymentType == BasePaymentType.Card);
				    }, options.SilentMode, true);
		        }

		        // Payment progress continues after the detail steps, so the last payment of a full
		        // payment set reaches 100%.
		        RaiseProgressStep(((i + details.Count + 1) * 100.0) / total, options);
	        }

	        if (BusinessDomain.AppConfiguration.PrintPartnerBalanceOnReceipts && operation.PartnerId > 0)
	        {
		        // A debt is negated and clamped at zero, so only a positive balance in the
		        // partner's favour is printed.
		        var partnerBalance = Currency.DefaultForPartnersBalance.ToStringFromBaseCurrency(
			        Math.Max(-Partner.GetDebt(operation.PartnerId), 0), PriceType.Unknown);

		        partnerBalance = Str.ToKeyValue(Translator.GetString("Partner Balance:"), partnerBalance,
			        cashReceiptPrinter.FiscalTextCharsPerLine, ' ');

		        TryDeviceCommand(() =>
		        {
			        PrintPartnerBalance(partnerBalance);
                }, options.SilentMode, true);
	        }

	        // Only sales carry a signature, and it is printed only when the printer supports that
	        // command.
	        if (operation as Operations.Sale is { } sale)
	        {
		        if (sale.Signature != null && cashReceiptPrinter.SupportedCommands.Contains(DeviceCommands.PrintSignature))
		        {
			        TryDeviceCommand(() =>
			        {
				        PrintSignature(sale.Signature);
			        }, options.SilentMode, true);
		        }
	        }

	        if (operation.State == OperationState.Posted && BusinessDomain.AppConfiguration.PrintSaleBarCode &&
	            cashReceiptPrinter.SupportedCommands.Contains(DeviceCommands.PrintBarCode))
	        {
		        var typeOfBarcode = BusinessDomain.AppConfiguration.SaleBarCodeType;
		        // The barcode is the operation id's absolute value, zero-padded or trimmed on the
		        // left to 7 characters for Code128 or 12 otherwise; for example, id -42 with
		        // Code128 gives 0000042.
		        var barcodeCharacterCount = typeOfBarcode == BarcodeType.Code128 ? 7 : 12;

		        var operationIdForSaleBarCode = Str.PadOrTrimLeft(Math.Abs(operation.Id).ToString(), barcodeCharacterCount, '0');

		        TryDeviceCommand(() =>
		        {
			        PrintBarCode(typeOfBarcode, operationIdForSaleBarCode);
		        }, options.SilentMode, true);
	        }
        }

        private void RegisterCashExpense(FinalizeOperationOptions options)
        {
	        // Without a receipt printer there is nothing to register, so the method returns
	        // quietly.
	        if (cashReceiptPrinter == null)
	        {
		        return;
	        }

	        // The printer's owner is set to the receipt device before the command runs; errors are
	        // not silenced here.
	        cashReceiptPrinter.Owner = cashReceiptDevice;

	        TryDeviceCommand(() => { cashReceiptPrinter.RegisterCashExpense(options); }, false, true);
        }
    }
}
