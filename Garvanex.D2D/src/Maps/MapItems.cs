/*
 * Builds the per-frame scene for a map and defines the items placed on it. MapData walks its items
 * plus an optional selection rectangle, drops hidden ones, shows blinking ones only during half of
 * each blink period, and asks each remaining item to Compute the object that goes into a new
 * Scene, with warned items placed after the rest. MapItem holds the title, scale and status state
 * shared by all items and creates its UI properties lazily. MapIconItem adds icon state, keeps its
 * rectangle centred when resized, and converts itself to and from a UI data object whose location
 * is stored relative to the scene size. SharedLayout, Door and UserButton are concrete icon items
 * whose copy constructors chain down through each base so every level copies its own fields.
 */
namespace Garvanex.D2D.Maps
{
    using System;
    using System.Collections.Generic;
    using System.Windows;

    using Garvanex.Infrastructure.Serialization;

    using SharpDX;
    using SharpDX.DirectWrite;

    using Point = System.Windows.Point;

    public abstract class MapData : SceneData<MapItem>, IUiPropertiesProvider
    {
        /// <summary>
        /// One blink period in TimeSpan ticks of 100 ns each, so 5,000,000 ticks is half a second;
        /// blinking items are shown only in the second half of each period.
        /// </summary>
        private const long TicksBlinkCycle = 5000000;
        public Color BackgroundColor;

        public abstract IUiProperties GetUiProperties();

        public MapData()
        {
        }

        /// <summary>
        /// Ptz and ActualPtz are structs and are copied by value; the selection rectangle is
        /// cloned, so the copy never shares it, and stays null when the source has none.
        /// </summary>
        protected MapData(MapData other) : base(other)
        {
            this.Ptz = other.Ptz;
            this.ActualPtz = other.ActualPtz;
            this.SelectionRectangle = (SelectionRectangle)other.SelectionRectangle?.Clone();
        }

        public PtzData Ptz { get; set; }
        public PtzData ActualPtz { get; set; }


        public SelectionRectangle SelectionRectangle { get; set; }

        /// <summary>
        /// The selection rectangle comes after all regular items, so within its group in GetScene
        /// it ends up after them.
        /// </summary>
        public override IEnumerable<MapItem> GetAllItems()
        {
            foreach (var item in this.Items)
            {
                yield return item;
            }
            if (null != this.SelectionRectangle)
            {
                yield return SelectionRectangle;
            }
        }

        public override IScene GetScene(System.TimeSpan renderTime)
        {
            // With a zero width or height there is nothing to lay out, so callers get null instead
            // of a Scene.
            if (this.ClientSize.Width.Equals(0) || this.ClientSize.Height.Equals(0))
            {
                return null;
            }

            Scene result = new Scene(this.Bounds, this.Matrix, this.BaseMatrix, this.DpiScale, this.RelativeZoom, renderTime);
            // Items that carry a WarnEndTime are collected apart and appended last, so they follow
            // all other items in the scene list while each group keeps its original order.
            var warned = new List<ISceneItem>();
            var items = new List<ISceneItem>();
            // Only the presence of BlinkEndTime is checked below, not its value. Example:
            // 13,000,000 ticks (1.3 s) gives 13,000,000 % 5,000,000 = 3,000,000 > 2,500,000, so
            // the item is visible; at 1.1 s the remainder is 1,000,000 and it is skipped.
            bool isBlinkVisible = result.RenderTime.Ticks % TicksBlinkCycle > TicksBlinkCycle / 2;

            foreach (var mapItem in this.GetAllItems())
            {
                if (!mapItem.Status.HasFlag(ItemStatuses.Hidden))
                {
                    if (!mapItem.BlinkEndTime.HasValue || isBlinkVisible)
                    {
                        // Compute produces the object that is actually placed in the scene; the
                        // concrete items in this file return a fresh copy of themselves.
                        var sceneItem = mapItem.Compute(this, renderTime);
                        if (mapItem.WarnEndTime != null)
                        {
                            warned.Add(sceneItem);
                        }
                        else
                        {
                            items.Add(sceneItem);
                        }
                    }
                }
            }
            result.Items.AddRange(items);
            result.Items.AddRange(warned);
            return result;
        }
    }

    public abstract class MapItem : SceneItem, IUiPropertiesProvider
    {
        /// <summary>
        /// Neutral defaults: scales of 1.0 leave sizes unchanged, and LockScale and
        /// PlacementPriority start at zero.
        /// </summary>
        protected MapItem()
        {
            this.ConnectionStatus = ConnectionStatus.Default;
            this.Scale = 1.0;
            this.TextScale = 1.0;
            this.LockScale = 0;
            this.PlacementPriority = 0;
        }

        public int PlacementPriority { get; set; }

        /// <summary>
        /// Every field is copied except the cached UI properties, so a copy creates its own on
        /// first request instead of reusing the source's.
        /// </summary>
        protected MapItem(MapItem other) : base(other)
        {
            this.IsTitleVisible = other.IsTitleVisible;
            this.WarnEndTime = other.WarnEndTime;
            this.BlinkEndTime = other.BlinkEndTime;
            this.Title = other.Title;
            this.TitleColor = other.TitleColor;
            this.ConnectionStatus = other.ConnectionStatus;
            this.Scale = other.Scale;
            this.TextScale = other.TextScale;
            this.TitleOutlineColor = other.TitleOutlineColor;
            this.LockScale = other.LockScale;
            this.PlacementPriority = other.PlacementPriority;
        }

        public double LockScale { get; set; }

        public DateTime? BlinkEndTime { get; set; }

        public ConnectionStatus ConnectionStatus { get; set; }

        public bool IsTitleVisible { get; set; }

        public double Scale { get; set; }
        public double TextScale { get; set; }

        public string Title { get; set; }

        public Color? TitleColor { get; set; }

        public DateTime? WarnEndTime { get; set; }


        public Color? TitleOutlineColor { get; set; }

        private IUiProperties _uiProperties;
        /// <summary>
        /// Creates the UI properties on the first call and reuses them afterwards; while
        /// CreateUiProperties returns null, as the base version does, the ?? retries on every call.
        /// </summary>
        public IUiProperties GetUiProperties()
        {
            return this._uiProperties ?? (_uiProperties = this.CreateUiProperties());
        }
        /// <summary>
        /// The base item has no handles: every point maps to HandleType.None, and SetHandleLocation
        /// ignores moves.
        /// </summary>
        public virtual HandleType GetHandleTypeByPoint(ISceneData sceneData, Point point)
        {
            return HandleType.None;
        }

        public virtual void SetHandleLocation(ISceneData sceneData, HandleType handleType, Point point)
        {
        }

        protected virtual IUiProperties CreateUiProperties()
        {
            return null;
        }
    }

    public abstract class MapIconItem : MapItem
    {
        protected abstract MapIconItemUiData CreateUiData();

        /// <summary>
        /// Sets Size after IconSize, so the default rectangle is 16 by 16, centred on Center.
        /// </summary>
        protected MapIconItem()
        {
            this.IconSize = new Size(16, 16);
            this.Size = this.IconSize;
            this.IconScale = 1.0;
        }

        protected MapIconItem(MapIconItem other) : base(other)
        {
            this.IconId = other.IconId;
            this.IconColor = other.IconColor;
            this.DefaultIconId = other.DefaultIconId;
            this.IconSize = other.IconSize;
            this.IconScale = other.IconScale;
            this.IconOutlineColor = other.IconOutlineColor;
            this.TitlePlacement = other.TitlePlacement;
        }

        public TitlePlacement TitlePlacement { get; set; }


        public string DefaultIconId { get; set; }
        public Color? IconColor { get; set; }

        public Color? IconOutlineColor { get; set; }

        public string IconId { get; set; }

        public double IconScale { get; set; }

        public Size IconSize { get; set; }

        /// <summary>
        /// Resizing keeps Center fixed and rebuilds Rectangle around it. Example: Center (100, 50)
        /// with a new size of 32 by 32 gives a rectangle whose top-left corner is (84, 34).
        /// </summary>
        public sealed override Size Size
        {
            get { return base.Size; }

            set
            {
                Point location = this.Center;
                location.Offset(-value.Width / 2, -value.Height / 2);
                this.Rectangle = new Rect(location, value);
            }
        }

        /// <summary>
        /// An IconId that is null, empty or only whitespace falls back to DefaultIconId, so a blank
        /// id still renders the type's default icon.
        /// </summary>
        public string GetRenderIconId()
        {
            if (!string.IsNullOrWhiteSpace(this.IconId))
            {
                return this.IconId;
            }

            return this.DefaultIconId;
        }

        public override bool HitTest(ISceneData sceneData, Point point)
        {
            // The hit circle uses the length of IconSize taken as a vector, plus a 5-unit margin,
            // scaled by Scale, IconScale and DPI, halved into a radius, then divided by the matrix
            // scale M11 so it is in the same units as Center. Example: for a (16, 16) vector the
            // length is about 22.63, plus 5 gives 27.63; with all scales at 1 and M11 = 2 the
            // radius is about 6.91.
            Circle circle = new Circle(this.Center, ((this.IconSize.ToVector().Length + 5) * (this.Scale * this.IconScale * sceneData.DpiScale.Scale) / 2) / sceneData.Matrix.M11);
            return circle.ContainsPoint(point);
        }

        protected virtual string GetUiData(MapData scene)
        {
            // The filled UI data object is serialized to an XML string.
            return GetUiData1(scene).SerializeObjectXml();
        }



        protected virtual MapIconItemUiData GetUiData1(MapData scene)
        {
            // Gets a fresh data object from the subclass and fills it through the virtual
            // WriteUiData, so overrides that add fields are included.
            var uiData = this.CreateUiData();
            this.WriteUiData(uiData, scene);
            return uiData;
        }

        protected virtual void WriteUiData(MapIconItemUiData uiData, MapData scene)
        {
            // Location is saved with ToRelative against scene.Size and restored with ToAbsolute in
            // ReadUiData. Colours are stored as HTML strings and stay null when unset.
            uiData.RelativeLocation = this.Location.ToRelative(scene.Size).ToPointF();
            uiData.IconId = this.IconId;
            uiData.IconColor = this.IconColor?.ToHtmlColor();
            uiData.TitleColor = this.TitleColor?.ToHtmlColor();
            uiData.IconScale = this.IconScale;
            uiData.TextScale = this.TextScale;
            uiData.IconOutlineColor = this.IconOutlineColor?.ToHtmlColor();
            uiData.TitleOutlineColor = this.TitleOutlineColor?.ToHtmlColor();
            uiData.TitlePlacement = this.TitlePlacement;
        }

        protected virtual void ReadUiData(MapIconItemUiData uiData, MapData scene)
        {
            this.Location = uiData.RelativeLocation.ToPoint().ToAbsolute(scene.Size);
            this.IconId = uiData.IconId;
            this.IconColor = uiData.IconColor.ToColor();
            this.TitleColor = uiData.TitleColor.ToColor();
            // A stored scale of 0 becomes 1.0, so zero is never used as the item's scale.
            this.IconScale = uiData.IconScale != 0 ? uiData.IconScale : 1.0;
            this.TextScale = uiData.TextScale != 0 ? uiData.TextScale : 1.0;
            this.IconOutlineColor = uiData.IconOutlineColor.ToColor();
            this.TitleOutlineColor = uiData.TitleOutlineColor.ToColor();
            this.TitlePlacement = uiData.TitlePlacement;
        }
    }

    public class SharedLayout : MapIconUiDataItem<SharedLayoutUiData>, ISceneItem
    {
        /// <summary>
        /// Selectable, titled item whose fallback icon is the shared-layout image.
        /// </summary>
        public SharedLayout()
        {
            this.IsSelectable = true;
            this.IsTitleVisible = true;
            this.DefaultIconId = ImageHelpers.GetId(ImageType.SharedLayout);
        }

        public SharedLayout(SharedLayout other) : base(other)
        {
        }

        public bool IsDrawableOnLayer(ILayer layer)
        {
            var type = ((MapLayer)layer).LayerType;
            return type == MapLayer.MapLayerType.Items ||
                type == MapLayer.MapLayerType.Handles ||
                type == MapLayer.MapLayerType.Text;
        }

        public override object Clone()
        {
            // Shallow copy: reference-typed members, including the cached UI properties, are
            // shared with the clone. Compute instead uses the copy constructor, which leaves that
            // cache empty.
            return this.MemberwiseClone();
        }

        public override ISceneItem Compute(ISceneData sceneData, System.TimeSpan renderTime)
        {
            // The scene data and render time are ignored; the scene gets an independent copy taken
            // at this moment.
            return new SharedLayout(this);
        }

        protected override IUiProperties CreateUiProperties()
        {
            return new SharedLayoutUiProperties(this);
        }
    }

    public class Door : MapIconUiDataItem<DoorUiData>, ISceneItem
    {
        public Door()
        {
            this.IsSelectable = true;
            this.IsTitleVisible = true;
            // Size is set after the base constructor sized the door to IconSize, so the door's
            // rectangle is 32 by 32 while IconSize, and therefore the hit circle, stays 16 by 16.
            this.Size = new Size(32, 32);
            this.BitmapInfo1 = DefaultBitmapInfos[1];
            this.BitmapInfo2 = DefaultBitmapInfos[2];
            this.BitmapInfo3 = DefaultBitmapInfos[3];
            this.BitmapInfo4 = DefaultBitmapInfos[4];
            this.BitmapInfo5 = DefaultBitmapInfos[5];
            this.BitmapInfo6 = DefaultBitmapInfos[6];
            this.AccessControlItemStatusValue = new AccessControlItemStatusValue();
        }

        public Door(Door other) : base(other)
        {
            // The status value and the six bitmap infos are assigned directly, not cloned.
            this.AccessControlItemStatusValue = other.AccessControlItemStatusValue;
            this.BitmapInfo1 = other.BitmapInfo1;
            this.BitmapInfo2 = other.BitmapInfo2;
            this.BitmapInfo3 = other.BitmapInfo3;
            this.BitmapInfo4 = other.BitmapInfo4;
            this.BitmapInfo5 = other.BitmapInfo5;
            this.BitmapInfo6 = other.BitmapInfo6;
        }

        public BitmapInfo BitmapInfo1 { get; set; }
        public BitmapInfo BitmapInfo2 { get; set; }
        public BitmapInfo BitmapInfo3 { get; set; }
        public BitmapInfo BitmapInfo4 { get; set; }
        public BitmapInfo BitmapInfo5 { get; set; }
        public BitmapInfo BitmapInfo6 { get; set; }

        public AccessControlItemStatusValue AccessControlItemStatusValue { get; set; }


        /// <summary>
        /// Keys 1 to 6 match BitmapInfo1 to BitmapInfo6, all drawn in black. The table is static,
        /// so every door shares the same default entries, and it is used both by the constructor
        /// and as the fallback in ReadUiData.
        /// </summary>
        protected static readonly Dictionary<int, BitmapInfo> DefaultBitmapInfos = new Dictionary<int, BitmapInfo>
            {
                { 1, new BitmapInfo(ImageHelpers.GetId(ImageType.DoorOpenClockwise), Color.Black) },
                { 2, new BitmapInfo(ImageHelpers.GetId(ImageType.DoorOpenCounterClockwise), Color.Black) },
                { 3, new BitmapInfo(ImageHelpers.GetId(ImageType.DoorClosedLocked), Color.Black) },
                { 4, new BitmapInfo(ImageHelpers.GetId(ImageType.DoorClosedUnlocked), Color.Black) },
                { 5, new BitmapInfo(ImageHelpers.GetId(ImageType.DoorClosedClosed), Color.Black) },
                { 6, new BitmapInfo(ImageHelpers.GetId(ImageType.DoorClosedNotClosed), Color.Black) }
            };

        public bool IsDrawableOnLayer(ILayer layer)
        {
            var type = ((MapLayer)layer).LayerType;
            return type == MapLayer.MapLayerType.Items ||
                type == MapLayer.MapLayerType.Handles ||
                type == MapLayer.MapLayerType.Text;
        }

        public override object Clone()
        {
            return this.MemberwiseClone();
        }

        public override ISceneItem Compute(ISceneData sceneData, System.TimeSpan renderTime)
        {
            return new Door(this);
        }

        protected override IUiProperties CreateUiProperties()
        {
            return new DoorUiProperties(this);
        }

        protected override Rect GetVisibleBounds(ISceneData sceneData)
        {
            // The visible box has the item's own size and is centred horizontally, but it sits
            // wholly above the centre. Example: Center (100, 100) at 32 by 32 gives a top edge at
            // 100 - 48 = 52 and a bottom edge at 84, which is 16 above the centre.
            return new Rect(
                this.Center.X - (this.Width / 2),
                this.Center.Y - (3 * this.Height / 2),
                this.Width,
                this.Height);
        }

        protected override void WriteUiData(DoorUiData uiData, MapData scene)
        {
            // The base fills the common icon fields first; the bitmap data is then added to the
            // same object.
            base.WriteUiData(uiData, scene);

            uiData.BitmapData1 = BitmapInfo.GetBitmapData(this.BitmapInfo1);
            uiData.BitmapData2 = BitmapInfo.GetBitmapData(this.BitmapInfo2);
            uiData.BitmapData3 = BitmapInfo.GetBitmapData(this.BitmapInfo3);
            uiData.BitmapData4 = BitmapInfo.GetBitmapData(this.BitmapInfo4);
            uiData.BitmapData5 = BitmapInfo.GetBitmapData(this.BitmapInfo5);
            uiData.BitmapData6 = BitmapInfo.GetBitmapData(this.BitmapInfo6);
        }

        protected override void ReadUiData(DoorUiData uiData, MapData scene)
        {
            base.ReadUiData(uiData, scene);

            // A missing bitmap entry restores the default with the same number, so older or
            // partial data still gives the door all six images.
            this.BitmapInfo1 = uiData.BitmapData1 == null ? DefaultBitmapInfos[1] : BitmapInfo.GetBitmapInfo(uiData.BitmapData1.Value);
            this.BitmapInfo2 = uiData.BitmapData2 == null ? DefaultBitmapInfos[2] : BitmapInfo.GetBitmapInfo(uiData.BitmapData2.Value);
            this.BitmapInfo3 = uiData.BitmapData3 == null ? DefaultBitmapInfos[3] : BitmapInfo.GetBitmapInfo(uiData.BitmapData3.Value);
            this.BitmapInfo4 = uiData.BitmapData4 == null ? DefaultBitmapInfos[4] : BitmapInfo.GetBitmapInfo(uiData.BitmapData4.Value);
            this.BitmapInfo5 = uiData.BitmapData5 == null ? DefaultBitmapInfos[5] : BitmapInfo.GetBitmapInfo(uiData.BitmapData5.Value);
            this.BitmapInfo6 = uiData.BitmapData6 == null ? DefaultBitmapInfos[6] : BitmapInfo.GetBitmapInfo(uiData.BitmapData6.Value);
        }
    }

    public class UserButton : MapIconUiDataItem<UserButtonUiData>, ISceneItem
    {
        /// <summary>
        /// Selectable, titled item whose fallback icon is the map-button image.
        /// </summary>
        public UserButton()
        {
            this.IsSelectable = true;
            this.IsTitleVisible = true;
            this.DefaultIconId = ImageHelpers.GetId(ImageType.MapButton);
        }

        public UserButton(UserButton other) : base(other)
        {
        }

        public bool IsDrawableOnLayer(ILayer layer)
        {
            var type = ((MapLayer)layer).LayerType;
            return type == MapLayer.MapLayerType.Items ||
                type == MapLayer.MapLayerType.Handles ||
                type == MapLayer.MapLayerType.Text;
        }

        public override object Clone()
        {
            return this.MemberwiseClone();
        }

        public override ISceneItem Compute(ISceneData sceneData, System.TimeSpan renderTime)
        {
            return new UserButton(this);
        }

        protected override IUiProperties CreateUiProperties()
        {
            return new UserButtonUiProperties(this);
        }
    }
}
