using Garvanex.Infrastructure.Utililities;

namespace Garvanex.D2D.Maps.GeoMap
{
    using System;
    using System.Windows;

    using SharpDX;

    public class Attribution : MapItem, ISceneItem
    {
        /// <summary>
        ///     Text to display in attribution.
        /// </summary>
        public static readonly string Text = "© OpenStreetMap contributors";

        /// <summary>
        ///     Url to redirect after clock on attribution.
        /// </summary>
        public readonly string Link = "http://www.openstreetmap.org/copyright/en";

        /// <summary>
        ///     Real size of attribution.
        /// </summary>
        public Size2F RealSize { get; set; }

        public bool IsDrawableOnLayer(ILayer layer)
        {
            // A layer that is not a MapLayer throws InvalidCastException here.
            return ((MapLayer) layer).LayerType == MapLayer.MapLayerType.Attribution;
        }

        public override object Clone()
        {
            // This is a shallow copy; RealSize is a struct, so the clone gets its own value.
            return MemberwiseClone();
        }

        public override ISceneItem Compute(ISceneData sceneData, TimeSpan renderTime)
        {
            // Nothing here depends on the scene data, so the same instance is returned each frame.
            return this;
        }

        /// <summary>
        /// Test point is inside bounds or not. 
        /// </summary>
        /// <param name="sceneData">ISceneData.</param>
        /// <param name="point">Point to test with the real coordinates.</param>
        /// <returns>Returns true if point inside bounds.</returns>
        public override bool HitTestClient(ISceneData sceneData, System.Windows.Point point)
        {
            // The box is pinned to the bottom-right corner of the client area, with RealSize
            // scaled by DpiScale into client pixels. For example, client 800x600, RealSize 150x20
            // and DpiScale 1.5 give a box at (575, 570) sized 225x30.
            return new RectangleF(
                (float)(sceneData.ClientSize.Width - RealSize.Width * sceneData.DpiScale.X), 
                (float)(sceneData.ClientSize.Height - RealSize.Height * sceneData.DpiScale.Y),
                (float)(RealSize.Width * sceneData.DpiScale.X),
                (float)(RealSize.Height * sceneData.DpiScale.Y)).Contains(point.ToVector2());
        }
    }
}
