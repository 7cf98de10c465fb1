/*
 * Draws Polygon overlay items in two passes, picked by layer type. The Items layer gets the
 * filled, outlined shape, and the Handles layer gets the hover or selection outline plus the
 * vertex markers. Both passes build a closed Direct2D path through Points in order, so the outline
 * includes the edge from the last vertex back to the first. Vertex markers come from
 * Polygon.CalculateHandles, so handles that item flags as invalid are drawn as crosses.
 */
using SharpDX.Direct2D1;
using SharpDX.DirectWrite;

namespace Garvanex.D2D.VideoOverlay
{
    public class PolygonRenderer : SceneItemRender<VideoOverlayResources, VideoOverlayLayer>
    {
        /// <summary>
        /// Layer types other than Items and Handles draw nothing; the cast assumes the item is a
        /// Polygon.
        /// </summary>
        public override void Render(RenderTarget renderTarget, SharpDX.DirectWrite.Factory directWriteFactory, VideoOverlayResources resources, IScene scene, ISceneItem sceneItem, VideoOverlayLayer enumLayer)
        {
            switch (enumLayer.LayerType)
            {
                case VideoOverlayLayer.VideoOverlayLayerType.Items:
                    DrawItem(renderTarget, scene, (Polygon)sceneItem, resources);
                    break;
                case VideoOverlayLayer.VideoOverlayLayerType.Handles:
                    DrawHandles(renderTarget, scene, (Polygon)sceneItem, resources);
                    break;
            }
        }

        private void DrawHandles(RenderTarget renderTarget, IScene scene, Polygon item, VideoOverlayResources resources)
        {
            // handles
            if (item.Status.HasFlag(ItemStatuses.Selected) || item.Status.HasFlag(ItemStatuses.MouseOver))
            {
                // The brush comes from resources and is not disposed here, unlike the brushes
                // created in DrawItem.
                var handleBrush = VideoOverlayItemRendererHelper.GetHandleBrush(item.Status, resources);

                using (var geometry = new PathGeometry(renderTarget.Factory))
                {
                    using (var sink = geometry.Open())
                    {
                        // Reading Points[0] means the polygon needs at least one vertex before it
                        // can be drawn.
                        sink.BeginFigure(item.Points[0].ToVector2(), FigureBegin.Filled);
                        for (int i = 1; i < item.Points.Length; i++)
                        {
                            sink.AddLine(item.Points[i].ToVector2());
                        }
                        sink.EndFigure(FigureEnd.Closed);
                        // The sink must be closed before the geometry is passed to DrawGeometry.
                        sink.Close();
                    }
                    renderTarget.DrawGeometry(geometry, handleBrush, 2f);
                }

                // control points
                if (item.Status.HasFlag(ItemStatuses.Active) || item.Status.HasFlag(ItemStatuses.Selected))
                {

                    // Markers are drawn only when active or selected, even though the outline
                    // above also appears on mouse-over.
                    foreach (var kv in Polygon.CalculateHandles(item))
                    {
                        var key = kv.Key as PointHandleType;

                        // A cross marks a vertex whose current position leaves the polygon
                        // non-simple; every other key gets a round handle.
                        if (key != null && !key.IsValid)
                            VideoOverlayItemRendererHelper.DrawCrossHandle(renderTarget, kv.Value.ToVector2(), resources);
                        else
                            VideoOverlayItemRendererHelper.DrawRoundHandle(renderTarget, kv.Value.ToVector2(), item.Status, resources);
                    }
                }
            }
        }

        private void DrawItem(RenderTarget renderTarget, IScene scene, Polygon item, VideoOverlayResources resources)
        {
            // fill
            using (var geometry = new PathGeometry(renderTarget.Factory))
            {
                using (var sink = geometry.Open())
                {
                    sink.BeginFigure(item.Points[0].ToVector2(), FigureBegin.Filled);
                    for (int i = 1; i < item.Points.Length; i++)
                    {
                        sink.AddLine(item.Points[i].ToVector2());
                    }
                    sink.EndFigure(FigureEnd.Closed);
                    sink.Close();
                }
                // The fill and the default border each create and dispose their own brush from
                // BackColor on every call.
                using (var solidBrush = new SolidColorBrush(renderTarget, (SharpDX.Color4)item.BackColor))
                {
                    renderTarget.FillGeometry(geometry, solidBrush);
                }

                // border
                if (!item.Status.HasFlag(ItemStatuses.Selected) && item.Status.HasFlag(ItemStatuses.MouseOver))
                {
                    var handleBrush = VideoOverlayItemRendererHelper.GetHandleBrush(item.Status, resources);
                    renderTarget.DrawGeometry(geometry, handleBrush, 2f);
                }
                else
                {
                    using (var solidBrush = new SolidColorBrush(renderTarget, (SharpDX.Color4)item.BackColor))
                    {
                        renderTarget.DrawGeometry(geometry, solidBrush, 2f);
                    }
                }
            }
        }
    }
}
