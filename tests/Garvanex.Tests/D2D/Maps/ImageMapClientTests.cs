/*
 * Drives the image map client controller through a fake window control and records the events it
 * raises, so each test can check the order of clicks, drags, group selections, viewport changes
 * and timed item marks. The constructor builds a controller from the factory, loads a map with a
 * camera and a door, and subscribes to the item events before any test runs. Each test gets fresh
 * fields, because xUnit makes a new instance of the class for every test.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Threading;
using System.Windows;
using System.Windows.Forms;
using Garvanex.D2D;
using Garvanex.D2D.Maps;
using Garvanex.D2D.Maps.ImageMap;
using Xunit;

namespace Garvanex.Tests.D2D.Maps
{
    public class ImageMapClientTests
    {
        private readonly MapUiControl _control = new MapUiControl { ClientSize = new System.Drawing.Size(320, 240) };
        private readonly ImageMapClientController _controller;
        private readonly Camera _camera = new Camera { Center = new Point(100, 100) };
        private readonly Door _door = new Door { Center = new Point(250, 60) };
        /// <summary>
        /// Each item event adds one entry naming its kind, so one list assertion checks both which
        /// events were raised and their order.
        /// </summary>
        private readonly List<string> _events = new List<string>();

        public ImageMapClientTests()
        {
            // A 320x240 map in a 320x240 window at zoom 1: client and map points are the same.
            _controller = (ImageMapClientController)new ImageMapClientFactory().CreateController(new WfUiEventSource(_control));
            var data = new ImageMapData { Size = new Size(320, 240) };
            data.Items.Add(_camera);
            data.Items.Add(_door);
            _controller.SetData(data);
            // Reset comes after SetData so the view is reset to the map's size; at zoom 1 the
            // controller then maps client points to the same map points.
            _controller.Reset();
            _controller.ItemClicked += (s, e) => _events.Add("click " + e.MapItem.GetType().Name);
            _controller.ItemDoubleClicked += (s, e) => _events.Add("double " + e.MapItem.GetType().Name);
            _controller.ItemDragged += (s, e) => _events.Add("drag " + e.MapItem.GetType().Name);
            _controller.ItemGroupSelected += (s, e) => _events.Add("group " + string.Join(",", e.MapItems.Select(x => x.GetType().Name)));
        }

        [Fact]
        public void ClickDoubleClickDragAndGroupSelection_RaiseTheirEvents()
        {
            // Moving with no button pressed only hovers, so the camera at (100, 100) is marked
            // MouseOver without being clicked.
            _control.MoveTo(101, 99, MouseButtons.None);
            Assert.True(_camera.GetStatusFlag(ItemStatuses.MouseOver));
            Assert.Same(_camera, _controller.GetItemsByHitPoint(101, 99));
            // The hit test returns a single item or null, and (200, 200) is empty map.
            Assert.Null(_controller.GetItemsByHitPoint(200, 200));

            _control.ClickAt(100, 100);
            // A click count of 2 makes the second click a double click.
            _control.ClickAt(100, 100, 2);
            // Left down, a 3 by 1 pixel move and left up over the camera is reported as a drag of
            // the camera.
            _control.Down(100, 100);
            _control.MoveTo(103, 101);
            _control.Up(103, 101, MouseButtons.Left);
            // The rubber band takes the camera only; a click on the empty map with the right button selects nothing.
            _control.Down(50, 50, MouseButtons.Right);
            _control.MoveTo(150, 150, MouseButtons.Right);
            _control.Up(150, 150, MouseButtons.Right);
            // The right-button click at (200, 200) is expected to add no event, so the last entry
            // stays "group Camera".
            _control.Down(200, 200, MouseButtons.Right);
            _control.Up(200, 200, MouseButtons.Right);

            Assert.Equal(new[] { "click Camera", "double Camera", "drag Camera", "group Camera" }, _events);
            // The group selection event does not leave the camera with the Selected flag.
            Assert.False(_camera.GetStatusFlag(ItemStatuses.Selected));
        }

        [Fact]
        public void DragPansAndWheelZoomsAroundTheCursor()
        {
            int viewPortChanged = 0;
            _controller.RelativeViewPortChanged += (s, e) => viewPortChanged++;

            // The map point under the cursor is taken before the zoom, to check that the wheel
            // zooms about the cursor.
            var under = _controller.Data.TransformClientPoint(new Point(60, 40));
            // A wheel delta of 120 raises the relative zoom from 1 to 1.1.
            _control.Wheel(60, 40, 120);
            Assert.Equal(1.1, _controller.Data.RelativeZoom, 5);
            var after = _controller.Data.TransformClientPoint(new Point(60, 40));
            Assert.Equal(under.X, after.X, 5);
            Assert.Equal(under.Y, after.Y, 5);

            // Dragging the map by (-20, -10) pixels moves the view by (20, 10) / zoom on the map.
            var viewPort = _controller.Data.ViewPort;
            _control.Down(200, 200);
            _control.MoveTo(190, 195);
            // Down at (200, 200) and up at (180, 190) is a total move of (-20, -10) pixels; the
            // move to (190, 195) comes between them.
            _control.Up(180, 190, MouseButtons.Left);
            var moved = _controller.Data.ViewPort.Location - viewPort.Location;
            // At zoom 1.1 the 20 pixel drag moves the view by 20 / 1.1 = 18.18 map units.
            Assert.Equal(20 / 1.1, moved.X, 4);
            Assert.Equal(10 / 1.1, moved.Y, 4);
            // The wheel zoom and the drag each change the viewport, so the handler runs at least
            // twice.
            Assert.True(viewPortChanged >= 2);

            // A relative viewport half the map's width and height makes the relative zoom 2.
            _controller.RelativeViewPort = new Rect(0.25, 0.25, 0.5, 0.5);
            var relative = _controller.RelativeViewPort;
            Assert.Equal(new[] { 0.25, 0.25, 0.5, 0.5 }, new[] { relative.X, relative.Y, relative.Width, relative.Height }.Select(x => Math.Round(x, 6)));
            Assert.Equal(2, _controller.Data.RelativeZoom, 5);
        }

        [Fact]
        public void BlinkAndHighlightExpire()
        {
            // Each mark lasts 150 ms; the end times are set at once and cleared when it runs out.
            _controller.BlinkItem(_camera, 150);
            _controller.HighlightItem(_door, 150);
            Assert.NotNull(_camera.BlinkEndTime);
            Assert.NotNull(_door.WarnEndTime);

            var clock = Stopwatch.StartNew();
            // Polls every 20 ms for up to 3 s, so a mark that never clears fails the test rather
            // than hanging it.
            while ((_camera.BlinkEndTime != null || _door.WarnEndTime != null) && clock.ElapsedMilliseconds < 3000)
                Thread.Sleep(20);
            Assert.Null(_camera.BlinkEndTime);
            Assert.Null(_door.WarnEndTime);
            // The marks must not have cleared before 100 ms had passed.
            Assert.True(clock.ElapsedMilliseconds >= 100);
        }
    }
}
