// Stand-in for BruTile's GlobalSphericalMercator (the BruTile library is not on NuGet): the OpenStreetMap tile grid.
using System;
using System.Collections.Generic;
using System.Globalization;

namespace BruTile.Predefined
{
    /// <summary>
    /// The web mercator world (EPSG:3857) cut into 256 pixel tiles: level z has 2^z x 2^z tiles,
    /// columns counted from the west (180°W), rows from the north (85.05°N), as the OpenStreetMap tile servers do.
    /// </summary>
    public class GlobalSphericalMercator : ITileSchema
    {
        private const int TileSize = 256;

        /// <summary>
        /// Half the equator of the WGS84 sphere in metres (π · 6378137): the world spans -HalfWorld..HalfWorld on both axes.
        /// </summary>
        private const double HalfWorld = Math.PI * 6378137;

        /// <param name="minZoom">First level.</param>
        /// <param name="maxZoom">Last level.</param>
        /// <param name="name">Name of the tile source (not used by the arithmetic).</param>
        public GlobalSphericalMercator(int minZoom, int maxZoom, string name)
        {
            Resolutions = new Dictionary<string, Resolution>();
            for (var z = minZoom; z <= maxZoom; z++)
            {
                Resolutions.Add(z.ToString(CultureInfo.InvariantCulture), new Resolution(2 * HalfWorld / (TileSize * Math.Pow(2, z))));
            }
        }

        public Extent Extent { get; } = new Extent(-HalfWorld, -HalfWorld, HalfWorld, HalfWorld);

        public IDictionary<string, Resolution> Resolutions { get; }

        public IEnumerable<TileInfo> GetTileInfos(Extent extent, double unitsPerPixel)
        {
            var level = Utilities.GetNearestLevel(Resolutions, unitsPerPixel);
            var tileUnits = TileSize * Resolutions[level].UnitsPerPixel;
            var minX = Math.Max(extent.MinX, Extent.MinX);
            var minY = Math.Max(extent.MinY, Extent.MinY);
            var maxX = Math.Min(extent.MaxX, Extent.MaxX);
            var maxY = Math.Min(extent.MaxY, Extent.MaxY);
            if (maxX <= minX || maxY <= minY)
            {
                yield break;
            }

            var firstCol = (int)Math.Floor(Snap((minX - Extent.MinX) / tileUnits));
            var lastCol = (int)Math.Ceiling(Snap((maxX - Extent.MinX) / tileUnits)) - 1;
            var firstRow = (int)Math.Floor(Snap((Extent.MaxY - maxY) / tileUnits));
            var lastRow = (int)Math.Ceiling(Snap((Extent.MaxY - minY) / tileUnits)) - 1;
            for (var row = firstRow; row <= lastRow; row++)
            {
                for (var col = firstCol; col <= lastCol; col++)
                {
                    yield return new TileInfo
                    {
                        Index = new TileIndex(col, row, level),
                        Extent = new Extent(
                            Extent.MinX + col * tileUnits,
                            Extent.MaxY - (row + 1) * tileUnits,
                            Extent.MinX + (col + 1) * tileUnits,
                            Extent.MaxY - row * tileUnits)
                    };
                }
            }
        }

        /// <summary>
        /// A tile count that lies on a tile edge but for rounding is taken as that edge.
        /// </summary>
        private static double Snap(double tiles)
        {
            var edge = Math.Round(tiles);
            return Math.Abs(tiles - edge) < 1e-6 ? edge : tiles;
        }
    }
}
