// Stand-in for the SeldaNex services: the data they keep (accounts, access tokens, groups, replicas and the
// sync data relayed between the replicas of a group), in memory and, when a file is given, saved to that file
// as JSON after every change.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace SeldaNexServer
{
    internal class Account
    {
        public string Email { get; set; }
        /// <summary>Base64 SHA-256 of the password.</summary>
        public string PasswordHash { get; set; }
        public DateTime Created { get; set; }
    }

    internal class Replica
    {
        public Guid Id { get; set; }
        public string Name { get; set; }
        public int IdOffset { get; set; }
        public int IdStep { get; set; }
        public bool UseBigIds { get; set; }
        /// <summary>ReplicationMode name: FullSync or ReadOnly.</summary>
        public string Mode { get; set; }
        public bool LocalDataOnly { get; set; }
        public bool IsMobile { get; set; }
        /// <summary>The Optimize* values AddReplica was given, as sent.</summary>
        public Dictionary<string, string> Optimize { get; set; } = new Dictionary<string, string>();
        public string SchemaVersion { get; set; }
        /// <summary>Sequence number of the last group change this replica has received (or sent).</summary>
        public long Delivered { get; set; }
        public bool Initialized { get; set; }
        public DateTime? LastSync { get; set; }
        public string LastError { get; set; }
    }

    internal class LogEntry
    {
        public long Seq { get; set; }
        public Guid Source { get; set; }
        public JObject Entity { get; set; }
    }

    internal class SnapshotEntry
    {
        public string Key { get; set; }
        public JObject Entity { get; set; }
    }

    internal class Group
    {
        public Guid Id { get; set; }
        public string Name { get; set; }
        public string Owner { get; set; }
        public DateTime Created { get; set; }
        public List<Replica> Replicas { get; set; } = new List<Replica>();
        /// <summary>The replica whose full data became the group's data; empty until one uploaded.</summary>
        public Guid PrimaryReplicaId { get; set; }
        /// <summary>True once the primary replica has sent all its rows.</summary>
        public bool DataUploaded { get; set; }
        /// <summary>Last sequence number given to a change.</summary>
        public long Seq { get; set; }
        /// <summary>Current state of every row of the group, in the order the rows first arrived.</summary>
        public List<SnapshotEntry> Snapshot { get; set; } = new List<SnapshotEntry>();
        [JsonIgnore]
        private Dictionary<string, SnapshotEntry> snapshotIndex;

        /// <summary>Changes not yet received by every replica of the group.</summary>
        public List<LogEntry> Log { get; set; } = new List<LogEntry>();
        /// <summary>GDPRSettingsDescription JSON; null when the group has no GDPR service.</summary>
        public JObject GDPRSettings { get; set; }
        /// <summary>RsGeConnectorDescription JSON; null when the group has no rs.ge service.</summary>
        public JObject RsGeConnectorSettings { get; set; }

        /// <summary>
        /// Puts rows a replica sent into the group: the current state and the log the other replicas read.
        /// </summary>
        public void AddChanges(IEnumerable<JObject> entities, Guid source, bool relay)
        {
            foreach (JObject entity in entities)
            {
                string key = EntityKey(entity);
                if (key == null)
                    continue;

                if (snapshotIndex == null)
                    snapshotIndex = Snapshot.ToDictionary(s => s.Key);

                SnapshotEntry row;
                snapshotIndex.TryGetValue(key, out row);
                if (IsDelete(entity))
                {
                    if (row != null)
                    {
                        Snapshot.Remove(row);
                        snapshotIndex.Remove(key);
                    }
                }
                else if (row != null)
                    row.Entity = entity;
                else
                {
                    row = new SnapshotEntry { Key = key, Entity = entity };
                    Snapshot.Add(row);
                    snapshotIndex.Add(key, row);
                }

                if (relay)
                    Log.Add(new LogEntry { Seq = ++Seq, Source = source, Entity = entity });
            }
        }

        /// <summary>
        /// Drops the log entries every replica of the group has received.
        /// </summary>
        public void TrimLog()
        {
            long min = Replicas.Count == 0 ? Seq : Replicas.Min(r => r.Delivered);
            Log.RemoveAll(e => e.Seq <= min);
        }

        /// <summary>
        /// "table:id" of an EntityItem as the client serializes it (Table, IdField, Values).
        /// </summary>
        public static string EntityKey(JObject entity)
        {
            string table = (string)entity["Table"];
            string idField = (string)entity["IdField"];
            JObject values = entity["Values"] as JObject;
            if (string.IsNullOrEmpty(table) || string.IsNullOrEmpty(idField) || values == null)
                return null;

            JToken id = values[idField];
            return id == null ? null : table + ":" + id.ToString(Formatting.None).Trim('"');
        }

        /// <summary>
        /// ChangeType HardDelete is the char 'D' (68), or its name when written as a string.
        /// </summary>
        public static bool IsDelete(JObject entity)
        {
            JToken type = entity["ChangeType"];
            if (type == null)
                return false;
            if (type.Type == JTokenType.Integer)
                return (int)type == 'D';
            string text = (string)type;
            return text == "HardDelete" || text == "D";
        }
    }

    internal class Store
    {
        public List<Account> Accounts { get; set; } = new List<Account>();
        /// <summary>Access token → e-mail of its account.</summary>
        public Dictionary<string, string> Tokens { get; set; } = new Dictionary<string, string>();
        public List<Group> Groups { get; set; } = new List<Group>();

        [JsonIgnore]
        public string FileName { get; private set; }

        public static Store Load(string fileName)
        {
            Store store = fileName != null && File.Exists(fileName)
                ? JsonConvert.DeserializeObject<Store>(File.ReadAllText(fileName))
                : new Store();
            store.FileName = fileName;
            return store;
        }

        public void Save()
        {
            if (FileName == null)
                return;

            string temp = FileName + ".tmp";
            File.WriteAllText(temp, JsonConvert.SerializeObject(this, Formatting.Indented));
            if (File.Exists(FileName))
                File.Delete(FileName);
            File.Move(temp, FileName);
        }

        public Account FindAccount(string email)
        {
            return Accounts.FirstOrDefault(a => string.Equals(a.Email, email, StringComparison.OrdinalIgnoreCase));
        }

        public Account FindAccountByToken(string token)
        {
            string email;
            return !string.IsNullOrEmpty(token) && Tokens.TryGetValue(token, out email) ? FindAccount(email) : null;
        }

        public IEnumerable<Group> GroupsOf(Account account)
        {
            return Groups.Where(g => string.Equals(g.Owner, account.Email, StringComparison.OrdinalIgnoreCase));
        }

        public Group FindGroup(Guid id)
        {
            return Groups.FirstOrDefault(g => g.Id == id);
        }

        public Group FindGroupOfReplica(Guid replicaId)
        {
            return Groups.FirstOrDefault(g => g.Replicas.Any(r => r.Id == replicaId));
        }

        public static string HashPassword(string password)
        {
            using (SHA256 sha = SHA256.Create())
                return Convert.ToBase64String(sha.ComputeHash(Encoding.UTF8.GetBytes(password)));
        }

        public static string NewToken()
        {
            byte[] bytes = new byte[24];
            using (RandomNumberGenerator rng = RandomNumberGenerator.Create())
                rng.GetBytes(bytes);
            return Convert.ToBase64String(bytes).Replace('+', '-').Replace('/', '_');
        }
    }
}
