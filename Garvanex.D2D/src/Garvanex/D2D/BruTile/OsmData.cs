using System;
using System.Collections.Generic;
using System.Configuration;
using System.Globalization;
using System.Net;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using BruTile;
using BruTile.Cache;
using BruTile.Predefined;
using Garvanex.Maps.BruTile;

namespace Garvanex.D2D.BruTile
{
    /// <summary>
    /// Loads the OpenStreetMap tiles a geo map shows into <see cref="Cache"/>, in the background.
    /// </summary>
    public partial class OsmData : IDisposable
    {
        /// <summary>
        /// The tile grid: spherical mercator, levels "0".."18".
        /// </summary>
        public static readonly ITileSchema TileSchema = new GlobalSphericalMercator(0, 18, "OpenStreetMap");

        private readonly IFetchStrategy _fetchStrategy = new FetchStrategy();
        /// <summary>
        /// Indexes of tiles queued or downloading. It is guarded by locking the set itself, so no
        /// tile is queued twice at once.
        /// </summary>
        private readonly HashSet<TileIndex> _fetching = new HashSet<TileIndex>();
        /// <summary>
        /// This is only a stop flag set by Dispose. Downloads are not handed its token.
        /// </summary>
        private readonly CancellationTokenSource _disposed = new CancellationTokenSource();

        /// <summary>
        /// Address of a tile with {z}, {x} and {y} for level, column and row (http:// or file://);
        /// app setting "TileUrlTemplate". No tiles are fetched without it.
        /// </summary>
        public static string TileUrlTemplate { get; set; } = ConfigurationManager.AppSettings["TileUrlTemplate"];

        public MemoryCache<Tile> Cache { get; } = new MemoryCache<Tile>(1000);

        /// <summary>
        /// A tile came into the cache (raised on a worker thread).
        /// </summary>
        public event EventHandler Updated;

        /// <summary>
        /// The part of a scene rectangle that lies on the map, in schema units.
        /// The scene maps sceneBounds onto schemaExtent with Y pointing down.
        /// </summary>
        public static Extent GetExtent(Rect sceneBounds, Rect viewPort, Extent schemaExtent)
        {
            // When nothing is visible, the default Extent has zero area, and UpdateExtent skips
            // it.
            var rect = Rect.Intersect(sceneBounds, viewPort);
            if (rect.IsEmpty)
            {
                return default(Extent);
            }

            // Schema units per scene unit on each axis. Schema Y grows upward while scene Y grows
            // downward, so rect.Bottom gives MinY and rect.Top gives MaxY.
            var sx = schemaExtent.Width / sceneBounds.Width;
            var sy = schemaExtent.Height / sceneBounds.Height;
            // For example, a 1000x1000 scene mapped onto -100..100 gives sx = 0.2. Scene rows
            // 0..500 then become MinY 0 and MaxY 100.
            return new Extent(
                schemaExtent.MinX + (rect.Left - sceneBounds.Left) * sx,
                schemaExtent.MaxY - (rect.Bottom - sceneBounds.Top) * sy,
                schemaExtent.MinX + (rect.Right - sceneBounds.Left) * sx,
                schemaExtent.MaxY - (rect.Top - sceneBounds.Top) * sy);
        }

        /// <summary>
        /// The level whose resolution is nearest to units (per pixel), compared by ratio.
        /// </summary>
        public static string GetNearestLevel(IDictionary<string, Resolution> resolutions, double units)
        {
            return Utilities.GetNearestLevel(resolutions, units);
        }

        /// <summary>
        /// Starts fetching the tiles covering extent at the level nearest to unitsPerPixel
        /// that are neither in the cache nor being fetched.
        /// </summary>
        public void UpdateExtent(Extent extent, double unitsPerPixel)
        {
            // The static setting is read once, so the checks and the queued fetch use the same
            // template.
            var template = TileUrlTemplate;
            if (template == null || extent.Area <= 0 || _disposed.IsCancellationRequested)
            {
                return;
            }

            var level = GetNearestLevel(TileSchema.Resolutions, unitsPerPixel);
            var wanted = new List<TileInfo>();
            // The cache check and the claim happen under one lock. Two calls cannot both take a
            // tile, because Add returns false for one already in flight.
            lock (_fetching)
            {
                foreach (var info in _fetchStrategy.GetTilesWanted(TileSchema, extent, level))
                {
                    if (Cache.Find(info.Index) == null && _fetching.Add(info.Index))
                    {
                        wanted.Add(info);
                    }
                }
            }
            if (wanted.Count > 0)
            {
                // Each batch runs on its own task with its own WebClient. The caller does not wait
                // for it.
                Task.Run(() => Fetch(template, wanted));
            }
        }

        public void Dispose()
        {
            // Dispose only raises the flag. New UpdateExtent calls do nothing, and running batches
            // stop before their next tile, while the download in progress still finishes.
            _disposed.Cancel();
        }

        /// <summary>
        /// Fetches the tiles one by one; a tile that cannot be had is skipped.
        /// </summary>
        private void Fetch(string template, IList<TileInfo> tiles)
        {
            using (var client = new WebClient())
            {
                foreach (var info in tiles)
                {
                    // This is checked before every tile, so a disposed instance stops fetching
                    // within one download.
                    if (_disposed.IsCancellationRequested)
                    {
                        return;
                    }

                    Exception error = null;
                    try
                    {
                        var index = info.Index;
                        // Level is already text. Col and Row are formatted invariantly, so culture
                        // settings cannot change the digits.
                        var address = template
                            .Replace("{z}", index.Level)
                            .Replace("{x}", index.Col.ToString(CultureInfo.InvariantCulture))
                            .Replace("{y}", index.Row.ToString(CultureInfo.InvariantCulture));
                        // A tile enters the cache only when its download succeeds.
                        Cache.Add(index, new Tile(client.DownloadData(address)));
                    }
                    catch (WebException e)
                    {
                        error = e;
                    }
                    // This runs for both success and failure, so every claimed index gets
                    // released.
                    OnDataChanged(new DataChangedEventArgs(error, info));
                }
            }
        }

        private void OnDataChanged(DataChangedEventArgs e)
        {
            lock (_fetching)
            {
                // Released after the cache add, so a later UpdateExtent finds the tile cached
                // rather than fetching it again.
                _fetching.Remove(e.TileInfo.Index);
            }
            if (e.Error == null)
            {
                // Raised only for a tile that arrived. It runs on the worker thread, outside the
                // lock.
                Updated?.Invoke(this, EventArgs.Empty);
            }
        }
    }
}
