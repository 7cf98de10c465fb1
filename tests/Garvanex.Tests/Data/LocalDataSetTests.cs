/*
 * Tests CsObjectDataSet, whose tables are linked. Server and user rows also appear in Resources.
 * Removing a resource, from its own table or from Resources, deletes the relations, permissions
 * and rules that refer to it. A second test keeps an EntityMap in step with a UiBindingList until
 * its synchronization manager is disposed.
 */
using System.ComponentModel;
using System.Linq;
using CentralServer;
using Garvanex.Data;
using Garvanex.Data.Local;
using Garvanex.Infrastructure.Bindings;
using Xunit;

namespace Garvanex.Tests.Data
{
    public class LocalDataSetTests
    {
        [Fact]
        public void RemovingAServer_DeletesWhatHangsOnIt()
        {
            var data = new CsObjectDataSet();
            var server = new Server { Id = 5, Title = "S" };
            data.Servers.Add(new CsObjectRow<Server>(server));
            data.Users.Add(new CsObjectRow<User>(new User { Id = 6, Title = "U" }));
            // Adding to Servers and Users puts both objects in Resources.
            Assert.Equal(new[] { 5, 6 }, data.Resources.Select(x => x.CsObject.Id));

            // Relation 1 and rule 4 depend on server 5, and permission 3 names resource 5.
            // Relation 2 depends on user 6.
            data.Relations.Add(new CsObjectRow<Relation>(new Relation { Id = 1, ParentId = 5, ChildId = 9 }));
            data.Relations.Add(new CsObjectRow<Relation>(new Relation { Id = 2, ParentId = 6, ChildId = 9 }));
            data.Permissions.Add(new CsObjectRow<Permission>(new Permission { Id = 3, RecipientId = 6, ResourceId = 5 }));
            data.EventActionRules.Add(new CsObjectRow<EventActionRule>(new EventActionRule { Id = 4, ServerId = 5 }));

            // Clearing Servers removes server 5 from Resources along with relation 1, permission 3
            // and rule 4. Relation 2 and user 6 stay.
            data.Servers.Clear();

            Assert.Equal(new[] { 6 }, data.Resources.Select(x => x.CsObject.Id));
            Assert.Equal(new[] { 2 }, data.Relations.Select(x => x.CsObject.Id));
            Assert.Empty(data.Permissions);
            Assert.Empty(data.EventActionRules);

            // Removing the user through Resources also removes it from Users, and its relation
            // with it.
            data.Resources.Remove(data.Resources.Single());
            Assert.Empty(data.Users);
            Assert.Empty(data.Relations);
        }

        [Fact]
        public void BindingListSynchronisation_KeepsTheMapInStep()
        {
            var list = new UiBindingList<string> { "Camera" };
            var map = (EntityMap<Device>)CSObjectTypes.Device.GetCsObjectInfo().CreateEntityMap();
            var id = 0;
            // The manager creates a device for each list item with ids 1, 2 and so on. The
            // existing "Camera" is already in the map as id 1 once the manager is built.
            using (new BindingListToMapSynchronoizationManager<string, Device>(list, map, x => new Device { Id = ++id, Title = x }))
            {
                Assert.Equal("Camera", map[1].Title);
                // After an add, a replace and a remove, the map holds one device titled "Gate",
                // and the Title index agrees.
                list.Add("Door");
                list[0] = "Gate";
                list.RemoveAt(1);
                Assert.Equal(new[] { "Gate" }, map.Values.Select(x => x.Title));
                Assert.Equal(1, map.GetIndex("Title").CountByValue("Gate"));
            }
            // After disposal, list changes no longer reach the map.
            list.Add("After");
            Assert.Single(map);
        }
    }
}
