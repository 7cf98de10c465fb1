/*
 * Checks how scene viewports become tile schema extents, zoom levels and the tiles that cover
 * them, including clipping at the map's edge. The last test goes through a geographic map's slippy
 * map layer from view centre and zoom level to the tile rectangles on the scene and the best zoom
 * level for a scale.
 */
using System;
using System.Linq;
using System.Windows;
using BruTile;
using Garvanex.D2D.BruTile;
using Garvanex.D2D.Maps.GeoMap;
using Garvanex.Infrastructure.Ui;
using Xunit;

namespace Garvanex.Tests.D2D.Maps
{
    public class TileMathsTests
    {
        /// <summary>
        /// Half the side of the square tile schema extent, which runs from -H to H on both axes in
        /// these assertions.
        /// </summary>
        private const double H = 20037508.342789244;

        /// <summary>
        /// Map units per pixel at a given level of the tile schema.
        /// </summary>
        private static double Resolution(int level) => OsmData.TileSchema.Resolutions[level.ToString()].UnitsPerPixel;

        [Fact]
        public void ViewPort_GivesTheTilesOfItsLevelCoveringIt()
        {
            // The north-east sixteenth of a 1000x1000 scene (Y down), 512 pixels wide: level 3, columns 6-7, rows 0-1.
            var extent = OsmData.GetExtent(new Rect(0, 0, 1000, 1000), new Rect(750, 0, 250, 250), OsmData.TileSchema.Extent);
            Assert.Equal(new[] { H / 2, H / 2, H, H }, new[] { extent.MinX, extent.MinY, extent.MaxX, extent.MaxY }, new RoundingComparer());
            // Map units per pixel when the extent is drawn 512 pixels wide.
            var units = extent.Width / 512;
            var level = OsmData.GetNearestLevel(OsmData.TileSchema.Resolutions, units);
            Assert.Equal("3", level);

            var tiles = OsmData.TileSchema.GetTileInfos(extent, units).ToList();
            Assert.Equal(4, tiles.Count);
            Assert.All(tiles, t => Assert.Equal("3", t.Index.Level));
            // Rows count from the top, so the north-east corner is rows 0 to 1 and columns 6 to 7
            // of level 3's 8 by 8 tiles.
            Assert.Equal(new[] { 6, 7, 0, 1 }, new[] { tiles.Min(t => t.Index.Col), tiles.Max(t => t.Index.Col), tiles.Min(t => t.Index.Row), tiles.Max(t => t.Index.Row) });
            var first = tiles.Single(t => t.Index.Equals(new TileIndex(6, 0, "3"))).Extent;
            // Tile 6/0 covers H/2 to 3H/4 across and 3H/4 to H up.
            Assert.Equal(new[] { H / 2, H * 3 / 4, H * 3 / 4, H }, new[] { first.MinX, first.MinY, first.MaxX, first.MaxY }, new RoundingComparer());
        }

        [Theory]
        [InlineData(1.3, "3")]
        [InlineData(1.45, "2")]     // nearer level 2 by ratio, nearer 3 by difference
        [InlineData(1e9, "0")]
        [InlineData(1e-9, "18")]
        public void NearestLevel_ByRatio_AndClampedToTheSchema(double timesLevel3, string level)
        {
            // Values beyond either end of the schema give its coarsest level, 0, or its finest,
            // 18.
            Assert.Equal(level, OsmData.GetNearestLevel(OsmData.TileSchema.Resolutions, Resolution(3) * timesLevel3));
        }

        [Fact]
        public void ViewPort_OffTheMap_IsClipped()
        {
            var bounds = new Rect(0, 0, 1000, 1000);
            // A viewport half off the left edge is cut at the edge, so only -H to 0 remains and
            // level 1 yields column 0, rows 0 and 1.
            var half = OsmData.GetExtent(bounds, new Rect(-500, 0, 1000, 1000), OsmData.TileSchema.Extent);
            Assert.Equal(new[] { -H, 0 }, new[] { half.MinX, half.MaxX });
            Assert.Equal(new[] { "1/0/0", "1/0/1" }, OsmData.TileSchema.GetTileInfos(half, Resolution(1)).Select(t => t.Index.ToString()));

            // A viewport wholly outside the scene gives an empty extent and no tiles.
            var outside = OsmData.GetExtent(bounds, new Rect(2000, 0, 10, 10), OsmData.TileSchema.Extent);
            Assert.Equal(0, outside.Area);
            Assert.Empty(OsmData.TileSchema.GetTileInfos(outside, Resolution(1)));
        }

        [Fact]
        public void SlippyMap_GivesTheTilesOfTheViewsLevelOnTheScene_AndTheBestZoomLevelIsTheNearestScale()
        {
            // No clip yet, no tiles.
            var data = new GeoMapData { ClientSize = new Size(320, 240) };
            // Before Clip is set, the slippy map yields no tiles.
            Assert.Empty(((SlippyMap)data.SlippyMap.Compute(data, TimeSpan.Zero)).Tiles);

            // A 320x240 view at level 3 centred on 10°E 50°N: columns 3-4, rows 2-3, each tile an eighth of the world wide.
            data.ZoomLevel = 3;
            data.CenterCoordinate = new GeoCoordinate(10, 50);
            data.SlippyMap.Clip = data.ViewPort;
            var tiles = ((SlippyMap)data.SlippyMap.Compute(data, TimeSpan.Zero)).Tiles;
            // Tiles come row by row, left to right.
            Assert.Equal(new[] { "3/3/2", "3/4/2", "3/3/3", "3/4/3" }, tiles.Select(t => t.Index.ToString()));
            Assert.All(tiles, t => Assert.Equal(Resolution(3), t.UnitsPerPixel));
            var rect = tiles[1].Rect;
            // Column 4 starts at the centre line x = 0, and row 2's rectangle starts at y = -H/2,
            // since the scene's Y is the negated northing.
            Assert.Equal(new[] { 0, -H / 2, H / 4, H / 4 }, new[] { rect.X, rect.Y, rect.Width, rect.Height }, new RoundingComparer());

            data.ScaleVector = GeoMapData.Scales[5] * 1.4;
            // 1.4 times level 5's scale gives 5, and 1.6 times gives 6.
            Assert.Equal(5, GeoMapData.GetBestZoomLevel(data));
            data.ScaleVector = GeoMapData.Scales[5] * 1.6;
            Assert.Equal(6, GeoMapData.GetBestZoomLevel(data));
            data.ZoomLevel = 25;
            // A zoom level of 25 gives 20 as the best level.
            Assert.Equal(20, GeoMapData.GetBestZoomLevel(data));
        }

        private class RoundingComparer : System.Collections.Generic.IEqualityComparer<double>
        {
            /// <summary>
            /// Doubles within 1e-6 count as equal, which absorbs rounding in the extents.
            /// </summary>
            public bool Equals(double x, double y) => System.Math.Abs(x - y) < 1e-6;
            /// <summary>
            /// A constant hash leaves every comparison to Equals.
            /// </summary>
            public int GetHashCode(double obj) => 0;
        }
    }
}
