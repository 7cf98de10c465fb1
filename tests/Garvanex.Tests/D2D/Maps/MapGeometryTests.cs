/*
 * Checks how item hit tests and the snap grid depend on icon scale, DPI and zoom, using a map
 * whose size equals its window, so that at zoom 1 map units equal pixels.
 */
using System.Windows;
using Garvanex.D2D;
using Garvanex.D2D.Maps;
using Garvanex.D2D.Maps.ImageMap;
using Xunit;

namespace Garvanex.Tests.D2D.Maps
{
    public class MapGeometryTests
    {
        private readonly ImageMapData _data = new ImageMapData { Size = new Size(330, 250), ClientSize = new Size(330, 250) };

        [Fact]
        public void IconHitCircle_GrowsWithScaleAndDpiAndShrinksWithZoom()
        {
            // A 16x16 icon hits within (|16x16| + 5) / 2 = 13.8 map units of its centre.
            var camera = new Camera { Center = new Point(100, 100) };
            // 13.5 units from the centre is inside the 13.8 radius and 14.5 is outside it.
            Assert.True(camera.HitTest(_data, new Point(113.5, 100)));
            Assert.False(camera.HitTest(_data, new Point(114.5, 100)));

            // The whole radius scales: 27.6 at Scale 2, 20.7 at DPI 1.5 and 6.9 at zoom 2, which
            // the inside and outside points bracket.
            camera.Scale = 2;
            Assert.True(camera.HitTest(_data, new Point(127, 100)));
            camera.Scale = 1;
            _data.DpiScale = new DpiScale(1.5, 1.5);
            Assert.True(camera.HitTest(_data, new Point(120, 100)));
            Assert.False(camera.HitTest(_data, new Point(121, 100)));
            _data.DpiScale = DpiScale.Default;
            _data.RelativeZoom = 2;
            Assert.True(camera.HitTest(_data, new Point(106.5, 100)));
            Assert.False(camera.HitTest(_data, new Point(107.5, 100)));
        }

        [Fact]
        public void ZoneHitsInsideAndWithinThreePixelsOfAnEdge()
        {
            var zone = new Zone { Points = new[] { new Point(10, 10), new Point(90, 10), new Point(50, 60) } };
            // Inside the triangle it hits; (50, 8) is 2 units from the edge y = 10 and hits, (50,
            // 6) is 4 away and misses, and (85, 40) lies outside.
            Assert.True(zone.HitTest(_data, new Point(50, 30)));
            Assert.True(zone.HitTest(_data, new Point(50, 8)));
            Assert.False(zone.HitTest(_data, new Point(50, 6)));
            Assert.False(zone.HitTest(_data, new Point(85, 40)));

            _data.RelativeZoom = 2;
            // At zoom 2 the same 2 map units are 4 pixels, beyond the 3 pixel band.
            Assert.False(zone.HitTest(_data, new Point(50, 8)));
        }

        [Fact]
        public void SnapGrid_RunsThroughTheCentreAndFollowsTheZoomUnlessLocked()
        {
            // The map's centre (165, 125) is a grid point, so the lines of the 40x40 grid are at 5 + 40k.
            var grid = _data.SnapGrid;
            // (30, 50) snaps to (45, 45) on the 5 + 40k lines.
            Assert.Equal(new Point(45, 45), grid.GetClosestPoint(new Point(30, 50)));
            // Constraining the map bounds moves each edge inward to the nearest grid line: 5 to
            // 325 and 5 to 245.
            Assert.Equal(new Rect(5, 5, 320, 240), grid.ConstrainRectangle(_data.Bounds));

            _data.RelativeZoom = 2;
            // At zoom 2 the grid spacing follows the view to 20 map units, so lines lie at 5 + 20k
            // and (30, 50) snaps to (25, 45).
            Assert.Equal(new Point(25, 45), grid.GetClosestPoint(new Point(30, 50)));
            grid.ScaleVector = new Vector(1, 1);
            // A fixed ScaleVector of (1, 1) locks the spacing at 40 whatever the zoom.
            Assert.Equal(new Point(45, 45), grid.GetClosestPoint(new Point(30, 50)));
        }
    }
}
