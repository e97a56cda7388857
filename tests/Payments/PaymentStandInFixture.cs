using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using Android.Content;
using Android.Hardware.Usb;
using Warehouse.Business;
using Warehouse.Business.Entities;

namespace Tests.Payments
{
    /// <summary>
    /// The payment stand-in (stubs/Payments) as a child process on free ports, with room 101 booked for Ana Petrova;
    /// the Borica terminal attached as an FTDI and the BGBank terminal as a Prolific USB-serial device, as
    /// LANVITIA_USB_DEVICES does; the host's USB handlers as ApplicationDomain sets them.
    /// </summary>
    public class PaymentStandInFixture : IDisposable
    {
        private static readonly string[] kinds = { "borica", "bgbank", "sybedor", "http", "protel", "fidelio" };
        private readonly Process server;
        private readonly StringBuilder log = new StringBuilder();
        public Dictionary<string, int> Ports { get; } = new Dictionary<string, int>();
        public string BoricaPort { get; }
        public string BGBankPort { get; }

        public PaymentStandInFixture()
        {
            string exe = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "../../../../stubs/Payments/bin/Debug/net48/PaymentStandIn.exe");
            server = Process.Start(new ProcessStartInfo("mono", "\"" + exe + "\" --borica 0 --bgbank 0 --sybedor 0 --mews 0 --protel 0 --fidelio 0 --reservation 101:Ana:Petrova")
            { UseShellExecute = false, RedirectStandardOutput = true });
            new Thread(ReadLog) { IsBackground = true }.Start();
            lock (log)
                while (Ports.Count < kinds.Length)
                    if (!Monitor.Wait(log, 20000))
                        throw new InvalidOperationException("The payment stand-in did not start: build stubs/Payments.");

            // Other fixtures of the database collection may have attached their devices; ours follow them.
            string before = Environment.GetEnvironmentVariable("LANVITIA_USB_DEVICES");
            int count = string.IsNullOrEmpty(before) ? 0 : before.Split(new[] { ';' }, StringSplitOptions.RemoveEmptyEntries).Length;
            BoricaPort = string.Format("/dev/bus/usb/001/{0:D3}", count + 2);
            BGBankPort = string.Format("/dev/bus/usb/001/{0:D3}", count + 3);
            Environment.SetEnvironmentVariable("LANVITIA_USB_DEVICES", (string.IsNullOrEmpty(before) ? "" : before + ";") +
                "0x0403:0x6001=127.0.0.1:" + Ports["borica"] + ";0x067b:0x2303=127.0.0.1:" + Ports["bgbank"]);
            typeof(Context).Assembly.GetType("Android.Hardware.Usb.UsbLoopback").GetMethod("Initialize", BindingFlags.NonPublic | BindingFlags.Static).Invoke(null, null);
            BusinessDomain.RequestUsbManager += (s, e) => e.UsbManager = (UsbManager)new Context().GetSystemService(Context.UsbService);
            BusinessDomain.UsbDeviceConnectRequested += (s, e) => e.Success = true;
        }

        private void ReadLog()
        {
            string line;
            while ((line = server.StandardOutput.ReadLine()) != null)
                lock (log)
                {
                    log.AppendLine(line);
                    Match m = Regex.Match(line, @"\[(\w+)\] listening on (?:http://)?127\.0\.0\.1:(\d+)");
                    if (m.Success)
                        Ports[m.Groups[1].Value] = int.Parse(m.Groups[2].Value);
                    Monitor.PulseAll(log);
                }
        }

        /// <summary>What the stand-in logged while the job ran.</summary>
        public string Logged(Action job)
        {
            int start;
            lock (log)
                start = log.Length;
            job();
            Thread.Sleep(300);
            lock (log)
                return log.ToString(start, log.Length - start);
        }

        /// <summary>A processor of the type as BusinessDomain makes one for an enabled setting.</summary>
        public static PaymentProcessorBase Processor(string typeName, PaymentProcessor settings)
        {
            PaymentProcessorBase installed = BusinessDomain.AllPaymentProcessors.First(p => p.TypeName == typeName);
            var processor = (PaymentProcessorBase)Activator.CreateInstance(installed.GetType(), true);
            settings.TypeName = typeName;
            settings.Enabled = true;
            processor.Initialize(settings);
            return processor;
        }

        /// <summary>Saves the processor setting as Settings → Payment processors does, runs the job with the processor BusinessDomain
        /// then uses, and removes the setting again.</summary>
        public static void InUse(string typeName, PaymentProcessor settings, Action<PaymentProcessorBase> job)
        {
            settings.Name = typeName;
            settings.TypeName = typeName;
            settings.Enabled = true;
            PaymentProcessor saved = settings.CommitChanges();
            BusinessDomain.ReinitializePaymentProcessors();
            try
            {
                job(BusinessDomain.PaymentProcessors.Single(p => p.Settings.Id == saved.Id));
            }
            finally
            {
                PaymentProcessor.Delete(saved.Id);
                BusinessDomain.ReinitializePaymentProcessors();
            }
        }

        /// <summary>Runs the manager end-of-day report's action of that label, as the report does after its printed reports.</summary>
        public static void EndOfDayAction(string label)
        {
            Warehouse.Presentation.ICustomEndOfDayAction action = LanviTia.TouchScreen.EndOfDayReport.CustomActions.Single(a => a.ActionLabel.EndsWith(label));
            Xunit.Assert.True(action.Available && action.AvailableForManagerReport);
            action.Run(1, p => { });
        }

        public void Dispose()
        {
            if (!server.HasExited)
                server.Kill();
        }
    }
}
