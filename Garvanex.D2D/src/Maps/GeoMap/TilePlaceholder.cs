/*
 * Holds one BruTile tile's index, level and map extent together with its Direct2D bitmap,
 * on-screen rectangle and units-per-pixel resolution.
 */
using System.Windows;
using SharpDX.Direct2D1;
using BruTileExtent = BruTile.Extent;
using BruTileTileIndex = BruTile.TileIndex;

namespace Garvanex.D2D.Maps.GeoMap
{
    public struct TilePlaceholder
    {
        public BruTileExtent Extent;
        public Bitmap Image;
        public BruTileTileIndex Index;
        public string Level;
        public Rect Rect;
        public double UnitsPerPixel;
    }
}
