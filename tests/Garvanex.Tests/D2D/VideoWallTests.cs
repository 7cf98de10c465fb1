/*
 * Tests the video wall editor. A controller is built by VideoWallFactory over a UiControl and
 * given a grid of screens. A mouse drag selects cells, and Add, Merge and Remove change which
 * screens are used and how cells are joined. Resize rebuilds the grid. A separate test reads a
 * screen's editable properties through TypeDescriptor.
 */
using System.ComponentModel;
using System.Linq;
using Garvanex.D2D;
using Garvanex.D2D.VideoWall;
using Xunit;

namespace Garvanex.Tests.Scenes
{
    public class VideoWallTests
    {
        [Fact]
        public void SelectAddMergeAndRemoveScreens()
        {
            var control = new UiControl { ClientSize = new System.Drawing.Size(324, 244) };
            var controller = (VideoWallController)new VideoWallFactory().CreateController(new WfUiEventSource(control));
            // A 4 by 3 grid holds 12 screens, one per cell, as the count check below shows.
            controller.Resize(4, 3, false);
            // Indices of the screens marked used, sorted, so assertions do not depend on screen
            // order.
            int[] Indices() => controller.Data.Screens.Where(x => x.IsUsed).Select(x => x.Index).OrderBy(x => x).ToArray();

            // With nothing selected, merge and remove leave the wall as it is.
            controller.Merge();
            // With an empty selection, Merge and Remove leave all 12 screens in place.
            controller.Remove();
            Assert.Equal(12, controller.Data.Screens.Count());

            // This drag from 90,90 to 170,170 selects four cells.
            control.Drag(90, 90, 170, 170);
            Assert.Equal(4, controller.SelectedItems.Count);

            // Add marks the selected cells used and numbers them 1 to 4.
            controller.Add();
            Assert.Equal(new[] { 1, 2, 3, 4 }, Indices());

            // Merge replaces the four selected screens with one whose Cell is the 2x2 block at
            // 1,1. That leaves 12 - 4 + 1 = 9 screens, and the merged screen keeps index 1 and
            // stays selected.
            controller.Merge();
            var merged = controller.SelectedItems.Single();
            Assert.Equal(new SharpDX.Rectangle(1, 1, 2, 2), merged.Cell);
            Assert.Equal(new[] { 1 }, Indices());
            Assert.Equal(9, controller.Data.Screens.Count());

            // Removing the merged screen splits it back into four unused cells. The wall has 12
            // screens again and those four are selected.
            controller.Remove();
            Assert.Empty(Indices());
            Assert.Equal(12, controller.Data.Screens.Count());
            Assert.Equal(4, controller.SelectedItems.Count);

            // New cells of a wider wall come in used; the kept ones stay as they were.
            controller.Resize(5, 3, true);
            Assert.Equal(new[] { 1, 2, 3 }, Indices());
            Assert.All(controller.Data.Screens.Where(x => x.IsUsed), x => Assert.Equal(4, x.Cell.X));
        }

        [Fact]
        public void ScreenUiProperties_TitleEditableIndexReadOnly()
        {
            var screen = new Screen(new SharpDX.Rectangle(0, 0, 1, 1), new VideoWallData()) { IsUsed = true, Index = 3 };
            // The properties object comes through the explicit IUiPropertiesProvider interface.
            var properties = (ScreenUiProperties)((IUiPropertiesProvider)screen).GetUiProperties();
            var descriptors = TypeDescriptor.GetProperties(properties);

            // Setting Title on the properties object changes the screen, whose title joins index
            // and title as "3 - Left".
            properties.Title = "Left";
            Assert.Equal("3 - Left", screen.GetTitle());
            // Index is read-only and Title editable, as the property descriptors report.
            Assert.True(descriptors["Index"].IsReadOnly);
            Assert.False(descriptors["Title"].IsReadOnly);
            Assert.Equal("Номер", descriptors["Index"].DisplayName);

            // A negative index shows as a null Index in the properties.
            screen.Index = -1;
            Assert.Null(properties.Index);
        }
    }
}
