/*
 * A map item for the background image that the user can't select. It is drawn only on the
 * Background layer, and its hit test covers the whole scene bounds rather than its own rectangle.
 */
using System.Windows;
using SharpDX;

namespace Garvanex.D2D.Maps.ImageMap
{
    public class Background : MapItem, ISceneItem
    {
        public Background()
        {
            IsSelectable = false;
        }

        public Background(Background other) : base(other)
        {
            Color = other.Color;
        }

        public Color Color { get; set; }

        public bool IsDrawableOnLayer(ILayer layer)
        {
            var mapLayer = (MapLayer)layer;
            return mapLayer.LayerType == MapLayer.MapLayerType.Background;
        }

        public override object Clone()
        {
            // Shallow copy, so reference-typed members are shared with the source.
            return MemberwiseClone();
        }

        public override ISceneItem Compute(ISceneData sceneData, System.TimeSpan renderTime)
        {
            // Each render pass gets a fresh copy made by the copy constructor, with the color
            // carried over.
            return new Background(this);
        }

        public override bool HitTest(ISceneData sceneData, System.Windows.Point point)
        {
            return sceneData.Bounds.Contains(point);
        }
    }
}
