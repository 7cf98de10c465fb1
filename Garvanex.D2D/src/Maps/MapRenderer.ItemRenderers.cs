/*
 * Renders two kinds of map items with Direct2D. DebugInfoRenderer draws debug text over the client
 * area and marks the mouse point on the DebugInfo layer. WarnRenderer fills an inset background
 * rectangle on the Background layer.
 */
using SharpDX;
using SharpDX.Direct2D1;
using SharpDX.DirectWrite;
using Geometry = SharpDX.Direct2D1.Geometry;
using Factory = SharpDX.DirectWrite.Factory;
using SolidColorBrush = SharpDX.Direct2D1.SolidColorBrush;
using Matrix = System.Windows.Media.Matrix;
using Point = System.Windows.Point;

namespace Garvanex.D2D.Maps
{
    /// <summary>
    /// Draws only on the DebugInfo layer and casts the item to DebugInfo.
    /// </summary>
    public class DebugInfoRenderer : MapItemRenderer
    {
        #region Constructors and Destructors

        public DebugInfoRenderer(MapRenderer mapRenderer)
            : base(mapRenderer)
        {
        }

        #endregion

        #region Public Methods and Operators

        public override void Render(RenderTarget renderTarget, Factory directWriteFactory,
                                    MapResources resources, IScene scene, ISceneItem sceneItem, MapLayer enumLayer)
        {
            if (enumLayer.LayerType == MapLayer.MapLayerType.DebugInfo) {
                DrawDebugInfo(renderTarget, scene, (DebugInfo)sceneItem, resources);
            }
        }

        #endregion

        #region Methods

        private void DrawDebugInfo(RenderTarget renderTarget, IScene scene, DebugInfo debugInfo, MapResources resources)
        {
            if (!string.IsNullOrEmpty(debugInfo.Text)) {
                using (HelpersD2D.DrawingStateBlock(renderTarget)) {
                    // The text is laid out in client space under BaseMatrix, across the whole
                    // client rectangle.
                    renderTarget.Transform = Helpers.ToMatrix3X2(scene.BaseMatrix);
                    renderTarget.DrawText(debugInfo.Text, resources.DebugInfoTextFormat,
                                                       Helpers.ToRectangleF(scene.ClientRect), resources.DebugInfoTextBrush);
                }
            }
            if (debugInfo.MousePoint != null) {
                using (HelpersD2D.DrawingStateBlock(renderTarget)) {
                    // The map point is mapped through scene.Matrix, then a translation is composed
                    // with BaseMatrix. Shapes drawn at the origin therefore land on the mouse
                    // point.
                    Point p = scene.Matrix.Transform(debugInfo.MousePoint.Value);
                    Matrix m = Matrix.Identity;
                    m.Translate(p.X, p.Y);
                    m *= scene.BaseMatrix;
                    renderTarget.Transform = Helpers.ToMatrix3X2(m);
                    // A brush is created per draw and disposed. It draws a radius-5 ring around a
                    // radius-1 filled dot.
                    using (var b = new SolidColorBrush(renderTarget, resources.HandleActiveBrushColor)) {
                        renderTarget.DrawEllipse(new Ellipse(new Vector2(0, 0), 5, 5), b);
                        renderTarget.FillEllipse(new Ellipse(new Vector2(0, 0), 1, 1), b);
                    }
                }
            }
        }

        #endregion
    }

    /// <summary>
    /// Acts only on the Background layer. The item must be an ImageMap.Background, otherwise the
    /// cast throws.
    /// </summary>
    public class WarnRenderer : MapItemRenderer
    {
        #region Constructors and Destructors

        public WarnRenderer(MapRenderer mapRenderer)
            : base(mapRenderer)
        {}

        #endregion

        #region Public Methods and Operators

        public override void Render(RenderTarget renderTarget, Factory directWriteFactory, MapResources resources,
                                    IScene scene, ISceneItem sceneItem, MapLayer enumLayer)
        {
            switch (enumLayer.LayerType)
            {
                case MapLayer.MapLayerType.Background:
                    DrawBackground(renderTarget, scene, sceneItem, resources);
                    break;
            }
        }

        #endregion

        private void DrawBackground(RenderTarget renderTarget, IScene scene, ISceneItem sceneItem, MapResources resources)
        {
            renderTarget.Transform = Helpers.ToMatrix3X2(scene.BaseMatrix);
            var r = Helpers.ToRectangleF(scene.ClientRect);
            // Shrinks by 20 on each side; for example, an 800x600 client area becomes 760x560.
            r.Inflate(-20, -20);
            var mapItem = (Maps.ImageMap.Background)sceneItem;
            using (var background = new SolidColorBrush(renderTarget, mapItem.Color))
            {
                renderTarget.FillRectangle(r, background);
            }
        }
    }
}
