// Stand-in for BruTile's MemoryCache (the BruTile library is not on NuGet): tiles kept in memory by index.
using System.Collections.Generic;

namespace BruTile.Cache
{
    /// <summary>
    /// Thread-safe tile store; past maxTiles the tiles added first are dropped.
    /// </summary>
    public class MemoryCache<T> where T : class
    {
        private readonly Dictionary<TileIndex, T> _tiles = new Dictionary<TileIndex, T>();
        private readonly Queue<TileIndex> _order = new Queue<TileIndex>();
        private readonly int _maxTiles;

        public MemoryCache(int maxTiles)
        {
            _maxTiles = maxTiles;
        }

        public void Add(TileIndex index, T tile)
        {
            lock (_tiles)
            {
                if (!_tiles.ContainsKey(index))
                {
                    _order.Enqueue(index);
                }
                _tiles[index] = tile;
                while (_tiles.Count > _maxTiles)
                {
                    _tiles.Remove(_order.Dequeue());
                }
            }
        }

        /// <summary>
        /// The tile, or null when it is not in the cache.
        /// </summary>
        public T Find(TileIndex index)
        {
            lock (_tiles)
            {
                return _tiles.TryGetValue(index, out T tile) ? tile : null;
            }
        }
    }
}
