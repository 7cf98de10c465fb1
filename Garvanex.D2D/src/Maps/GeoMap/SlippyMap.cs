/*
 * Works out which map tiles cover the clipped part of the view and where each one sits in scene
 * coordinates. Compute copies the item, turns the view and the clip into tile-schema extents
 * through OsmData, picks the nearest resolution level, and fills the copy's Tiles list with one
 * placeholder per tile carrying its index, extent, rectangle, units per pixel and level. GetTiles
 * does the same for the extent of one placeholder at a chosen level, and both use ExtentToRect to
 * map schema units into the bounds.
 */
namespace Garvanex.D2D.Maps.GeoMap
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Windows;

    using global::BruTile;

    using Garvanex.D2D.BruTile;
    using Garvanex.Infrastructure.Utililities;

    /// <summary>
    ///     Slippy map.
    ///     Map of tiles.
    /// </summary>
    public class SlippyMap : MapItem, ISceneItem
    {
        /// <summary>
        /// Null on a new item; Compute sets a fresh list on the copy it returns, and Clone's
        /// shallow copy shares the list with the original.
        /// </summary>
        public IList<TilePlaceholder> Tiles;

        /// <summary>
        /// Clip starts as Rect.Empty, so Compute returns no tiles until a clip of nonzero size is
        /// set.
        /// </summary>
        public SlippyMap()
        {
            IsSelectable = false;
            Clip = Rect.Empty;
        }

        public SlippyMap(SlippyMap other) : base(other)
        {
            Clip = other.Clip;
        }

        public Rect Clip { get; set; }

        public bool IsDrawableOnLayer(ILayer layer)
        {
            return ((MapLayer) layer).LayerType == MapLayer.MapLayerType.SlippyMap;
        }

        /// <summary>
        /// Create copy of an item.
        /// </summary>
        /// <returns>New item.</returns>
        public override object Clone()
        {
            return MemberwiseClone();
        }

        /// <summary>
        /// Every early return gives back the copy with an empty, non-null tile list.
        /// </summary>
        public override ISceneItem Compute(ISceneData sceneData, TimeSpan renderTime)
        {
            SlippyMap item = new SlippyMap(this);
            var data = (GeoMapData) sceneData;
            ITileSchema tileSchema = GeoMapData.TileSchema;
            item.Tiles = new List<TilePlaceholder>();
            // Bounding box in units.
            Extent boundsExtent = OsmData.GetExtent(data.Bounds, data.ViewPort, tileSchema.Extent);
            if (boundsExtent.Area == 0)
            {
                return item;
            }

            if (Clip.IsEmpty)
            {
                return item;
            }

            // A zero-size rect such as (0,0,0,50) is not Rect.Empty, so it is caught here.
            if (Clip.Width == 0 || Clip.Height == 0)
            {
                return item;
            }

            Extent clipExtent = OsmData.GetExtent(data.Bounds, Clip, tileSchema.Extent);
            if (clipExtent.Area == 0)
            {
                return item;
            }

            double units = OsmData.GetUnits(data, boundsExtent);
            string level = OsmData.GetNearestLevel(tileSchema.Resolutions, units);
            double unitsPerPixel = tileSchema.Resolutions[level].UnitsPerPixel;
            IEnumerable<TileInfo> tiles = tileSchema.GetTileInfos(clipExtent, units);
            foreach (TileInfo tile in tiles)
            {
                // Get rectangle.
                Rect rect = ExtentToRect(tile.Extent, data.Bounds, tileSchema);
                TilePlaceholder tilePlaceholder = new TilePlaceholder
                                                      {
                                                          Index = tile.Index, 
                                                          Extent = tile.Extent, 
                                                          Rect = rect, 
                                                          UnitsPerPixel =
                                                              unitsPerPixel, 
                                                          Level = level
                                                      };
                item.Tiles.Add(tilePlaceholder);
            }

            return item;
        }

        /// <summary>
        /// The tile parameter is read for its extent once, then reused as the loop variable for
        /// each new placeholder.
        /// </summary>
        public static IList<TilePlaceholder> GetTiles(TilePlaceholder tile, Rect extentBounds, string level)
        {
            double unitsPerPixel = GeoMapData.TileSchema.Resolutions[level].UnitsPerPixel;
            List<TileInfo> subTiles = GeoMapData.TileSchema.GetTileInfos(tile.Extent, unitsPerPixel).ToList();
            // Make subTiles
            List<TilePlaceholder> tiles = new List<TilePlaceholder>();
            foreach (TileInfo subTile in subTiles)
            {
                Rect rect = ExtentToRect(subTile.Extent, extentBounds, GeoMapData.TileSchema);
                tile = new TilePlaceholder
                           {
                               Index = subTile.Index, 
                               Extent = subTile.Extent, 
                               Rect = rect, 
                               UnitsPerPixel = unitsPerPixel, 
                               Level = level
                           };
                tiles.Add(tile);
            }

            return tiles;
        }

        /// <summary>
        /// Test point is inside bounds or not. 
        /// </summary>
        /// <param name="sceneData">ISceneData.</param>
        /// <param name="point">Point to test with the real coordinates.</param>
        /// <returns>Returns true if point inside bounds.</returns>
        public override bool HitTest(ISceneData sceneData, Point point)
        {
            // Any point inside the scene bounds counts as a hit, whether or not a tile covers it.
            return sceneData.Bounds.Contains(point);
        }

        /// <summary>
        /// Scales schema units to bounds units per axis, flips Y so that greater schema Y lies
        /// higher, then moves the schema origin to the bounds centre. Example: schema 40000 by
        /// 40000, bounds (0,0,400,400) and tile 0..10000 on both axes give x 0..100 and y -100..0,
        /// which shift by 200 to the rect (200,100,100,100).
        /// </summary>
        private static Rect ExtentToRect(Extent extent, Rect bounds, ITileSchema schema)
        {
            // Get real half extent.
            double minX = extent.MinX * (bounds.Width / schema.Extent.Width);
            double minY = extent.MinY * (bounds.Height / schema.Extent.Height);
            double maxX = extent.MaxX * (bounds.Width / schema.Extent.Width);
            double maxY = extent.MaxY * (bounds.Height / schema.Extent.Height);
            // Map must be invert vertical.
            Rect extentRect = new Rect(new Point(minX, -maxY), new Point(maxX, -minY));
            // Shift so the world zero point be located in center of bounds.
            extentRect.Offset(bounds.X + bounds.Width / 2, bounds.Y + bounds.Height / 2);
            return extentRect;
        }
    }
}
