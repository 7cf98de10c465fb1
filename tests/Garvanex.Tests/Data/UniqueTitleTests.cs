/*
 * Checks how unique titles are chosen within an EntitySet: ResourceNamingHelper gives an added
 * device the first free "Title (n)", and ResourceUniqueStringsManager reuses a suffix once its
 * holder is removed.
 */
using CentralServer;
using Garvanex.Data;
using Xunit;

namespace Garvanex.Tests.Data
{
    public class UniqueTitleTests
    {
        [Fact]
        public void UpdateTitle_GivesTheNextFreeTitle()
        {
            var set = ServerDataExtensions.CreateEntitySet(new[] { CSObjectTypes.Device }, true);
            var helper = new ResourceNamingHelper(set);
            var titles = new string[4];
            for (var i = 0; i < 4; i++)
            {
                var device = new Device { Id = -1 - i, Title = i == 3 ? "Door" : "Camera" };
                // Each device is added to the set before UpdateTitle, so the helper sees the
                // titles given to earlier devices.
                set.AddItem(device);
                helper.UpdateTitle(device);
                titles[i] = device.Title;
            }
            Assert.Equal(new[] { "Camera", "Camera (1)", "Camera (2)", "Door" }, titles);

            // Removing -2, which holds "Camera (1)", frees that suffix, so the next unique value
            // is "Camera (1)" rather than "Camera (3)".
            set.RemoveItem<Device>(-2);
            var next = new ResourceUniqueStringsManager().GetUniqueValue<Device, string>(new[] { set }, "Title", "Camera", new ResourceNamingStrategy());
            Assert.Equal("Camera (1)", next);
        }
    }
}
