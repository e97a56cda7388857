/*
 * Abstract base for serial scales that send readings on their own. A background thread collects
 * framed bytes, parses a weight with a subclass-supplied pattern, and caches it with a timestamp.
 * GetWeight only polls that cache, so Connect must have started the listener first. Subclasses
 * shape framing by overriding the start byte, terminator, expected length and reading pattern.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text.RegularExpressions;
using System.Threading;
using Warehouse.Business;
using Warehouse.Business.Devices;
using Warehouse.Data;
using Warehouse.Hardware;
using Warehouse.Hardware.Drivers;

internal abstract class RedBoxScale : ElectronicScaleBase<SerialDeviceConnector>
{
	private Thread m_ListenThread;
	private double m_Measurement;
	private HashSet<DeviceCommands> m_SupportedCommands;
	private bool m_MeasurementLogging;
	private DateTime m_DateOfLastMeasurement = DateTime.MinValue;
	/// <summary>
	/// Set by the connector's DataReceived event so the listener wakes before its 300 ms wait ends.
	/// </summary>
	private readonly AutoResetEvent m_DataReceiveEvent = new AutoResetEvent(false);
	/// <summary>
	/// Holds the last listener failure; while set, the next loop pass waits a second and reopens
	/// the port.
	/// </summary>
	private Exception m_ListenIOError;

	protected RedBoxScale()
	{
	}
	public override HashSet<DeviceCommands> SupportedCommands
	{
		get
		{
			return m_SupportedCommands ?? (m_SupportedCommands = new HashSet<DeviceCommands> {
				DeviceCommands.GetElectronicScaleWeight});
		}
	}
	protected virtual byte GetFrameStartByte()
	{
		return 0x02;
	}
	/// <summary>
	/// -1 means no fixed length: the count check never matches, so a frame ends only on the
	/// terminator or a read timeout.
	/// </summary>
	protected virtual int GetExpectedLength()
	{
		return -1;
	}
	/// <summary>
	/// Null means no terminator, because comparing a byte with null is always false.
	/// </summary>
	protected virtual byte? GetTerminatorByte()
	{
		return null;
	}
	protected virtual string GetReadingPattern()
	{
		return null;
	}
	public override void Connect(ConnectParametersCollection parameters)
	{
		if (!Connector.IsConnected)
		{
			Connector.SetPortName(parameters);
			Connector.SetBaudRate(parameters);

			Connector.ReadTimeout = 1000;
			Connector.WriteTimeout = 1000;

			// Removing the handler before adding it keeps repeated Connect calls from subscribing
			// it twice.
			Connector.DataReceived -= Connector_DataReceived;
			Connector.DataReceived += Connector_DataReceived;

			try
			{
				try
				{
					Connector.Connect();
				}
				catch (IOException ex)
				{
					throw new Warehouse.Business.Devices.HardwareErrorException(new ErrorState(StringTable.GetString2(-1981895957), HardwareErrorSeverity.Error), ex);
				}
				catch (UnauthorizedAccessException ex)
				{
					throw new Warehouse.Business.Devices.HardwareErrorException(new ErrorState(StringTable.GetString2(-1981895957), HardwareErrorSeverity.Error), ex);
				}
			}
			catch (Exception)
			{
				// Any connect failure, wrapped or not, disconnects to release the port before
				// rethrowing.
				Disconnect();
				throw;
			}

			// The listener starts only after the port opened without error.
			m_ListenThread = new Thread(Listen)
			{
				Name = "RedBox listen thread"
			};
			m_ListenThread.Start();
		}
	}

	private void Connector_DataReceived(object sender, EventArgs e)
	{
		m_DataReceiveEvent.Set();
	}

	public override void Disconnect()
	{
		base.Disconnect();

		if (m_ListenThread != null)
		{
			m_ListenThread.Abort();
			m_ListenThread = null;
		}
	}

	public override void GetWeight(out double weight)
	{
		// While set, the listener logs the raw traffic of each frame it processes.
		m_MeasurementLogging = true;
		try
		{
			// Polls 100 times at 100 ms intervals; a reading stamped 0.4 s ago is returned at
			// once, while a silent scale yields 0 after roughly ten seconds.
			for (int i = 0; i < 100; i++)
			{
				if (m_DateOfLastMeasurement.AddSeconds(1) > DateTime.Now)
				{
					weight = m_Measurement;
					return;
				}
				Thread.Sleep(100);
			}
			weight = 0;
		}
		finally
		{
			m_MeasurementLogging = false;
		}
	}

	private void Listen()
	{
		while (true)
		{
			try
			{
				if (m_ListenIOError != null)
				{
					Thread.Sleep(1000);
					try
					{
						//If device is still connected, close it first, incase it was connected with is awkward maner
						if (Connector.IsConnected)
							Connector.Disconnect();
					}
					catch (Exception) { }
					Connector.Connect();
				}
				// Waits up to 300 ms but reads either way, so data is still taken if the event was
				// missed.
				m_DataReceiveEvent.WaitOne(300, false);

				ProccessReveivedData();
				// A pass without an exception clears the error, so the port is not reopened.
				m_ListenIOError = null;
			}
			catch (Exception ex)
			{
				m_ListenIOError = ex;
			}
		}
	}

	private void ProccessReveivedData()
	{
		if (this.m_MeasurementLogging)
			Connector.StartDataLogging();

		List<byte> receiveMsg = new List<byte>();

		// The counter is reset to 0 after each byte, so it reaches 10 only through consecutive IO
		// or access errors, each followed by a 500 ms pause; a timeout ends the frame.
		for (int i = 0; i < 10; i++)      //inner loop
		{
			try
			{
				byte b = Connector.ReceiveByte();
				i = 0;

				// A start byte discards what was collected, so the frame holds only bytes after
				// the latest start byte.
				if (b == this.GetFrameStartByte())
				{
					receiveMsg.Clear();
					continue;
				}

				if (b == GetTerminatorByte())
					break;

				receiveMsg.Add(b);

				if (receiveMsg.Count == this.GetExpectedLength())
					break;
			}
			catch (TimeoutException)
			{
				break;
			}
			catch (IOException)
			{
				Thread.Sleep(500);
			}
			catch (UnauthorizedAccessException)
			{
				Thread.Sleep(500);
			}
		}

		if (this.m_MeasurementLogging)
			ErrorHandling.LogError("RedBox test " + Connector.FinishDataLogging(), ErrorSeverity.Error);

		if (receiveMsg.Count == 0)
			return;

		double measurement;
		if (this.TryParseWeight(receiveMsg.ToArray(), out measurement))
		{
			m_Measurement = measurement;
			m_DateOfLastMeasurement = DateTime.Now;
		}
	}

	protected virtual bool TryParseWeight(byte[] data, out double weight)
	{
		string message = System.Text.Encoding.ASCII.GetString(data);

		Match match = Regex.Match(message, GetReadingPattern(), RegexOptions.Compiled);
		if (!match.Success)
		{
			weight = 0;
			return false;
		}

		// Group 1 of the pattern must capture the number, parsed with invariant culture, so
		// "1.250" gives 1.25.
		return double.TryParse(match.Groups[1].Value, NumberStyles.Any, CultureInfo.InvariantCulture, out weight);
	}
}
