/*
 * Tests the geographic map editor in a 320x240 window with a camera, a door and a triangular zone,
 * each placed by window pixels. It covers click and Ctrl selection, select-all, moving the
 * selection, panning, deleting, dragging camera and zone handles, the position lock with Fit and
 * Reset, and the attribution's hover and click events.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Forms;
using Garvanex.D2D;
using Garvanex.D2D.Maps;
using Garvanex.D2D.Maps.GeoMap;
using Garvanex.Infrastructure.Ui;
using SharpDX;
using Xunit;
using Point = System.Windows.Point;
using Vector = System.Windows.Vector;

namespace Garvanex.Tests.D2D.Maps
{
    /// <summary>
    /// Tests that share the static Ctrl key state go in one xUnit collection, so they do not run in
    /// parallel; Dispose releases Ctrl after each test.
    /// </summary>
    [Collection(MapUiControl.CtrlKey)]
    public class GeoMapEditorTests : IDisposable
    {
        private readonly MapUiControl _control = new MapUiControl { ClientSize = new System.Drawing.Size(320, 240) };
        private readonly GeoMapMapEditorController _editor;
        private readonly Camera _camera = new Camera { ViewAngle = 60 };
        private readonly Door _door = new Door();
        private readonly Zone _zone = new Zone();
        private readonly List<string> _events = new List<string>();
        private int _touched;

        public GeoMapEditorTests()
        {
            // Level 3 on 10°E 50°N; the items are placed by their window points.
            _editor = (GeoMapMapEditorController)new MapEditorFactory().CreateController(new WfUiEventSource(_control));
            // The 150x16 attribution covers window x 170 to 320 and y 224 to 240, so the point
            // (300, 230) used below falls inside it.
            var data = new GeoMapData { Attribution = new Attribution { RealSize = new Size2F(150, 16) } };
            _editor.SetData(data);
            _editor.GoTo(new GeoPosition { Coordinate = new GeoCoordinate(10, 50), Zoom = 3 });
            _camera.Center = Scene(100, 100);
            // The radius vector points 50 pixels to the right of the camera, ending at window
            // point (150, 100).
            _camera.RadiusVector = Scene(150, 100) - _camera.Center;
            _door.Center = Scene(250, 60);
            data.Items.Add(_camera);
            data.Items.Add(_door);
            data.Items.Add(_zone);
            _zone.Points = new[] { Scene(200, 150), Scene(300, 150), Scene(250, 210) };
            _editor.Touched += (s, e) => _touched++;
            _editor.ItemClicked += (s, e) => _events.Add("click " + e.MapItem?.GetType().Name);
            _editor.ItemMouseOver += (s, e) => _events.Add("over " + e.MapItem?.GetType().Name);
        }

        public void Dispose() => MapUiControl.Ctrl(false);

        private Point Scene(double x, double y) => _editor.Data.TransformClientPoint(new Point(x, y));

        /// <summary>
        /// Rounds to 6 decimals so exact Point equality holds after the projection round trip.
        /// </summary>
        private Point Client(Point point)
        {
            var client = _editor.Data.Matrix.Transform(point);
            return new Point(Math.Round(client.X, 6), Math.Round(client.Y, 6));
        }

        [Fact]
        public void SelectCtrlSelectMoveAndDelete()
        {
            _control.ClickAt(100, 100);
            Assert.Equal(new MapItem[] { _camera }, _editor.SelectedItems);
            MapUiControl.Ctrl(true);
            _control.ClickAt(250, 60);
            Assert.Equal(new MapItem[] { _camera, _door }, _editor.SelectedItems);
            _control.Key(Keys.A);
            Assert.Equal(3, _editor.SelectedItems.Count);
            MapUiControl.Ctrl(false);

            // Moving follows the mouse without a grid; a drag on the empty map pans it.
            _control.Drag(250, 60, 263, 71);
            Assert.Equal(new Point(263, 71), Client(_door.Center));
            Assert.Equal(new Point(113, 111), Client(_camera.Center));
            // The drag starts on empty map, so it clears the selection and pans by (20, -10): the
            // door goes from (263, 71) to (283, 61).
            _control.Drag(20, 200, 40, 190);
            Assert.Empty(_editor.SelectedItems);
            Assert.Equal(new Point(283, 61), Client(_door.Center));

            _control.ClickAt(283, 61);
            _touched = 0;
            // Only the door is selected now, so Delete removes it alone and raises Touched once.
            _control.Key(Keys.Delete);
            Assert.Equal(new MapItem[] { _camera, _zone }, _editor.Data.Items);
            Assert.Equal(1, _touched);
        }

        [Fact]
        public void CameraAndZoneHandles()
        {
            _control.ClickAt(100, 100);
            var radius = Client(Camera.CalculateHandles(_editor.Data, _camera)[HandleType.RadiusAngle]);
            // The radius end is dragged to 80 pixels straight below the center; the test expects
            // that direction to read as Angle 180.
            _control.Drag((int)radius.X, (int)radius.Y, 100, 180);
            Assert.Equal(new Point(100, 180), Client(_camera.Center + _camera.RadiusVector));
            Assert.Equal(180, _camera.Angle, 6);

            // (250, 170) is inside the triangle and selects the zone, which exposes its vertex
            // handles; the drag then moves the vertex at (250, 210) down by 20.
            _control.ClickAt(250, 170);
            _control.Drag(250, 210, 250, 230);
            Assert.Equal(new Point(250, 230), Client(_zone.Points[2]));
        }

        [Fact]
        public void LockPosition_SavesTheHomePositionThatResetGoesBackTo()
        {
            _editor.GoTo(new GeoPosition { Coordinate = new GeoCoordinate(-70, -30), Zoom = 6 });
            // Setting the lock stores the current view, longitude -70 at level 6 with its relative
            // zoom, as HomePosition.
            _editor.LockPosition = true;
            Assert.True(_editor.LockPosition);
            var home = _editor.Data.HomePosition;
            Assert.Equal(new[] { -70.0, -30.0, 6 }, new[] { Math.Round(home.Coordinate.Longitude, 6), Math.Round(home.Coordinate.Latitude, 6), home.Zoom });
            Assert.Equal(_editor.Data.RelativeZoom, home.RelativeZoom);

            // Fit zooms out to level 0; Reset then returns to the stored home at level 6.
            _editor.Fit();
            Assert.Equal(0, _editor.ZoomLevel);
            _editor.Reset();
            Assert.Equal(6, _editor.ZoomLevel);
            Assert.Equal(-70, _editor.Data.CenterCoordinate.Longitude, 6);
        }

        [Fact]
        public void AttributionHoverAndClick_RaiseTheirEvents()
        {
            // The attribution sits in the bottom right corner of the window, over the map.
            _control.MoveTo(300, 230, MouseButtons.None);
            _control.Down(300, 230);
            _control.Up(300, 230);
            _control.MoveTo(100, 100, MouseButtons.None);
            // The final move to (100, 100), over the camera, is expected to log "over " with no
            // item while still setting the camera's MouseOver flag.
            Assert.Equal(new[] { "over Attribution", "click Attribution", "over " }, _events);
            Assert.True(_camera.GetStatusFlag(ItemStatuses.MouseOver));
        }
    }
}
