using System;
using System.IO;
using System.Collections.Generic;
using System.Threading;
using Android.Content;
using Warehouse.Business;
using Warehouse.Business.Devices;
using Com.Android.Pinpad;
using Android.Util;
using Android.App;
using Warehouse.Data;

namespace Android.Business.Hardware.Sybedor.SDK
{
	/// <summary>
	/// Pinpad link: a background listener thread copies socket input into a byte queue that
	/// ReceiveByte drains. The listener pauses 60 seconds after the last send or receive.
	/// </summary>
	public class BlueCashPinpadConnector : DeviceConnector
	{
		private PinpadManager pinpadManager;
		private PinpadSocket socket;
		private DebounceHelper debounce;

		private bool connected = false;

		private Thread listener;
		/// <summary>
		/// Starts signalled, so the listener reads immediately after Connect. The debounce resets
		/// it, and each send or receive sets it again.
		/// </summary>
		private readonly ManualResetEvent new_event = new ManualResetEvent(initialState: true);

		private int readTimeout = 5000;
		private int writeTimeout = 5000;

		/// <summary>
		/// holds unfetched bytes
		/// </summary>
		private readonly Queue<byte> buffer = new Queue<byte>();

		public override bool IsConnected => connected;

		/// <summary>
		/// Reports the queued bytes that ReceiveByte actually returns.
		/// </summary>
		public override int BytesToRead { get { lock (buffer) return buffer.Count; } }

		public override int ReadTimeout
		{
			get => readTimeout;
			set => readTimeout = value;
		}

		public override int WriteTimeout
		{
			get => writeTimeout;
			set => writeTimeout = value;
		}

		public BlueCashPinpadConnector()
		{
			// Every Signal restarts the 60000 ms window. When no send or receive arrives within
			// it, Delay_Further_Listen pauses the listener.
			debounce = new DebounceHelper(Delay_Further_Listen, 60000);
		}


		public BlueCashPinpadConnector SetContext(Context ctx)
		{
			// SetContext must be called before Connect, or pinpadManager is null.
			pinpadManager = PinpadManager.GetInstance(ctx);
			return this;
		}

		public override void Connect()
		{
			// Returns without change when a socket already exists, so repeated Connect calls are
			// harmless.
			if (socket != null) return;

			try
			{
				if (pinpadManager.Status == 0)
					pinpadManager.TurnOn();

				// For some odd reason, the OpenPinpad fails... like 9 times out of 10.
				// So we let it try 10 times... typically it gets it within 2 tries, a second or 2 after it fails...
				for (int i = 0; i < 10; i++)
				{
					socket = pinpadManager.OpenPinpad();

					if (socket != null) break;
					else Thread.Sleep(100);
				}
			}
			catch (Exception)
			{
				// Any failure while powering on or opening is wrapped, and the original exception
				// is dropped.
				throw new IOException("Error opening pinpad");
			}

			if (socket == null) throw new IOException("Fail to open pinpad");

			connected = true;

			// A listener thread that survived an earlier connection is reused instead of starting
			// a second reader on the queue.
			if (listener != null) return;

			// create a listener for the socket, which will populate the buffer and call the events
			listener = new Thread(() =>
			{
				// arbitrary buffer size, the data pulled off the queue will be sent off in chunks to maintain functionality in the web commands
				byte[] b = new byte[512];
				int n;

				// if the event is set, we listen. Otherwise we block. We will reset for a period
				// whenever there's an explicit receive operation called, so that we don't open up a window

				while (true)
				{
					try
					{
						new_event.WaitOne();
						// Checked on each pass because Disconnect may null the socket while the
						// thread is waiting.
						if (socket != null && connected)
						{
							n = socket.InputStream.Read(b);
							if (n >= 1)
							{
								Log.Info("pinpad response", "A response was recognized: " + n + " bytes");
								// Locked because ReceiveByte and SendMessage touch the queue from
								// other threads.
								lock (buffer)
									for (int i = 0; i < n; i++)
										buffer.Enqueue(b[i]);
							}
							else // hurts cpu
								Thread.Sleep(100);
						}
						else
							Thread.Sleep(100);
					}
					catch (Java.IO.IOException)
					{
						Thread.Sleep(100);
					}
					catch (Exception) // presume any other error is fatal and close the connection
					{
						// The field is cleared first, so Disconnect does not abort this same thread.
						listener = null;
						Disconnect();
						break;
					}
				}
			});

			listener.Name = "Pinpad Listener";
			listener.Start();
		}

		public override void Disconnect()
		{
			// Cleared first so the listener stops reading before the socket is closed and nulled.
			connected = false;

			// pad cleanup if applicable
			socket?.Close();
			socket = null;

			listener?.Abort();
			listener = null;
		}

		public override bool SendMessage(params byte[] message)
		{
			// more aggressive handling - just reconnect if not
			if (socket == null) Connect();

			// Reached only when Connect returned without a socket. Connect normally throws
			// instead.
			if (socket == null) return false;

			lock (buffer)
				if (buffer.Count > 0)
				{
					Log.Info("pinpad response", "Not Associated With Display: " + buffer.Count + " bytes");
					// Leftover bytes from before this message are discarded so replies cannot be
					// matched to the wrong request.
					buffer.Clear();
				}

			// Wakes a paused listener and restarts the 60 s idle window before the reply is
			// expected.
			new_event.Set();
			debounce.Signal();

			// send the data
			try
			{
				socket.OutputStream.Write(message);
				socket.OutputStream.Flush();
				OnDataSent(message); // trigger event so that trace tool picks it up
			}
			catch (Java.IO.IOException e)
			{
				// close the connection and throw a new exception that doesn't refer to Java
				Disconnect();
				// Wrapped as TimeoutException so callers need no reference to Java exception
				// types.
				throw new TimeoutException("An exception occurred while sending pin pad data", e);
			}

			return true;
		}

		public override byte ReceiveByte()
		{
			// reconnect if it's not connected
			if (socket == null) Connect();

			new_event.Set();
			debounce.Signal();

			byte b;

			// Polled every 100 ms. With the default 5000 ms, about 50 checks run before
			// TimeoutException is thrown.
			DateTime next = DateTime.Now.AddMilliseconds(ReadTimeout);

			do
			{
				lock (buffer)
					if (buffer.Count > 0)
					{
						// pass back the dequeued value
						b = buffer.Dequeue();

						// trigger the receive event (trace tool again)
						OnDataReceived(new byte[] { b });

						return b;
					}
				Thread.Sleep(100);
			}
			while (next > DateTime.Now);

			throw new TimeoutException();
		}

		public override void Dispose()
		{
			if (listener != null)
			{
				// Skips Abort on a thread already being aborted.
				ThreadState[] stop = { ThreadState.AbortRequested, ThreadState.Aborted };

				if (!listener.ThreadState.IsIn(stop))
				{
					listener.Abort();
					listener = null;
				}
			}

			debounce?.Dispose();
			debounce = null;

			connected = false;
			socket?.Close();
			socket = null;
		}

		/// <summary>
		/// Only pauses reading. Bytes already queued remain available to ReceiveByte.
		/// </summary>
		private void Delay_Further_Listen() => new_event.Reset(); // halt the receiver until a send or receive operation explicitly resumes it

		#region LED Status Functions

		/// <summary>
		/// Registers a BroadcastReceiver to receive the status changes of all LEDs of the device keypad. The registered device LEDs will be decided
		///  by App's ability in GetLedList, while the status will be reported.
		///  </summary>
		/// <param name="receiver">The Receiver that will receive intent notification with appropriate action. Please refer to keypadled.aidl</param>
		public static void RegisterLedStateChangeReceiver(BroadcastReceiver receiver)
		{
			IntentFilter ledFilter = new IntentFilter(@"com.android.pinpad.action.LED_STATE_CHANGED");
			Application.Context.RegisterReceiver(receiver, ledFilter);
		}

		/// <summary>
		/// Un-registers an existing BroadcastReceiver attached through RegisterLedStateChangeReceiver
		/// </summary>
		/// <param name="receiver">The BroadcastReceiver to be unregistered</param>
		public static void UnRegisterLedStateChangeReceiver(BroadcastReceiver receiver)
		{
			// Exceptions are swallowed, so unregistering a receiver that was never registered does
			// nothing.
			try { Application.Context.UnregisterReceiver(receiver); } catch (Exception) { }
		}

		/// <summary>
		/// Method to get current state of keypad device Led1.<br/>
		/// Depending on terminal type, the led1 might be either the red led or blue led, binding with fn key. <br/>
		/// Please refer to keyboard manufacturer or User Guide for the related information of keyboard.
		/// </summary>
		/// <param name="intent">An intent passed from ledStateChangeBroadcast. Please refer to RegisterLedStateChangeReceiver</param>
		/// <returns>true if led1 is turned on, false otherwise</returns>
		public static bool GetLed1State(Intent intent)
		{
			// state is a bit mask: bit 0 is led1, bit 1 led2, bit 2 led3, bit 3 led4. For example,
			// state 5 means led1 and led3 are on. A missing extra reads as 0, which means all off.
			return (intent.GetIntExtra(@"state", 0) & 1) > 0;
		}

		/// <summary>
		/// Method to get current state of keypad device Led2.<br/>
		/// Depending on terminal type, the led2 might be either the red led or blue led, binding with fn key.<br/>
		/// Please refer to keyboard manufacturer or User Guide for the related information of keyboard.
		/// </summary>
		/// <param name="intent">An intent passed from ledStateChangeBroadcast. Please refer to RegisterLedStateChangeReceiver</param>
		/// <returns>true if led2 is turned on, false otherwise</returns>
		public static bool GetLed2State(Intent intent)
		{
			return (intent.GetIntExtra(@"state", 0) & 2) > 0;
		}

		/// <summary>
		/// Method to get current state of keypad device Led3.<br/>
		/// Depending on terminal type, the led3 might be either the red led or blue led, binding with fn key.<br/>
		/// Please refer to keyboard manufacturer or User Guide for the related information of keyboard.
		/// </summary>
		/// <param name="intent">An intent passed from ledStateChangeBroadcast. Please refer to RegisterLedStateChangeReceiver</param>
		/// <returns>true if led3 is turned on, false otherwise</returns>
		public static bool GetLed3State(Intent intent)
		{
			return (intent.GetIntExtra(@"state", 0) & 4) > 0;
		}

		/// <summary>
		/// Method to get current state of keypad device Led4.<br/>
		/// Depending on terminal type, the led4 might be either the red led or blue led, binding with fn key.<br/>
		/// Please refer to keyboard manufacturer or User Guide for the related information of keyboard.
		/// </summary>
		/// <param name="intent">An intent passed from ledStateChangeBroadcast. Please refer to RegisterLedStateChangeReceiver</param>
		/// <returns>true if led4 is turned on, false otherwise</returns>
		public static bool GetLed4State(Intent intent)
		{
			return (intent.GetIntExtra(@"state", 0) & 8) > 0;
		}

		#endregion
	}
}
