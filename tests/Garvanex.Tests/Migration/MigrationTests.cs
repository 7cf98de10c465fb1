/*
 * Tests the migration of a configuration into a target server's data. The configuration is read
 * from the example XML export or from a standalone EntitySet. The tests turn it into a list of
 * migrations, then check selection, merging, unique titles, validation and the summary messages.
 * NewContext builds the target data, and BuildList runs the same steps that the XML import runs
 * after its server read. The last test migrates into a StandInServer over a live connection and
 * checks the ids and relations the server ends up holding.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Forms;
using System.Xml.Serialization;
using CentralServer;
using CentralServer.StandIn;
using Garvanex.Data;
using Garvanex.Migration;
using Garvanex.Migration.Migrations;
using Garvanex.Migration.SourceDataProviders.Db;
using Xunit;
using Configuration = Garvanex.Migration.SourceDataProviders.Xml.Configuration;
using Resources = Garvanex.Migration.Properties.Resources;
using XmlSourceDataProvider = Garvanex.Migration.SourceDataProviders.Xml.XmlSourceDataProvider;

namespace Garvanex.Tests.Migration
{
    /// <summary>
    /// 003: reading an export, the migration list, validation, the standalone source. "What the server holds" is the
    /// in-memory EntitySet the context is made with.
    /// </summary>
    public class MigrationTests
    {
        /// <summary>
        /// The export is located from the solution root, so the test does not depend on the output
        /// directory layout.
        /// </summary>
        private static readonly string ExportPath = Path.Combine(FindRoot(), "example", "export.xml");
        /// <summary>
        /// The SourceGuid that the export gives channel 11, the "Gate" channel.
        /// </summary>
        private static readonly Guid GateGuid = new Guid("6F1C2A3B-4D5E-4F60-8172-93A4B5C6D7E8");

        private static string FindRoot()
        {
            // Walks up from the base directory until Garvanex.sln is found. If it is never found,
            // dir becomes null at the root and Path.Combine throws.
            var dir = AppDomain.CurrentDomain.BaseDirectory;
            while (!File.Exists(Path.Combine(dir, "Garvanex.sln")))
                dir = Path.GetDirectoryName(dir);
            return dir;
        }

        /// <summary>
        /// The target data always holds central server 1, and the session's server is that server,
        /// so migrated devices get ParentId 1. withModel adds device model 500 with the Onvif
        /// driver data; without it, the export's devices have no matching model.
        /// </summary>
        private static MigrationContext NewContext(bool withModel, params ICSObject[] onServer)
        {
            var serverData = ServerDataExtensions.CreateEntitySet(DatabaseType.Config);
            var central = new Server { Id = 1, Title = "Central" };
            serverData.AddItem(central);
            if (withModel)
                serverData.GetEntityMap<DeviceModelWrapper>().Add(500, new DeviceModelWrapper(new DeviceModel { Id = 500, Title = "Onvif", Vendor = "Generic", DriverData = @"ManagedDevices\Onvif" }));
            foreach (var o in onServer)
                serverData.AddItem(o);
            return new MigrationContext(serverData) { IdGenerator = new IdGenerator(), Session = new Session { Server = central } };
        }

        private static XmlSourceDataProvider ReadExport(MigrationContext context)
        {
            // The export is deserialized into Configuration, and the reader is disposed once the
            // provider is built.
            using (var reader = System.Xml.XmlReader.Create(ExportPath))
                return new XmlSourceDataProvider(context, (Configuration)new XmlSerializer(typeof(Configuration)).Deserialize(reader));
        }

        /// <summary>What Tools.ImportConfigurationFromXml does after its server read (Fill without FillServerData).</summary>
        private static MigrationContext BuildList(MigrationContext context)
        {
            ReadExport(context).Fill();
            // The source server's title ("Riverside") becomes part of the titles given to renamed
            // objects, as in "Gate (1) Riverside".
            context.ResourceNamingStrategy.ServerName = context.MigrationData.SourceServer.Title;
            // Inititalize builds the targets from the filled sources, and only then does SelectAll
            // mark every migration.
            context.Inititalize();
            context.SelectAll();
            return context;
        }

        private static T Get<T>(MigrationContext context, int sourceId) where T : Garvanex.Migration.Migrations.Migration
        {
            // Single throws if no migration, or more than one, has this source id.
            return context.MigrationData.GetMigrations<T>().Single(x => x.Source.Id == sourceId);
        }

        /// <summary>Runs <paramref name="show"/> and closes the first window it opens; returns its caption and texts.</summary>
        private static string[] CloseDialog(System.Action show)
        {
            string[] seen = null;
            // A WinForms Timer ticks only while a message loop runs, and the modal window opened
            // by show runs one. Every 50 ms the tick checks for an open form; when it finds one,
            // it records the texts and closes the form, which lets show return.
            using (var timer = new Timer { Interval = 50 })
            {
                timer.Tick += (s, e) =>
                {
                    var form = Application.OpenForms.Cast<Form>().LastOrDefault();
                    if (form == null)
                        return;
                    timer.Stop();
                    seen = new[] { form.Text }.Concat(form.Controls.Cast<Control>().Select(c => c.Text)).ToArray();
                    form.Close();
                };
                timer.Start();
                show();
            }
            // Stays null if show returns without opening a window.
            return seen;
        }

        [Fact]
        public void ReadExport_ResourcesRelationsWarnings_EmptyAndMalformedFiles()
        {
            var context = NewContext(true);
            var provider = ReadExport(context);
            Assert.True(provider.HasResources());
            Assert.Equal(2, provider.GetWarnings().Count());
            Assert.Contains(provider.GetWarnings(), w => w.Text.StartsWith("All user permissions will be ignored"));
            provider.Fill();

            var data = context.MigrationData;
            Assert.Equal("Riverside", data.SourceServer.Title);
            Assert.Equal(new[] { 10, 20 }, data.GetMigrations<DeviceMigration>().Select(x => x.Source.Id).OrderBy(x => x));
            Assert.Equal(4, data.GetMigrations<ChannelMigration>().Count());
            Assert.Equal(10, Get<ChannelMigration>(context, 11).Source.ParentId);
            Assert.True(Get<ChannelMigration>(context, 30).Source.ParentId == 0 && Get<ChannelMigration>(context, 11).Source.SourceGuid == GateGuid);
            var tempServer = data.GetMigrations<ServerMigration>().Single().Source;
            // The source server gets a temporary negative id, and TargetServerMap maps it onto
            // target server 1.
            Assert.True(tempServer.Id < 0 && context.TargetServerMap[tempServer.Id] == 1);
            Assert.All(data.GetMigrations<DeviceMigration>(), d => Assert.Equal(tempServer.Id, d.Source.ParentId));
            Assert.All(data.GetMigrations<DeviceModelMigration>(), m => Assert.Equal(@"ManagedDevices\Onvif", m.Source.DriverData));
            // Each entry is "parent>child" by source ids, sorted, so the comparison does not
            // depend on read order.
            Assert.Equal(new[] { "40>10", "40>20", "41>11", "41>30", "60>50", "60>51" },
                data.GetMigrations<RelationMigration>().Select(x => x.Source.ParentId + ">" + x.Source.ChildId).OrderBy(x => x));
            var guard = Get<UserMigration>(context, 50).Source;
            Assert.True(guard.Title == "guard" && guard.FullName == "Night Guard" && guard.Enabled);
            Assert.Empty(data.GetMigrations<PermissionMigration>());

            var empty = Path.GetTempFileName();
            var malformed = Path.GetTempFileName();
            try
            {
                // The first file holds only a source server and so has no data to import. The
                // second is cut off in the middle of an element.
                File.WriteAllText(empty, "<Configuration><SourceServer Id=\"1\" Title=\"x\"/></Configuration>");
                File.WriteAllText(malformed, "<Configuration><Devices><Device Id=\"x\"");
                var emptyContext = NewContext(true);
                var box = CloseDialog(() => Tools.ImportConfigurationFromXml(empty, emptyContext));
                Assert.Contains(Resources.Tools_ImportConfgigurationFromXml_NoData, box);
                var box2 = CloseDialog(() => Tools.ImportConfigurationFromXml(malformed, emptyContext));
                Assert.Equal(Resources.Tools_ImportConfgigurationFromXml_Error_Caption, box2[0]);
                Assert.Contains(Resources.Tools_ImportConfgigurationFromXml_Error_Text, box2);
                // The error window shows the type name of the exception raised while reading.
                Assert.Contains(box2, t => t.Contains("InvalidOperationException"));
                // Neither failed import added a migration to the shared context.
                Assert.Empty(emptyContext.MigrationData.GetMigrations());
            }
            finally
            {
                File.Delete(empty);
                File.Delete(malformed);
            }
        }

        [Fact]
        public void BuildList_SelectionDependencies_AddOrMerge_UniqueTitles_Messages()
        {
            // The target already holds group "Outdoor" (600) and a channel titled "Gate" with a
            // different SourceGuid. The export's group can therefore merge, and its Gate channel
            // must be renamed.
            var context = BuildList(NewContext(true, new DeviceGroup { Id = 600, Title = "Outdoor" },
                new DeviceChannel { Id = 700, Title = "Gate", SourceGuid = Guid.NewGuid() }));

            var gate = Get<ChannelMigration>(context, 11);
            var gateCamera = Get<DeviceMigration>(context, 10);
            Assert.True(gate.IsMigratable && gateCamera.IsMigratable);
            // The title collides with the server's "Gate", so it gets the first free suffix plus
            // the source server name.
            Assert.Equal("Gate (1) Riverside", ((DeviceChannel)gate.Target).Title);
            Assert.Equal("Gate camera", gateCamera.Target is Device d ? d.Title : null);
            Assert.Equal(gateCamera.Target.Id, gate.Target.ParentId);
            Assert.True(gateCamera.Target.ParentId == 1 && gateCamera.Target.ModelId == 500);

            var outdoor = Get<DeviceGroupMigration>(context, 40);
            // Merge is listed first and is the action taken. The merged target is the existing
            // group 600, which is not migratable, and the relation to the gate camera points at
            // 600.
            Assert.Equal(new[] { MigrationAction.Merge, MigrationAction.Add }, outdoor.MigrationActions);
            Assert.True(outdoor.Target.Id == 600 && !outdoor.IsMigratable);
            var outdoorToGate = context.MigrationData.GetMigrations<RelationMigration>().Single(x => x.Source.ChildId == 10);
            Assert.Equal(600, ((Relation)outdoorToGate.Target).ParentId);
            Assert.Contains("Device groups: 0 to add, 1 to merge, 1 in total", context.GetMessages());
            Assert.Contains("Channels: 4 to add, 0 to merge, 4 in total", context.GetMessages());

            outdoor.MigrationAction = MigrationAction.Add;
            // After switching to Add, Refresh gives the group a new temporary id and a unique
            // title, and the relation follows the new id.
            context.Refresh();
            Assert.True(outdoor.Target.Id < 0 && outdoor.IsMigratable);
            Assert.Equal("Outdoor (1) Riverside", outdoor.Target.Title);
            Assert.Equal(outdoor.Target.Id, ((Relation)outdoorToGate.Target).ParentId);

            context.ClearAll();
            Assert.DoesNotContain(context.MigrationData.GetMigrations(), x => x.IsSelected);
            // ClearAll unselects everything and resets the gate channel's parent to 0.
            Assert.Equal(0, gate.Target.ParentId);
            // Selecting the gate also selects its camera and the server, but not the sibling
            // channel 12, and restores the channel's parent.
            gate.Select(true, true, false);
            Assert.True(gate.IsSelected && gateCamera.IsSelected && context.MigrationData.GetMigrations<ServerMigration>().Single().IsSelected);
            Assert.False(Get<ChannelMigration>(context, 12).IsSelected);
            Assert.Equal(gateCamera.Target.Id, gate.Target.ParentId);
            // Deselecting the camera this way also deselects the gate channel under it.
            gateCamera.Select(false, false, true);
            Assert.False(gate.IsSelected);
        }

        [Fact]
        public void Validation_ChannelAlreadyOnServer_DeviceWithUnknownModel()
        {
            // With no device model, and with the target already holding a channel with the gate's
            // SourceGuid, validation refuses both the gate channel and the export's devices.
            var context = BuildList(NewContext(false, new DeviceChannel { Id = 700, Title = "Lobby", SourceGuid = GateGuid }));

            var gate = Get<ChannelMigration>(context, 11);
            Assert.False(gate.IsValid);
            Assert.False(gate.IsMigratable);
            // The message names the duplicated SourceGuid.
            Assert.Equal(string.Format(Resources.MigrationObjectChannel_SourceExists, GateGuid), gate.ValidationMessages.Single().Text);

            var camera = Get<DeviceMigration>(context, 20);
            Assert.False(camera.IsValid || camera.IsMigratable);
            Assert.Equal(string.Format(Resources.MigrationObjectDevice_Unknown_model, camera.SourceDeviceDisplayTitle), camera.ValidationMessages.Single().Text);
            Assert.Contains(@"ManagedDevices\Onvif", camera.SourceDeviceDisplayTitle);
            // Channel 21 belongs to the refused device 20, so it cannot migrate. Channel 30 has no
            // parent device and still can.
            Assert.False(Get<ChannelMigration>(context, 21).IsMigratable);
            Assert.True(Get<ChannelMigration>(context, 30).IsMigratable);
        }

        [Fact]
        public void StandaloneConfiguration_FillsTheSameList()
        {
            var source = ServerDataExtensions.CreateEntitySet(DatabaseType.Config);
            source.AddItem(new Server { Id = 7, Title = "Standalone", Key = "standalone-7" });
            source.AddItem(new Device { Id = 10, Title = "Gate camera", ParentId = 7, ModelId = 500 });
            source.AddItem(new DeviceChannel { Id = 11, Title = "Gate", ParentId = 10 });
            source.AddItem(new DeviceGroup { Id = 40, Title = "Outdoor" });
            source.AddItem(new Relation { Id = 80, ParentId = 40, ChildId = 10 });

            var context = NewContext(true);
            // Maps standalone server 7 onto target server 1, so its devices end up under the
            // central server.
            context.TargetServerMap[7] = 1;
            new StandaloneConfigurationDataProvider(context) { EntitySet = source }.Fill();
            context.Inititalize();
            context.SelectAll();

            Assert.Equal("standalone-7", context.MigrationData.SourceServer.Key);
            var device = Get<DeviceMigration>(context, 10);
            Assert.True(device.IsMigratable);
            Assert.True(device.Target.ParentId == 1 && device.Target.ModelId == 500);
            Assert.Equal(device.Target.Id, Get<ChannelMigration>(context, 11).Target.ParentId);
            var relation = (Relation)Get<RelationMigration>(context, 80).Target;
            Assert.Equal(new[] { Get<DeviceGroupMigration>(context, 40).Target.Id, device.Target.Id }, new[] { relation.ParentId, relation.ChildId });
            // The provider copies source objects, so the migration never holds the source set's
            // own instances.
            Assert.NotSame(source.GetEntityMap<Device>()[10], device.Source);
            Assert.Equal(6, context.GetMessages().Count());
        }

        [Fact]
        public async Task Migrate_SimpleAndWithBinaryData_ServerHoldsTheObjectsWithRealIds()
        {
            // Each pass uses a fresh server, so the simple and binary-data migrations are checked
            // independently.
            foreach (var withBinaryData in new[] { false, true })
            {
                var host = "migrate-" + Guid.NewGuid().ToString("N");
                // The server's model has id 300, which differs from the export's, and the migrated
                // devices end up with ModelId 300.
                StandInServer.Start(host, "secret").DeviceModels.Add(new DeviceModel { Id = 300, Title = "Onvif", Vendor = "Generic", DriverData = @"ManagedDevices\Onvif" });
                using (var connection = await GarvanexConnection.CreateConnectionAsync(host, "admin", "secret", null, false))
                {
                    await connection.EnsureConnectionAsync();
                    // The context's own entity set starts empty. The server is reached only
                    // through the session's DataManager and UpdateObjectsAsync.
                    var context = new MigrationContext(ServerDataExtensions.CreateEntitySet(DatabaseType.Config))
                    {
                        Session = new Session { DataManager = connection.DataManager, Server = connection.GetCurrentSession().ConnectedServer },
                        IdGenerator = new IdGenerator(),
                        UpdateObjectsAsync = async (request, ct) =>
                            (await connection.DataManager.UpdateObjectsAsync(DatabaseType.Config, new List<UpdateRequest> { request }, ct))[0]
                    };
                    context.Fill(ReadExport(context));
                    context.Inititalize();
                    context.SelectAll();
                    await (withBinaryData ? context.MigrateWithBinaryDataAsync() : context.MigrateSimpleAsync());

                    var request = new ObjectRequest();
                    // Version 0 for every requestable config type fetches everything the server
                    // holds after the migration.
                    foreach (var type in ServerDataExtensions.GetRequestableCSObjectTypes(DatabaseType.Config))
                        request.Add(type, 0);
                    var held = connection.DataManager.GetObjects(request);
                    var devices = held.GetCsObjects<Device>().ToDictionary(x => x.Title);
                    var channels = held.GetCsObjects<DeviceChannel>().ToDictionary(x => x.Title);
                    // Every resource is keyed by title, so titles must be unique across these
                    // types, or ToDictionary throws.
                    var resources = held.GetCsObjects<DeviceGroup>().Cast<IResource>().Concat(held.GetCsObjects<DeviceChannelGroup>())
                        .Concat(held.GetCsObjects<UserGroup>()).Concat(held.GetCsObjects<User>()).Concat(devices.Values).Concat(channels.Values)
                        .ToDictionary(x => x.Title);
                    Assert.Equal(new[] { "Gate camera", "Yard camera" }, devices.Keys.OrderBy(x => x));
                    Assert.All(devices.Values, d => Assert.True(d.Id > 0 && d.ParentId == context.Session.Server.Id && d.ModelId == 300));
                    Assert.Equal(devices["Gate camera"].Id, channels["Gate substream"].ParentId);
                    // "Old lobby" has no parent device.
                    Assert.Equal((devices["Yard camera"].Id, 0), (channels["Yard"].ParentId, channels["Old lobby"].ParentId));
                    Assert.Equal(new[] { "Entrances>Gate", "Entrances>Old lobby", "Outdoor>Gate camera", "Outdoor>Yard camera", "Security>guard", "Security>manager" },
                        held.GetCsObjects<Relation>().Select(r => resources.Values.Single(x => x.Id == r.ParentId).Title + ">" + resources.Values.Single(x => x.Id == r.ChildId).Title).OrderBy(x => x));
                    // The server holds no temporary ids: every negative id was replaced by a real
                    // one.
                    Assert.DoesNotContain(resources.Values, x => x.Id < 0);
                }
            }
        }
    }
}
