// Stand-in for the SeldaNex account and replica service (Manage.asmx): accounts, access tokens, groups,
// replicas, group settings; licence activation is always refused. Every answer comes from the store.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Text;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace SeldaNexServer
{
    internal class ManageService
    {
        /// <summary>Id step given to every replica; offsets run 1 .. IdStep.</summary>
        private const int IdStep = 100;
        /// <summary>ReplicaDescription.SeldaNexReplicaId: locations managed by SeldaNex itself.</summary>
        private static readonly Guid SeldaNexReplicaId = new Guid("917819CA-8877-4264-8B37-5B942095C704");
        /// <summary>OperationType values (001 Warehouse.Data.OperationType) of the operations SeldaNex annuls.</summary>
        private const int SaleType = 171, StockTakingType = 192, TransferType = 196;

        private readonly Store store;
        private readonly int maxReplicas;

        /// <param name="maxReplicas">Databases an account may keep in SeldaNex without a licence; since no
        /// licence can be activated here, this is every account's limit.</param>
        public ManageService(Store store, int maxReplicas)
        {
            this.store = store;
            this.maxReplicas = maxReplicas;
        }

        public byte[] Call(string op, Dictionary<string, string> p)
        {
            switch (op)
            {
                case "GetAccessTokenTimeStamp":
                    return Reply("TimeStamp", DateTime.UtcNow.ToString(CultureInfo.InvariantCulture));
                case "ReqestAccessToken":
                    return RequestAccessToken(p);
                case "ResetRegistrationPassword":
                    return ResetPassword(p);
            }

            Account account = store.FindAccountByToken(Get(p, "AccessToken"));
            if (account == null)
                return Error("InvalidAccessToken");

            switch (op)
            {
                case "CheckAccessToken":
                    return Json(UserInfo(account));
                case "DeleteAccessToken":
                    store.Tokens.Remove(Get(p, "AccessToken"));
                    store.Save();
                    return Json(new Dictionary<string, string>());
                case "RequestUserProfile":
                    return RequestUserProfile(account, p);
                case "AddReplica":
                    return AddReplica(account, p);
                case "DeleteReplica":
                    return DeleteReplica(account, p);
                case "EditGroupInfo":
                    return EditGroupInfo(account, p);
                case "DeleteGroup":
                    return DeleteGroup(account, p);
                case "GetGDPRSettings":
                case "GetRsGeConnectorSettings":
                    return GetGroupSettings(account, p, op == "GetGDPRSettings");
                case "ActivateLicenseByCode":
                    // No licence can be had from the stand-in.
                    return Error("InvalidLicenseCode");
                case "AnnullSaleForPortalLocation":
                    return Annul(account, p, SaleType, "LocationId");
                case "AnnullTransferForPortalLocation":
                    return Annul(account, p, TransferType, "TargetLocationId");
                case "AnnullStockTakingForPortalLocation":
                    return Annul(account, p, StockTakingType, "LocationId");
                default:
                    throw new SoapException("Unknown operation Manage.asmx/" + op);
            }
        }

        #region Accounts

        /// <summary>
        /// Signs in; the first sign-in with an e-mail the store does not know creates the account (with that
        /// password) and a group for it, since the client offers no registration call.
        /// </summary>
        private byte[] RequestAccessToken(Dictionary<string, string> p)
        {
            string email = (Get(p, "Email") ?? string.Empty).Trim();
            string password = Get(p, "Password");
            if (email.Length == 0 || !email.Contains("@"))
                return Error("NoUserEmail");
            if (string.IsNullOrEmpty(password))
                return Error("NoPassword");

            Account account = store.FindAccount(email);
            if (account == null)
            {
                account = new Account { Email = email, PasswordHash = Store.HashPassword(password), Created = DateTime.UtcNow };
                store.Accounts.Add(account);
                store.Groups.Add(new Group { Id = Guid.NewGuid(), Name = email, Owner = email, Created = DateTime.UtcNow });
                Console.WriteLine("New account " + email);
            }
            else if (account.PasswordHash != Store.HashPassword(password))
                return Error("InvalidUser");

            string token = Store.NewToken();
            store.Tokens[token] = account.Email;
            store.Save();

            Dictionary<string, string> reply = UserInfo(account);
            reply["AccessToken"] = token;
            return Json(reply);
        }

        /// <summary>
        /// Gives the account a new password. The real service mails it; the stand-in prints it.
        /// </summary>
        private byte[] ResetPassword(Dictionary<string, string> p)
        {
            Account account = store.FindAccount((Get(p, "Email") ?? string.Empty).Trim());
            if (account == null)
                return Error("InvalidUserEmail");

            string password = Store.NewToken().Substring(0, 10);
            account.PasswordHash = Store.HashPassword(password);
            store.Save();
            Console.WriteLine("New password for {0}: {1}", account.Email, password);
            return Json(new Dictionary<string, string>());
        }

        private static Dictionary<string, string> UserInfo(Account account)
        {
            // The store keeps no names, company, locale or time zone; the client reads missing keys as empty.
            return new Dictionary<string, string>
            {
                { "Email", account.Email },
                { "IsSupport", "False" }
            };
        }

        #endregion

        #region Profile

        private byte[] RequestUserProfile(Account account, Dictionary<string, string> p)
        {
            IEnumerable<Group> groups = store.GroupsOf(account);
            Guid groupId;
            if (Guid.TryParse(Get(p, "GroupId"), out groupId))
                groups = groups.Where(g => g.Id == groupId);

            JObject licensing = LicensingStatus(account);
            JObject profile = new JObject
            {
                ["Groups"] = new JArray(groups.Select(g => GroupDescription(g, licensing))),
                ["LicensingStatus"] = Get(p, "IncludeCurrentUserLicensingStatus") == "true" ? licensing : null
            };

            byte[] json = Encoding.UTF8.GetBytes(profile.ToString(Formatting.None));
            if (Get(p, "GZip") != "true")
                return json;

            using (MemoryStream output = new MemoryStream())
            {
                using (GZipStream gzip = new GZipStream(output, CompressionMode.Compress))
                    gzip.Write(json, 0, json.Length);
                return output.ToArray();
            }
        }

        private JObject LicensingStatus(Account account)
        {
            List<Group> groups = store.GroupsOf(account).ToList();
            return new JObject
            {
                ["Owner"] = account.Email,
                ["Plan"] = "Free",
                ["EmptyGroups"] = groups.Count(g => g.Replicas.Count == 0),
                ["CurrentReplicas"] = groups.Sum(g => g.Replicas.Count),
                ["MaxReplicas"] = maxReplicas,
                ["TrialUsed"] = false,
                ["WarehouseLicenses"] = new JArray()
            };
        }

        private static JObject GroupDescription(Group group, JObject licensing)
        {
            JArray services = new JArray();
            if (group.GDPRSettings != null)
                services.Add(new JObject { ["Type"] = "GDPRCompliance", ["IsEnabled"] = true });
            if (group.RsGeConnectorSettings != null)
                services.Add(new JObject { ["Type"] = "RsGeConnector", ["IsEnabled"] = true });

            return new JObject
            {
                ["Id"] = group.Id,
                ["Name"] = group.Name,
                ["Access"] = "Administrator",
                ["Accesses"] = new JArray(new JObject { ["Level"] = "Administrator", ["UserName"] = group.Owner }),
                ["Replicas"] = new JArray(group.Replicas.Select(ReplicaDescription)),
                ["Locations"] = new JArray(Locations(group)),
                ["Services"] = services,
                ["LicensingStatus"] = licensing,
                ["InitializationTimestamp"] = group.Created
            };
        }

        private static JObject ReplicaDescription(Replica replica)
        {
            JObject description = new JObject
            {
                ["Id"] = replica.Id,
                ["Name"] = replica.Name,
                ["Mode"] = replica.Mode,
                ["LocalDataOnly"] = replica.LocalDataOnly,
                ["SyncPriority"] = "Normal",
                ["LastSyncTimestamp"] = replica.LastSync,
                ["Status"] = replica.LastSync.HasValue ? "Active" : "NeverSynced",
                ["IsWipePending"] = false,
                ["IsSupport"] = false,
                ["OptimizeAvailable"] = false
            };
            foreach (KeyValuePair<string, string> option in replica.Optimize)
            {
                bool flag;
                int number;
                if (bool.TryParse(option.Value, out flag))
                    description[option.Key] = flag;
                else if (int.TryParse(option.Value, out number))
                    description[option.Key] = number;
                else
                    description[option.Key] = option.Value;
            }
            return description;
        }

        /// <summary>
        /// The locations (table "objects") among the group's rows, with the replica that manages each.
        /// </summary>
        private static IEnumerable<JObject> Locations(Group group)
        {
            foreach (SnapshotEntry entry in group.Snapshot)
            {
                if ((string)entry.Entity["Table"] != "objects")
                    continue;

                JObject values = (JObject)entry.Entity["Values"];
                long id;
                Guid managedBy;
                if (!long.TryParse(entry.Key.Substring(entry.Key.IndexOf(':') + 1), out id))
                    continue;
                yield return new JObject
                {
                    ["Id"] = id,
                    ["Name"] = (string)values["LocationName"],
                    ["ManagedByReplicaId"] = Guid.TryParse((string)values["ManagingReplicaID"], out managedBy) ? (JToken)managedBy : null
                };
            }
        }

        #endregion

        #region Groups and replicas

        private byte[] AddReplica(Account account, Dictionary<string, string> p)
        {
            Group group;
            byte[] error = FindOwnGroup(account, Get(p, "GroupId"), out group);
            if (error != null)
                return error;

            string name = (Get(p, "Replica") ?? string.Empty).Trim();
            if (name.Length == 0)
                return Error("InvalidReplicaName");

            string mode = Get(p, "Mode") ?? "FullSync";
            if (mode != "FullSync" && mode != "ReadOnly")
                return Error("InvalidReplicationMode");

            if (store.GroupsOf(account).Sum(g => g.Replicas.Count) >= maxReplicas)
                return Error("LicenseLimitationReached");

            int offset = Enumerable.Range(1, IdStep).FirstOrDefault(o => group.Replicas.All(r => r.IdOffset != o));
            if (offset == 0)
                return Error("LicenseLimitationReached");

            bool flag;
            Replica replica = new Replica
            {
                Id = Guid.NewGuid(),
                Name = name,
                IdOffset = offset,
                IdStep = IdStep,
                Mode = mode,
                LocalDataOnly = bool.TryParse(Get(p, "LocalDataOnly"), out flag) && flag,
                IsMobile = bool.TryParse(Get(p, "IsMobile"), out flag) && flag,
                Optimize = p.Where(kv => kv.Key.StartsWith("Optimize")).ToDictionary(kv => kv.Key, kv => kv.Value)
            };
            group.Replicas.Add(replica);
            store.Save();

            return Json(new Dictionary<string, string>
            {
                { "ReplicaId", replica.Id.ToString () },
                { "IdOffset", replica.IdOffset.ToString ( CultureInfo.InvariantCulture ) },
                { "IdStep", replica.IdStep.ToString ( CultureInfo.InvariantCulture ) },
                { "UseBigIds", replica.UseBigIds.ToString () }
            });
        }

        private byte[] DeleteReplica(Account account, Dictionary<string, string> p)
        {
            Guid replicaId;
            Group group = Guid.TryParse(Get(p, "ReplicaId"), out replicaId) ? store.FindGroupOfReplica(replicaId) : null;
            if (group == null)
                return Error("InvalidReplicaId");
            if (!IsOwner(account, group))
                return Error("AccessDenied");

            group.Replicas.RemoveAll(r => r.Id == replicaId);
            if (group.PrimaryReplicaId == replicaId)
                group.PrimaryReplicaId = group.Replicas.Select(r => r.Id).FirstOrDefault();
            group.TrimLog();
            store.Save();
            return Json(new Dictionary<string, string>());
        }

        private byte[] EditGroupInfo(Account account, Dictionary<string, string> p)
        {
            Group group;
            byte[] error = FindOwnGroup(account, Get(p, "GroupId"), out group);
            if (error != null)
                return error;

            string name = (Get(p, "Name") ?? string.Empty).Trim();
            if (name.Length == 0)
                return Error("InvalidGroupName");
            if (store.GroupsOf(account).Any(g => g != group && string.Equals(g.Name, name, StringComparison.OrdinalIgnoreCase)))
                return Error("GroupNameInUse");

            group.Name = name;
            store.Save();
            return Json(new Dictionary<string, string>());
        }

        private byte[] DeleteGroup(Account account, Dictionary<string, string> p)
        {
            Group group;
            byte[] error = FindOwnGroup(account, Get(p, "GroupId"), out group);
            if (error != null)
                return error;

            store.Groups.Remove(group);
            store.Save();
            return Json(new Dictionary<string, string>());
        }

        /// <summary>
        /// GDPR or rs.ge settings of the group of the calling replica; InvalidService when the group has none.
        /// </summary>
        private byte[] GetGroupSettings(Account account, Dictionary<string, string> p, bool gdpr)
        {
            Guid replicaId;
            Group group = Guid.TryParse(Get(p, "ReplicaId"), out replicaId) ? store.FindGroupOfReplica(replicaId) : null;
            if (group == null)
                return Error("InvalidReplicaId");
            if (!IsOwner(account, group))
                return Error("AccessDenied");

            JObject settings = gdpr ? group.GDPRSettings : group.RsGeConnectorSettings;
            if (settings == null)
                return Error("InvalidService");
            return Encoding.UTF8.GetBytes(settings.ToString(Formatting.None));
        }

        /// <summary>
        /// Annulment of an operation (table "operations", one row per line; Number is its OperationNumber) made at a
        /// location SeldaNex manages (its "objects" row has ManagingReplicaID = the SeldaNex replica id, as set in the
        /// SeldaNex portal): SeldaNex removes its lines from the group's data and, as the app's own annulment does, gives
        /// back the stock each line moved and zeroes the operation's payments; it sends these changes to every replica.
        /// </summary>
        private byte[] Annul(Account account, Dictionary<string, string> p, int operationType, string locationField)
        {
            Group group;
            byte[] error = FindOwnGroup(account, Get(p, "GroupId"), out group);
            if (error != null)
                return error;

            long number;
            long.TryParse(Get(p, "Number"), out number);
            List<JObject> lines = group.Snapshot.Select(s => s.Entity).Where(e => (string)e["Table"] == "operations" &&
                (long?)e["Values"]["OperationType"] == operationType && (long?)e["Values"]["OperationNumber"] == number).ToList();
            if (lines.Count == 0)
                return Error("InvalidDocumentId");

            JObject location = group.Snapshot.Where(s => s.Key == "objects:" + (long?)lines[0]["Values"][locationField]).Select(s => s.Entity).FirstOrDefault();
            Guid managedBy;
            if (location == null || !Guid.TryParse((string)location["Values"]["ManagingReplicaID"], out managedBy) || managedBy != SeldaNexReplicaId)
                return Error("InvalidOperation");

            List<JObject> removals = lines.Select(l =>
            {
                JObject removal = (JObject)l.DeepClone();
                removal["ChangeType"] = (int)'D';
                return removal;
            }).ToList();
            // A line put StockApplied into its location's store (a transfer took it from there and put
            // TargetStockApplied into its target): the annulment takes it back.
            Dictionary<string, JObject> stock = new Dictionary<string, JObject>();
            foreach (JToken line in lines.Select(l => l["Values"]))
            {
                bool transfer = line["TargetLocationId"] != null && line["TargetLocationId"].Type != JTokenType.Null;
                double applied = (double?)line["StockApplied"] ?? 0;
                ChangeStore(group, stock, line, (long?)line["LocationId"], transfer ? applied : -applied);
                if (transfer)
                    ChangeStore(group, stock, line, (long?)line["TargetLocationId"], -((double?)line["TargetStockApplied"] ?? applied));
            }
            List<JObject> payments = group.Snapshot.Select(s => s.Entity).Where(e => (string)e["Table"] == "payments" &&
                (long?)e["Values"]["PaymentOperationType"] == operationType && (long?)e["Values"]["PaymentOperationId"] == number).Select(e =>
            {
                JObject payment = (JObject)e.DeepClone();
                payment["ChangeType"] = (int)'U';
                payment["Values"]["PaymentQuantity"] = 0.0;
                return payment;
            }).ToList();
            group.AddChanges(removals.Concat(stock.Values).Concat(payments), SeldaNexReplicaId, true);
            store.Save();
            Console.WriteLine("Operation {0} No. {1} of group {2} annulled ({3} lines)", operationType, number, group.Name, lines.Count);
            return Json(new Dictionary<string, string>());
        }

        /// <summary>
        /// Adds the quantity to the group's store row of the line's item and lot at the location, kept in changes.
        /// </summary>
        private static void ChangeStore(Group group, Dictionary<string, JObject> changes, JToken line, long? locationId, double quantity)
        {
            long lotId = (long?)line["LotId"] ?? 1;
            string key = line["ItemId"] + ":" + locationId + ":" + lotId;
            JObject row;
            if (!changes.TryGetValue(key, out row))
            {
                row = group.Snapshot.Select(s => s.Entity).FirstOrDefault(e => (string)e["Table"] == "store" && (long?)e["Values"]["ItemId"] == (long?)line["ItemId"] &&
                    (long?)e["Values"]["LocationId"] == locationId && ((long?)e["Values"]["LotId"] ?? 1) == lotId);
                if (row == null || quantity == 0)
                    return;
                changes[key] = row = (JObject)row.DeepClone();
                row["ChangeType"] = (int)'U';
            }
            row["Values"]["Qtty"] = ((double?)row["Values"]["Qtty"] ?? 0) + quantity;
        }

        private byte[] FindOwnGroup(Account account, string id, out Group group)
        {
            Guid groupId;
            group = Guid.TryParse(id, out groupId) ? store.FindGroup(groupId) : null;
            if (group == null)
                return Error("InvalidGroupId");
            return IsOwner(account, group) ? null : Error("AccessDenied");
        }

        private static bool IsOwner(Account account, Group group)
        {
            return string.Equals(group.Owner, account.Email, StringComparison.OrdinalIgnoreCase);
        }

        #endregion

        #region Replies

        internal static string Get(Dictionary<string, string> p, string key)
        {
            string value;
            return p.TryGetValue(key, out value) ? value : null;
        }

        internal static byte[] Reply(string key, string value)
        {
            return Json(new Dictionary<string, string> { { key, value } });
        }

        internal static byte[] Json(Dictionary<string, string> values)
        {
            return Encoding.UTF8.GetBytes(JsonConvert.SerializeObject(values));
        }

        internal static byte[] Error(string code)
        {
            return Reply("Error", code);
        }

        #endregion
    }
}
