/*
 * Defines Zone, a selectable map shape item, and converts it to and from the XML form held in
 * ZoneUiData. GetUiData stores the location and every shape point relative to the scene size and
 * writes unset colors as null. SetUiData turns them back into absolute coordinates for the scene
 * it is given, so a zone saved at one scene size is rescaled to another. Zones also draw on the
 * Sectors layer, where ZoneRenderer draws the shape itself.
 */
using System;
using System.Drawing;
using System.Linq;
using System.Windows;
using Garvanex.Infrastructure.Extensions;
using Garvanex.Infrastructure.Serialization;
using Garvanex.Infrastructure.Ui;
using Garvanex.D2D.Maps;
using Point = System.Windows.Point;
using Size = System.Windows.Size;

namespace Garvanex.D2D.Maps
{
    public class Zone :
        MapShapeItem,
        ISceneItem
    {
        /// <summary>
        /// Default constructor
        /// </summary>
        public Zone()
        {
            IsSelectable = true;
            IsTitleVisible = true;
            PlacementPriority = 1;
        }

        public Zone(Zone other)
            : base(other)
        {
            // The base copy constructor cannot set this derived property, so it is copied here.
            // Without this line, every Compute result would lose the flag.
            UseIndicatorColor = other.UseIndicatorColor;
        }

        public bool UseIndicatorColor { get; set; }

        public override object Clone()
        {
            return MemberwiseClone();
        }

        public override ISceneItem Compute(ISceneData sceneData, TimeSpan renderTime)
        {
            return new Zone(this);
        }

        public bool IsDrawableOnLayer(ILayer layer)
        {
            var type = ((MapLayer)layer).LayerType;
            // The layer must be a MapLayer or the cast throws. Sectors is accepted in addition to
            // the three icon layers because the zone's shape is drawn there.
            return type == MapLayer.MapLayerType.Items
                   || type == MapLayer.MapLayerType.Handles
                   || type == MapLayer.MapLayerType.Text
                   || type == MapLayer.MapLayerType.Sectors;
        }

        protected override IUiProperties CreateUiProperties()
        {
            return new ZoneUiProperties(this);
        }

        protected string GetUiData(MapData scene)
        {
            // Colors become HTML color strings, or null when unset, so that ZoneUiData leaves them
            // out of the XML.
            var uiData = new ZoneUiData
            {
                RelativeLocation = HelpersD2D.ToRelative(Location, scene.Size).ToPointF(),
                TitleColor = TitleColor.HasValue ? TitleColor.GetValueOrDefault().ToHtmlColor() : null,
                TextScale = TextScale,
                TitleOutlineColor = TitleOutlineColor.HasValue ? TitleOutlineColor.GetValueOrDefault().ToHtmlColor() : null,
                Title = Title,
                Color = Color.HasValue ? Color.GetValueOrDefault().ToHtmlColor() : null,
                ColorAlpha = ColorAlpha,
                OutlineColor = OutlineColor.HasValue ? OutlineColor.GetValueOrDefault().ToHtmlColor() : null,
                ShowTitle = ShowTitle,
                UseIndicatorColor = UseIndicatorColor,
                RelativePoints = Points.Select(x => HelpersD2D.ToRelative(x, scene.Size).ToPointF()).ToArray(),
                ShapeType = ShapeType,
                LockScale = LockScale
            };

            return uiData.SerializeXml();
        }

        protected bool SetUiData(MapData scene, string xml)
        {
            ZoneUiData uiData;
            // If the XML fails to deserialize, the method returns false before any assignment, so
            // the zone keeps all of its current values.
            if (!xml.TryDeserializeXml(out uiData))
                return false;

            Location = uiData.RelativeLocation.ToPoint().ToAbsolute(scene.Size);
            TitleColor = uiData.TitleColor.ToColor();
            // A TextScale of 0, which is also what an omitted element deserializes to, falls back
            // to 1. For example, a stored 0 gives 1 and a stored 1.5 stays 1.5.
            TextScale = uiData.TextScale.Equals(default(double)) ? 1 : uiData.TextScale;
            TitleOutlineColor = uiData.TitleOutlineColor.ToColor();
            Points = uiData.RelativePoints.Select(x => x.ToPoint().ToAbsolute(scene.Size)).ToArray();
            ShapeType = uiData.ShapeType;
            Title = uiData.Title;
            ShowTitle = uiData.ShowTitle;
            UseIndicatorColor = uiData.UseIndicatorColor;
            Color = uiData.Color == null ? null : uiData.Color.ToColor();
            // A ColorAlpha left out of the XML falls back to 0.15, while a stored value such as
            // 0.4 is kept.
            ColorAlpha = uiData.ColorAlpha.GetValueOrDefault(0.15f);
            OutlineColor = uiData.OutlineColor.ToColor();
            LockScale = uiData.LockScale;

            return true;
        }
    }
}
