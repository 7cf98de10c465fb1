/*
 * Holds the XML form of a zone, with location and points relative to the scene size and colors as
 * strings. XmlSerializer calls each ShouldSerialize method and omits that element when it returns
 * false, so unset colors, a null ColorAlpha and a zero LockScale are not written. When reading, an
 * omitted element keeps its default of null or 0.
 */
using System;
using System.Drawing;
using System.Xml.Serialization;
using Garvanex.Infrastructure.Annotations;
using Garvanex.Infrastructure.Ui;
using Garvanex.D2D.VideoOverlay;
using Point = System.Windows.Point;

namespace Garvanex.D2D.Maps
{
    /// <summary>
    /// Maps.SceneItems.Zone UI data
    /// </summary>
    [Serializable, XmlRoot("CsZoneUiData")]
    public class ZoneUiData
    {
        public PointF RelativeLocation;
        public double TextScale;
        public string TitleColor;
        public string TitleOutlineColor;
        public string Color;
        public float? ColorAlpha;
        public string OutlineColor;
        public string Title;
        public bool ShowTitle;
        public bool UseIndicatorColor;
        public PointF[] RelativePoints;
        public ShapeType ShapeType;
        public double LockScale;

        [UsedImplicitly]
        public bool ShouldSerializeLockScale() => LockScale != 0;

        [UsedImplicitly]
        public bool ShouldSerializeTitleColor() => TitleColor != null;

        [UsedImplicitly]
        public bool ShouldSerializeTitleOutlineColor() => TitleOutlineColor != null;

        [UsedImplicitly]
        public bool ShouldSerializeColor() => Color != null;

        [UsedImplicitly]
        public bool ShouldSerializeOutlineColor() => OutlineColor != null;

        [UsedImplicitly]
        public bool ShouldSerializeColorAlpha() => ColorAlpha != null;
    }
}
