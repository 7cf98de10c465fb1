/*
 * Starts StandInServer under the host name from the arguments and connects to it with the given
 * user and password. It then prints each connection state change, the session, the configuration
 * objects grouped by type and every audit record before disconnecting. Missing arguments or an
 * unset admin password variable return 2; any exception goes on to Main.
 */
using System;
using System.Linq;
using System.Threading;
using AuditData;
using CentralServer;
using CentralServer.Audit;
using CentralServer.StandIn;
using Garvanex.Data;
using Garvanex.Data.AuditRecords;

namespace Garvanex.Example
{
    /// <summary>
    /// server HOST USER PASSWORD: starts the central server stand-in named HOST (its user "admin" has the password in
    /// GARVANEX_STANDIN_ADMIN_PASSWORD), connects to it and prints the session, the objects by type and the audit records.
    /// </summary>
    internal static class ServerVerb
    {
        public static int Run(string[] args)
        {
            var adminPassword = Environment.GetEnvironmentVariable("GARVANEX_STANDIN_ADMIN_PASSWORD");
            // args[0] is the verb itself, so HOST, USER and PASSWORD need four entries.
            if (args.Length < 4 || string.IsNullOrEmpty(adminPassword))
            {
                Console.Error.WriteLine("usage: GARVANEX_STANDIN_ADMIN_PASSWORD=... Garvanex.Example server HOST USER PASSWORD");
                return 2;
            }

            StandInServer.Start(args[1], adminPassword);
            using (var connection = GarvanexConnection.CreateConnection(args[1], args[2], args[3], null, false))
            {
                // The handler is attached before EnsureConnection so that the states of the first
                // connection are printed too.
                connection.ConnectionStateChanged += (s, e) => Console.WriteLine($"state {e.ConnectionState}, result {e.State.Result}");
                connection.EnsureConnection();
                var session = connection.GetCurrentSession();
                Console.WriteLine($"connected to {session.ConnectedHost}: server {session.ConnectedServer.Title} {session.ConnectedServer.SystemId}, version {connection.ServerVersionInfo.Version}");

                PrintObjects(connection.DataManager);

                // Blocking on Result wraps any failure in an AggregateException, and that
                // exception's message is what Main prints.
                var records = connection.DataManager.GetAuditRecordsAsync(new AuditRecordsFilter(), SourceDatabase.Auto, CancellationToken.None).Result;
                foreach (var record in records.AuditRecords)
                {
                    // Pairs with an empty value are left out of the line.
                    var values = AuditRecordFormatter.Default.FormatValues(record, new FormatterHelper()).Where(x => !string.IsNullOrEmpty(x.Value));
                    // EventId is cast to EventType to print its name; an id with no enum member
                    // prints as a number.
                    Console.WriteLine($"audit {(EventType)record.EventId}: " + string.Join(", ", values.Select(x => $"{x.Key} {x.Value}")));
                }
                connection.Disconnect();
            }
            return 0;
        }

        /// <summary>
        /// Prints the configuration version and the objects the server holds, by type.
        /// </summary>
        internal static void PrintObjects(DataManager dataManager)
        {
            var request = new ObjectRequest();
            // Every requestable type of the configuration database goes into one request.
            foreach (var type in ServerDataExtensions.GetRequestableCSObjectTypes(DatabaseType.Config))
                request.Add(type, 0);
            var result = dataManager.GetObjects(request);
            Console.WriteLine($"configuration version {result.Version}");
            // Types are sorted by name for a stable order, and a type without objects prints
            // nothing.
            foreach (var type in result.ListDictionary.Keys.OrderBy(x => x.ToString()))
            {
                var objects = result.GetCsObjects(type).ToList();
                if (objects.Count > 0)
                    Console.WriteLine($"{type}: " + string.Join(", ", objects.Select(Describe)));
            }
        }

        private static string Describe(ICSObject o)
        {
            switch (o)
            {
                case Device d: return $"{d.Id} {d.Title} (server {d.ParentId}, model {d.ModelId})";
                case DeviceChannel c: return $"{c.Id} {c.Title} (device {c.ParentId})";
                case Relation r: return $"{r.Id} {r.ParentId}>{r.ChildId}";
                // TrimEnd drops the trailing space left when the object is not an IResource or has
                // no title, so such an object prints as its Id alone.
                default: return $"{o.Id} {(o as IResource)?.Title}".TrimEnd();
            }
        }
    }
}
