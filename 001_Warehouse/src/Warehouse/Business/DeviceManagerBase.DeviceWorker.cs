/*
 * Runs hardware commands on a single background worker thread and drives the customer display,
 * electronic scale and printer status checks. A caller hands an Action to TryDeviceCommand, which
 * stores it with the caller's transaction context in pendingCommand, signals readerSignal and
 * waits on commandDone. WorkerLoop runs the action, records any failure in lastException and sets
 * commandDone. When no command is pending, the worker wakes about every 3 seconds to poll devices.
 * After a failed command or poll it waits until signalled again, for example by
 * DeviceWorkerResume. StartWorker and StopWorker create and join the thread under reconnectLock,
 * which TryDeviceCommand also holds for the whole call.
 */
using System;
using System.Collections.Generic;
using System.Threading;

using Warehouse.Data;
using Warehouse.Business.Entities;
using Warehouse.Business.Devices;

namespace Warehouse.Business
{
	public abstract partial class DeviceManagerBase : IDisposable
	{
		/// <summary>
		/// Raised by TryDeviceCommand for each 100 ms slice it waits on the worker, unless the
		/// command was sent as silent.
		/// </summary>
		public event EventHandler HardwareResponseWaitPoll
		{
			add
			{
				EventHandler eventHandler = this.hardwareResponseWaitHandler;
				EventHandler eventHandler2;
				// Compare-and-swap loop: if another thread changed the field between the read and
				// the exchange, the combine is redone on the new value, so no concurrent
				// subscription is lost.
				do
				{
					eventHandler2 = eventHandler;
					EventHandler value2 = (EventHandler)Delegate.Combine(eventHandler2, value);
					eventHandler = Interlocked.CompareExchange<EventHandler>(ref this.hardwareResponseWaitHandler, value2, eventHandler2);
				}
				while (eventHandler != eventHandler2);
			}
			remove
			{
				EventHandler eventHandler = this.hardwareResponseWaitHandler;
				EventHandler eventHandler2;
				do
				{
					eventHandler2 = eventHandler;
					EventHandler value2 = (EventHandler)Delegate.Remove(eventHandler2, value);
					eventHandler = Interlocked.CompareExchange<EventHandler>(ref this.hardwareResponseWaitHandler, value2, eventHandler2);
				}
				while (eventHandler != eventHandler2);
			}
		}

		/// <summary>
		/// Shows the sale total as one line on the external display, using the first display
		/// command set the device supports.
		/// </summary>
		public void DisplayTotal(double total)
		{
			// The in-process event fires before any configuration check, so subscribers are told
			// even when the method then returns early or throws.
			EventHandler<DisplayTotalEventArgs> handler = this.clientDisplayTotal;
			if (handler != null)
			{
				handler(this, new DisplayTotalEventArgs(total));
			}
			try
			{
				// With the display disabled, the workflow setting decides between quietly skipping
				// the display and failing the sale with a hardware error.
				if (!BusinessDomain.AppConfiguration.ExternalDisplayEnabled)
				{
					if (BusinessDomain.WorkflowManager.AllowSaleWithoutDisplay)
					{
						return;
					}
					throw new HardwareErrorException(new ErrorState(StringTable.GetString2(-1981907496), HardwareErrorSeverity.Error), null);
				}
				else
				{
					if (this.externalDisplay == null)
					{
						this.ConnectExternalDisplay();
					}
					// A connect attempt that leaves no display ends the call without an error.
					if (this.externalDisplay == null)
					{
						return;
					}
					int Width = this.externalDisplay.DisplayCharsPerLine;
					string pr = Currency.ToString(total, PriceType.SaleTotal);
					// The label gets whatever width the price leaves, for example 14 characters on
					// a 20-character line with a 6-character price. A price wider than the line is
					// re-formatted without symbols, and the label width is floored at 0.
					int length = Width - pr.Length;
					if (length < 0)
					{
						pr = Currency.ToStringNoSymbols(total, PriceType.SaleTotal);
						length = Math.Max(Width - pr.Length, 0);
					}
					string Message = Str.PadOrTrimRight(Translator.GetString(StringTable.GetString2(-1981921681)), length, ' ') + pr;
					HashSet<DeviceCommands> supportedCommands = this.externalDisplay.SupportedCommands;
					// Priority is clear plus start-new-sale, then start-payment with nothing
					// received, then update-payment. A display supporting none of these shows
					// nothing.
					if (supportedCommands.Contains(DeviceCommands.DisplayClearScreenId) && supportedCommands.Contains(DeviceCommands.DisplayStartNewSaleId))
					{
						this.TryDeviceCommand(delegate
						{
							this.externalDisplay.DisplayClear(true);
							this.externalDisplay.DisplayStartNewSale(Message, true);
						}, false, true);
					}
					else if (supportedCommands.Contains(DeviceCommands.DisplayStartPaymentId))
					{
						this.TryDeviceCommand(() => this.externalDisplay.DisplayStartPayment(total, 0, Message, true), false, true);
					}
					else if (supportedCommands.Contains(DeviceCommands.DisplayUpdatePaymentId))
					{
						this.TryDeviceCommand(() => this.externalDisplay.DisplayUpdatePayment(total, Message, true), false, true);
					}
				}
			}
			finally
			{
				// Runs after the normal path, both early returns and the throw.
				this.ShowAdvertisementMessage(new int?(300000));
			}
		}

		/// <summary>
		/// Raised by DisplayPayment with the total and the amount received.
		/// </summary>
		public event EventHandler<DisplayPaymentEventArgs> ClientDisplayShowPayment
		{
			add
			{
				EventHandler<DisplayPaymentEventArgs> eventHandler = this.displayPayment;
				EventHandler<DisplayPaymentEventArgs> eventHandler2;
				do
				{
					eventHandler2 = eventHandler;
					EventHandler<DisplayPaymentEventArgs> value2 = (EventHandler<DisplayPaymentEventArgs>)Delegate.Combine(eventHandler2, value);
					eventHandler = Interlocked.CompareExchange<EventHandler<DisplayPaymentEventArgs>>(ref this.displayPayment, value2, eventHandler2);
				}
				while (eventHandler != eventHandler2);
			}
			remove
			{
				EventHandler<DisplayPaymentEventArgs> eventHandler = this.displayPayment;
				EventHandler<DisplayPaymentEventArgs> eventHandler2;
				do
				{
					eventHandler2 = eventHandler;
					EventHandler<DisplayPaymentEventArgs> value2 = (EventHandler<DisplayPaymentEventArgs>)Delegate.Remove(eventHandler2, value);
					eventHandler = Interlocked.CompareExchange<EventHandler<DisplayPaymentEventArgs>>(ref this.displayPayment, value2, eventHandler2);
				}
				while (eventHandler != eventHandler2);
			}
		}

		/// <summary>
		/// Shows the received amount and the difference from the total on the external display.
		/// Gating, connection and padding work as in DisplayTotal.
		/// </summary>
		public void DisplayPayment(double total, double totalReceived)
		{
			EventHandler<DisplayPaymentEventArgs> handler = this.displayPayment;
			if (handler != null)
			{
				handler(this, new DisplayPaymentEventArgs(total, totalReceived));
			}
			try
			{
				if (!BusinessDomain.AppConfiguration.ExternalDisplayEnabled)
				{
					if (BusinessDomain.WorkflowManager.AllowSaleWithoutDisplay)
					{
						return;
					}
					throw new HardwareErrorException(new ErrorState(StringTable.GetString2(-1981907496), HardwareErrorSeverity.Error), null);
				}
				else
				{
					if (this.externalDisplay == null)
					{
						this.ConnectExternalDisplay();
					}
					if (this.externalDisplay == null)
					{
						return;
					}
					HashSet<DeviceCommands> supportedCommands = this.externalDisplay.SupportedCommands;
					bool showTwoLines = false;
					bool startPayment = false;
					bool updatePayment = false;
					// Exactly one mode is chosen, in this priority order, from what the display
					// supports.
					if (supportedCommands.Contains(DeviceCommands.DisplayClearScreenId) && supportedCommands.Contains(DeviceCommands.DisplayPaymentReceivedId))
					{
						showTwoLines = true;
					}
					else if (supportedCommands.Contains(DeviceCommands.DisplayStartPaymentId))
					{
						startPayment = true;
					}
					else if (supportedCommands.Contains(DeviceCommands.DisplayUpdatePaymentId))
					{
						updatePayment = true;
					}
					// No usable command means nothing is sent, though the finally block still
					// runs.
					if (!showTwoLines && !startPayment && !updatePayment)
					{
						return;
					}
					int chars = this.externalDisplay.DisplayCharsPerLine;
					string change = null;
					if (showTwoLines)
					{
						// The received amount is laid out like the total line: the label is padded
						// to the width left after the amount.
						string pr = Currency.ToString(totalReceived, PriceType.Sale);
						int length = chars - pr.Length;
						if (length < 0)
						{
							pr = Currency.ToStringNoSymbols(totalReceived, PriceType.SaleTotal);
							length = Math.Max(chars - pr.Length, 0);
						}
						change = Str.PadOrTrimRight(Translator.GetString(StringTable.GetString2(-1981921897)), length, ' ') + pr;
					}
					// The absolute difference covers both change and shortfall. A total of 10 with
					// 15 received gives 5, and with 4 received gives 6.
					double changeAmt = Math.Abs(totalReceived - total);
					string remaining = null;
					if ((showTwoLines || startPayment))
					{
						// A zero total, or a received amount equal to the total, produces an empty
						// line instead of a difference.
						if (!Number.IsZero(total) && !Number.IsEqualTo(total, totalReceived))
						{
							string change2 = Currency.ToString(changeAmt, PriceType.Sale);
							int pad = chars - change2.Length;
							if (pad < 0)
							{
								change2 = Currency.ToStringNoSymbols(changeAmt, PriceType.SaleTotal);
								pad = Math.Max(chars - change2.Length, 0);
							}
							remaining = Str.PadOrTrimRight(Translator.GetString(StringTable.GetString2(-1981921896)), pad, ' ') + change2;
						}
						else
						{
							remaining = string.Empty;
						}
					}
					// Update-payment mode leaves remaining null, because it is only built for the
					// two-line and start-payment modes.
					this.TryDeviceCommand(delegate
					{
						if (showTwoLines)
						{
							this.externalDisplay.DisplayPaymentReceived(total, totalReceived, change, null, true);
						}
						else if (startPayment)
						{
							this.externalDisplay.DisplayStartPayment(total, totalReceived, remaining, true);
						}
						else
						{
							this.externalDisplay.DisplayUpdatePayment(totalReceived, remaining, true);
						}
					}, false, true);
				}
			}
			finally
			{
				this.ShowAdvertisementMessage(new int?(10000));
			}
		}

		/// <summary>
		/// Returns a rounded weight from the electronic scale, telling the scale the unit price
		/// where it supports that.
		/// </summary>
		public double GetWeightFromElectronicScale(double price)
		{
			if (!BusinessDomain.AppConfiguration.ElectronicScaleEnabled)
			{
				throw new HardwareErrorException(new ErrorState(StringTable.GetString2(-1981921941), HardwareErrorSeverity.Warning), null);
			}
			if (!this.ElectronicScaleConnected)
			{
				this.ConnectElectronicScale();
			}
			object scaleLock;
			// Lock order is electronicScaleLock, then deviceLock, then the locks taken inside
			// TryDeviceCommand.
			Monitor.Enter(scaleLock = electronicScaleLock);
			double result;
			try
			{
				if (this.electronicScale == null)
				{
					throw new HardwareErrorException(new ErrorState(StringTable.GetString2(-1981921973), HardwareErrorSeverity.Warning), null);
				}
				if (!this.electronicScale.SupportedCommands.Contains(DeviceCommands.ElectronicScaleGetWeightId) && !this.electronicScale.SupportedCommands.Contains(DeviceCommands.ElectronicScaleGetWeightForPriceId))
				{
					throw new HardwareErrorException(new ErrorState(StringTable.GetString2(-1981921986), HardwareErrorSeverity.Warning), null);
				}
				// An error already recorded on the scale is raised before any weighing is tried.
				if (this.electronicScale.LastErrorState != null && this.electronicScale.LastErrorState.Errors.Count > 0)
				{
					throw new HardwareErrorException(this.electronicScale.LastErrorState, null);
				}
				object obj;
				Monitor.Enter(obj = this.deviceLock);
				double result2;
				try
				{
					// The weight keeps its starting 1.0 when TryDeviceCommand skips the delegate
					// because no worker thread exists.
					double weight = 1.0;
					// A combined weigh-for-price command is preferred. Otherwise the scale is
					// weighed first and the price is sent afterwards, if the scale accepts one.
					if (this.electronicScale.SupportedCommands.Contains(DeviceCommands.ElectronicScaleGetWeightForPriceId))
					{
						this.TryDeviceCommand(delegate
						{
							weight = this.electronicScale.GetWeightForPrice(price);
						}, false, true);
					}
					else
					{
						this.TryDeviceCommand(delegate
						{
							weight = this.electronicScale.GetWeight();
						}, false, true);
						if (this.electronicScale.SupportedCommands.Contains(DeviceCommands.ElectronicScaleSetPriceId))
						{
							this.TryDeviceCommand(delegate
							{
								this.electronicScale.SetPrice(price);
							}, false, true);
						}
					}
					// Rounding uses the shared quantity rules, so the result matches other
					// quantities in the program.
					result2 = Quantity.Round(weight);
				}
				finally
				{
					Monitor.Exit(obj);
				}
				result = result2;
			}
			finally
			{
				Monitor.Exit(scaleLock);
			}
			return result;
		}

		/// <summary>
		/// Wakes the worker, which lets it leave an indefinite wait after an error and resume
		/// polling. Nothing happens when no worker exists.
		/// </summary>
		public void DeviceWorkerResume()
		{
			object obj;
			Monitor.Enter(obj = reconnectLock);
			try
			{
				if (this.worker != null)
				{
					this.readerSignal.Set();
				}
			}
			finally
			{
				Monitor.Exit(obj);
			}
		}

		/// <summary>
		/// Runs cwDelegate on the worker thread and blocks the caller until it finishes. With
		/// throwExceptionOnError, the worker's exception is logged and rethrown as a
		/// HardwareErrorException.
		/// </summary>
		public void TryDeviceCommand(Action cwDelegate, bool silent = false, bool throwExceptionOnError = true)
		{
			object obj;
			Monitor.Enter(obj = reconnectLock);
			try
			{
				// Without a worker thread, the command is not run at all.
				if (this.worker != null)
				{
					try
					{
						object obj2;
						Monitor.Enter(obj2 = commandLock);
						try
						{
							// The shared command state is written under commandLock, the lock the
							// worker holds while executing a command.
							this.lastException = null;
							this.pendingCommand = cwDelegate;
							this.mDriverContext = TransactionContext.GetCurrent(BusinessDomain.DataAccessProvider);
							// Resetting before signalling ensures that a commandDone left set by
							// an earlier command or poll cannot end this wait immediately.
							this.commandDone.Reset();
							this.readerSignal.Set();
						}
						finally
						{
							Monitor.Exit(obj2);
						}
						// The wait also ends once the worker has cleared pendingCommand.
						while (!this.commandDone.WaitOne(100, false) && this.pendingCommand != null)
						{
							if (!silent)
							{
								EventHandler handler = this.hardwareResponseWaitHandler;
								if (handler != null)
								{
									handler(this, EventArgs.Empty);
								}
							}
						}
						// lastException was cleared before the command was posted, so any value
						// here came from this command.
						if (this.lastException != null)
						{
							ErrorHandling.LogException(this.lastException, null, ErrorSeverity.Error);
							if (throwExceptionOnError)
							{
								throw new HardwareErrorException(this.lastException);
							}
						}
					}
					finally
					{
						// The state is cleared even when the wait throws, so the next poll does
						// not rerun this command.
						object obj3;
						Monitor.Enter(obj3 = commandLock);
						try
						{
							this.lastException = null;
							this.pendingCommand = null;
							this.mDriverContext = null;
						}
						finally
						{
							Monitor.Exit(obj3);
						}
					}
				}
			}
			finally
			{
				Monitor.Exit(obj);
			}
		}

		/// <summary>
		/// Starts the worker only if none exists. isDisposed is cleared first so the new loop does
		/// not exit on its first wake.
		/// </summary>
		private void StartWorker()
		{
			object obj;
			Monitor.Enter(obj = reconnectLock);
			try
			{
				if (this.worker == null)
				{
					this.isDisposed = false;
					this.worker = new Thread(this.WorkerLoop)
					{
						Name = StringTable.GetString2(-1981920542)
					};
					this.worker.Start();
				}
			}
			finally
			{
				Monitor.Exit(obj);
			}
		}

		/// <summary>
		/// Sets the stop flag and wakes the worker, then joins it before dropping the reference.
		/// </summary>
		private void StopWorker()
		{
			object obj;
			Monitor.Enter(obj = reconnectLock);
			try
			{
				if (this.worker != null)
				{
					this.isDisposed = true;
					this.readerSignal.Set();
					this.worker.Join();
					this.worker = null;
				}
			}
			finally
			{
				Monitor.Exit(obj);
			}
		}

		/// <summary>
		/// Body of the worker thread. Each pass runs the pending command or polls, refreshes
		/// advertising, and keeps looping until isDisposed is seen after a wake.
		/// </summary>
		private void WorkerLoop()
		{
			bool waitIndefinitely = false;
			bool commandCompleted = false;
			while (true)
			{
				try
				{
					commandCompleted = false;
					// After an error the worker sleeps until signalled. Otherwise it wakes at
					// least every 3000 ms to poll.
					if (waitIndefinitely)
					{
						this.readerSignal.WaitOne();
					}
					else
					{
						this.readerSignal.WaitOne(3000, false);
					}
					if (this.isDisposed)
					{
						break;
					}
					try
					{
						if (this.pendingCommand != null)
						{
							try
							{
								// The caller's transaction context is installed so that database
								// work inside the command joins the caller's transaction.
								Warehouse.Data.TransactionContext.SetCurrent(this.mDriverContext, BusinessDomain.DataAccessProvider);
								object obj2;
								Monitor.Enter(obj2 = commandLock);
								try
								{
									this.pendingCommand();
								}
								finally
								{
									Monitor.Exit(obj2);
								}
								waitIndefinitely = false;
							}
							catch (HardwareErrorException ex)
							{
								// A hardware failure is handed back to the waiting caller and
								// stops periodic polling until the next signal.
								waitIndefinitely = true;
								this.lastException = ex;
							}
							finally
							{
								// This runs before the outer catch, so a command failing with any
								// other exception still counts as completed.
								this.pendingCommand = null;
								Warehouse.Data.TransactionContext.SetCurrent(null, BusinessDomain.DataAccessProvider);
								commandCompleted = true;
							}
						}
						else
						{
							// A poll that gives up on an error switches the worker to indefinite
							// waiting.
							waitIndefinitely = !this.PollDevices();
						}
						this.RefreshAdvertisementMessage();
					}
					catch (ObjectDisposedException ex2)
					{
						// Unlike other exceptions, this one is recorded without changing the wait
						// mode.
						this.lastException = ex2;
					}
					catch (Exception ex3)
					{
						this.lastException = ex3;
						waitIndefinitely = true;
					}
				}
				finally
				{
					// commandDone is set after a command has finished or on shutdown, but not
					// after a plain poll.
					if (commandCompleted || this.isDisposed)
					{
						this.commandDone.Set();
					}
				}
			}
		}

		/// <summary>
		/// Pings the receipt printer, and where they are distinct devices the customer order
		/// printer and the external display. Returns false only when a hardware error is not to be
		/// retried.
		/// </summary>
		private bool PollDevices()
		{
			DateTime now = DateTime.Now;
			// Polls are throttled: a check made 1200 ms after the previous one returns at once.
			if ((now - this.lastCheckTime).TotalMilliseconds < 3000.0)
			{
				return true;
			}
			// If another user holds the driver semaphore, this poll is skipped and counted as
			// healthy.
			if (!driverSemaphore.WaitOne(0))
			{
				return true;
			}
			try
			{
				this.lastCheckTime = now;
				bool result;
				for (;;)
				{
					// A busy receipt printer lock means the printer is in use, so the poll is
					// skipped and not reported as a failure.
					if (!Monitor.TryEnter(cashReceiptPrinterLock))
					{
						result = true;
						break;
					}
					try
					{
						if (this.CashReceiptPrinterConnected && this.cashReceiptPrinter.SupportedCommands.Contains(DeviceCommands.GetStatus))
						{
							this.cashReceiptPrinter.Ping();
							// Only the listed error or warning on the receipt printer turns the
							// ping into an exception.
							if (this.cashReceiptPrinter.LastErrorState.CheckError(new string[]
							{
								StringTable.GetString2(-1981907496)
							}) || this.cashReceiptPrinter.LastErrorState.CheckWarning(StringTable.GetString2(-1981907496)))
							{
								throw new HardwareErrorException(this.cashReceiptPrinter.LastErrorState, null);
							}
						}
						if (Monitor.TryEnter(customerOrderPrinterLock))
						{
							try
							{
								// A printer shared with the receipt printer was already pinged
								// above.
								if (this.CustomerOrderPrinterConnected && this.customerOrderPrinter.SupportedCommands.Contains(DeviceCommands.GetStatus) && this.cashReceiptPrinter != this.customerOrderPrinter)
								{
									this.customerOrderPrinter.Ping();
								}
							}
							finally
							{
								Monitor.Exit(customerOrderPrinterLock);
							}
						}
						if (Monitor.TryEnter(cashDrawerLock))
						{
							try
							{
								if (this.ExternalDisplayConnected && this.externalDisplay.SupportedCommands.Contains(DeviceCommands.GetStatus) && this.cashReceiptPrinter != this.externalDisplay)
								{
									this.externalDisplay.Ping();
								}
							}
							finally
							{
								Monitor.Exit(cashDrawerLock);
							}
						}
						result = true;
						break;
					}
					catch (HardwareErrorException ex)
					{
						// A retry repeats the whole sequence, starting again from the receipt
						// printer.
						bool retry = this.ShouldRetryHardwareError(ex);
						if (!retry)
						{
							this.lastException = ex;
							return false;
						}
					}
					finally
					{
						Monitor.Exit(cashReceiptPrinterLock);
					}
				}
				return result;
			}
			finally
			{
				driverSemaphore.Release();
			}
		}

		/// <summary>
		/// Asks for a retry decision, offering all buttons. When another prompt already holds
		/// cashReceiptPrinterLock2, the answer is no retry and no second prompt is shown.
		/// </summary>
		private bool ShouldRetryHardwareError(HardwareErrorException deviceException)
		{
			if (!Monitor.TryEnter(cashReceiptPrinterLock2))
			{
				return false;
			}
			bool retry;
			try
			{
				HardwareErrorResponse response = this.HandleHardwareError(deviceException, MessageButtons.All);
				retry = response.Retry;
			}
			finally
			{
				Monitor.Exit(cashReceiptPrinterLock2);
			}
			return retry;
		}

		/// <summary>
		/// Builds the prompt for a failed printer. The OK choice for switching to the backup
		/// kitchen printer is added to the mask only after that printer has connected and
		/// disconnected successfully.
		/// </summary>
		private void ReconnectBackupAndHandleError(HardwareErrorException ex, Device printerSetup, out bool retry, out bool selectBackupPrinter)
		{
			MessageButtons mask = MessageButtons.Cancel | MessageButtons.Retry | MessageButtons.Yes | MessageButtons.No | MessageButtons.Remember | MessageButtons.Restart;
			if (printerSetup.BackupKitchenPrinterId > 0L)
			{
				Device printerSetup2 = Device.GetById(printerSetup.BackupKitchenPrinterId);
				if (printerSetup2 != null)
				{
					DeviceManagerBase deviceManager = BusinessDomain.DeviceManager;
					try
					{
						// Connecting and then disconnecting only checks that the backup can be
						// reached. A failure is logged and leaves the prompt without OK.
						IConnectableDevice device = deviceManager.ConnectDevice(printerSetup2);
						deviceManager.DisconnectDevice(device);
						mask |= MessageButtons.OK;
						ex.Error.SetError(StringTable.GetString2(-1981920570));
					}
					catch (HardwareErrorException ex2)
					{
						ErrorHandling.LogException(ex2, null, ErrorSeverity.Error);
					}
				}
			}
			// If another prompt is already showing, both outputs are false.
			if (!Monitor.TryEnter(cashReceiptPrinterLock2))
			{
				retry = false;
				selectBackupPrinter = false;
				return;
			}
			HardwareErrorResponse response;
			try
			{
				response = this.HandleHardwareError(ex, mask);
			}
			finally
			{
				Monitor.Exit(cashReceiptPrinterLock2);
			}
			// Both flags are read from the bits of the button the user chose.
			retry = ((response.Button & MessageButtons.Retry) != 0);
			selectBackupPrinter = ((response.Button & MessageButtons.OK) != 0);
		}

		/// <summary>
		/// The handler is copied to a local so that an unsubscribe between the null check and the
		/// call cannot invoke null.
		/// </summary>
		private void RaiseAdvertisementRefreshed()
		{
			EventHandler handler = this.advertisementRefreshed;
			if (handler != null)
			{
				handler(this, EventArgs.Empty);
			}
		}

		/// <summary>
		/// Connects the chosen printer and runs cmd, prompting on hardware errors and repeating
		/// while the user asks to retry. Returns true on success and false when the user declines.
		/// Other exception types propagate to the caller.
		/// </summary>
		public bool TryReceiptPrinterCommand(Action<HardwareErrorResponse> cmd, bool connectCashReceiptDevice = true, MessageButtons buttonsMask = MessageButtons.All)
		{
			HardwareErrorResponse hardwareErrorResponse = default(HardwareErrorResponse);
			do
			{
				// On a retry, cmd receives the user's previous answer with Retry cleared.
				hardwareErrorResponse.Retry = false;
				try
				{
					if (connectCashReceiptDevice)
					{
						this.ConnectCashReceiptPrinter();
					}
					else
					{
						this.ConnectCustomerOrderPrinter();
					}
					cmd(hardwareErrorResponse);
				}
				catch (HardwareErrorException deviceException)
				{
					ErrorHandling.LogException(deviceException, null, ErrorSeverity.Error);
					hardwareErrorResponse = this.HandleHardwareError(deviceException, buttonsMask);
					// The worker is resumed because a failed device may have left it waiting
					// indefinitely.
					if (!hardwareErrorResponse.Retry)
					{
						this.DeviceWorkerResume();
						return false;
					}
				}
			}
			while (hardwareErrorResponse.Retry);
			return true;
		}

		/// <summary>
		/// Returns false when the device reports one of the two checked states. Otherwise it
		/// returns true and updates response according to whether errorStatus is present. Devices
		/// without the cancel-last-receipt command are not queried.
		/// </summary>
		private static bool CheckDeviceStatus(IConnectableDevice device, string errorStatus, ref HardwareErrorResponse response)
		{
			if (device == null || !device.SupportedCommands.Contains(DeviceCommands.PrinterCancelLastReceiptId))
			{
				return true;
			}
			device.GetStatus();
			if (device.LastErrorState.CheckError(new string[]
			{
				StringTable.GetString2(-1981892890)
			}) || device.LastErrorState.Check(new string[]
			{
				StringTable.GetString2(-1981920548)
			}))
			{
				return false;
			}
			// When errorStatus is present, the last receipt is to be cancelled and printing is not
			// retried without it. Otherwise only the cancel flag is cleared.
			if (device.LastErrorState.Check(new string[]
			{
				errorStatus
			}))
			{
				response.RetryWithoutPrint = false;
				response.CancelLastReceipt = true;
			}
			else
			{
				response.CancelLastReceipt = false;
			}
			return true;
		}
	}
}
