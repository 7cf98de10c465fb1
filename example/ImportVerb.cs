using System;
using System.Collections.Generic;
using CentralServer;
using CentralServer.StandIn;
using Garvanex.Data;
using Garvanex.Migration;

namespace Garvanex.Example
{
    /// <summary>
    /// import HOST USER PASSWORD EXPORT.xml: starts the central server stand-in named HOST (its user "admin" has the
    /// password in GARVANEX_STANDIN_ADMIN_PASSWORD) with the ONVIF driver's device model, connects to it, opens the
    /// migration dialog over the export and, when the dialog is closed, prints the objects the server holds by type.
    /// </summary>
    internal static class ImportVerb
    {
        public static int Run(string[] args)
        {
            var adminPassword = Environment.GetEnvironmentVariable("GARVANEX_STANDIN_ADMIN_PASSWORD");
            if (args.Length < 5 || string.IsNullOrEmpty(adminPassword))
            {
                Console.Error.WriteLine("usage: GARVANEX_STANDIN_ADMIN_PASSWORD=... Garvanex.Example import HOST USER PASSWORD EXPORT.xml");
                return 2;
            }

            var server = StandInServer.Start(args[1], adminPassword);
            server.DeviceModels.Add(new DeviceModel { Id = 300, Title = "Onvif", Vendor = "Generic", DriverData = @"ManagedDevices\Onvif" });
            using (var connection = GarvanexConnection.CreateConnection(args[1], args[2], args[3], null, false))
            {
                connection.EnsureConnection();
                var context = new MigrationContext(ServerDataExtensions.CreateEntitySet(DatabaseType.Config))
                {
                    Session = new Session { DataManager = connection.DataManager, Server = connection.GetCurrentSession().ConnectedServer },
                    IdGenerator = new IdGenerator(),
                    UpdateObjectsAsync = async (request, cancellationToken) =>
                        (await connection.DataManager.UpdateObjectsAsync(DatabaseType.Config, new List<UpdateRequest> { request }, cancellationToken))[0]
                };
                Tools.ImportConfigurationFromXml(args[4], context);

                ServerVerb.PrintObjects(connection.DataManager);
                connection.Disconnect();
            }
            return 0;
        }
    }
}
