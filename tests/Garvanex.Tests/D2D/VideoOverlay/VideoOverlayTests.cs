/*
 * Tests the video overlay editor through a controller that listens to a UiControl. The controller
 * has a 400x300 scene and six items placed at known coordinates. Tests press, move and release the
 * mouse or press keys through UiControl, then check selection, item geometry, the Touched count,
 * context commands and rescaling. xUnit builds a new instance for each test, so each test starts
 * from the layout set in the constructor.
 */
using System.Linq;
using System.Windows;
using System.Windows.Forms;
using Garvanex.D2D;
using Garvanex.D2D.VideoOverlay;
using Xunit;
using Rectangle = Garvanex.D2D.VideoOverlay.Rectangle;

namespace Garvanex.Tests.Scenes
{
    public class VideoOverlayTests
    {
        /// <summary>
        /// The control whose mouse and key events the tests raise. The controller sees them through
        /// the WfUiEventSource built in the constructor.
        /// </summary>
        private readonly UiControl _control = new UiControl();
        private readonly VideoOverlayController _controller;
        /// <summary>
        /// The rectangle spans 20..100 by 20..80, the counter 140..220 and the position output
        /// 260..340 on the same band. The fisheye spans 300..380 by 150..230, so its centre is
        /// 340,190 and its radius 40.
        /// </summary>
        private readonly Rectangle _rect = new Rectangle { Rectangle = new Rect(20, 20, 80, 60) };
        private readonly Counter _counter = new Counter { Rectangle = new Rect(140, 20, 80, 60) };
        private readonly PosOutput _pos = new PosOutput { Rectangle = new Rect(260, 20, 80, 60) };
        private readonly Fisheye _fisheye = new Fisheye { Rectangle = new Rect(300, 150, 80, 80) };
        private readonly Polygon _polygon = new Polygon();
        private readonly Polyline _polyline = new Polyline();
        /// <summary>
        /// Counts the controller's Touched events over one test.
        /// </summary>
        private int _touched;

        public VideoOverlayTests()
        {
            _controller = new VideoOverlayController(new WfUiEventSource(_control)) { ClientRect = new Rect(0, 0, 400, 300) };
            _controller.Touched += (s, e) => _touched++;
            foreach (var item in new VideoOverlayItem[] { _rect, _counter, _pos, _fisheye, _polygon, _polyline })
                _controller.Data.Items.Add(item);
            // Points are set in the scene, so that the items know whether they are simple.
            _polygon.Points = new[] { new Point(20, 150), new Point(120, 150), new Point(120, 250), new Point(20, 250) };
            // The polygon is the square 20..120 by 150..250. The polyline runs from 160,150 to
            // 260,150 and down to 260,250.
            _polyline.Points = new[] { new Point(160, 150), new Point(260, 150), new Point(260, 250) };
        }

        /// <summary>
        /// A press and release at one point with no movement in between.
        /// </summary>
        private void Click(int x, int y) => _control.Drag(x, y, x, y);

        [Fact]
        public void ClickSelectsDragMovesWithinTheSceneAndDeleteRemoves()
        {
            // A point inside the rectangle selects it alone and sets its Selected and Active
            // flags.
            Click(60, 50);
            Assert.Equal(new VideoOverlayItem[] { _rect }, _controller.SelectedItems);
            Assert.True(_rect.GetStatusFlag(ItemStatuses.Selected | ItemStatuses.Active));

            // Clicking another item moves the selection and clears the first item's Selected flag.
            Click(180, 50);
            Assert.Equal(new VideoOverlayItem[] { _counter }, _controller.SelectedItems);
            Assert.False(_rect.GetStatusFlag(ItemStatuses.Selected));

            // Pressing inside the selected counter and moving by (20,10) moves it from 140,20 to
            // 160,30 with its size unchanged.
            _control.Drag(180, 50, 200, 60);
            Assert.Equal(new Rect(160, 30, 80, 60), _counter.Rectangle);
            // A further 500 to the right would put X at 660. The result is clamped so the right
            // edge meets the 400-wide scene: 400 - 80 = 320.
            _control.Drag(200, 60, 700, 60);
            Assert.Equal(new Rect(320, 30, 80, 60), _counter.Rectangle);

            // Delete removes the selected item from the data and empties the selection.
            _control.Key(Keys.Delete);
            Assert.DoesNotContain(_counter, _controller.Data.Items);
            Assert.Empty(_controller.SelectedItems);
            // This sequence of two clicks, two drags and one delete leaves five Touched events
            // counted.
            Assert.Equal(5, _touched);
        }

        [Fact]
        public void HandlesResizeWithinTheSceneAndNeverTurnARectangleOver()
        {
            // After selecting the rectangle, its bottom-right corner at 100,80 is dragged to
            // 130,110. The top-left stays at 20,20, giving 110x90.
            Click(60, 50);
            _control.Drag(100, 80, 130, 110);
            Assert.Equal(new Rect(20, 20, 110, 90), _rect.Rectangle);
            // Dragging the top-left corner to -50,-50 stops at the scene origin. The opposite
            // corner stays at 130,110, so the size becomes 130x110.
            _control.Drag(20, 20, -50, -50);
            Assert.Equal(new Rect(0, 0, 130, 110), _rect.Rectangle);

            Click(180, 50);
            // 180,20 is the middle of the counter's top edge. Moving it up to 5 keeps the bottom
            // at 80, so the height is 75.
            _control.Drag(180, 20, 180, 5);
            Assert.Equal(new Rect(140, 5, 80, 75), _counter.Rectangle);

            Click(300, 50);
            // The output's left edge at 260 is dragged to 380, past its right edge at 340. It
            // stops at 340 with width 0 instead of turning the rectangle over.
            _control.Drag(260, 50, 380, 50);
            Assert.Equal(new Rect(340, 20, 0, 60), _pos.Rectangle);
        }

        [Fact]
        public void PointHandlesMovePointsAndAPolygonMadeNonSimpleIsPutBack()
        {
            // A click inside the polygon selects it. The next drag starts on its vertex 120,150
            // and moves only that point.
            Click(70, 200);
            _control.Drag(120, 150, 140, 140);
            Assert.Equal(new Point(140, 140), _polygon.Points[1]);

            // Without a release the vertex follows the mouse to 170,200, and the shape crosses
            // itself while the drag lasts.
            _control.Drag(20, 150, 170, 200, release: false);
            Assert.Equal(new Point(170, 200), _polygon.Points[0]);
            Assert.False(_polygon.IsSimple);
            // On release a non-simple polygon gets its moved point back, 20,150, and is simple
            // again.
            _control.Up(170, 200);
            Assert.Equal(new Point(20, 150), _polygon.Points[0]);
            Assert.True(_polygon.IsSimple);

            // 210,150 lies on the polyline's first segment, so the click selects it. Its end point
            // 260,250 is then dragged.
            Click(210, 150);
            _control.Drag(260, 250, 300, 280);
            Assert.Equal(new Point(300, 280), _polyline.Points[2]);
        }

        [Fact]
        public void FisheyeHandlesSetTheRadiusUpToHalfTheSceneDiagonal()
        {
            // Clicking the fisheye's centre selects it. 340,150 is the top of the circle; moving
            // it to 130 makes the radius 190 - 130 = 60 about the same centre.
            Click(340, 190);
            _control.Drag(340, 150, 340, 130);
            Assert.Equal(new Rect(280, 130, 120, 120), _fisheye.Rectangle);

            // Dragging the right handle to x 1000 would give a radius of 660. It is capped at half
            // the 400x300 diagonal, 250, so the box is 500 wide, centred at 340,190, and may leave
            // the scene.
            _control.Drag(400, 190, 1000, 190);
            Assert.Equal(new Rect(90, -60, 500, 500), _fisheye.Rectangle);
        }

        [Fact]
        public void CommandsAddAndRemovePointsOfTheSelectedShape()
        {
            // This point lies on the polygon's top edge, between points 0 and 1. With nothing
            // selected it yields no command.
            var onEdge = new System.Drawing.Point(70, 150);
            Assert.Empty(_controller.GetCommands(onEdge));

            Click(70, 200);
            // With the polygon selected, the edge point offers exactly one command, which adds a
            // point. Running it inserts 70,150 at index 1, giving five points.
            var add = Assert.Single(_controller.GetCommands(onEdge));
            Assert.Equal(Command.IdAddPoint, add.Id);
            _controller.ExecuteCommand(add, onEdge);
            Assert.Equal(new Point(70, 150), _polygon.Points[1]);
            Assert.Equal(5, _polygon.Points.Length);

            // 120,250 is a vertex, so the single command offered there removes a point and is
            // enabled.
            var remove = Assert.Single(_controller.GetCommands(new System.Drawing.Point(120, 250)));
            Assert.Equal(Command.IdRemovePoint, remove.Id);
            Assert.True(remove.IsEnabled);
            _controller.ExecuteCommand(remove, new System.Drawing.Point(120, 250));
            Assert.DoesNotContain(new Point(120, 250), _polygon.Points);

            // No commands while a drag is going on.
            _control.Drag(60, 200, 65, 200, release: false);
            // While the press is still held, no command is offered even on the edge point.
            Assert.Empty(_controller.GetCommands(onEdge));
            _control.Up(65, 200);

            Click(210, 150);
            // Here the add-point command is built directly rather than taken from GetCommands.
            // Running it at 210,150 puts the new point between the polyline's first two points.
            _controller.ExecuteCommand(Command.CreateAddPointCommand(true), new System.Drawing.Point(210, 150));
            Assert.Equal(new[] { new Point(160, 150), new Point(210, 150), new Point(260, 150), new Point(260, 250) }, _polyline.Points);
            // A polyline has no closing edge to add a point on.
            Assert.Empty(_controller.GetCommands(new System.Drawing.Point(210, 200)));
        }

        [Fact]
        public void ItemsRescaleWhenTheSceneBoundsChange()
        {
            // Halving the scene from 400x300 to 200x150 halves every coordinate. The rectangle
            // 20,20,80,60 becomes 10,10,40,30 and the fisheye box 300,150,80,80 becomes
            // 150,75,40,40.
            _controller.ClientRect = new Rect(0, 0, 200, 150);

            Assert.Equal(new Rect(10, 10, 40, 30), _rect.Rectangle);
            Assert.Equal(new[] { new Point(10, 75), new Point(60, 75), new Point(60, 125), new Point(10, 125) }, _polygon.Points);
            Assert.Equal(new Rect(150, 75, 40, 40), _fisheye.Rectangle);
        }
    }
}
