// Stand-in for the update server (UpdateServer.asmx). GetUpdates gets the client's installed licences and
// answers which of them the server revokes and which licences the client lacks. The stand-in activates no
// licence (see ManageService), so it has none to send and none it issued to revoke.
using System;
using System.Collections.Generic;
using Newtonsoft.Json;

namespace SeldaNexServer
{
    internal static class UpdateService
    {
        public static byte[] Call(string op, Dictionary<string, string> p)
        {
            if (op != "GetUpdates")
                throw new SoapException("Unknown operation UpdateServer.asmx/" + op);

            byte[][] licenses = JsonConvert.DeserializeObject<byte[][]>(ManageService.Get(p, "Licenses") ?? "[]") ?? new byte[0][];
            Console.WriteLine("GetUpdates: the client has {0} licence file(s); none was issued here", licenses.Length);

            return ManageService.Json(new Dictionary<string, string>
            {
                { "InvalidLicenses", JsonConvert.SerializeObject ( new string [0] ) },
                { "UpgradeLicenses", JsonConvert.SerializeObject ( new byte [0][] ) }
            });
        }
    }
}
