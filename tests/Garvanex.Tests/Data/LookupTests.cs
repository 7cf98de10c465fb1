/*
 * Tests the resource lookup helpers. LookupDataHelpers walks a relations-by-parent lookup to find
 * direct or all children of roots, keeping only the requested resource types.
 * UiResourceCacheManager collects resource and relation changes and, on UpdateUiResources, builds
 * a tree by id along with a default sort order. Pending changes between two updates combine, so
 * only the final state counts.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using CentralServer;
using Garvanex.Data;
using Xunit;

namespace Garvanex.Tests.Data
{
    public class LookupTests
    {
        private static Resource R(int id, CSObjectTypes type, string title) => new Resource(type) { Id = id, Title = title };
        private static Relation Rel(int id, int parent, int child) => new Relation { Id = id, ParentId = parent, ChildId = child };

        [Fact]
        public void LookupData_ChildrenOfAFolder_DirectAndAll()
        {
            // server 1 > channel 2, server 3 > channel 4; channel 4 also under channel 2 (a cycle back to 2 is ignored)
            var relations = new[] { Rel(1, 1, 2), Rel(2, 1, 3), Rel(3, 3, 4), Rel(4, 2, 4), Rel(5, 4, 2) };
            // Only the relations-by-parent lookup is supplied; the other lookups are null.
            var lookup = new LookupData(null, Task.FromResult(relations.ToLookup(x => x.ParentId)), null, null, null, null, null, null);
            var resources = new[] { R(1, CSObjectTypes.Server, "S1"), R(2, CSObjectTypes.DeviceChannel, "C2"), R(3, CSObjectTypes.Server, "S3"), R(4, CSObjectTypes.DeviceChannel, "C4") }
                .ToDictionary(x => x.Id);
            var channels = new HashSet<ResourceType> { ResourceType.КаналУстройства };
            var roots = new List<IResource> { resources[1] };

            // Server 1 has children 2 (a channel) and 3 (a server). Only channels are asked for,
            // so the direct result is 2.
            var direct = LookupDataHelpers.GetDirectChildren(roots, resources, lookup.GetRelationsByParentIdLookup(), channels);
            Assert.Equal(new[] { 2 }, direct.Select(x => x.Id));
            // Channel 4 is reached both through 2 and through server 3, yet appears once. The
            // relation from 4 back to 2 does not add 2 again.
            var all = LookupDataHelpers.GetAllChildren(roots, resources, lookup.GetRelationsByParentIdLookup(), channels);
            Assert.Equal(new[] { 2, 4 }, all.Select(x => x.Id).OrderBy(x => x));
            // A LookupData built from a LookupDataSource over the first one returns null for the
            // permissions lookup, which was never supplied.
            Assert.Null(new LookupData(new LookupDataSource(lookup)).GetPermissionsByRecipientIdLookup());
        }

        [Fact]
        public void UiResourceCacheManager_BuildsTheTreeAndSortOrder()
        {
            var manager = new UiResourceCacheManager();
            manager.AddOrUpdate(R(1, CSObjectTypes.Server, "Server"));
            manager.AddOrUpdate(R(2, CSObjectTypes.DeviceChannel, "Camera 10"));
            manager.AddOrUpdate(R(3, CSObjectTypes.DeviceChannel, "Camera 9"));
            manager.AddOrUpdate(Rel(7, 1, 2));
            manager.AddOrUpdate(Rel(8, 1, 3));
            // UpdateUiResources turns the pending resources and relations into a tree keyed by id,
            // with Children and Parents lists.
            var tree = manager.UpdateUiResources();
            Assert.Equal(new[] { 2, 3 }, tree[1].Children.OrderBy(x => x));
            Assert.Equal(new[] { 1 }, tree[3].Parents);
            // Ranks start at 1: "Camera 9" (3), then "Camera 10" (2), then the server (1).
            Assert.Equal(new Dictionary<int, int> { [3] = 1, [2] = 2, [1] = 3 }, manager.DefaultResourceSortOrder);

            // Renaming 2 and removing 3 take effect at the next update. Resource 3 leaves the
            // tree, and the ranks close up to 2 then 1.
            manager.AddOrUpdate(R(2, CSObjectTypes.DeviceChannel, "Camera 1"));
            manager.RemoveResource(3);
            tree = manager.UpdateUiResources();
            Assert.Equal(new[] { 2 }, tree[1].Children);
            Assert.False(tree.ContainsKey(3));
            Assert.Equal(new Dictionary<int, int> { [2] = 1, [1] = 2 }, manager.DefaultResourceSortOrder);

            // Two renames, and an add that is removed again, between two updates.
            manager.AddOrUpdate(R(2, CSObjectTypes.DeviceChannel, "Camera 5"));
            manager.AddOrUpdate(R(2, CSObjectTypes.DeviceChannel, "Camera 6"));
            manager.AddOrUpdate(R(4, CSObjectTypes.DeviceChannel, "Camera 0"));
            manager.RemoveResource(4);
            manager.UpdateUiResources();
            // Only the last rename of 2 counts, and resource 4, added and removed before the
            // update, gets no rank.
            Assert.Equal(new Dictionary<int, int> { [2] = 1, [1] = 2 }, manager.DefaultResourceSortOrder);
        }
    }
}
