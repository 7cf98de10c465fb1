// Stand-in for BruTile's ITileSchema (the BruTile library is not on NuGet): the tile grid of a map.
using System.Collections.Generic;

namespace BruTile
{
    public interface ITileSchema
    {
        /// <summary>
        /// The extent of the whole map.
        /// </summary>
        Extent Extent { get; }

        /// <summary>
        /// Resolutions by level id, from the coarsest level to the finest.
        /// </summary>
        IDictionary<string, Resolution> Resolutions { get; }

        /// <summary>
        /// The tiles covering the extent at the level whose resolution is nearest to unitsPerPixel.
        /// </summary>
        IEnumerable<TileInfo> GetTileInfos(Extent extent, double unitsPerPixel);
    }
}
