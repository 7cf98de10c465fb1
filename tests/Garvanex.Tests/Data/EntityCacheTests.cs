/*
 * Tests the entity caches. An EntitySet keeps a Title index updated through add, update and
 * remove. A read-only map made from an ObjectResult carries a version, and Update returns a
 * changed copy only for a new version. Data read into a Session's DataReader changes what the
 * session reports.
 */
using System.Collections.Generic;
using System.Linq;
using CentralServer;
using Garvanex.Data;
using Xunit;

namespace Garvanex.Tests.Data
{
    public class EntityCacheTests
    {
        [Fact]
        public void EntitySet_KeepsTheTitleIndexInStep()
        {
            var set = ServerDataExtensions.CreateEntitySet(new[] { CSObjectTypes.Device, CSObjectTypes.Relation }, true);
            var camera = new Device { Id = -1, Title = "Camera" };
            set.AddItem(camera);
            set.AddItem(new Device { Id = -2, Title = "Camera" });
            // The Title index counts entries per title value; two devices share "Camera".
            var index = set[typeof(Device)].GetIndex("Title");
            Assert.Equal(2, index.CountByValue("Camera"));

            // Updating id -2 to "Door" moves its index key from "Camera" to "Door". Removing the
            // first camera then brings the "Camera" count to 0.
            set.AddOrUpdateItem(new Device { Id = -2, Title = "Door" });
            Assert.Equal(new object[] { -2 }, index.GetKeys("Door"));
            Assert.True(set.RemoveItem(camera));
            Assert.Equal(0, index.CountByValue("Camera"));
            Assert.True(set.TryGetItem<Device>(-2, out var door) && door.Title == "Door");
            // The Relation map has no Title index, so GetIndex returns null.
            Assert.Null(set[typeof(Relation)].GetIndex("Title"));
        }

        [Fact]
        public void ReadOnlyEntitySet_FromObjectResult_UpdatesByVersion()
        {
            var result = new ObjectResult { Version = 3 };
            result.ListDictionary[CSObjectTypes.Device] = new List<Device> { new Device { Id = 10, Title = "A" }, new Device { Id = 11, Title = "B" } };
            var set = result.ToReadOnlyEntitySet();
            var map = set.GetReadOnlyEntityMap<Device>();
            // The map takes its version, 3, from the ObjectResult.
            Assert.Equal(3, map.Version);
            Assert.Equal(new[] { 10, 11 }, map.Keys.OrderBy(x => x));

            // Version 4 adds 12, replaces 10 with "A2" and removes 11. The changed map comes back
            // as a new object.
            var changed = (IReadOnlyEntityMap<Device>)map.Update(4, new ICSObject[] { new Device { Id = 12, Title = "C" }, new Device { Id = 10, Title = "A2" } }, new[] { 11 }, false);
            Assert.Equal(new[] { 10, 12 }, changed.Keys.OrderBy(x => x));
            Assert.Equal("A2", changed[10].Title);
            // Another update at the same version 4 returns the same map, and id 13 is not added.
            Assert.Same(changed, changed.Update(4, new ICSObject[] { new Device { Id = 13 } }, null, false));
            // The original map still has its two devices, so Update does not change it.
            Assert.Equal(2, map.Count);
        }

        [Fact]
        public void DataReader_TakesReadsIntoTheCache()
        {
            var session = new Session();
            Assert.False(session.GetIs2FaEnabled());
            var result = new ObjectResult { Version = 1 };
            result.ListDictionary[CSObjectTypes.Policies] = new List<Policies> { new Policies { Id = 1, AuthServiceConfiguration = { Enabled = true } } };
            // Reading a Policies row with its auth service enabled turns on the session's 2FA
            // flag.
            session.DataReader.Read(DatabaseType.Property, result);
            Assert.True(session.GetIs2FaEnabled());

            // A later result that lists the Policies object as removed turns the flag off again.
            var removal = new ObjectResult { Version = 2, RemovedObjects = { new RemovedObject { Id = 1, Type = CSObjectTypes.Policies } } };
            session.DataReader.Read(DatabaseType.Property, removal);
            Assert.False(session.GetIs2FaEnabled());
        }
    }
}
