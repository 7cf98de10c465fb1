using System;
using BruTile;

namespace Garvanex.Maps.BruTile
{
    /// <summary>
    /// Outcome of fetching one tile: Error is null when the tile came into the cache.
    /// </summary>
    public class DataChangedEventArgs : EventArgs
    {
        /// <summary>
        /// Both values are stored as given, and nothing here checks either for null.
        /// </summary>
        public DataChangedEventArgs(Exception error, TileInfo tileInfo)
        {
            Error = error;
            TileInfo = tileInfo;
        }

        public Exception Error { get; }
        public TileInfo TileInfo { get; }
    }
}
