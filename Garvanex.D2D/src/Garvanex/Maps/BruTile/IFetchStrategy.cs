/*
 * Declares a data-change delegate and an interface that chooses which tiles to fetch for a schema,
 * extent and level id.
 */
using System.Collections.Generic;
using BruTile;

namespace Garvanex.Maps.BruTile
{
    public delegate void DataChangedEventHandler(object sender, DataChangedEventArgs e);

    interface IFetchStrategy
    {
        IList<TileInfo> GetTilesWanted(ITileSchema schema, Extent extent, string levelId);
    }
}
