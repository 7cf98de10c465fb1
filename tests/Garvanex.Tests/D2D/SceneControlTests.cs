/*
 * Hosts a video wall editor in the window control and checks that its client rectangle and screen
 * layout follow the control's size, that a drag selects screens, and that painting without
 * Direct2D completes without an exception.
 */
using System.Linq;
using System.Windows;
using Garvanex.D2D.VideoWall;
using Xunit;

namespace Garvanex.Tests.Scenes
{
    public class SceneControlTests
    {
        [Fact]
        public void HostsTheEditorAndPaintsWithoutDirect2D()
        {
            using (var control = new UiControl { ClientSize = new System.Drawing.Size(204, 104) })
            {
                var controller = (VideoWallController)control.SetFactory(new VideoWallFactory());
                // A wall of two columns and one row.
                controller.Resize(2, 1, false);
                Assert.Equal(new Rect(0, 0, 204, 104), controller.ClientRect);

                // A horizontal drag from the first screen into the second selects both.
                control.Drag(20, 20, 150, 20);
                Assert.Equal(2, controller.SelectedItems.Count);

                control.ClientSize = new System.Drawing.Size(404, 204);
                Assert.Equal(new Rect(0, 0, 404, 204), controller.ClientRect);
                // At 404x204 each screen becomes 200x200, and the second column starts at x = 200.
                Assert.Equal(new Rect(200, 0, 200, 200), controller.Data.Screens.Single(x => x.Cell.X == 1).Rectangle);

                // Mono has no Direct2D: the control paints its background only, and says nothing.
                using (var bitmap = new System.Drawing.Bitmap(404, 204))
                    control.DrawToBitmap(bitmap, new System.Drawing.Rectangle(0, 0, 404, 204));
            }
        }
    }
}
