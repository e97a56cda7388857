using System;
using System.Collections.Generic;
using System.Data;
using Warehouse.Business.Devices;
using Warehouse.Business.Documents;
using Warehouse.Business.Entities;
using Warehouse.Business.Operations;
using Warehouse.Data;

namespace Warehouse.Business
{
	/// <devdoc>
	/// Provides access to the application's physical devices.
	/// </devdoc>
	public abstract partial class DeviceManagerBase : IDisposable
    {
        #region Public methods
        /// <devdoc>
        /// Proccesses the data from the corresponding operation to the physical devices.
        /// </devdoc>
        /// <param name="options"></param>
        public void FinalizeOperation(FinalizeOperationOptions options)
		{
			try
			{
				if (!options.NoLock)
				{
					driverSemaphore.WaitOne();
				}

				if (options.RetryWithoutPrint)
				{
					// A retry without printing drops every print and data-collection flag. The
					// sale is still committed, and the receipt id is then read back from the
					// printer in CommitFinalizedOperations.
					options.Action &= ~(FinalizeAction.PrintCashReceipt |
										FinalizeAction.PrintCashReceiptAnnulment |
										FinalizeAction.PrintCashReceiptReturn |
										FinalizeAction.PrintCashReceiptInvoice |
										FinalizeAction.PrintCustomerOrder |
										FinalizeAction.PrintCustomerOrderAnnulment |
										FinalizeAction.PrintCustomerOrderInvoice |
										FinalizeAction.CollectSaleData);
				}

				// A device set to always print cash receipts adds the print flag, but only when
				// the caller allows a cash receipt through CanPrintCashReceipt.
				if (options.Action.HasFlag(FinalizeAction.CanPrintCashReceipt) && 
					!options.Action.HasFlag(FinalizeAction.PrintCashReceipt) && 
					cashReceiptDevice != null && cashReceiptDevice.AlwaysPrintCashReceipts)
				{
					options.Action |= FinalizeAction.PrintCashReceipt;
				}

				// Check if cash receipt printer is connected
				if (!BusinessDomain.AppConfiguration.CashReceiptPrinterEnabled)
				{
					// if the sales are not configured to commit without a cash receipt, throw exception in case print fiscal receipt is required
					if (!BusinessDomain.WorkflowManager.AllowSaleWithoutCashReceiptPrinter &&
						options.Action.HasFlag(FinalizeAction.CommitSale))
						throw new HardwareErrorException(new ErrorState(Translations.ErrorCashReceiptPrinterConnectionFailed, HardwareErrorSeverity.Error));

					// if cash receipt printer is not present clear all flags 
					options.Action &= ~(FinalizeAction.PrintCashReceipt |
										FinalizeAction.PrintCashReceiptInvoice |
										FinalizeAction.PrintCashReceiptReturn);
				}
				else if ((options.Action & (FinalizeAction.PrintCashReceipt |
												FinalizeAction.PrintCashReceiptAnnulment |
												FinalizeAction.PrintCashReceiptReturn |
												FinalizeAction.PrintCashReceiptInvoice)) != 0)
				{
					// Connection is checked only when some cash receipt flag is set. Pending
					// printer warnings also abort, before any data is saved.
					ConnectCashReceiptPrinter();
					if (!CashReceiptPrinterConnected)
						throw new HardwareErrorException(new ErrorState(Translations.ErrorCashReceiptPrinterConnectionFailed, HardwareErrorSeverity.Error));
					if (cashReceiptPrinter.LastErrorState.Warnings.Count > 0)
						throw new HardwareErrorException(cashReceiptPrinter.LastErrorState);
				}

				// These capability checks run after the connection step and change the requested
				// actions to fit what the printer supports.
				if (cashReceiptPrinter != null && !cashReceiptPrinter.SupportedCommands.Contains(DeviceCommands.CanPrintGeneralInvoice))
				{
					options.Action &= ~FinalizeAction.PrintCashReceiptInvoice;
				}

				if (cashReceiptPrinter != null && !cashReceiptPrinter.SupportedCommands.Contains(DeviceCommands.CashPayOut) &&
				    options.Action.HasFlag(FinalizeAction.PrintCashReceiptReturn))
				{
					// A printer without cash pay-out cannot print a return receipt, so the refund
					// is recorded as a cash withdrawal instead.
					options.Action &= ~FinalizeAction.PrintCashReceiptReturn;
					options.Action |= FinalizeAction.RegisterCashWithdrawal;
				}

				// sales data collection
				if (BusinessDomain.AppConfiguration.SalesDataControllerEnabled)
				{
					ConnectSalesDataController();
					if (salesDataController.LastErrorState.Warnings.Count > 0)
						throw new HardwareErrorException(salesDataController.LastErrorState);
				}
				else
					// reset send flags if salesDataController is disabled
					options.Action &= ~(FinalizeAction.CollectSaleData);

				try
				{
					// The list is cleared before printing starts, so the annulment loop only sees
					// printers locked during this call.
					pendingOperations.Clear();

					// try locking printers
					if ((options.Action & (FinalizeAction.PrintCashReceipt | FinalizeAction.CollectSaleData)) != 0)
					{
						ValidatePrinters(options);

						// Printer locking and the date/time check run only when a fiscal receipt
						// or sale data collection is requested.
						CheckDateAndTime();
					}

					// call processing method according to the finalize mode
					switch (ResolvePrintDecision(options))
					{
						case FinalizeMode.Default:
							FinalizeInTransaction(options);
							break;
						case FinalizeMode.NestedTransaction:
							FinalizeWithSnapshot(options);
							break;
						case FinalizeMode.Sequential:
							FinalizeWithPaymentsFirst(options);
							break;
						default:
							// Any FinalizeMode value not handled here is rejected instead of
							// silently skipping the save.
							throw new ArgumentOutOfRangeException();
					}

					// Loyalty notification runs only after the chosen finalize method returns
					// without an exception.
					NotifyReceiptUris(options);
				}
				catch (Exception exception)
				{
					// log exception but print annulled receipts
					ErrorHandling.LogException(exception);

					// Each pending operation stands for a printer that already received part of
					// the operation. An annulled receipt is printed for each one, so devices that
					// printed can be matched against a sale that was not saved.
					if (pendingOperations.Count > 0)
					{
						try // force print annulled receipts for all printers locked
						{
							for (int i = 0; i < pendingOperations.Count; i++)
							{
								PendingOperation pendingOperation = pendingOperations[i];

								try
								{
									// Each annulment works on its own clone, so the kitchen or
									// customer order fields set for one printer do not carry over
									// to the next, and the caller's options stay unchanged.
									var optionsAnnul = (FinalizeOperationOptions)options.Clone();

									if (pendingOperation.GetKitchenPrinter() != null)
									{
										optionsAnnul.KitchenOrderSale = pendingOperation.GetCurrentSale();
										optionsAnnul.KitchenOrderDeltaSale = pendingOperation.GetSavedSale();
										optionsAnnul.KitchenOrderTitle = ReceiptTitleType.ReceiptAnnulled;

										((IConnectableDevice)pendingOperation.GetKitchenPrinter()).Owner = pendingOperation.GetDevice();
										OnReceiptPrintStart(Translator.GetString("Запис в опашка"), options, pendingOperation.GetKitchenPrinter());

										// The trailing true marks this as an annulment print. The
										// count and index let progress be reported across all
										// pending printers.
										FinalizeSaleSingle(optionsAnnul, pendingOperation.GetKitchenPrinter(), pendingOperations.Count, i, true);
									}
									else if (pendingOperation.GetCustomerOrderPrinter() != null)
									{
										optionsAnnul.CustomerOrderSale = pendingOperation.GetCurrentSale();
										optionsAnnul.CustomerOrderDeltaSale = pendingOperation.GetSavedSale();
										optionsAnnul.CustomerOrderTitle = ReceiptTitleType.ReceiptAnnulled;

										((IConnectableDevice)pendingOperation.GetCustomerOrderPrinter()).Owner = pendingOperation.GetDevice();
										OnReceiptPrintStart(Translator.GetString("Запис в опашка"), options, pendingOperation.GetCustomerOrderPrinter());

										PrintCustomerOrderReceipt(optionsAnnul, pendingOperation.GetCustomerOrderPrinter(), pendingOperations.Count, i, true);
									}
								}
								catch (HardwareErrorException)
								{
									// don't throw any hardware exceptions
								}
							}
						}
						finally
						{
							// The print-end event is raised even if annulment fails, to balance
							// the OnReceiptPrintStart calls above.
							OnReceiptPrintEnd(options);
						}
					}

					// The original exception always propagates after annulment; annulment never
					// turns a failure into a success.
					throw;
				}
			}
			finally
			{
				// The semaphore is released only when it was taken, matching the NoLock check at
				// entry. This holds even when the operation throws.
				if (!options.NoLock)
				{
					driverSemaphore.Release();
				}
			}
		}
		#endregion

		#region Private methods
		private static void NotifyReceiptUris(FinalizeOperationOptions dataContext)
		{
			// Committing a sale takes precedence. An order's points address is used only when no
			// sale is committed.
			if ((dataContext.Action & FinalizeAction.CommitSale) == FinalizeAction.CommitSale)
			{
				string uriString = dataContext.Sale?.GetStringPropertyValue(PropertyNamesConstants._POINTS_URI);
				// If the sale has no points address, the order's address is used. The redeem
				// address is read only from the sale.
				if (uriString == null)
				{
					uriString = dataContext.RestaurantOrder?.GetStringPropertyValue(PropertyNamesConstants._POINTS_URI);
				}

				Uri postPointsUri = null;
				if (!string.IsNullOrWhiteSpace(uriString))
				{
					// A malformed address leaves the Uri null, so it is skipped instead of
					// throwing.
					Uri.TryCreate(uriString, UriKind.Absolute, out postPointsUri);
				}

				string redeemUriString = dataContext.Sale?.GetStringPropertyValue(PropertyNamesConstants._POINTS_REDEEM_URI);
				Uri postPointsRedeemUri = null;
				if (!string.IsNullOrWhiteSpace(redeemUriString))
				{
					Uri.TryCreate(redeemUriString, UriKind.Absolute, out postPointsRedeemUri);
				}

				if (postPointsUri != null || postPointsRedeemUri != null)
				{
					// The requests run without being awaited, so a slow or failing loyalty service
					// cannot delay or fail the finalized sale.
					DataHelper.FireAndForget(() =>
					{
						if (postPointsUri != null)
							RestDataPlatform.GetAsync(postPointsUri);
						if (postPointsRedeemUri != null)
							RestDataPlatform.GetAsync(postPointsRedeemUri);
					});
				}
			}
			else if ((dataContext.Action & FinalizeAction.CommitOrder) == FinalizeAction.CommitOrder)
			{
				var uriString = dataContext.RestaurantOrder?.GetStringPropertyValue(PropertyNamesConstants._POINTS_URI);
				if (!string.IsNullOrWhiteSpace(uriString) && Uri.TryCreate(uriString, UriKind.Absolute, out var postPointsUri))
				{
                    DataHelper.FireAndForget(() => RestDataPlatform.GetAsync(postPointsUri));
                }
			}
		}

		/// <summary>
		/// Finalizes the sale with a cash receipt or not. 
		/// Operations are committed on the direct database connection.
		/// </summary>
		/// <param name="dataContext"></param>
		private void FinalizeInTransaction(FinalizeOperationOptions dataContext)
		{
			// save all operations linked together in one transaction
			using (var dbTransaction = new DbTransaction(BusinessDomain.DataAccessProvider, IsolationLevel.Snapshot))
			{
				try
				{
					CommitFinalizedOperations(dataContext, dbTransaction);
					// Printing runs inside the transaction, so a print failure leaves Complete
					// uncalled and the saved sale, order and invoice are rolled back with it.
					PrintReceipts(dataContext);
					dbTransaction.Complete();
				}
				catch (Exception exception)
				{
					// cancel the payments of the sale
					if ((dataContext.Action & FinalizeAction.CommitSale) != 0)
					{
						// The transaction rollback does not undo payment side effects, so every
						// payment of the sale is reported as deleted before the exception is
						// rethrown.
						foreach (Payment payment in dataContext.Sale.Payments)
						{
							BusinessDomain.OnPaymentDeleting(payment);
						}
					}
					throw; // rethrow the exception 
				}
			}
			// invoke this event only once on success
			afterOperationFinalized?.Invoke(this, new FinalizeOperationEventArgs { Options = dataContext });
		}

		/// <summary>
		/// Finalizes the sale with a cash receipt or not. 
		/// Operations are committed on the direct database connection in multiple transactions.
		/// </summary>
		/// <param name="dataContext"></param>
		private void FinalizeWithSnapshot(FinalizeOperationOptions dataContext)
		{
			Dictionary<object, Dictionary<string, object>> snapShotDatabaseObjectsDBC = null;

			// update and save all relevant data in one transaction
			using (var saveChangesDatabaseTransaction = new DbTransaction(BusinessDomain.DataAccessProvider, IsolationLevel.Snapshot))
			{
				try
				{
					CommitFinalizedOperations(dataContext, saveChangesDatabaseTransaction);
					// The snapshot is read before Complete so that it holds the object state
					// captured by SnapshotObject during the commit. A later print failure restores
					// that state.
					snapShotDatabaseObjectsDBC = saveChangesDatabaseTransaction.GetSnapshotInfo();
					saveChangesDatabaseTransaction.Complete();
				}
				catch (Exception exception)
				{
					// cancel the payments of the sale
					if ((dataContext.Action & FinalizeAction.CommitSale) != 0)
					{
						foreach (Payment payment in dataContext.Sale.Payments)
						{
							BusinessDomain.OnPaymentDeleting(payment);
						}
					}
					throw; // rethrow the exception 
				}
			}

			afterOperationFinalized?.Invoke(this, new FinalizeOperationEventArgs { Options = dataContext });

			try
			{
				// Printing happens after the save transaction has completed, so a print failure
				// cannot roll it back. The saved state is rewritten from the snapshot taken before
				// completion.
				PrintReceipts(dataContext);
			}
			catch (Exception exception)
			{
				// When the connection is lost, writing the snapshot back would fail as well, so it
				// is only attempted while the database is reachable.
				if (!DataHelper.HasException<DbConnectionLostException>(exception))
				{
					CommitOperations(dataContext, snapShotDatabaseObjectsDBC);
				}
				throw;
			}
		}

		/// <summary>
		/// Finalizes the sale with a cash receipt or not. 
		/// Operations are committed on the direct database connection in multiple transactions.
		/// </summary>
		/// <param name="dataContext"></param>
		private void FinalizeWithPaymentsFirst(FinalizeOperationOptions dataContext)
		{
			// The receipts are printed before anything is saved, so a failure while saving leaves
			// printed receipts with no stored sale; the payments are then cancelled and the
			// exception reaches the caller's annulment loop.
			PrintReceipts(dataContext);

			using (var dbTransaction = new DbTransaction(BusinessDomain.DataAccessProvider, IsolationLevel.Snapshot))
			{
				try
				{
					CommitFinalizedOperations(dataContext, dbTransaction);
					dbTransaction.Complete();
				}
				catch (Exception exception)
				{
					// cancel the payments of the sale
					if ((dataContext.Action & FinalizeAction.CommitSale) != 0)
					{
						foreach (Payment payment in dataContext.Sale.Payments)
						{
							BusinessDomain.OnPaymentDeleting(payment);
						}
					}
					throw; // rethrow the exception
				}
			}
			afterOperationFinalized?.Invoke(this, new FinalizeOperationEventArgs { Options = dataContext });
		}

		/// <summary>
		/// Common code that will be accessed through all three processing modes.
		/// </summary>
		/// <param name="dataContext"></param>
		/// <param name="dbTransaction"></param>
		private void CommitFinalizedOperations(FinalizeOperationOptions dataContext, DbTransaction dbTransaction)
		{
            var customerOrderReceipt = dataContext.RestaurantOrder;
            bool commitOrder = (dataContext.Action & FinalizeAction.CommitOrder) != 0;
			bool commitSale = (dataContext.Action & FinalizeAction.CommitSale) != 0;

			long? mainOrderLocation = null;
			DateTime? mainOrderDateTime = null;
			string forkedOrderCode = null;
			string forkedOrderTable = null;
			string pointsUri = null;
			string pointsRedeemUri = null;

			if (commitOrder)
			{
                // When an order is paid as a sale, its link and points values are read before
                // ClearDetails changes the order. They are copied onto the sale further down.
                if (commitSale)
				{
					mainOrderLocation = customerOrderReceipt.GetIntPropertyValue(PropertyNamesConstants.MainOrderLocation);
					mainOrderDateTime = customerOrderReceipt.GetDateTimePropertyValue(PropertyNamesConstants.MainOrderDateTime);
					forkedOrderCode = customerOrderReceipt.GetStringPropertyValue(PropertyNamesConstants.ForkedOrderCode);
					forkedOrderTable = customerOrderReceipt.GetStringPropertyValue(PropertyNamesConstants.MainOrderObjectWorkstationName);					

					pointsUri = customerOrderReceipt.GetStringPropertyValue(PropertyNamesConstants._POINTS_URI);
					pointsRedeemUri = customerOrderReceipt.GetStringPropertyValue(PropertyNamesConstants._POINTS_REDEEM_URI);

					dbTransaction.SnapshotObject(customerOrderReceipt);
					customerOrderReceipt.ClearDetails();

					// The order is saved only if details remain after clearing. Otherwise a
					// kitchen receipt that printed with a temporary negative id gets a real
					// operation id.
					if (customerOrderReceipt.Details.Count > 0 || customerOrderReceipt.RemovedDetails.Count > 0)
					{
						customerOrderReceipt.CommitChanges(false, false, null, false, false);
					}
					else if (dataContext.Action.HasFlag(FinalizeAction.PrintKitchen))
					{
						if (dataContext.KitchenOrderSale?.Id < 0L) // if an order has been printed on a printer and its ID has not been updated to a new one
						{
							if (dataContext.RestaurantOrderMainLocation.HasValue && (deviceContainers.Count > 0 || BusinessDomain.AppConfiguration.PrintOrderCodeOnReceipts))
							{
								// set the document id from the newly received ID that is available
								dataContext.KitchenOrderSale.Id = BusinessDomain.DataAccessProvider.CreateNewOperationId(Data.OperationType.RestaurantOrder, dataContext.RestaurantOrderMainLocation.Value, OperationState.Finalized);

								// set the id of the order to be equal to the receipt id so it would by printed consistently
								if (customerOrderReceipt.Id < 0L)
								{
									// The order takes the kitchen receipt's id so both documents
									// print with the same number.
									customerOrderReceipt.Id = dataContext.KitchenOrderSale.Id;
								}
                            }
						}
					}
				}
				else
				{
					customerOrderReceipt.CommitChanges(true, true, dataContext.RestaurantOrderMainLocation, dataContext.RestaurantOrderCheckAvailability, true);

					if (customerOrderReceipt.Receipt != null)
					{
						// Committing an order on its own with an existing receipt records that
						// receipt as a cancelling receipt.
						ECRReceipt.OnCashReceiptCreated(customerOrderReceipt, null, ECRReceiptType.CancelingReceipt);
					}
				}
			}

			if (commitSale)
			{
                var sale = dataContext.Sale;
				dbTransaction.SnapshotObject(sale);

				if (sale.State == OperationState.PooledFinalized || sale.State == OperationState.PooledAnnulled)
				{
					// Pooled states are turned into Finalized before the sale is committed.
					sale.SetState(OperationState.Finalized);
				}

				// look thorough the matching RestaurantOrder if it exists
				var customerOrder = dataContext.RestaurantOrder;
				// Link values are copied only for an order that already has a saved, positive id.
				if (customerOrder != null && customerOrder.Id > 0)
				{
					// link two operations by id
					sale.SetPropertyValue(OperationProperty.SOURCE_ORDER_KEY, customerOrder.Id);

					// link order and open order dates
					sale.SetPropertyValue(PropertyNamesConstants.MainOrderDate, customerOrder.Date);

					sale.SetPropertyValue(PropertyNamesConstants.MainOrderLocation, mainOrderLocation);
					sale.SetPropertyValue(PropertyNamesConstants.MainOrderDateTime, mainOrderDateTime);

					// link forked order details if any
					sale.SetPropertyValue(PropertyNamesConstants.ForkedOrderCode, forkedOrderCode, true);

					sale.SetPropertyValue(PropertyNamesConstants.MainOrderObjectWorkstationName, forkedOrderTable, true);
					if (forkedOrderTable != null)
					{
						sale.SetPropertyValue(PropertyNamesConstants.MainOrderObjectWorkstationName, BusinessDomain.CurrentWorkstation.Id);
					}

					// link points redemption and accumulation
					sale.SetPropertyValue(PropertyNamesConstants._POINTS_URI, pointsUri, true);
					sale.SetPropertyValue(PropertyNamesConstants._POINTS_REDEEM_URI, pointsRedeemUri, true);
				}

				dataContext.BeforeSaleCommitted?.Invoke();

				// save the operation                
				using (DateTimeContext dateTimeContext = new DateTimeContext())
				{
					if (commitOrder)
					{
						// For an order turned into a sale, the original created and updated
						// timestamps are kept instead of being stamped with the current time.
						dateTimeContext.UseOriginalCreatedAtDateTime = true;
						dateTimeContext.UseOriginalLastUpdateDateTime = true;
					}
					sale.Commit();
				}

                dataContext.AfterSaleCommitted?.Invoke();

                // In retry mode nothing was printed by this call, so the id of the last fiscal
                // receipt is taken from the device to register the receipt.
                if (sale.Receipt != null && dataContext.RetryWithoutPrint && BusinessDomain.AppConfiguration.CashReceiptPrinterEnabled)
				{
					ConnectCashReceiptPrinter();
					if (cashReceiptPrinter?.SupportedCommands.Contains(DeviceCommands.GetInfoAboutLastReceiptFiscalPrinted) == true)
					{
						string lastReceiptId = null;
						TryDeviceCommand(() => {
							// get device parameters if available
							cashReceiptPrinter.UpdateDeviceParameters();

							// update the id of the receipt
							lastReceiptId = cashReceiptPrinter.DeviceInfo.LastReceiptId;
						}, dataContext.SilentMode, true);
						ECRReceipt.OnCashReceiptCreated(sale, cashReceiptDevice, ECRReceiptType.RegisterReceipt, lastReceiptId);
					}
				}
				else if (sale.Receipt?.ReceiptType == ECRReceiptType.CancelingReceipt)
				{
					// we only need to save the already created cancelling receipt
					ECRReceipt.OnCashReceiptCreated(sale, null, ECRReceiptType.CancelingReceipt);
				}

				// create an invoice if partner is provided
				if (dataContext.InvoiceReceiptPartner != null)
				{
					// Invoice numbers come from a sequence per location when so configured;
					// otherwise they come from the shared sequence 0.
					long newId = BusinessDomain.AppConfiguration.DocumentNumbersPerLocation
						? BusinessDomain.DataAccessProvider.GetNextDocumentId(sale.LocationId)
						: BusinessDomain.DataAccessProvider.GetNextDocumentId(0);

					var invoice = new Invoice
					{
						Number = newId,
						Date = BusinessDomain.Today,
						TaxDate = BusinessDomain.AppConfiguration.TaxDateIsTodayByDefaultInInvoices
							? BusinessDomain.Today
							: sale.Date,
						Recipient = dataContext.InvoiceReceiptPartner.LiablePerson,
						Provider = BusinessDomain.LoggedInUser.Name,
						PrintOriginal = true,
						PaymentMethod = dataContext.FinalPayments.Count > 0 ? dataContext.FinalPayments[0].Type.Id : 1,
						PartnerId = dataContext.InvoiceReceiptPartner.Id,
					};
					invoice.LoadOperations(new Sale[] { sale }, true);
					dbTransaction.SnapshotObject(invoice);
					invoice.CommitChanges();

					// An issued invoice replaces the requested receipt print with its invoice
					// variant. If no receipt was requested, a customer order invoice print is
					// added.
					if (dataContext.Action.HasFlag(FinalizeAction.PrintCashReceipt))
					{
						// extend context to description invoice request
						dataContext.Action &= ~FinalizeAction.PrintCashReceipt;
						dataContext.Action |= FinalizeAction.PrintCashReceiptInvoice;
						dataContext.CashReceiptInvoice = invoice;
					}
					else if (dataContext.Action.HasFlag(FinalizeAction.PrintCustomerOrder))
					{
						// extend context to description invoice request
						dataContext.Action &= ~FinalizeAction.PrintCustomerOrder;
						dataContext.Action |= FinalizeAction.PrintCustomerOrderInvoice;
						dataContext.CustomerOrderInvoice = invoice;
					}
					else // if no receipt is specified then we need to overwrite the context document
					{
						dataContext.Action |= FinalizeAction.PrintCustomerOrderInvoice;
						dataContext.CustomerOrderInvoice = invoice;
					}
				}
			}

			// commit document (only if in finalize mode)
			if ((dataContext.Action & FinalizeAction.CommitDocument) != 0)
			{
				dataContext.Document.CommitChanges();
			}

			// process document operation (only if in finalize mode)
			if ((dataContext.Action & FinalizeAction.CommitOperation) != 0)
			{
				var operation = dataContext.Operation;
				if (operation != null)
				{
					// A null operation is not snapshotted, but CommitOperation is still called.
					dbTransaction.SnapshotObject(operation);
				}
				dataContext.CommitOperation();
			}
		}
		#endregion
	}
}
