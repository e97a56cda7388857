using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Sockets;
using Warehouse.Business.Devices;
using Warehouse.Business.Entities;
using Warehouse.Data;

namespace Warehouse.Business
{
	/// <summary>
	/// Bazowa klasa dla managerów urządzeń.
	/// </summary>
	public abstract partial class DeviceManagerBase
	{
		/// <summary>
		/// Before a device opens its port, this disconnects every other default device that is
		/// configured on the same port assignment, so no two drivers hold the port at once. An
		/// empty or blank assignment disconnects nothing. All kitchen printers are disconnected
		/// together if any one of them shares the port. The device passed in is not excluded, so if
		/// it is the current default of its own kind it is disconnected as well.
		/// </summary>
		public void DisconnectConflictingDevices(Device device)
		{
			var portAssignment = device.GetPortAssignment();
			if (string.IsNullOrWhiteSpace(portAssignment))
			{
				return;
			}

			var defaultCardReader = Device.GetDefaultCardReader();
			if (HasPort(defaultCardReader, portAssignment))
			{
				this.DisconnectCardReader();
			}

			var defaultDisplay = Device.GetDefaultDisplay();
			if (HasPort(defaultDisplay, portAssignment))
			{
				this.DisconnectExternalDisplay();
			}

			var defaultCashDrawer = Device.GetDefaultCashDrawer();
			if (HasPort(defaultCashDrawer, portAssignment))
			{
				this.DisconnectCashDrawer();
			}

			var defaultCustomerOrderPrinter = Device.GetDefaultCustomerOrderPrinter();
			if (HasPort(defaultCustomerOrderPrinter, portAssignment))
			{
				this.DisconnectCustomerOrderPrinter();
			}

			var defaultCashReceiptPrinter = Device.GetDefaultCashReceiptPrinter();
			if (HasPort(defaultCashReceiptPrinter, portAssignment))
			{
				this.DisconnectCashReceiptPrinter();
			}

			var defaultSalesDataController = Device.GetDefaultSalesDataController();
			if (HasPort(defaultSalesDataController, portAssignment))
			{
				this.DisconnectSalesDataController();
			}

			var kitchenPrinters = Device.GetAllKitchenPrinters();
			if (kitchenPrinters.Any(e => HasPort(e, portAssignment)))
			{
				this.DisconnectKitchenPrinters();
			}

			var defaultElectronicScale = Device.GetDefaultElectronicScale();
			if (HasPort(defaultElectronicScale, portAssignment))
			{
				this.DisconnectElectronicScale();
			}

			var defaultBarcodeScanner = Device.GetDefaultBarcodeScanner();
			if (HasPort(defaultBarcodeScanner, portAssignment))
			{
				this.DisconnectBarcodeScanner();
			}
		}

		/// <summary>
		/// A device with no DriverInfo, or a null device, never counts as sharing the port. The
		/// comparison is an exact, case-sensitive string equality.
		/// </summary>
		private static bool HasPort(Device device, string portAssignment)
		{
			if (device?.DriverInfo == null)
			{
				return false;
			}

			var devicePortAssignment = device.GetPortAssignment();
			if (devicePortAssignment != portAssignment)
			{
				return false;
			}

			return true;
		}

		#region Cash receipt operations

		/// <summary>
		/// Zwraca sterownika drukarki fiskalnej.
		/// </summary>
		/// <value>
		/// Sterownik drukarki fiskalnej.
		/// </value>
		public ICashReceiptPrinterController CashReceiptPrinterDriver => cashReceiptPrinter;

		/// <summary>
		/// Określa czy drukarka fiskalna jest podłączona.
		/// </summary>
		/// <value>
		///   <c>true</c> jeżeli drukarka fiskalna jest podłączana; w przeciwnym wypadku, <c>false</c>.
		/// </value>
		public bool CashReceiptPrinterConnected => cashReceiptPrinter != null;

		/// <summary>
		/// Zwraca drukarkę fiskalną.
		/// </summary>
		public Device CashReceiptPrinterDevice => cashReceiptDevice;

		/// <summary>
		/// Inicjuje drukarkę fiskalną.
		/// </summary>
		/// <param name="silent">Nie pokazuj komunikatów o błędach.</param>
		/// <returns>true - jeżeli drukarka fiskalna jest podłączona; false - w przeciwnym wypadku.</returns>
		public bool InitCashReceiptPrinter(bool silent = false)
		{
			try
			{
				if (CashReceiptPrinterConnected)
				{
					return true;
				}

				// The enabled flag in AppConfiguration is rewritten on every call to match whether
				// a default printer exists. With no default printer the method reports success
				// without connecting.
				BusinessDomain.AppConfiguration.CashReceiptPrinterEnabled = Device.GetDefaultCashReceiptPrinter() != null;
				if (!BusinessDomain.AppConfiguration.CashReceiptPrinterEnabled)
				{
					return true;
				}

				// This repeats the check from the top after the configuration has been updated. It
				// returns early when the printer has become connected in the meantime.
				if (CashReceiptPrinterConnected)
				{
					return true;
				}

				bool reconnect;
				do
				{
					reconnect = false;
					try
					{
						this.ConnectCashReceiptPrinter();
					}
					catch (HardwareErrorException ex)
					{
						// In silent mode a hardware error is never retried and no
						// ShouldRetryHardwareError prompt happens. The rethrow reaches the outer
						// catch, which logs it, and the method returns false.
						if (silent)
						{
							throw;
						}

						reconnect = ShouldRetryHardwareError(ex);
						if (!reconnect)
						{
							throw;
						}

						// Before retrying, the printer's Id is dropped from devicesConnecting.
						// This lets the next ConnectCashReceiptPrinter attempt start again for the
						// same device. The loop runs until ShouldRetryHardwareError returns false
						// or a connect succeeds.
						this.devicesConnecting.Remove(Device.GetDefaultCashReceiptPrinter().Id);
					}
				} while (reconnect);

				// The field is copied to a local before the null check so that the tracked driver
				// name comes from one consistent read.
				var monitoredPrinter = this.cashReceiptPrinter;
				if (monitoredPrinter != null)
				{
					BusinessDomain.FeedbackProvider.TrackEvent(SR.Devices.Services, monitoredPrinter.Owner.DriverName);
				}

				return true;
			}
			catch (Exception ex)
			{
				ErrorHandling.LogException(ex);
				return false;
			}
		}

		/// <summary>
		/// Nawiązuje połączenie z drukarką fiskalną.
		/// </summary>
		public void ConnectCashReceiptPrinter()
		{
			// Unlike the other Connect methods, a missing default printer or driver raises a
			// HardwareErrorException here instead of returning quietly. That makes
			// InitCashReceiptPrinter go through its retry path.
			var defaultCashReceiptPrinter = Device.GetDefaultCashReceiptPrinter();
			if (defaultCashReceiptPrinter?.DriverInfo == null)
			{
				throw new HardwareErrorException(new ErrorState(SR.Devices.NoDefaultCashReceiptPrinter, HardwareErrorSeverity.Error));
			}

			lock (cashReceiptPrinterLock)
			{
				// When a printer is already connected, only its last error state is cleared and no
				// new connection is opened.
				if (cashReceiptPrinter != null)
				{
					cashReceiptPrinter.LastErrorState.Clear();
				}
				else
				{
					if (!defaultCashReceiptPrinter.DriverInfo.IsCashReceiptPrinterDriver)
					{
						throw new ConnectFailedException(SR.Device.ErrorDeviceNotSupported(SR.Devices.CashReceiptPrinter));
					}

					IConnectableDevice newConnectedDevice;
					try
					{
						newConnectedDevice = ConnectDevice(defaultCashReceiptPrinter);
					}
					catch (SocketException ex)
					{
						throw new HardwareErrorException(new ErrorState(SR.Devices.NoDefaultCashReceiptPrinter, HardwareErrorSeverity.Error), ex);
					}

					// If the driver does not implement ICashReceiptPrinterController, the cast
					// yields null and the printer still counts as not connected.
					this.cashReceiptPrinter = newConnectedDevice as ICashReceiptPrinterController;
					this.cashReceiptDevice = defaultCashReceiptPrinter;
				}
			}
		}

		/// <summary>
		/// Odłącza drukarkę fiskalną i ignoruje wszelkie wyjątki.
		/// </summary>
		public void DeinitCashReceiptPrinter()
		{
			try
			{
				this.DisconnectCashReceiptPrinter();
			}
			catch (Exception ex)
			{
				ErrorHandling.LogException(ex);
			}
		}

		/// <summary>
		/// Odłącza drukarkę fiskalną.
		/// </summary>
		public void DisconnectCashReceiptPrinter()
		{
			lock (cashReceiptPrinterLock)
			{
				if (cashReceiptPrinter == null)
				{
					return;
				}

				// Both fields are cleared only after DisconnectDevice returns. If it throws, the
				// printer stays recorded as connected.
				DisconnectDevice(cashReceiptPrinter);
				this.cashReceiptPrinter = null;
				this.cashReceiptDevice = null;
			}
		}

		#endregion

		#region Customer orders operations
		
		/// <summary>
		/// Zwraca aktualnie połączoną drukarkę zamówień klienta.
		/// </summary>
		/// <value>
		/// Aktualnie połączona drukarka zamówień klienta.
		/// </value>
		/// <remarks> 
		/// Jeżeli żadna drukarka nie jest połączona i <see cref="CustomerOrderPrinterConnected"/> jest <c>false</c> to wynik tej właściwości może
		/// być dowolny.</remarks>
		public IConnectableDevice CustomerOrderPrinter => customerOrderPrinter;

		/// <summary>
		/// Zwraca urządzenie aktualnej drukarki zamówień klienta.
		/// </summary>
		public Device CustomerOrderDevice => customerOrderPrinterDevice;

		/// <summary>
		/// Określa czy drukarka zamówień klienta jest podłączona.
		/// </summary>
		/// <value>
		///   <c>true</c> jeżeli drukarka zamówień klienta jest podłączona; w przeciwnym wypadku, <c>false</c>.
		/// </value>
		public bool CustomerOrderPrinterConnected => customerOrderPrinter != null;

		/// <summary>
		/// Inicjuje drukarkę z zamówieniami klienta.
		/// </summary>
		/// <param name="silent">Nie pokazuj komunikatów o błędach.</param>
		/// <returns>true - jeżeli drukarka z zamówieniami klienta jest podłączona; false - w przeciwnym wypadku.</returns>
		public bool InitCustomerOrderPrinter(bool silent = false)
		{
			try
			{
				if (CustomerOrderPrinterConnected)
				{
					return true;
				}

				BusinessDomain.AppConfiguration.CustomerOrdersPrinterEnabled =
					Device.GetDefaultCustomerOrderPrinter() != null;
				if (!BusinessDomain.AppConfiguration.CustomerOrdersPrinterEnabled)
				{
					return true;
				}

				bool reconnect;
				do
				{
					reconnect = false;
					try
					{
						this.ConnectCustomerOrderPrinter();
					}
					catch (HardwareErrorException ex)
					{
						if (silent)
						{
							throw;
						}

						reconnect = ShouldRetryHardwareError(ex);
						if (!reconnect)
						{
							throw;
						}

						this.devicesConnecting.Remove(Device.GetDefaultCustomerOrderPrinter().Id);
					}
				} while (reconnect);

				var monitoredPrinter = this.customerOrderPrinter;
				if (monitoredPrinter != null)
				{
					BusinessDomain.FeedbackProvider.TrackEvent(SR.Devices.Services, monitoredPrinter.Owner.DriverName);
				}

				return true;
			}
			catch (Exception ex)
			{
				ErrorHandling.LogException(ex);
				return false;
			}
		}

		/// <summary>
		/// Nawiązuje połączenie z drukarką zamówień klienta.
		/// </summary>
		public void ConnectCustomerOrderPrinter()
		{
			var defaultCustomerOrderPrinter = Device.GetDefaultCustomerOrderPrinter();
			// A missing default printer or driver is not an error here. The method returns without
			// connecting, and Init then reports success.
			if (defaultCustomerOrderPrinter?.DriverInfo == null)
			{
				return;
			}

			lock (customerOrderPrinterLock)
			{
				if (customerOrderPrinter != null)
				{
					customerOrderPrinter.LastErrorState.Clear();
				}
				else
				{
					// Either a customer order printer driver or a kitchen driver is accepted for
					// this role.
					if (!defaultCustomerOrderPrinter.DriverInfo.IsCustomerOrderPrinterDriver && !defaultCustomerOrderPrinter.DriverInfo.IsKitchenDriver)
					{
						throw new ConnectFailedException(SR.Device.ErrorDeviceNotSupported(SR.Device.DeviceType.COP));
					}

					IConnectableDevice newConnectedDevice;
					try
					{
						newConnectedDevice = ConnectDevice(defaultCustomerOrderPrinter);
					}
					catch (SocketException ex)
					{
						throw new HardwareErrorException(
							new ErrorState(SR.Device.ErrorNoCustomerOrderPrinter, HardwareErrorSeverity.Error),
							ex);
					}

					this.customerOrderPrinter = newConnectedDevice;
					this.customerOrderPrinterDevice = defaultCustomerOrderPrinter;
				}
			}
		}

		/// <summary>
		/// Odłącza drukarkę z zamówieniami klienta i ignoruje wszelkie wyjątki.
		/// </summary>
		public void DeinitCustomerOrderPrinter()
		{
			try
			{
				this.DisconnectCustomerOrderPrinter();
			}
			catch (Exception ex)
			{
				ErrorHandling.LogException(ex);
			}
		}

		/// <summary>
		/// Odłącza drukarkę z zamówieniami klienta.
		/// </summary>
		public void DisconnectCustomerOrderPrinter()
		{
			lock (customerOrderPrinterLock)
			{
				if (customerOrderPrinter == null)
				{
					return;
				}

				DisconnectDevice(customerOrderPrinter);
				this.customerOrderPrinter = null;
			}
		}

		#endregion

		#region External display operations

		/// <summary>
		/// Określa czy wyświetlacz zewnętrzny jest podłączony.
		/// </summary>
		/// <value>
		/// <c>true</c> jeżeli wyświetlacz zewnętrzny jest podłączony; w przeciwnym wypadku, <c>false</c>.
		/// </value>
		public bool ExternalDisplayConnected => externalDisplay != null;

		/// <summary>
		/// Inicjuje wyświetlacz zewnętrzny.
		/// </summary>
		/// <returns>true - jeżeli wyświetlacz zewnętrzny jest podłączony; false - w przeciwnym wypadku.</returns>
		public bool InitExternalDisplay()
		{
			try
			{
				// The display is always torn down first, so every call reconnects from scratch.
				// The customer order printer and card reader instead return early when already
				// connected.
				this.DisconnectExternalDisplay();

				BusinessDomain.AppConfiguration.ExternalDisplayEnabled =
					Device.GetDefaultDisplay() != null;
				if (!BusinessDomain.AppConfiguration.ExternalDisplayEnabled)
				{
					return true;
				}

				bool reconnect;
				do
				{
					reconnect = false;
					try
					{
						this.ConnectExternalDisplay();
					}
					catch (HardwareErrorException ex)
					{
						reconnect = ShouldRetryHardwareError(ex);
						if (!reconnect)
						{
							throw;
						}

						this.devicesConnecting.Remove(Device.GetDefaultDisplay().Id);
					}
				} while (reconnect);

				var monitoredPrinter = this.externalDisplay;
				if (monitoredPrinter != null)
				{
					BusinessDomain.FeedbackProvider.TrackEvent(SR.Devices.Automation, monitoredPrinter.Owner.DriverName);
				}

				return true;
			}
			catch (Exception ex)
			{
				ErrorHandling.LogException(ex);
				return false;
			}
		}

		/// <summary>
		/// Łączy się z wyświetlaczem zewnętrznym.
		/// </summary>
		private void ConnectExternalDisplay()
		{
			var defaultDisplay = Device.GetDefaultDisplay();
			if (defaultDisplay?.DriverInfo == null)
			{
				return;
			}

			lock (cashDrawerLock)
			{
				if (externalDisplay != null)
				{
					externalDisplay.LastErrorState.Clear();
				}
				else
				{
					IConnectableDevice newConnectedDevice;
					try
					{
						newConnectedDevice = ConnectDevice(defaultDisplay);
					}
					catch (SocketException ex)
					{
						throw new HardwareErrorException(new ErrorState(SR.Device.ErrorNoBudgetDisplay, HardwareErrorSeverity.Error), ex);
					}
					this.externalDisplay = newConnectedDevice as IExternalDisplayController;
				}
			}
		}

		/// <summary>
		/// Ignoruje wyjątki i odłącza wyświetlacz zewnętrzny.
		/// </summary>
		public void DeinitExternalDisplay()
		{
			try
			{
				this.DisconnectExternalDisplay();
			}
			catch (Exception ex)
			{
				ErrorHandling.LogException(ex);
			}
		}

		/// <summary>
		/// Odłącza wyświetlacz zewnętrzny.
		/// </summary>
		public void DisconnectExternalDisplay()
		{
			lock (cashDrawerLock)
			{
				if (externalDisplay == null)
				{
					return;
				}

				// The display is cleared only when it is still connected and supports the clear
				// command, so that no command is sent to a dead link before disconnecting.
				if (this.externalDisplay.IsConnected &&
				    this.externalDisplay.SupportedCommands.Contains(DeviceCommands.ClearBudget))
				{
					this.TryDeviceCommand(this.externalDisplay.DisplayClear, false, true);
				}

				DisconnectDevice(this.externalDisplay);
				this.externalDisplay = null;
				// The ready and clear-pending flags are reset so that a later connection starts
				// from a clean display state.
				this.externalDisplayReady = false;
				this.externalDisplayClearPending = false;
			}
		}

		#endregion

		#region Cash drawer operations

		/// <summary>
		/// Określa czy szuflada jest podłączona.
		/// </summary>
		/// <value>
		///   <c>true</c> jeżeli szuflada jest podłączona; w przeciwnym wypadku, <c>false</c>.
		/// </value>
		public bool CashDrawerConnected => cashDrawer != null;

		/// <summary>
		/// Zwraca urządzenie odpowiedzialne za szuflady.
		/// </summary>
		/// <value>
		/// Urządzenie odpowiedzialne za szuflady.
		/// </value>
		public Device CashDrawerDevice => cashDrawerDevice;

		/// <summary>
		/// Inicjuje szuflady.
		/// </summary>
		/// <returns>true - jeżeli szuflada jest podłączona; false - w przeciwnym wypadku.</returns>
		public bool InitCashDrawer()
		{
			try
			{
				// The drawer is always disconnected first, so each call reopens the connection.
				this.DisconnectCashDrawer();

				BusinessDomain.AppConfiguration.CashDrawerEnabled =
					Device.GetDefaultCashDrawer() != null;
				if (!BusinessDomain.AppConfiguration.CashDrawerEnabled)
				{
					return true;
				}

				bool reconnect;
				do
				{
					reconnect = false;
					try
					{
						this.ConnectCashDrawer();
					}
					catch (HardwareErrorException ex)
					{
						reconnect = ShouldRetryHardwareError(ex);
						if (!reconnect)
						{
							throw;
						}

						this.devicesConnecting.Remove(Device.GetDefaultCashDrawer().Id);
					}
				} while (reconnect);

				var monitoredPrinter = this.cashDrawer;
				if (monitoredPrinter != null)
				{
					BusinessDomain.FeedbackProvider.TrackEvent(SR.Devices.Automation, monitoredPrinter.Owner.DriverName);
				}

				return true;
			}
			catch (Exception ex)
			{
				ErrorHandling.LogException(ex);
				return false;
			}
		}

		/// <summary>
		/// Łączy się z szufladą.
		/// </summary>
		private void ConnectCashDrawer()
		{
			var defaultCashDrawer = Device.GetDefaultCashDrawer();
			if (defaultCashDrawer?.DriverInfo == null)
			{
				return;
			}

			lock (cardReaderLock)
			{
				if (cashDrawer != null)
				{
					cashDrawer.LastErrorState.Clear();
				}
				else
				{
					IConnectableDevice newConnectedDevice;
					try
					{
						newConnectedDevice = ConnectDevice(defaultCashDrawer);
					}
					catch (SocketException ex)
					{
						throw new HardwareErrorException(new ErrorState(SR.Device.ErrorNoCashDrawer,
							HardwareErrorSeverity.Error), ex);
					}

					// When the driver is not an ICashDrawerController, the cast leaves the drawer
					// null and CashDrawerConnected stays false.
					this.cashDrawer = newConnectedDevice as ICashDrawerController;
					this.cashDrawerDevice = defaultCashDrawer;
				}
			}
		}

		/// <summary>
		/// Ignoruje wyjątki i odłącza szufladę.
		/// </summary>
		public void DeinitCashDrawer()
		{
			try
			{
				this.DisconnectCashDrawer();
			}
			catch (Exception ex)
			{
				ErrorHandling.LogException(ex);
			}
		}

		/// <summary>
		/// Odłącza szufladę.
		/// </summary>
		public void DisconnectCashDrawer()
		{
			lock (cardReaderLock)
			{
				if (cashDrawer == null)
				{
					return;
				}

				DisconnectDevice(cashDrawer);
				this.cashDrawer = null;
			}
		}

		#endregion

		#region Card reader operations

		/// <summary>
		/// Określa czy czytnik kart zbliżeniowych jest podłączony.
		/// </summary>
		/// <value>
		///   <c>true</c> jeżeli czytnik kart zbliżeniowych jest podłączony; w przeciwnym wypadku, <c>false</c>.
		/// </value>
		public bool CardReaderConnected => cardReader != null;

		/// <summary>
		/// Inicjuje czytnik kart zbliżeniowych.
		/// </summary>
		/// <param name="silent">Nie wyświetlaj błędów komunikacji.</param>
		/// <returns>true - jeżeli czytnik kart zbliżeniowych jest podłączony; false - w przeciwnym wypadku.</returns>
		public bool InitCardReader(bool silent = false)
		{
			try
			{
				if (CardReaderConnected)
				{
					return true;
				}

				BusinessDomain.AppConfiguration.CardReaderEnabled = Device.GetDefaultCardReader() != null;
				if (!BusinessDomain.AppConfiguration.CardReaderEnabled)
				{
					return true;
				}

				bool reconnect;
				do
				{
					reconnect = false;
					try
					{
						this.ConnectCardReader();
					}
					catch (HardwareErrorException ex)
					{
						if (silent)
						{
							throw;
						}

						reconnect = ShouldRetryHardwareError(ex);
						if (!reconnect)
						{
							throw;
						}

						this.devicesConnecting.Remove(Device.GetDefaultCardReader().Id);
					}
				} while (reconnect);

				var monitoredDevice = this.cardReader;
				if (monitoredDevice != null)
				{
					BusinessDomain.FeedbackProvider.TrackEvent(SR.Devices.Automation, monitoredDevice.Owner.DriverName);
				}

				return true;
			}
			catch (Exception ex)
			{
				ErrorHandling.LogException(ex);
				return false;
			}
		}

		/// <summary>
		/// Połączenie z czytnikiem kart zbliżeniowych.
		/// </summary>
		/// <exception cref="Warehouse.Business.Devices.HardwareErrorException">Błąd komunikacji z urządzeniem.</exception>
		private void ConnectCardReader()
		{
			var defaultCardReader = Device.GetDefaultCardReader();
			if (defaultCardReader?.DriverInfo == null)
			{
				return;
			}

			lock (cardReaderLock)
			{
				if (cardReader != null)
				{
					cardReader.LastErrorState.Clear();
				}
				else
				{
					if (!defaultCardReader.DriverInfo.IsCardReaderDriver)
					{
						throw new ConnectFailedException(SR.Device.ErrorDeviceNotSupported(SR.Devices.CardReader));
					}

					IConnectableDevice newConnectedDevice;
					try
					{

						newConnectedDevice = ConnectDevice(defaultCardReader);
					}
					catch (SocketException ex)
					{
						throw new HardwareErrorException(
							new ErrorState(SR.Device.ErrorNoCardReader, HardwareErrorSeverity.Error), ex);
					}

					// The handler is attached only when the driver implements
					// ICardReaderController. DisconnectCardReader detaches the same handler.
					this.cardReader = newConnectedDevice as ICardReaderController;
					if (this.cardReader != null)
					{
						this.cardReader.CardRecognized += OnCardRecognized;
					}

					// A new connection restarts the enable counter so that the next
					// EnableCardReader sends the initial enable command.
					this.cardReaderRetryCount = 0;
				}
			}
		}

		/// <summary>
		/// Odłącza czytnik kart zbliżeniowych i ignoruje wszelkie wyjątki.
		/// </summary>
		public void DeinitCardReader()
		{
			try
			{
				DisconnectCardReader();
			}
			catch (Exception ex)
			{
				ErrorHandling.LogException(ex);
			}
		}

		/// <summary>
		/// Odłącza czytnik kart zbliżeniowych.
		/// </summary>
		public void DisconnectCardReader()
		{
			if (this.cardReader == null)
			{
				return;
			}

			// The reader is disconnected first. The handler is then detached and the field cleared
			// under the reader lock.
			DisconnectDevice(cardReader);
			lock (cardReaderLock)
			{
				this.cardReader.CardRecognized -= OnCardRecognized;
				this.cardReader = null;
			}
		}

		/// <summary>
		/// Włącza odczytywanie kart przez czytnik kart
		/// </summary>
		public void EnableCardReader()
		{
			// The first enable after a connect calls EnableCardReading and later calls call
			// ReEnableCardReading. ConnectCardReader resets the counter to zero, so a fresh reader
			// always gets the full enable first. Example: enable, enable, disable leaves the
			// counter at 1, and reading stays on.
			if (cardReaderRetryCount++ == 0)
			{
				this.cardReader?.EnableCardReading();
			}
			else
			{
				this.cardReader?.ReEnableCardReading();
			}
		}

		/// <summary>
		/// Wyłącza odczytywanie kart przez czytnik kart.
		/// </summary>
		public void DisableCardReader()
		{
			// Reading is switched off only when the counter falls from 1 to 0, so nested enable
			// and disable pairs keep reading on until the outermost pair ends.
			if (--this.cardReaderRetryCount == 0)
			{
				this.cardReader?.DisableCardReading();
			}

			// A disable without a matching enable would drive the counter negative. Clamping it to
			// 0 makes the next EnableCardReader take the first-enable path again.
			if (cardReaderRetryCount < 0)
			{
				cardReaderRetryCount = 0;
			}
		}

		/// <summary>
		/// This forwards reads from the driver to the manager's own subscribers. Nothing happens
		/// when there are no subscribers.
		/// </summary>
		private void OnCardRecognized(object sender, CardReadArgs e)
		{
			this.cardRecognized?.Invoke(sender, e);
		}

		#endregion

		#region Electronic scale operations

		/// <summary>
		/// Określa czy waga elektroniczna jest podłączona.
		/// </summary>
		/// <value>
		///   <c>true</c> jeżeli waga elektroniczna jest podłączona; w przeciwnym wypadku, <c>false</c>.
		/// </value>
		public bool ElectronicScaleConnected => electronicScale != null;

		/// <summary>
		/// Inicjuje wagę elektroniczną.
		/// </summary>
		/// <returns>true - jeżeli waga elektroniczna jest podłączona; false - w przeciwnym wypadku.</returns>
		public bool InitElectronicScale()
		{
			try
			{
				// The scale is always disconnected before reconnecting. When one was connected,
				// this also raises the advertisement refresh.
				this.DisconnectElectronicScale();

				BusinessDomain.AppConfiguration.ElectronicScaleEnabled =
					Device.GetDefaultElectronicScale() != null;
				if (!BusinessDomain.AppConfiguration.ElectronicScaleEnabled)
				{
					return true;
				}

				bool reconnect;
				do
				{
					reconnect = false;
					try
					{
						this.ConnectElectronicScale();
					}
					catch (HardwareErrorException ex)
					{
						reconnect = ShouldRetryHardwareError(ex);
						if (!reconnect)
						{
							throw;
						}

						this.devicesConnecting.Remove(Device.GetDefaultElectronicScale().Id);
					}
				} while (reconnect);

				var monitoredPrinter = this.electronicScale;
				if (monitoredPrinter != null)
				{
					BusinessDomain.FeedbackProvider.TrackEvent(SR.Devices.Hardware, monitoredPrinter.Owner.DriverName);
				}

				return true;
			}
			catch (Exception ex)
			{
				ErrorHandling.LogException(ex);
				return false;
			}
		}

		/// <summary>
		/// Łączy się z wagą elektroniczną.
		/// </summary>
		private void ConnectElectronicScale()
		{
			var defaultElectronicScale = Device.GetDefaultElectronicScale();
			if (defaultElectronicScale?.DriverInfo == null)
			{
				return;
			}

			lock (electronicScaleLock)
			{
				if (electronicScale != null)
				{
					electronicScale.LastErrorState.Clear();
					// An existing scale returns early and skips the advertisement refresh, which
					// runs only after a new connection is made.
					return;
				}
				else
				{
					IConnectableDevice newConnectedDevice;
					try
					{

						newConnectedDevice = ConnectDevice(defaultElectronicScale);
					}
					catch (SocketException ex)
					{
						throw new HardwareErrorException(new ErrorState(SR.Device.ErrorNoElectronicScale, HardwareErrorSeverity.Error), ex);
					}
					this.electronicScale = newConnectedDevice as IElectronicScaleController;
				}
			}

			// The refresh is raised outside the lock so that handlers do not run while the scale
			// lock is held.
			this.RaiseAdvertisementRefreshed();
		}

		/// <summary>
		/// Ignoruje wyjątki i odłącza wagę elektroniczną.
		/// </summary>
		public void DeinitElectronicScale()
		{
			try
			{
				this.DisconnectElectronicScale();
			}
			catch (Exception ex)
			{
				ErrorHandling.LogException(ex);
			}
		}

		/// <summary>
		/// Odłącza wagę elektroniczną.
		/// </summary>
		public void DisconnectElectronicScale()
		{
            lock (electronicScaleLock)
            {
                if (this.electronicScale == null)
                    return;

                DisconnectDevice(this.electronicScale);
                this.electronicScale = null;
            }

            // The refresh runs only when a scale was actually disconnected, because the null check
            // above returns before this point.
            this.RaiseAdvertisementRefreshed();
		}

		#endregion

		#region KitchenPrinter operations

		/// <summary>
		/// Each access builds a new list from the device containers. Changing that list does not
		/// change the containers.
		/// </summary>
		public List<IConnectableDevice> KitchenPrinters => this.deviceContainers.Select(e => e.Object).ToList();

		#endregion
	}
}
