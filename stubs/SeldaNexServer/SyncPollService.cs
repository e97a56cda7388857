// Stand-in for the SeldaNex sync channel (SyncPoll.asmx). The server drives the sync: each Poll of a replica
// gets the next adapter command of that replica's session (GetChangeSet, GetEntities, SaveEntities, ...) and
// PostResult brings back its result. Rows a replica sends go into its group (see Group.AddChanges) and are
// sent on to the group's other replicas; a replica without data gets the group's rows, and the group's first
// replica sends all of its rows.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace SeldaNexServer
{
    internal class SyncPollService
    {
        /// <summary>Rows per GetChangeSet, GetAllEntities and SaveEntities command.</summary>
        private const int BatchSize = 200;

        private readonly Store store;
        private readonly Dictionary<Guid, Session> sessions = new Dictionary<Guid, Session>();

        public SyncPollService(Store store)
        {
            this.store = store;
        }

        private class Command
        {
            public string Id;
            public string Name;
            public JObject Parameters;
            public JToken Result;
        }

        private class Session
        {
            public IEnumerator<Command> Script;
            public Command Pending;
            public bool HasChanges = true;
        }

        public byte[] Call(string op, Dictionary<string, string> p)
        {
            Account account = store.FindAccountByToken(ManageService.Get(p, "AccessToken"));
            if (account == null)
                return ManageService.Error("InvalidAccessToken");

            Guid replicaId;
            Group group = Guid.TryParse(ManageService.Get(p, "ReplicaId"), out replicaId) ? store.FindGroupOfReplica(replicaId) : null;
            if (group == null)
            {
                sessions.Remove(replicaId);
                return ManageService.Error("InvalidReplicaId");
            }
            if (!string.Equals(group.Owner, account.Email, StringComparison.OrdinalIgnoreCase))
                return ManageService.Error("AccessDenied");

            Replica replica = group.Replicas.First(r => r.Id == replicaId);
            Session session;
            switch (op)
            {
                case "Connect":
                    replica.SchemaVersion = ManageService.Get(p, "SchemaVersion");
                    sessions[replicaId] = new Session();
                    return ManageService.Json(new Dictionary<string, string>
                    {
                        { "IsSupport", "False" },
                        { "LocalDataOnly", replica.LocalDataOnly.ToString () },
                        { "PrimaryReplicaId", group.PrimaryReplicaId == Guid.Empty ? string.Empty : group.PrimaryReplicaId.ToString () }
                    });

                case "Poll":
                    // A Poll without Connect (the stand-in was restarted) opens the session.
                    if (!sessions.TryGetValue(replicaId, out session))
                        sessions[replicaId] = session = new Session();
                    if (ManageService.Get(p, "HasChanges") == "True")
                        session.HasChanges = true;
                    // A command whose result never came starts the session's script over.
                    if (session.Pending != null)
                        session.Script = null;
                    if (session.Script == null)
                        session.Script = Script(session, group, replica).GetEnumerator();

                    Command command;
                    try
                    {
                        if (session.Script.MoveNext())
                            command = session.Script.Current;
                        else
                        {
                            session.Script = null;
                            command = null;
                        }
                    }
                    catch (Exception ex)
                    {
                        // A result the script could not read: it starts over at the next Poll.
                        replica.LastError = ex.Message;
                        session.Script = null;
                        Console.WriteLine("Replica {0}: {1}", replica.Name, ex.Message);
                        command = null;
                    }
                    if (command == null)
                        return ManageService.Json(new Dictionary<string, string> { { "Command", string.Empty } });

                    command.Id = Guid.NewGuid().ToString("N");
                    session.Pending = command;
                    Console.WriteLine("{0:HH:mm:ss} replica {1} <- {2}", DateTime.Now, replica.Name, command.Name);
                    return ManageService.Json(new Dictionary<string, string>
                    {
                        { "Command", command.Name },
                        { "CommandId", command.Id },
                        { "Parameters", command.Parameters.ToString ( Formatting.None ) }
                    });

                case "PostResult":
                    if (!sessions.TryGetValue(replicaId, out session) || session.Pending == null || session.Pending.Id != ManageService.Get(p, "CommandId"))
                        return ManageService.Error("InvalidParameter");

                    Command done = session.Pending;
                    session.Pending = null;
                    string error = ManageService.Get(p, "Error");
                    if (!string.IsNullOrEmpty(error))
                    {
                        // The replica could not run the command: its script starts over at the next Poll.
                        replica.LastError = done.Name + ": " + error;
                        session.Script = null;
                        Console.WriteLine("Replica {0} failed {1}", replica.Name, replica.LastError);
                    }
                    else
                    {
                        string result = ManageService.Get(p, "Result");
                        done.Result = string.IsNullOrEmpty(result) ? null : JToken.Parse(result);
                    }
                    store.Save();
                    return ManageService.Json(new Dictionary<string, string>());

                case "Disconnect":
                    sessions.Remove(replicaId);
                    return ManageService.Json(new Dictionary<string, string>());

                default:
                    throw new SoapException("Unknown operation SyncPoll.asmx/" + op);
            }
        }

        /// <summary>
        /// The commands of one session, in order. A null command means nothing to do until the next Poll;
        /// after a command is yielded, its Result holds the replica's answer when the script resumes.
        /// </summary>
        private IEnumerable<Command> Script(Session session, Group group, Replica replica)
        {
            Command command = New("GetReplicaInitialized");
            yield return command;

            if (!(command.Result != null && command.Result.Type == JTokenType.Boolean && (bool)command.Result))
            {
                // A replica without data: the group's first replica sends all its rows, the others wait
                // until it has and then get the group's rows.
                if (group.PrimaryReplicaId == Guid.Empty || group.PrimaryReplicaId == replica.Id && !group.DataUploaded)
                {
                    group.PrimaryReplicaId = replica.Id;
                    JToken cursor = new JObject();
                    int count = 0;
                    while (true)
                    {
                        command = New("GetAllEntities", new JObject { ["Cursor"] = cursor, ["BatchSize"] = BatchSize, ["Progress"] = 0 });
                        yield return command;

                        JArray entities = (JArray)command.Result["Entities"] ?? new JArray();
                        group.AddChanges(entities.Cast<JObject>(), replica.Id, false);
                        count += entities.Count;
                        cursor = command.Result["Cursor"];
                        if (entities.Count == 0 || cursor == null || (bool?)cursor["Finished"] == true)
                            break;
                    }
                    group.DataUploaded = true;
                    replica.Delivered = group.Seq;
                    Console.WriteLine("Replica {0} sent all its {1} rows to group {2}", replica.Name, count, group.Name);
                }
                else
                {
                    while (!group.DataUploaded)
                    {
                        // The primary replica was deleted before it sent its rows: start over.
                        if (group.PrimaryReplicaId == Guid.Empty || group.PrimaryReplicaId == replica.Id)
                            yield break;
                        yield return null;
                    }

                    List<JObject> rows = group.Snapshot.Select(s => s.Entity).ToList();
                    long seq = group.Seq;
                    for (int i = 0; i < rows.Count; i += BatchSize)
                        yield return SaveEntities(rows.Skip(i).Take(BatchSize), (i + BatchSize) * 100.0 / rows.Count);
                    replica.Delivered = seq;
                    Console.WriteLine("Replica {0} got the {1} rows of group {2}", replica.Name, rows.Count, group.Name);
                }

                yield return New("SetReplicaInitialized", new JObject { ["State"] = true });
                replica.Initialized = true;
                yield return SetLastSync(replica);
            }

            while (true)
            {
                // The replica's own changes, oldest first, then removed from its tracking table.
                while (session.HasChanges)
                {
                    command = New("GetChangeSet", new JObject { ["FirstId"] = 0, ["BatchSize"] = BatchSize });
                    yield return command;

                    JArray changes = command.Result as JArray ?? new JArray();
                    if (changes.Count == 0)
                    {
                        session.HasChanges = false;
                        break;
                    }

                    command = New("GetEntities", new JObject { ["Changes"] = changes });
                    yield return command;

                    JArray entities = (JArray)command.Result["Entities"] ?? new JArray();
                    // A read-only replica's changes are not taken into the group.
                    if (replica.Mode != "ReadOnly")
                        group.AddChanges(entities.Cast<JObject>(), replica.Id, true);

                    long[] ids = changes.Select(c => (long)c["Id"]).ToArray();
                    yield return New("CleanupChanges", new JObject { ["FirstId"] = ids.Min(), ["LastId"] = ids.Max() });
                }

                // The other replicas' changes this replica has not got yet.
                List<LogEntry> pending = group.Log.Where(e => e.Seq > replica.Delivered).Take(BatchSize).ToList();
                if (pending.Count > 0)
                {
                    // One row per entity, at the place of its first change, with its latest values: a replica that
                    // lacks the row inserts it once, with the values of the first of its changes in the batch.
                    List<JObject> rows = pending.Where(e => e.Source != replica.Id).GroupBy(e => Group.EntityKey(e.Entity) ?? "#" + e.Seq)
                        .Select(g => g.Last().Entity).ToList();
                    if (rows.Count > 0)
                        yield return SaveEntities(rows, 100);
                    replica.Delivered = pending[pending.Count - 1].Seq;
                    group.TrimLog();
                    if (!group.Log.Any(e => e.Seq > replica.Delivered))
                        yield return SetLastSync(replica);
                    continue;
                }

                yield return null;
            }
        }

        private static Command New(string name, JObject parameters = null)
        {
            return new Command { Name = name, Parameters = parameters ?? new JObject() };
        }

        private static Command SaveEntities(IEnumerable<JObject> rows, double progress)
        {
            return New("SaveEntities", new JObject
            {
                ["Entities"] = new JArray(rows),
                ["TrackChanges"] = false,
                ["FixRelations"] = true,
                ["Progress"] = Math.Min(progress, 100),
                ["Async"] = false
            });
        }

        /// <summary>
        /// Records that the replica is up to date; its last sync tick is the group's sequence number it has got.
        /// </summary>
        private static Command SetLastSync(Replica replica)
        {
            replica.LastSync = DateTime.UtcNow;
            replica.LastError = null;
            return New("SetLastSyncTickCount", new JObject { ["Tick"] = replica.Delivered });
        }
    }
}
