/*
 * Checks selecting, merging and unmerging viewports of a layout template, and shrinking its grid,
 * all driven through the controller and simulated drags. Viewport titles are renumbered from 1
 * after each change.
 */
using System.Linq;
using Garvanex.D2D;
using Garvanex.D2D.LayoutTemplate;
using Xunit;

namespace Garvanex.Tests.Scenes
{
    public class LayoutTemplateTests
    {
        [Fact]
        public void SelectMergeUnmergeAndResizeTheGrid()
        {
            // 4 pixels of frame: the 3x3 grid fills 320x240 at offset (2, 2), so cells are 106.7 x 80.
            var control = new UiControl { ClientSize = new System.Drawing.Size(324, 244) };
            var controller = (LayoutTemplateController)new LayoutTemplateFactory().CreateController(new WfUiEventSource(control));
            int dataUpdated = 0;
            controller.DataUpdated += (s, e) => dataUpdated++;
            controller.SetGridSize(3, 3);
            string[] Titles() => controller.Data.Viewports.OrderBy(x => int.Parse(x.Title)).Select(x => x.Title).ToArray();
            // With nothing selected, Merge and Unmerge leave the nine viewports as they were.
            controller.Merge();
            controller.Unmerge();
            Assert.Equal(9, controller.Data.Viewports.Count());

            // After the 2-pixel offset, (58, 28) is cell (0, 0) and (168, 108) is cell (1, 1), so
            // four cells are selected.
            control.Drag(60, 30, 170, 110);
            Assert.Equal(4, controller.SelectedItems.Count);

            controller.Merge();
            var merged = controller.SelectedItems.Single();
            Assert.Equal(new SharpDX.Rectangle(0, 0, 2, 2), merged.Cell);
            // The merged viewport keeps title "1", and the 9 - 4 + 1 = 6 viewports left are
            // numbered 1 to 6.
            Assert.Equal("1", merged.Title);
            Assert.Equal(new[] { "1", "2", "3", "4", "5", "6" }, Titles());

            controller.Unmerge();
            Assert.Equal(4, controller.SelectedItems.Count);
            Assert.Equal(9, controller.Data.Viewports.Count());

            // (298 / 106.7) gives column 2, so this row-0 drag selects three cells, which merge
            // into a 3x1 viewport; the 2x2 grid then cuts it to 2x1.
            control.Drag(60, 30, 300, 30);
            controller.Merge();
            controller.SetGridSize(2, 2);
            Assert.Equal(new[] { new SharpDX.Rectangle(0, 0, 2, 1), new SharpDX.Rectangle(0, 1, 1, 1), new SharpDX.Rectangle(1, 1, 1, 1) },
                controller.Data.Viewports.OrderBy(x => x.Title).Select(x => x.Cell));
            Assert.Equal(new[] { "1", "2", "3" }, Titles());
            // Five DataUpdated come from two SetGridSize calls, two Merge calls and one Unmerge.
            // The Merge and Unmerge made with nothing selected add none.
            Assert.Equal(5, dataUpdated);
        }
    }
}
