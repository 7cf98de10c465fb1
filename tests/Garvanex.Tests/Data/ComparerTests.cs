/*
 * Tests the comparers over CentralServer objects. Two resource orderings differ in whether title
 * or type comes first, and both sort numbers in titles naturally. A value comparer compares the
 * serialized form, while CSObjectComparer does not look at every field. The test also covers how
 * permission add and remove flags combine, and how relations are deduplicated by parent and child.
 */
using System.Collections.Generic;
using System.Linq;
using CentralServer;
using Garvanex.Data;
using Xunit;

namespace Garvanex.Tests.Data
{
    public class ComparerTests
    {
        [Fact]
        public void ResourceComparers_OrderTitlesNaturally()
        {
            // Ids follow array position: 0 "Camera 10", 1 "camera 9", 2 "Camera 9", 3 "Alpha".
            // Only Alpha is a Server; the rest are channels.
            var resources = new[] { "Camera 10", "camera 9", "Camera 9", "Alpha" }
                .Select((t, i) => new Resource(i == 3 ? CSObjectTypes.Server : CSObjectTypes.DeviceChannel) { Id = i, Title = t }).ToList();

            // Alpha comes last although its title sorts first, so this comparer ranks type before
            // title. Among channels "9" comes before "10".
            Assert.Equal(new[] { 1, 2, 0, 3 }, resources.OrderBy(x => x, ResourceComparer.Default).Select(x => x.Id));
            // With title first, Alpha leads. "Camera 10" comes after both "9" titles, which a
            // plain string comparison would not do.
            Assert.Equal(new[] { 3, 1, 2, 0 }, resources.OrderBy(x => x, ResourceComparerByTitleFirst.Default).Select(x => x.Id));
        }

        [Fact]
        public void CsObjectEqualityComparer_ComparesTheSerializedValues()
        {
            var a = new Device { Id = 7, Title = "Camera", Host = "127.0.0.1", Port = 80 };
            var b = (Device)a.Clone();
            // A clone serializes the same, so it is equal and has the same hash.
            Assert.True(CsObjectEqualityComparer.Default.Equals(a, b));
            Assert.Equal(CsObjectEqualityComparer.Default.GetHashCode(a), CsObjectEqualityComparer.Default.GetHashCode(b));

            b.Port = 81;
            Assert.False(CsObjectEqualityComparer.Default.Equals(a, b));
            // After changing Port the serialized values differ, but CSObjectComparer still reports
            // the two devices equal.
            Assert.True(CSObjectComparer.Default.Equals(a, b));

            var permission = new Permission { Id = 1 };
            var copy = (Permission)permission.Clone();
            // An added flag alone makes the permission differ from its clone.
            permission.SetAddedFlag((UserPermissions)3);
            Assert.False(CsObjectEqualityComparer.Default.Equals(permission, copy));
            // Adding and then removing flag 5 leaves only flag 3. Removing the added 3 leaves no
            // permissions.
            permission.SetAddedFlag((UserPermissions)5);
            permission.SetRemovedFlag((UserPermissions)5);
            Assert.Equal((UserPermissions)3, Assert.Single(permission.GetUserPermissions()));
            permission.RemoveAddedFlag((UserPermissions)3);
            Assert.Empty(permission.GetUserPermissions());
            // Relations with the same parent and child count as one under RelationComparer,
            // whatever their Id.
            Assert.Single(new HashSet<Relation>(new[] { new Relation { ParentId = 1, ChildId = 2 }, new Relation { Id = 9, ParentId = 1, ChildId = 2 } }, RelationComparer.Default));
        }
    }
}
