/*
 * Holds the Direct2D and DirectWrite resources used to draw maps. OnInitialize creates brushes,
 * text formats, the attribution layout and a cross geometry for a render target and passes most of
 * them to Add; OnRelease disposes both bitmap caches and detaches the tile source before the base
 * release runs. Bitmaps are looked up by id and created on first request from BinaryDatas or,
 * failing that, from the static 32-pixel GDI image cache that the static constructor fills. Map
 * tiles are created from the OSM data's tile cache and kept until CleanupTiles drops those not in
 * a keep list. While OSM data is assigned, its Updated event is forwarded through OnUpdated.
 */
namespace Garvanex.D2D.Maps
{
    using System;
    using System.Collections.Generic;
    using System.Linq;

    using global::BruTile;
    using global::BruTile.Cache;

    using CentralServer;

    using Garvanex.D2D.BruTile;
    using Garvanex.Infrastructure.Serialization;
    using Garvanex.Infrastructure.Utililities;
    using Garvanex.Maps.BruTile;

    using SharpDX;
    using SharpDX.Direct2D1;
    using SharpDX.DirectWrite;
    using SharpDX.Mathematics.Interop;

    using ViewPortRendering;

    using Factory = SharpDX.DirectWrite.Factory;
    using TextAlignment = SharpDX.DirectWrite.TextAlignment;

    public class MapResources : Resources
    {
        public static readonly BitmapInfo DisconnectedBitmapInfo = new BitmapInfo(ImageHelpers.GetId(ImageType.Disconnected));

        /// <summary>
        /// Static GDI image caches, shared by all instances and filled once by the static
        /// constructor; GetBitmap reads only the 32-pixel one.
        /// </summary>
        public static readonly Dictionary<string, System.Drawing.Image> GdiBitmapCache16 = new Dictionary<string, System.Drawing.Image>();
        public static readonly Dictionary<string, System.Drawing.Image> GdiBitmapCache32 = new Dictionary<string, System.Drawing.Image>();

        /// <summary>
        /// Guarded by locking the dictionary itself. It can hold null values for ids that could not
        /// be loaded, and those are returned from the cache without another attempt.
        /// </summary>
        private readonly IDictionary<string, SharpDX.Direct2D1.Bitmap> _bitmaps = new Dictionary<string, SharpDX.Direct2D1.Bitmap>();
        private readonly IDictionary<TileIndex, SharpDX.Direct2D1.Bitmap> _tiles = new Dictionary<TileIndex, SharpDX.Direct2D1.Bitmap>();

        public Brush AttributionBackgroundBrush;
        public Brush AttributionTextBrush;
        public TextFormat AttributionTextFormat;
        public TextLayout AttributionTextLayout;

        public Color? BackColor;
        public IDictionary<string, BinaryData> BinaryDatas;

        public Brush CameraSectorNormalBrush;
        public Brush CameraSectorWarnBrush;
        public Brush ControlBrush;
        public Brush DebugInfoTextBrush;
        public TextFormat DebugInfoTextFormat;
        public Factory DirectWriteFactory;

        public Color HandleActiveBrushColor;
        public Color HandleMouseOverBrushColor;
        public Color HandleSelectedBrushColor;

        public TextFormat MapItemTitleFormat;
        public TextFormat MapItemTitleFormat2;
        public Color? OutlineColor { get; set; }
        public float OutlineWidth { get; set; }

        private OsmData _slippyMapData;

        public Brush TilePlaceHolderBrush;
        public Color? WarnColor;
        public Color4 SectorColor;
        public Color4 SectorWarnColor;
        public Geometry CrossGeometry;

        /// <summary>
        /// Unsubscribes from the old data before subscribing to the new, so at most one handler is
        /// attached, even when the same instance is assigned twice; assigning null just detaches.
        /// </summary>
        public OsmData SlippyMapData
        {
            get { return this._slippyMapData; }

            set
            {
                if (this._slippyMapData != null)
                {
                    this._slippyMapData.Updated -= this._slippyMapData_Updated;
                }
                this._slippyMapData = value;
                if (this._slippyMapData != null)
                {
                    this._slippyMapData.Updated += this._slippyMapData_Updated;
                }
            }
        }

        public void CleanupTiles(IList<TileIndex> preserve)
        {
            // Keys are copied with ToList so entries can be removed while looping; each tile not
            // in the keep list is disposed before it is removed.
            foreach (var pair in this._tiles.Keys.ToList())
            {
                if (!preserve.Contains(pair))
                {
                    this._tiles[pair].Dispose();
                    this._tiles.Remove(pair);
                }
            }
        }

        public Bitmap GetBitmap(string id, RenderTarget renderTarget)
        {
            lock (this._bitmaps)
            {
                Bitmap result;
                if (this._bitmaps.TryGetValue(id, out result))
                {
                    return result;
                }

                BinaryData data;
                // When the id is present in BinaryDatas but its value is null, the result stays
                // null and the GDI cache is not consulted, because that branch runs only when the
                // id is absent.
                if (this.BinaryDatas != null && this.BinaryDatas.TryGetValue(id, out data))
                {
                    if (data != null)
                    {
                        result = new Bitmap(D2D1Helper.CreateBitmap(renderTarget.NativePointer, data));
                    }
                }
                else
                {
                    System.Drawing.Image gdiBitmap;
                    if (GdiBitmapCache32.TryGetValue(id, out gdiBitmap) && gdiBitmap != null)
                    {
                        // The GDI image is locked because it comes from the static cache that
                        // every instance reads.
                        lock (gdiBitmap)
                        {
                            result = Helpers.LoadBitmapFromGdiBitmap(renderTarget, gdiBitmap);
                        }
                    }
                }

                // The result is stored even when it is null, so a failed id is not looked up again
                // until release.
                this._bitmaps[id] = result;
                return result;
            }
        }

        public Bitmap GetTile(TileIndex index, RenderTarget renderTarget)
        {
            Bitmap result;
            if (this._tiles.TryGetValue(index, out result))
            {
                return result;
            }
            // Returns null when there is no OSM data, no cache or no cached tile, and nothing is
            // stored for a miss, so the next frame tries again.
            var tile = this._slippyMapData?.Cache?.Find(index);
            if (tile == null)
            {
                return null;
            }
            result = new Bitmap(D2D1Helper.CreateBitmap(renderTarget.NativePointer, tile.Data));
            this._tiles.Add(index, result);

            return result;
        }

        protected override void OnInitialize(RenderTarget renderTarget, Factory directWriteFactory)
        {
            this.DirectWriteFactory = directWriteFactory;

            this.Add(this.ControlBrush = new SolidColorBrush(renderTarget, new Color4(ColorBGRA.FromRgba(0xffc4cbdbu).ToVector4())));

            this.Add(this.CameraSectorNormalBrush = new SolidColorBrush(renderTarget, this.SectorColor));
            this.Add(this.CameraSectorWarnBrush = new SolidColorBrush(renderTarget, this.SectorWarnColor));

            this.Add(this.MapItemTitleFormat =
                new TextFormat(directWriteFactory, "Segoe UI", 10) { TextAlignment = TextAlignment.Center });
            this.Add(this.MapItemTitleFormat2 =
                new TextFormat(directWriteFactory, "Segoe UI", 10) { TextAlignment = TextAlignment.Center, ParagraphAlignment = ParagraphAlignment.Center });

            // White at 30% opacity, used as the placeholder brush for tiles.
            this.Add(this.TilePlaceHolderBrush =
                new SolidColorBrush(
                    renderTarget,
                    Color4.White,
                    new BrushProperties { Opacity = 0.3f }));

            this.Add(this.AttributionTextFormat =
                new TextFormat(directWriteFactory, "Segoe UI", FontWeight.Normal, FontStyle.Normal, 12)
                {
                    TextAlignment = TextAlignment.Center,
                    ParagraphAlignment = ParagraphAlignment.Center
                });

            this.Add(this.AttributionTextBrush =
                new SolidColorBrush(
                    renderTarget,
                    Color4.White));

            this.Add(this.AttributionBackgroundBrush =
                new SolidColorBrush(
                    renderTarget,
                    Color4.Black,
                    new BrushProperties { Opacity = 0.3f }));

            // The attribution text is padded with one space on each side and laid out in a 1000 by
            // 1000 box.
            this.AttributionTextLayout = new TextLayout(
                directWriteFactory,
                $" {GeoMap.Attribution.Text} ",
                this.AttributionTextFormat,
                1000,
                1000);

            this.Add(this.DebugInfoTextFormat =
                new TextFormat(directWriteFactory, "Segoe UI", FontWeight.Normal, FontStyle.Normal, 12)
                {
                    TextAlignment = TextAlignment.Leading,
                    ParagraphAlignment = ParagraphAlignment.Near
                });

            this.Add(this.DebugInfoTextBrush = new SolidColorBrush(renderTarget, Color.Red));

            // Builds a filled plus shape centred on the origin: each arm is 4 units wide and
            // reaches 5 units from the centre, traced as twelve corners and closed back to (-2,
            // -2).
            var geom = new PathGeometry(renderTarget.Factory);
            {
                using (var sink = geom.Open())
                {
                    sink.BeginFigure(new Vector2(-2, -2), FigureBegin.Filled);
                    sink.AddLine(new Vector2(-2, -5));
                    sink.AddLine(new Vector2(2, -5));
                    sink.AddLine(new Vector2(2, -2));
                    sink.AddLine(new Vector2(5, -2));
                    sink.AddLine(new Vector2(5, 2));
                    sink.AddLine(new Vector2(2, 2));
                    sink.AddLine(new Vector2(2, 5));
                    sink.AddLine(new Vector2(-2, 5));
                    sink.AddLine(new Vector2(-2, 2));
                    sink.AddLine(new Vector2(-5, 2));
                    sink.AddLine(new Vector2(-5, -2));
                    sink.AddLine(new Vector2(-2, -2));
                    sink.EndFigure(FigureEnd.Closed);
                    sink.Close();
                }

                this.Add(this.CrossGeometry = geom);
            }
        }

        protected override void OnRelease()
        {
            this.DirectWriteFactory = null;
            this.SlippyMapData = null;
            // Entries are disposed with ?. because GetBitmap may have cached null for ids it could
            // not load.
            lock (this._bitmaps)
            {
                foreach (var item in this._bitmaps)
                {
                    item.Value?.Dispose();
                }
                this._bitmaps.Clear();
            }


            // Tiles need no null check, because GetTile adds only bitmaps it has just created.
            foreach (var item in this._tiles)
            {
                item.Value.Dispose();
            }
            this._tiles.Clear();
            base.OnRelease();
        }

        private void _slippyMapData_Updated(object sender, EventArgs e)
        {
            this.OnUpdated();
        }

        /// <summary>
        /// Runs once, before the type is first used, filling both GDI caches that every instance
        /// shares.
        /// </summary>
        static MapResources()
        {
            ImageHelpers.LoadBitmaps16(GdiBitmapCache16);

            ImageHelpers.LoadBitmaps32(GdiBitmapCache32);
        }

        public static class ImageIds
        {

            /// <summary>
            /// nameof makes the constant's value its own name.
            /// </summary>
            public const string BackgroundImage = nameof(BackgroundImage);
        }
    }
}
