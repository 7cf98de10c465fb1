using Garvanex.Infrastructure.Utililities;

namespace Garvanex.D2D.Maps.GeoMap
{
    using System.Windows;
    using System.Windows.Media;

    using SharpDX;
    using SharpDX.Direct2D1;
    using SharpDX.DirectWrite;

    /// <summary>
    /// Draws the attribution box in the bottom-right corner of the client area, and only on the
    /// Attribution layer.
    /// </summary>
    public class AttributionRenderer : MapItemRenderer
    {
        public AttributionRenderer(MapRenderer mapRenderer)
            : base(mapRenderer)
        {
        }

        /// <summary>
        ///     Method of rendering the attribution.
        /// </summary>
        /// <param name="renderTarget">The rendering target.</param>
        /// <param name="directWriteFactory">The factory of DirectWrite.</param>
        /// <param name="resources">Resources that is used for rendering.</param>
        /// <param name="scene">Scene for rendering.</param>
        /// <param name="sceneItem">MapItem that is obtained based on the map.</param>
        /// <param name="enumLayer">Layers for rendering.</param>
        public override void Render(
            RenderTarget renderTarget,
            SharpDX.DirectWrite.Factory directWriteFactory,
            MapResources resources,
            IScene scene,
            ISceneItem sceneItem,
            MapLayer enumLayer)
        {
            if (enumLayer.LayerType != MapLayer.MapLayerType.Attribution)
            {
                return;
            }

            DrawAttribution(renderTarget, scene, (Attribution)sceneItem, resources);
        }

        private void DrawAttribution(RenderTarget renderTarget, IScene scene, Attribution attribution, MapResources resources)
        {
            var height = resources.AttributionTextLayout.Metrics.Height;
            // Width includes trailing whitespace, so the background also covers trailing spaces.
            var width = resources.AttributionTextLayout.Metrics.WidthIncludingTrailingWhitespace;
            RectangleF attributionRectangleF = new RectangleF(0, 0, width, height);
            // The scene holds the map's own attribution: its hit test reads the drawn size.
            attribution.RealSize = new Size2F(width, height);

            // The offset puts the box's bottom-right corner on the client's corner, e.g. client
            // 800x600 and text 120x20 give an offset of (680, 580).
            var matrix = new System.Windows.Media.Matrix(1, 0, 0, 1, 0, 0)
            {
                OffsetX = scene.ClientRect.Width - width,
                OffsetY = scene.ClientRect.Height - height
            };
            // Scaling about the client's bottom-right corner keeps the box anchored there. At
            // scale 1.5 the left edge moves from 680 to 800 - 1.5*120 = 620.
            matrix.ScaleAt(scene.DpiScale.X, scene.DpiScale.Y, scene.ClientRect.Width, scene.ClientRect.Height);
            // BaseMatrix is applied after the corner placement and DPI scaling.
            var transform = matrix * scene.BaseMatrix;
            renderTarget.Transform = transform.ToMatrix3X2();
            renderTarget.FillRectangle(attributionRectangleF, resources.AttributionBackgroundBrush);

            // Subtracting the layout's Left/Top aligns the formatted text's origin with the box's
            // corner.
            var point2F = attributionRectangleF.Location - new Vector2(
                               resources.AttributionTextLayout.Metrics.Left,
                               resources.AttributionTextLayout.Metrics.Top);

            renderTarget.DrawTextLayout(point2F, resources.AttributionTextLayout, resources.AttributionTextBrush);
        }
    }
}
