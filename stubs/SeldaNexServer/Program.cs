// Stand-in for the SeldaNex web services (Manage.asmx, Finder.asmx, SyncPoll.asmx) and the update server
// (UpdateServer.asmx). It listens on 127.0.0.1, answers the SOAP 1.1 calls the client makes from what earlier
// calls stored, and decrypts the requests with its own RSA key pair, whose public half it prints and writes
// for the client's public key setting.
//
//   mono SeldaNexServer.exe [--port N] [--data store.json] [--key key.xml] [--public-key-out public.xml]
//                           [--max-replicas N]
//
// The port may also come from the environment variable SELDANEX_PORT (default 8765).
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Security.Cryptography;
using System.Text;
using System.Threading;
using System.Xml;
using Newtonsoft.Json;

namespace SeldaNexServer
{
    internal static class Program
    {
        internal const string Namespace = "http://obrarix.net/";
        private const string SoapNamespace = "http://schemas.xmlsoap.org/soap/envelope/";

        private static RSACryptoServiceProvider rsa;
        private static ManageService manage;
        private static SyncPollService syncPoll;
        private static Store store;

        public static int Main(string[] args)
        {
            Dictionary<string, string> options = ParseOptions(args);
            if (options == null)
            {
                Console.Error.WriteLine("usage: SeldaNexServer.exe [--port N] [--data store.json] [--key key.xml] [--public-key-out public.xml] [--max-replicas N]");
                return 2;
            }

            string value;
            int port = options.TryGetValue("port", out value) ? int.Parse(value)
                : int.TryParse(Environment.GetEnvironmentVariable("SELDANEX_PORT"), out port) ? port : 8765;
            int maxReplicas = options.TryGetValue("max-replicas", out value) ? int.Parse(value) : 2;
            string dataFile = options.TryGetValue("data", out value) ? Path.GetFullPath(value) : null;
            string keyFile = options.TryGetValue("key", out value) ? Path.GetFullPath(value) : dataFile != null ? dataFile + ".key.xml" : null;

            rsa = LoadOrCreateKey(keyFile);
            string publicKey = rsa.ToXmlString(false);
            if (options.TryGetValue("public-key-out", out value))
                File.WriteAllText(value, publicKey);

            store = Store.Load(dataFile);
            manage = new ManageService(store, maxReplicas);
            syncPoll = new SyncPollService(store);

            HttpListener listener = new HttpListener();
            string prefix = string.Format("http://127.0.0.1:{0}/", port);
            listener.Prefixes.Add(prefix);
            listener.Start();

            Console.WriteLine("SeldaNex stand-in listening on " + prefix);
            Console.WriteLine("ICSyncServiceUrl: " + prefix + "Api/SyncPoll.asmx");
            Console.WriteLine("UpdateServerUrl: " + prefix + "Admin/UpdateServer.asmx");
            Console.WriteLine("SyncPublicKey: " + publicKey);
            Console.WriteLine("Store: " + (dataFile ?? "(memory)") + ", key: " + (keyFile ?? "(memory)"));
            Console.Out.Flush();

            while (true)
            {
                HttpListenerContext context = listener.GetContext();
                ThreadPool.QueueUserWorkItem(_ => Handle(context));
            }
        }

        private static Dictionary<string, string> ParseOptions(string[] args)
        {
            Dictionary<string, string> options = new Dictionary<string, string>();
            for (int i = 0; i < args.Length; i++)
            {
                if (!args[i].StartsWith("--") || i + 1 >= args.Length)
                    return null;
                options[args[i].Substring(2)] = args[++i];
            }
            return options;
        }

        private static RSACryptoServiceProvider LoadOrCreateKey(string keyFile)
        {
            RSACryptoServiceProvider key = new RSACryptoServiceProvider(2048) { PersistKeyInCsp = false };
            if (keyFile != null && File.Exists(keyFile))
                key.FromXmlString(File.ReadAllText(keyFile));
            else if (keyFile != null)
                File.WriteAllText(keyFile, key.ToXmlString(true));
            return key;
        }

        #region HTTP and SOAP

        private static void Handle(HttpListenerContext context)
        {
            try
            {
                string path = context.Request.Url.AbsolutePath;
                if (path.StartsWith("/Admin/Groups/", StringComparison.OrdinalIgnoreCase) || path == "/Admin/Store")
                {
                    HandleAdmin(context, path);
                    return;
                }

                string service = path.Substring(path.LastIndexOf('/') + 1);
                XmlDocument request = new XmlDocument();
                using (StreamReader reader = new StreamReader(context.Request.InputStream, Encoding.UTF8))
                    request.LoadXml(reader.ReadToEnd());

                XmlElement call = FirstElement(request.GetElementsByTagName("Body", SoapNamespace)[0]);
                if (call == null)
                    throw new SoapException("The request has no body.");

                byte[] result = Dispatch(service, call.LocalName, ReadBytes(call, "encIV"), ReadBytes(call, "encKey"), ReadBytes(call, "encParams"));
                WriteResponse(context, 200, string.Format(
                    "<{0}Response xmlns=\"{1}\"><{0}Result>{2}</{0}Result></{0}Response>",
                    call.LocalName, Namespace, Convert.ToBase64String(result)));
            }
            catch (Exception ex)
            {
                Console.Error.WriteLine("{0} {1}: {2}", context.Request.HttpMethod, context.Request.Url.AbsolutePath, ex.Message);
                try
                {
                    WriteResponse(context, 500, string.Format(
                        "<soap:Fault><faultcode>soap:{0}</faultcode><faultstring>{1}</faultstring></soap:Fault>",
                        ex is SoapException ? "Client" : "Server", SecurityElementEscape(ex.Message)));
                }
                catch (Exception)
                {
                }
            }
        }

        private static byte[] Dispatch(string service, string op, byte[] encIV, byte[] encKey, byte[] encParams)
        {
            if (encIV == null || encKey == null || encParams == null)
                throw new SoapException("encIV, encKey and encParams are required.");

            bool update = string.Equals(service, "UpdateServer.asmx", StringComparison.OrdinalIgnoreCase);
            using (SymmetricAlgorithm symmetric = update ? (SymmetricAlgorithm)DES.Create() : Aes.Create())
            {
                symmetric.IV = Unwrap(encIV);
                symmetric.Key = Unwrap(encKey);
                string json = Encoding.UTF8.GetString(Transform(encParams, symmetric.CreateDecryptor()));
                Dictionary<string, string> pars = JsonConvert.DeserializeObject<Dictionary<string, string>>(json) ?? new Dictionary<string, string>();

                byte[] reply;
                lock (store)
                {
                    switch (service.ToLowerInvariant())
                    {
                        case "manage.asmx":
                            reply = manage.Call(op, pars);
                            break;
                        case "syncpoll.asmx":
                            reply = syncPoll.Call(op, pars);
                            break;
                        case "updateserver.asmx":
                            reply = UpdateService.Call(op, pars);
                            break;
                        default:
                            // Finder.asmx has no operation the client calls.
                            throw new SoapException("Unknown operation " + service + "/" + op);
                    }
                }

                if (op != "Poll" && op != "PostResult")
                    Console.WriteLine("{0:HH:mm:ss} {1}/{2}", DateTime.Now, service, op);
                return Transform(reply, symmetric.CreateEncryptor());
            }
        }

        /// <summary>
        /// RSA (PKCS#1 v1.5) decryption of an IV or key; the client puts a 0x01 byte before the Manage and
        /// SyncPoll ones.
        /// </summary>
        private static byte[] Unwrap(byte[] data)
        {
            int length = rsa.KeySize / 8;
            if (data.Length == length + 1 && data[0] == 1)
            {
                byte[] stripped = new byte[length];
                Array.Copy(data, 1, stripped, 0, length);
                data = stripped;
            }
            return rsa.Decrypt(data, false);
        }

        private static byte[] Transform(byte[] data, ICryptoTransform transform)
        {
            using (transform)
            using (MemoryStream output = new MemoryStream())
            {
                using (CryptoStream stream = new CryptoStream(output, transform, CryptoStreamMode.Write))
                    stream.Write(data, 0, data.Length);
                return output.ToArray();
            }
        }

        private static XmlElement FirstElement(XmlNode node)
        {
            if (node == null)
                return null;
            foreach (XmlNode child in node.ChildNodes)
                if (child is XmlElement)
                    return (XmlElement)child;
            return null;
        }

        private static byte[] ReadBytes(XmlElement call, string name)
        {
            foreach (XmlNode child in call.ChildNodes)
                if (child is XmlElement && child.LocalName == name && !string.IsNullOrWhiteSpace(child.InnerText))
                    return Convert.FromBase64String(child.InnerText.Trim());
            return null;
        }

        private static void WriteResponse(HttpListenerContext context, int status, string body)
        {
            string xml = "<?xml version=\"1.0\" encoding=\"utf-8\"?><soap:Envelope xmlns:soap=\"" + SoapNamespace +
                         "\" xmlns:xsi=\"http://www.w3.org/2001/XMLSchema-instance\" xmlns:xsd=\"http://www.w3.org/2001/XMLSchema\"><soap:Body>" +
                         body + "</soap:Body></soap:Envelope>";
            WriteText(context, status, "text/xml; charset=utf-8", xml);
        }

        private static void WriteText(HttpListenerContext context, int status, string contentType, string text)
        {
            byte[] bytes = Encoding.UTF8.GetBytes(text);
            context.Response.StatusCode = status;
            context.Response.ContentType = contentType;
            context.Response.ContentLength64 = bytes.Length;
            context.Response.OutputStream.Write(bytes, 0, bytes.Length);
            context.Response.Close();
        }

        private static string SecurityElementEscape(string text)
        {
            return System.Security.SecurityElement.Escape(text ?? string.Empty);
        }

        #endregion

        #region Admin

        /// <summary>
        /// Plain HTTP, no encryption, for setting up a test: GET /Admin/Store gives the whole store as JSON;
        /// PUT /Admin/Groups/{id}/GDPRSettings or /RsGeConnectorSettings with a JSON body sets that group's
        /// settings, DELETE removes them.
        /// </summary>
        private static void HandleAdmin(HttpListenerContext context, string path)
        {
            string method = context.Request.HttpMethod;
            lock (store)
            {
                if (path == "/Admin/Store" && method == "GET")
                {
                    WriteText(context, 200, "application/json", JsonConvert.SerializeObject(store, Newtonsoft.Json.Formatting.Indented));
                    return;
                }

                string[] parts = path.Split(new[] { '/' }, StringSplitOptions.RemoveEmptyEntries);
                Guid id;
                Group group = parts.Length == 4 && Guid.TryParse(parts[2], out id) ? store.FindGroup(id) : null;
                if (group == null || (parts[3] != "GDPRSettings" && parts[3] != "RsGeConnectorSettings") || (method != "PUT" && method != "DELETE"))
                {
                    WriteText(context, 404, "text/plain", "not found");
                    return;
                }

                Newtonsoft.Json.Linq.JObject settings = null;
                if (method == "PUT")
                    using (StreamReader reader = new StreamReader(context.Request.InputStream, Encoding.UTF8))
                        settings = Newtonsoft.Json.Linq.JObject.Parse(reader.ReadToEnd());

                if (parts[3] == "GDPRSettings")
                    group.GDPRSettings = settings;
                else
                    group.RsGeConnectorSettings = settings;
                store.Save();
                WriteText(context, 200, "text/plain", "ok");
            }
        }

        #endregion
    }

    /// <summary>
    /// A malformed request; answered with a SOAP client fault.
    /// </summary>
    internal class SoapException : Exception
    {
        public SoapException(string message)
            : base(message)
        {
        }
    }
}
