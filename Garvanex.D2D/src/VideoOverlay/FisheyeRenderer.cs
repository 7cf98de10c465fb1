/*
 * Draws a Fisheye on the video overlay layers: a filled, outlined circle on the Items layer and,
 * when the item is selected or hovered, a status-coloured outline plus round handles on the
 * Handles layer. All geometry is taken straight from item.Rectangle with the render target's
 * current transform.
 */
namespace Garvanex.D2D.VideoOverlay
{
    using System.Windows;

    using SharpDX;
    using SharpDX.Direct2D1;
    using SharpDX.DirectWrite;

    using DirectWriteFactory = SharpDX.DirectWrite.Factory;

    public class FisheyeRenderer : SceneItemRender<VideoOverlayResources, VideoOverlayLayer>
    {
        #region Implementation of SceneItemRender

        public override void Render(RenderTarget renderTarget,
                                    DirectWriteFactory directWriteFactory,
                                    VideoOverlayResources resources,
                                    IScene scene,
                                    ISceneItem sceneItem,
                                    VideoOverlayLayer enumLayer)
        {
            // Other layers draw nothing; sceneItem must be a Fisheye, or the cast throws.
            switch (enumLayer.LayerType)
            {
                case VideoOverlayLayer.VideoOverlayLayerType.Handles:
                    this.DrawHandles(renderTarget, scene, (Fisheye)sceneItem, resources);
                    break;
                case VideoOverlayLayer.VideoOverlayLayerType.Items:
                    this.DrawItem(renderTarget, scene, (Fisheye)sceneItem, resources);
                    break;
            }
        }

        #endregion

        /// <summary>
        /// MouseOver alone draws the outline, but DrawRoundHandle fills handles only for Active or
        /// Selected, so plain hover shows no handles. Unlike in CounterRenderer, the handle loop
        /// here is not gated on Active or Selected.
        /// </summary>
        private void DrawHandles(RenderTarget renderTarget, IScene sceneData, Fisheye item, VideoOverlayResources resources)
        {
            if (item.Status.HasFlag(ItemStatuses.Selected) || item.Status.HasFlag(ItemStatuses.MouseOver))
            {
                var iconBrush = VideoOverlayItemRendererHelper.GetHandleBrush(item.Status, resources);

                var ellipse = new SharpDX.Direct2D1.Ellipse(Helpers.ToVector2(item.Rectangle.Center()),
                                         (float)item.Rectangle.Width/2,
                                         (float)item.Rectangle.Height/2);
                renderTarget.DrawEllipse(ellipse, iconBrush, 2);

                // An extra handle at the centre marks the fixed point of resizing. It is not in
                // CalculateHandles, so GetHandleTypeByPoint never returns it.
                VideoOverlayItemRendererHelper.DrawRoundHandle(renderTarget, 
                                                               Helpers.ToVector2(item.Rectangle.Center()), 
                                                               item.Status, 
                                                               resources);

                var handles = Fisheye.CalculateHandles(item);

                foreach (var handle in handles)
                {
                    VideoOverlayItemRendererHelper.DrawRoundHandle(renderTarget, 
                                                                   handle.Value.ToVector2(), 
                                                                   item.Status, resources);
                }
            }
        }

        private void DrawItem(RenderTarget renderTarget, IScene sceneData, Fisheye item, VideoOverlayResources resources)
        {
            var ellipse = new SharpDX.Direct2D1.Ellipse(Helpers.ToVector2(item.Rectangle.Center()),
                                     (float)item.Rectangle.Width/2,
                                     (float)item.Rectangle.Height/2);
            // Fills first, then draws the 2-unit outline on top so the fill does not cover it.
            renderTarget.FillEllipse(ellipse, resources.FillBrush);
            renderTarget.DrawEllipse(ellipse, resources.ControlBrush, 2);
        }
    }
}
