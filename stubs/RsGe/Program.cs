// Stand-in for the rs.ge waybill service (WayBillService.asmx, SOAP 1.1 document/literal, namespace
// http://tempuri.org/), which cannot be reached from here. It listens on 127.0.0.1, keeps the waybills it is sent
// (save_waybill) in memory and answers get_waybills, get_buyer_waybills, get_waybill and get_waybill_by_number from
// them; the code lists (types, transports, units, errors) are small fixed lists of its own.
//
//   mono RsGeServer.exe [--port N] [--user NAME:PASSWORD:TIN ...]
//
// With no --user every service user is let in (its TIN empty); with some, only those. Point the program's
// RsGeServiceUrl setting at http://127.0.0.1:N/WayBillService/WayBillService.asmx.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Text;
using System.Threading;
using System.Xml.Linq;

namespace RsGeServer
{
    internal static class Program
    {
        private static readonly XNamespace soap = "http://schemas.xmlsoap.org/soap/envelope/";
        private static readonly XNamespace service = "http://tempuri.org/";

        public static int Main(string[] args)
        {
            int port = 8766;
            var users = new List<string[]>();
            for (int i = 0; i + 1 < args.Length; i += 2)
            {
                if (args[i] == "--port")
                    port = int.Parse(args[i + 1]);
                else if (args[i] == "--user" && args[i + 1].Split(':').Length >= 2)
                    users.Add(args[i + 1].Split(':'));
                else
                {
                    Console.Error.WriteLine("usage: RsGeServer.exe [--port N] [--user NAME:PASSWORD:TIN ...]");
                    return 2;
                }
            }

            var waybills = new WaybillService(users);
            var listener = new HttpListener();
            string prefix = string.Format("http://127.0.0.1:{0}/", port);
            listener.Prefixes.Add(prefix);
            listener.Start();
            Console.WriteLine("rs.ge stand-in listening on " + prefix + "WayBillService/WayBillService.asmx");
            Console.Out.Flush();

            while (true)
            {
                HttpListenerContext context = listener.GetContext();
                ThreadPool.QueueUserWorkItem(_ => Handle(context, waybills));
            }
        }

        private static void Handle(HttpListenerContext context, WaybillService waybills)
        {
            int status = 200;
            XElement body;
            try
            {
                XDocument request;
                using (var reader = new StreamReader(context.Request.InputStream, Encoding.UTF8))
                    request = XDocument.Parse(reader.ReadToEnd());

                XElement call = request.Root.Element(soap + "Body")?.FirstNode as XElement;
                if (call == null)
                    throw new InvalidDataException("The request has no body.");

                object result;
                lock (waybills)
                    result = waybills.Call(call.Name.LocalName, call, context.Request.RemoteEndPoint);

                Console.WriteLine("{0:HH:mm:ss} {1}", DateTime.Now, call.Name.LocalName);
                body = new XElement(service + call.Name.LocalName + "Response", result);
            }
            catch (Exception ex)
            {
                Console.Error.WriteLine("{0}: {1}", context.Request.Url.AbsolutePath, ex.Message);
                status = 500;
                body = new XElement(soap + "Fault",
                    new XElement("faultcode", ex is InvalidDataException ? "soap:Client" : "soap:Server"),
                    new XElement("faultstring", ex.Message));
            }

            try
            {
                var envelope = new XDocument(new XElement(soap + "Envelope", new XAttribute(XNamespace.Xmlns + "soap", soap), new XElement(soap + "Body", body)));
                byte[] bytes = Encoding.UTF8.GetBytes(envelope.ToString(SaveOptions.DisableFormatting));
                context.Response.StatusCode = status;
                context.Response.ContentType = "text/xml; charset=utf-8";
                context.Response.ContentLength64 = bytes.Length;
                context.Response.OutputStream.Write(bytes, 0, bytes.Length);
                context.Response.Close();
            }
            catch (Exception)
            {
            }
        }
    }
}
