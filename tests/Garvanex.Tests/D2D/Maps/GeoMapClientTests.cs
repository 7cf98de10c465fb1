/*
 * Exercises the geographic map viewer in a 320x240 window holding one camera placed at the home
 * position. It checks going to a position, wheel zoom around the cursor, panning by drag, the zoom
 * limits, the position lock, and the hover, click and double-click events the view raises for
 * items.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Forms;
using Garvanex.D2D;
using Garvanex.D2D.Maps;
using Garvanex.D2D.Maps.GeoMap;
using Garvanex.Infrastructure.Ui;
using Xunit;

namespace Garvanex.Tests.D2D.Maps
{
    public class GeoMapClientTests
    {
        /// <summary>
        /// The coordinate is given as longitude 10 and latitude 50, at zoom level 3.
        /// </summary>
        private static readonly GeoPosition Home = new GeoPosition { Coordinate = new GeoCoordinate(10, 50), Zoom = 3 };

        private readonly MapUiControl _control = new MapUiControl { ClientSize = new System.Drawing.Size(320, 240) };
        private readonly GeoMapClientController _view;
        private readonly Camera _camera = new Camera();
        private readonly List<string> _events = new List<string>();

        public GeoMapClientTests()
        {
            // The camera stands at the home position, which the view shows in the middle of the window (160, 120).
            _view = (GeoMapClientController)new GeoMapClientFactory().CreateController(new WfUiEventSource(_control));
            var data = new GeoMapData { HomePosition = Home };
            _camera.Center = Helpers.GeoCoordinateToPoint(Home.Coordinate, data.Bounds);
            data.Items.Add(_camera);
            _view.SetData(data);
            _view.Reset();
            _view.ItemClicked += (s, e) => _events.Add("click " + e.MapItem.GetType().Name);
            _view.ItemDoubleClicked += (s, e) => _events.Add("double " + e.MapItem.GetType().Name);
            _view.ItemMouseOver += (s, e) => _events.Add("over " + e.MapItem?.GetType().Name);
        }

        /// <summary>
        /// Maps a scene point to window pixels through the view matrix; TransformClientPoint goes
        /// the other way.
        /// </summary>
        private Point Client(Point point) => _view.Data.Matrix.Transform(point);

        /// <summary>
        /// Compares to 6 decimal places, since projecting to and from the map leaves rounding
        /// error.
        /// </summary>
        private void AssertAt(GeoCoordinate expected, GeoCoordinate actual)
        {
            Assert.Equal(expected.Longitude, actual.Longitude, 6);
            Assert.Equal(expected.Latitude, actual.Latitude, 6);
        }

        [Fact]
        public void GoToPanAndWheelZoom()
        {
            Assert.Equal(3, _view.Data.ZoomLevel);
            AssertAt(Home.Coordinate, _view.Data.CenterCoordinate);
            Assert.Equal(new Point(160, 120), Client(_camera.Center));

            // The test expects Ptz.Zoom to follow RelativeZoom multiplied by 512.
            _view.GoTo(new GeoPosition { Coordinate = new GeoCoordinate(-70, -30), RelativeZoom = 100 });
            AssertAt(new GeoCoordinate(-70, -30), _view.Data.CenterCoordinate);
            Assert.Equal(100 * 512, _view.Ptz.Zoom, 6);

            // The wheel zooms by 1.5 around the cursor; a drag by (-20, -10) pixels moves the view by as much.
            var under = Helpers.PointToGeoCoordinate(_view.Data.TransformClientPoint(new Point(60, 40)), _view.Data.Bounds);
            // A wheel delta of 120 is one notch and raises RelativeZoom from 100 to 150; the next
            // assert checks that the coordinate under (60, 40) stays under the cursor.
            _control.Wheel(60, 40, 120);
            Assert.Equal(150, _view.Data.RelativeZoom, 6);
            AssertAt(under, Helpers.PointToGeoCoordinate(_view.Data.TransformClientPoint(new Point(60, 40)), _view.Data.Bounds));
            var center = _view.Data.Center;
            _control.Down(200, 200);
            _control.MoveTo(190, 195);
            _control.Up(180, 190, MouseButtons.Left);
            var moved = Client(center);
            // The drag from (200, 200) to (180, 190) shifts the view by (-20, -10), so the old
            // center at (160, 120) now shows at (140, 110).
            Assert.Equal(new[] { 140.0, 110.0 }, new[] { Math.Round(moved.X, 6), Math.Round(moved.Y, 6) });

            // The zoom stays between the whole world and level 20.
            _view.SetZoom(1e9);
            Assert.Equal(GeoMapData.MaxZoom, _view.Data.RelativeZoom);
            _view.SetZoom(0.5);
            Assert.Equal(GeoMapData.MinZoom, _view.Data.RelativeZoom);
        }

        [Fact]
        public void LockPosition_KeepsTheViewAtHome()
        {
            // GoTo leaves home for level 6. The asserts below still find level 3 at the home
            // center, so with the lock set, neither that position nor the drag and wheel that
            // follow are kept.
            _view.GoTo(new GeoPosition { Coordinate = new GeoCoordinate(-70, -30), Zoom = 6 });
            _view.Data.LockPosition = true;
            _control.Down(200, 200);
            _control.MoveTo(150, 150);
            _control.Wheel(60, 40, 120);
            Assert.Equal(3, _view.Data.ZoomLevel);
            AssertAt(Home.Coordinate, _view.Data.CenterCoordinate);
        }

        [Fact]
        public void HoverAndClickOnAnItem_RaiseTheirEvents()
        {
            // (161, 119) is one pixel off the camera's center, but still within its hit area.
            _control.MoveTo(161, 119, MouseButtons.None);
            Assert.True(_camera.GetStatusFlag(ItemStatuses.MouseOver));
            _control.ClickAt(160, 120);
            // A click count of 2 is reported only as a double click; the list below holds a single
            // "click" entry.
            _control.ClickAt(160, 120, 2);
            _control.MoveTo(20, 20, MouseButtons.None);
            _control.ClickAt(20, 20);
            // Moving onto empty map raises ItemMouseOver with no item, which gives "over ". The
            // click at (20, 20) adds no entry.
            Assert.Equal(new[] { "over Camera", "click Camera", "double Camera", "over " }, _events);
        }
    }
}
