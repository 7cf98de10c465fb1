/*
 * Checks that a geographic map view fetches the tiles it shows. The test writes three tile files
 * into a temporary folder and points the static tile URL template at that folder. It then moves
 * the view to a fixed place and zoom and waits until the cache holds those three tiles, while the
 * one missing tile stays absent.
 */
using System;
using System.IO;
using System.Threading;
using BruTile;
using Garvanex.D2D.BruTile;
using Garvanex.D2D.Maps.GeoMap;
using Garvanex.Infrastructure.Ui;
using Xunit;

namespace Garvanex.Tests.D2D.Maps
{
    public class TileLoadingTests : IDisposable
    {
        /// <summary>
        /// Bytes written as each tile file, then compared with what the cache holds.
        /// </summary>
        private static readonly byte[] BlankPng = Convert.FromBase64String("iVBORw0KGgoAAAANSUhEUgAAAAEAAAABCAYAAAAfFcSJAAAADUlEQVR42mNkYPhfDwAChwGA60e6kgAAAABJRU5ErkJggg==");

        /// <summary>
        /// A new temporary folder for each test instance, removed with its contents in Dispose.
        /// </summary>
        private readonly string _dir = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"))).FullName;

        public void Dispose() => Directory.Delete(_dir, true);

        [Fact]
        public void GeoMapView_FetchesTheTilesItShowsOnUpdate()
        {
            // The 320x240 view at level 3 on 10°E 50°N shows 3/3/2, 3/4/2, 3/3/3 and 3/4/3; 3/4/2 (under the centre, fetched
            // first) is not in the folder.
            foreach (var (x, y) in new[] { (3, 2), (3, 3), (4, 3) })
            {
                Directory.CreateDirectory(Path.Combine(_dir, "3", x.ToString()));
                // Tiles lie at {level}/{column}/{row}.png, matching the URL template below.
                File.WriteAllBytes(Path.Combine(_dir, "3", x.ToString(), y + ".png"), BlankPng);
            }
            // The template is static, so it applies to every map in the process from here on.
            OsmData.TileUrlTemplate = "file://" + _dir + "/{z}/{x}/{y}.png";

            using (var control = new MapUiControl { ClientSize = new System.Drawing.Size(320, 240) })
            using (var updated = new CountdownEvent(3))
            {
                var view = (GeoMapClientController)control.SetFactory(new GeoMapClientFactory());
                // The countdown expects three Updated events, one for each tile present in the
                // folder.
                view.OsmData.Updated += (s, e) => updated.Signal();
                view.GoTo(new GeoPosition { Coordinate = new GeoCoordinate(10, 50), Zoom = 3 });

                // Waits for up to 10 seconds so a fetch that never finishes fails the test rather
                // than hanging it.
                Assert.True(updated.Wait(TimeSpan.FromSeconds(10)));
                // TileIndex takes column, row and level; the absent tile 3/4/2 is not cached.
                Assert.Null(view.OsmData.Cache.Find(new TileIndex(4, 2, "3")));
                Assert.All(new[] { (3, 2), (3, 3), (4, 3) }, t => Assert.NotNull(view.OsmData.Cache.Find(new TileIndex(t.Item1, t.Item2, "3"))));
                Assert.Equal(BlankPng, view.OsmData.Cache.Find(new TileIndex(3, 2, "3")).Data);
            }
        }
    }
}
