using System.Collections.Generic;
using System.Linq;
using BruTile;

namespace Garvanex.Maps.BruTile
{
    /// <summary>
    /// Wants the tiles of the level that cover the extent, those nearest its centre first.
    /// </summary>
    class FetchStrategy : IFetchStrategy
    {
        public IList<TileInfo> GetTilesWanted(ITileSchema schema, Extent extent, string levelId)
        {
            var x = (extent.MinX + extent.MaxX) / 2;
            var y = (extent.MinY + extent.MaxY) / 2;
            // levelId must be a key of schema.Resolutions. Squared distance gives the same order
            // as true distance without a square root. OrderBy is stable, so ties keep the schema's
            // order.
            return schema.GetTileInfos(extent, schema.Resolutions[levelId].UnitsPerPixel)
                .OrderBy(t => Distance(t.Extent, x, y))
                .ToList();
        }

        private static double Distance(Extent extent, double x, double y)
        {
            var dx = (extent.MinX + extent.MaxX) / 2 - x;
            var dy = (extent.MinY + extent.MaxY) / 2 - y;
            return dx * dx + dy * dy;
        }
    }
}
