/*
 * Draws Rectangle overlay items in two passes, picked by layer type. The Items layer fills the
 * rectangle, outlines it, and places an optional icon and title at its top-left corner. The
 * Handles layer draws a highlight border and round control points from Rectangle.CalculateHandles.
 * The icon's width pushes the title to the right, and both are clipped to the item's rectangle.
 */
using SharpDX.Direct2D1;
using SharpDX.DirectWrite;

namespace Garvanex.D2D.VideoOverlay
{
    public class RectangleRenderer : SceneItemRender<VideoOverlayResources, VideoOverlayLayer>
    {
        /// <summary>
        /// Layer types other than Items and Handles draw nothing; the cast assumes the item is a
        /// Rectangle.
        /// </summary>
        public override void Render(RenderTarget renderTarget, SharpDX.DirectWrite.Factory directWriteFactory, VideoOverlayResources resources, IScene scene, ISceneItem sceneItem, VideoOverlayLayer enumLayer)
        {
            switch (enumLayer.LayerType)
            {
                case VideoOverlayLayer.VideoOverlayLayerType.Items:
                    DrawItem(renderTarget, scene, (Rectangle)sceneItem, resources);
                    break;
                case VideoOverlayLayer.VideoOverlayLayerType.Handles:
                    DrawHandles(renderTarget, scene, (Rectangle)sceneItem, resources);
                    break;
            }
        }

        private void DrawHandles(RenderTarget renderTarget, IScene sceneData, Rectangle item, VideoOverlayResources resources)
        {
            // handles
            if (item.Status.HasFlag(ItemStatuses.Selected) || item.Status.HasFlag(ItemStatuses.MouseOver))
            {
                // The highlight brush comes from resources and is not disposed here.
                var handleBrush = VideoOverlayItemRendererHelper.GetHandleBrush(item.Status, resources);
                // border
                renderTarget.DrawRectangle(Helpers.ToRectangleF(item.Rectangle), handleBrush, 2f);
                // control points
                if (item.Status.HasFlag(ItemStatuses.Active) || item.Status.HasFlag(ItemStatuses.Selected))
                {
                    // Every control point is drawn round; this renderer does not check handle
                    // validity.
                    foreach (var kv in Rectangle.CalculateHandles(item))
                    {
                        VideoOverlayItemRendererHelper.DrawRoundHandle(renderTarget, kv.Value.ToVector2(), item.Status, resources);
                    }
                }
            }
        }

        private void DrawItem(RenderTarget renderTarget, IScene scene, Rectangle item, VideoOverlayResources resources)
        {
            // fill
            using (var solidBrush = new SolidColorBrush(renderTarget, (SharpDX.Color4)item.Color))
            {
                // The fill brush is created from item.Color and disposed on each call, while the
                // border uses the shared ControlBrush.
                renderTarget.FillRectangle(Helpers.ToRectangleF(item.Rectangle), solidBrush);
            }

            // border
            renderTarget.DrawRectangle(Helpers.ToRectangleF(item.Rectangle), resources.ControlBrush, 2f);

            // Width taken by the icon at the left, so the title can start after it.
            var horizontalOffset = 0f;
            var color = SharpDX.Color.White;
            
            if (item.IconId != null)
            {
                var bmpInfo = new BitmapInfo(item.IconId, color);
                var bmp = resources.GetBitmap(bmpInfo.Id, renderTarget);
                // With no bitmap found, the offset stays 0 and only the title is drawn.
                if (bmp != null)
                {
                    // A 16-wide icon gives an offset of 18, which becomes 20 once the title adds
                    // its own 2.
                    horizontalOffset = bmp.Size.Width + 2f;
                    var iconLocation = scene.Matrix.Transform(item.Rectangle.TopLeft);
                    var matrix = new System.Windows.Media.Matrix();
                    matrix.Translate(iconLocation.X + 2, iconLocation.Y + 2);
                    // The icon's position is found by mapping the top-left through scene.Matrix
                    // and adding 2 on each axis. In WPF order, this translation is applied first
                    // and BaseMatrix after it.
                    matrix = matrix * scene.BaseMatrix;
                    var iconColor = bmpInfo.Color;
                    // Both icon and title are clipped to item.Rectangle, so they never spill past
                    // the item's edges.
                    using (HelpersD2D.Clip(renderTarget, Helpers.ToRectangleF(item.Rectangle), AntialiasMode.Aliased))
                    using (HelpersD2D.DrawingStateBlock(renderTarget))
                    {
                        renderTarget.Transform = matrix.ToMatrix3X2();
                        HelpersD2D.RenderBitmap(renderTarget, bmp, iconColor);
                    }
                }

            }
            if (!string.IsNullOrEmpty(item.Title))
            {
                var topLeft = scene.Matrix.Transform(item.Rectangle.TopLeft);
                var layout = new System.Windows.Media.Matrix();
                horizontalOffset = horizontalOffset + 2f;
                layout.Translate(topLeft.X + horizontalOffset, topLeft.Y + 2);

                // With a 100-wide rectangle and a 16-wide icon, the text gets 100 - 20 - 2 = 78.
                // Without an icon it gets 100 - 2 - 2 = 96. A negative result is clamped to 0.
                var textWidth = item.Rectangle.Width - horizontalOffset - 2f;
                if (textWidth < 0)
                {
                    textWidth = 0;
                }
                var textHeight = item.Rectangle.Height - 4;

                // The layout rectangle starts at the origin because the transform set below
                // already carries the text to the item's corner.
                var textRect = new SharpDX.RectangleF(0, 0, (float)textWidth, (float)textHeight);

                using (HelpersD2D.Clip(renderTarget, Helpers.ToRectangleF(item.Rectangle), AntialiasMode.Aliased))
                using (HelpersD2D.DrawingStateBlock(renderTarget))
                using (var brush = new SolidColorBrush(renderTarget, (SharpDX.Color4)color))
                {
                    renderTarget.Transform = layout.ToMatrix3X2();
                    renderTarget.DrawText(item.Title, resources.TitleTextFormat, textRect, brush);
                }
            }
        }
    }
}
