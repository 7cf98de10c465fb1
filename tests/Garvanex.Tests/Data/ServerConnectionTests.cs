/*
 * Exercises GarvanexConnection and its DataManager end to end against a StandInServer. Each test
 * instance starts its own server under a unique host name with the password "secret". Every test
 * connects through ConnectAsync, which records each ConnectionStateChanged state in _states so
 * tests can assert the exact order of transitions. Tests then read, create, update and delete
 * objects, read audit records and call the video sharing admin over RPC, checking both the
 * returned data and the events raised. Dispose tears down the connection that ConnectAsync made.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using AuditData;
using CentralServer;
using CentralServer.Audit;
using CentralServer.StandIn;
using Garvanex.Data;
using Garvanex.Data.AuditRecords;
using Garvanex.Infrastructure.Exceptions;
using VideoSharing;
using Xunit;

namespace Garvanex.Tests.Data
{
    public class ServerConnectionTests : IDisposable
    {
        /// <summary>
        /// xUnit builds a new instance for every test, so each test gets its own host name and
        /// cannot see objects created by another test; the "N" format yields 32 hex digits without
        /// hyphens.
        /// </summary>
        private readonly string _host = "cs-" + Guid.NewGuid().ToString("N");
        /// <summary>
        /// The server is started before any connection exists, and tests call it directly, for
        /// example to share clips.
        /// </summary>
        private readonly StandInServer _server;
        /// <summary>
        /// Filled by the handler that ConnectAsync attaches, in the order the states are raised.
        /// </summary>
        private readonly List<ConnectionState> _states = new List<ConnectionState>();
        /// <summary>
        /// Assigned only by ConnectAsync, so it stays null in tests that never call it; Dispose
        /// uses ?. for that case.
        /// </summary>
        private GarvanexConnection _connection;

        public ServerConnectionTests()
        {
            // The password matches ConnectAsync's default, so a call without arguments logs in and
            // "wrong" is refused.
            _server = StandInServer.Start(_host, "secret");
        }

        public void Dispose() => _connection?.Dispose();

        private async Task<DataManager> ConnectAsync(string password = "secret")
        {
            _connection = await GarvanexConnection.CreateConnectionAsync(_host, "admin", password, null, false);
            // The handler is attached before EnsureConnectionAsync, so the states raised while
            // connecting are recorded. _connection is assigned first so that a test whose connect
            // throws can still inspect it afterwards.
            _connection.ConnectionStateChanged += (s, e) => _states.Add(e.ConnectionState);
            await _connection.EnsureConnectionAsync();
            return _connection.DataManager;
        }

        /// <summary>
        /// Wraps the given objects in a single UpdateRequest; the server accepts or refuses a
        /// request as a whole, as UpdateObjects_RefusesARequestAsAWhole shows.
        /// </summary>
        private static UpdateRequest Request(params UpdateRequestObject[] objects)
        {
            var request = new UpdateRequest();
            request.UpdateRequestObjects.AddRange(objects);
            return request;
        }

        [Fact]
        public async Task Connect_KeepsASession_UntilDisconnect()
        {
            await ConnectAsync();
            var session = _connection.GetCurrentSession();
            Assert.True(_connection.IsConnected);
            Assert.NotNull(session.AdminSession);
            // A Result of 0 means the login succeeded; ConnectedHost is the name that was passed
            // in.
            Assert.Equal((0, _host), (session.Result, _connection.ConnectedHost));

            _connection.Disconnect();
            // Disconnect is followed by a wait for the Disconnected state, so _states is complete
            // before it is compared.
            Assert.Equal(ConnectionState.Disconnected, (await _connection.WaitConnectionStateAsync(ConnectionState.Disconnected)).ConnectionState);
            // A successful session passes through ServerConnected (the server was reached) and
            // then Connected (the login was accepted) before the two teardown states.
            Assert.Equal(new[] { ConnectionState.Connecting, ConnectionState.ServerConnected, ConnectionState.Connected, ConnectionState.Disconnecting, ConnectionState.Disconnected }, _states.ToArray());
            Assert.False(_connection.DataManager.HasAdminSession);
        }

        [Fact]
        public async Task WrongPasswordOrHost_IsRefusedWithTheServersError()
        {
            // The server is reached but the login is refused, so ConnectAsync throws out of
            // EnsureConnectionAsync.
            var ex = await Assert.ThrowsAsync<GarvanexException>(() => ConnectAsync("wrong"));
            Assert.Equal(unchecked((int)0x8007052E), ex.Code);
            // The exception text is the one CSException.GetErrorMessage gives for the code the
            // server returned.
            Assert.Equal(CSException.GetErrorMessage(ex.Code), ex.Message);
            // Connected never appears: the sequence goes from ServerConnected straight to
            // Disconnecting.
            Assert.Equal(new[] { ConnectionState.Connecting, ConnectionState.ServerConnected, ConnectionState.Disconnecting, ConnectionState.Disconnected }, _states.ToArray());
            Assert.False(_connection.IsConnected);

            // No StandInServer is running under this name. The refusal carries a different code
            // from the wrong-password case.
            var other = GarvanexConnection.CreateConnection("nowhere-" + _host, "admin", "secret", null, false);
            ex = await Assert.ThrowsAsync<GarvanexException>(() => other.EnsureConnectionAsync());
            Assert.Equal(unchecked((int)0x80072AF9), ex.Code);
        }

        [Fact]
        public async Task GetObjects_AnswersWhatTheServerHolds()
        {
            var data = await ConnectAsync();
            var request = new ObjectRequest();
            // Version 0 asks for every object of the type;
            // GetObjects_SinceAVersion_AnswersOnlyTheChanges passes a later version to get only
            // changes.
            request.Add(CSObjectTypes.User, 0);
            request.Add(CSObjectTypes.ServerStorage, 0);
            var result = data.GetObjects(request);
            Assert.Equal(new[] { "admin", "anonymous" }, result.GetCsObjects<User>().Select(x => x.Title).OrderBy(x => x));
            // The four storages the StandInServer holds, compared by id.
            Assert.Equal(new[] { 5, 6, 7, 8 }, result.GetCsObjects<ServerStorage>().Select(x => x.Id).OrderBy(x => x));

            // ObjectRequestEx lists types only. A fresh server has one user group and no devices.
            var ex = await data.GetObjectsAsync(new ObjectRequestEx { ObjectTypes = { CSObjectTypes.UserGroup, CSObjectTypes.Device } });
            Assert.Equal("Administrators", Assert.Single(ex.GetCsObjects<UserGroup>()).Title);
            Assert.Empty(ex.GetCsObjects<Device>());

            Assert.Equal(_host, data.LoadObjectEx<Server>(BuiltInResources.CenralServerId).Title);
            // LoadObjectEx returns null when the id belongs to an object of another type.
            Assert.Null(data.LoadObjectEx<Server>(BuiltInResources.AdminUserId));
        }

        [Fact]
        public async Task UpdateObjects_CreatesUpdatesAndDeletes_AndTellsEveryone()
        {
            var data = await ConnectAsync();
            // The tracker is created before any update, so it observes every change this test
            // makes.
            var tracker = new CsObjectIdTracker(DatabaseType.Config, data);
            var changes = new List<int>();
            var updates = new List<DataManager.DataUpdatedEventArgs>();
            _connection.ConfigurationChanged += (s, e) => changes.Add(e.Version);
            data.DataUpdated += (s, e) => updates.Add(e);
            // The generator hands out temporary ids. The server replaces them with real ids and
            // reports each pair in the result's Map.
            var ids = new IdGenerator();
            var device = new Device { Id = ids.GetNextId(), Title = "Gate" };
            var channel = new DeviceChannel { Id = ids.GetNextId(), Title = "Gate 1", ParentId = device.Id };

            // Both objects travel in one request and so produce a single result.
            var created = Assert.Single(await data.UpdateObjectsAsync(DatabaseType.Config, new List<UpdateRequest> { Request(device.ToUpdateRequestObject(), channel.ToUpdateRequestObject()) }));
            Assert.Equal(0, created.ErrorCode);
            var deviceId = created.Map[device.Id];
            var channelId = created.Map[channel.Id];
            // Real ids come after the system object range, and the channel's id is greater than
            // the device's because it was listed after the device.
            Assert.True(deviceId > SystemId.LastSystemObjectId && channelId > deviceId);
            Assert.Equal(deviceId, data.LoadObjectEx<DeviceChannel>(channelId).ParentId);

            var held = data.LoadObjectEx<Device>(deviceId);
            held.Title = "Main gate";
            var admin = new User { Id = BuiltInResources.AdminUserId };
            data.UpdateObjects(DatabaseType.Config, new List<UpdateRequest> { Request(held.ToUpdateRequestObject()) });
            // Deletion only needs the type and the id, so a bare DeviceChannel is enough.
            data.UpdateObjects(DatabaseType.Config, new List<UpdateRequest> { Request(new DeviceChannel { Id = channelId }.ToDeleteRequestObject()) });

            Assert.Equal("Main gate", data.LoadObjectEx<Device>(deviceId).Title);
            Assert.Null(data.LoadObjectEx<DeviceChannel>(channelId));
            // One DataUpdated event per UpdateObjects call, from the async and sync forms alike;
            // the first event carries the same result object the call returned.
            Assert.Equal(3, updates.Count);
            Assert.Same(created, updates[0].UpdateResult);
            Assert.Equal(3, changes.Count);
            // Each change raises ConfigurationChanged with a strictly higher configuration
            // version.
            Assert.True(changes[0] < changes[1] && changes[1] < changes[2]);
            // An object created while the tracker runs stays Created after a later update, and the
            // deleted channel also still reports Created.
            Assert.Equal(RecordState.Created, tracker.GetRecordState(new Device { Id = deviceId }));
            Assert.Equal(RecordState.Created, tracker.GetRecordState(new DeviceChannel { Id = channelId }));
            // The built-in admin existed before the tracker started, so it is Unknown until it is
            // updated.
            Assert.Equal(RecordState.Unknown, tracker.GetRecordState(admin));
            data.UpdateObjects(DatabaseType.Config, new List<UpdateRequest> { Request(data.LoadObjectEx<User>(admin.Id).ToUpdateRequestObject()) });
            Assert.Equal(RecordState.Updated, tracker.GetRecordState(admin));
        }

        [Fact]
        public async Task UpdateObjects_RefusesARequestAsAWhole()
        {
            var data = await ConnectAsync();
            var updates = 0;
            data.DataUpdated += (s, e) => updates++;
            // The first request mixes a new layout with an update to id 4711, which the server
            // does not hold. The second request tries to delete the built-in admin. The third
            // creates a map.
            var results = data.UpdateObjects(DatabaseType.Config, new List<UpdateRequest>
            {
                Request(new Layout { Id = -1, Title = "Lobby" }.ToUpdateRequestObject(), new Layout { Id = 4711, Title = "Gone" }.ToUpdateRequestObject()),
                Request(new User { Id = BuiltInResources.AdminUserId }.ToDeleteRequestObject()),
                Request(new Map { Id = -2, Title = "Floor" }.ToUpdateRequestObject())
            });

            // Only the third request succeeds. The first fails on its unknown id, and the second
            // is refused outright.
            Assert.Equal(new[] { unchecked((int)0x80070490), unchecked((int)0x80070005), 0 }, results.Select(x => x.ErrorCode));
            // A refused request returns no id mapping, even for its valid new layout.
            Assert.Empty(results[0].Map);
            // No DataUpdated is raised for this call, even though its third request succeeded.
            Assert.Equal(0, updates);
            // The "Lobby" layout from the refused request was not created.
            Assert.Empty(data.GetObjects(new ObjectRequestEx { ObjectTypes = { CSObjectTypes.Layout } }).GetCsObjects<Layout>());
            Assert.NotNull(data.LoadObjectEx<User>(BuiltInResources.AdminUserId));
        }

        [Fact]
        public async Task GetObjects_SinceAVersion_AnswersOnlyTheChanges()
        {
            var data = await ConnectAsync();
            // The Session gives access to a DataReader, which applies replies to a per-type cache.
            var session = new Session { DataManager = data };
            var request = new ObjectRequest();
            request.Add(CSObjectTypes.Layout, 0);
            var first = data.GetObjects(request);
            // Reading the first full reply fills the layout cache and gives the version to ask
            // from later.
            session.DataReader.Read(DatabaseType.Config, first);
            // Layouts A (-1) and B (-2) are created together; Map turns their temporary ids into
            // real ones.
            var map = data.UpdateObjects(DatabaseType.Config, new List<UpdateRequest> { Request(new Layout { Id = -1, Title = "A" }.ToUpdateRequestObject(), new Layout { Id = -2, Title = "B" }.ToUpdateRequestObject()) })[0].Map;
            data.UpdateObjects(DatabaseType.Config, new List<UpdateRequest> { Request(new Layout { Id = map[-1] }.ToDeleteRequestObject()) });

            // Asking for Layout again, now with the first reply's version, makes the reply hold
            // only what changed since then.
            request.Add(CSObjectTypes.Layout, first.Version);
            var changes = data.GetObjects(request);
            // A was created and deleted after that version, so B is the only object returned and A
            // is listed in RemovedObjects.
            Assert.Equal("B", Assert.Single(changes.GetCsObjects<Layout>()).Title);
            Assert.Equal(map[-1], Assert.Single(changes.RemovedObjects).Id);
            Assert.True(changes.Version > first.Version);
            session.DataReader.Read(DatabaseType.Config, changes);
            // Reading the change reply applies both the addition and the removal, leaving only B
            // in the cache.
            Assert.Equal(new[] { map[-2] }, session.DataReader.GetCache<Layout>(DatabaseType.Config).Select(x => x.Key));
        }

        [Fact]
        public async Task AuditRecords_OfTheChangesMade_AreFormatted()
        {
            var data = await ConnectAsync();
            var map = data.UpdateObjects(DatabaseType.Config, new List<UpdateRequest> { Request(new User { Id = -1, Title = "operator" }.ToUpdateRequestObject()) })[0].Map;

            // A default filter returns the records made so far: the login from ConnectAsync, then
            // the added user.
            var result = await data.GetAuditRecordsAsync(new AuditRecordsFilter(), SourceDatabase.Auto, CancellationToken.None);
            Assert.Equal(new[] { EventType.UserLogIn, EventType.ServerUserConfigurationAdded }, result.AuditRecords.Select(x => (EventType)x.EventId).ToArray());
            // FormatValues returns the record's fields as strings keyed by AuditRecordFieldType;
            // the resource id is its decimal text.
            var values = AuditRecordFormatter.Default.FormatValues(result.AuditRecords[1], new FormatterHelper());
            Assert.Equal("operator", values[AuditRecordFieldType.ResourceTitle1]);
            Assert.Equal(map[-1].ToString(), values[AuditRecordFieldType.ResourceId1]);
            Assert.Equal("admin", values[AuditRecordFieldType.UserName]);
        }

        [Fact]
        public async Task VideoSharingAdmin_OverRpc_ListsAndRemovesTheServersClips()
        {
            var data = await ConnectAsync();
            var guid = Guid.NewGuid();
            // a description longer than the first write buffer of a call
            _server.ShareClip(new SharedClip { Title = "Entrance", ClipGuid = guid, Description = new string('d', 800), Flags = SharedClipFlags.Downloadable | SharedClipFlags.CodeRequired, StartTime = 3.0, UserId = 7 });
            _server.ShareClip(new SharedClip { Title = "Yard" });
            // Do hands the session's transport to the delegate, which builds the RPC client for
            // the admin interface.
            var admin = data.Do(x => RemoteCoreTransport.GetVideoSharingAdmin(x));

            // The call asks for at most one clip starting from id 0. Since a second clip exists,
            // exceeded comes back true.
            admin.GetClips(0, 1, out var clips, out var exceeded);
            var clip = Assert.Single(clips);
            Assert.True(exceeded);
            // The server numbers shared clips from 1, and StreamId stays null because it was never
            // set.
            Assert.Equal((1, guid, "Entrance", 800, (string)null, SharedClipFlags.Downloadable | SharedClipFlags.CodeRequired, 3.0, 7),
                (clip.Id, clip.ClipGuid, clip.Title, clip.Description.Length, clip.StreamId, clip.Flags, clip.StartTime, clip.UserId));
            admin.RemoveClips(new List<int> { clip.Id });
            // After removing clip 1, a query from id 2 with room for 10 clips returns only "Yard"
            // and sets exceeded to false.
            admin.GetClips(2, 10, out clips, out exceeded);
            Assert.Equal(("Yard", false), (Assert.Single(clips).Title, exceeded));
            Assert.NotNull(data.Do(x => RemoteCoreTransport.GetControlPanelAdmin(x)));
        }

        [Fact]
        public async Task ServerInfo_CurrentAndCentralServer_VersionAndUpgradeData()
        {
            await ConnectAsync();
            var session = _connection.GetCurrentSession();
            // The server the session is connected to is the central server itself, with the
            // built-in id.
            Assert.Equal((BuiltInResources.CenralServerId, _host), (session.ConnectedServer.Id, session.CentralServer.Title));
            Assert.True(Guid.TryParse(session.ConnectedServer.SystemId, out _));
            Assert.NotNull(_connection.ServerVersionInfo.Version);
            // The client upgrade data reports the same version as the server.
            Assert.Equal(_connection.ServerVersionInfo.Version, _connection.GetClientUpgradeData().Version);
            var client = await _connection.DataManager.DoClientAsync(x => x);
            // DoClientAsync with an identity delegate returns the session's own Client instance.
            Assert.Same(session.Client, client);
        }
    }
}
