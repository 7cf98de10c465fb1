/*
 * Draws a Counter with Direct2D on the video overlay layers. The Handles layer gets the selection
 * outline and resize handles. The Items layer gets a frame, the item's icon, the white title, and
 * the display text in the item's fore colour. Icon, title and display text are each drawn under a
 * clip to item.Rectangle and with their own render target transform, built from the scene matrix
 * applied to the rectangle's top-left corner. Brushes and the display text format are created per
 * call and disposed, while shared brushes and formats come from VideoOverlayResources.
 */
namespace Garvanex.D2D.VideoOverlay
{
    using System.Windows;
    using System.Windows.Media;

    using SharpDX;
    using SharpDX.Direct2D1;
    using SharpDX.DirectWrite;

    using Color = SharpDX.Color;
    using DirectWriteFactory = SharpDX.DirectWrite.Factory;
    using FontStyle = SharpDX.DirectWrite.FontStyle;
    using FontWeight = SharpDX.DirectWrite.FontWeight;
    using Matrix = System.Windows.Media.Matrix;
    using Point = System.Windows.Point;
    using SolidColorBrush = SharpDX.Direct2D1.SolidColorBrush;
    using TextAlignment = SharpDX.DirectWrite.TextAlignment;

    public class CounterRenderer : SceneItemRender<VideoOverlayResources, VideoOverlayLayer>
    {
        #region Implementation of SceneItemRender

        public override void Render(RenderTarget renderTarget,
                                    DirectWriteFactory directWriteFactory,
                                    VideoOverlayResources resources,
                                    IScene scene,
                                    ISceneItem sceneItem,
                                    VideoOverlayLayer enumLayer)
        {
            // Any layer type other than Handles or Items draws nothing. sceneItem must be a
            // Counter, or the cast throws.
            switch (enumLayer.LayerType)
            {
                case VideoOverlayLayer.VideoOverlayLayerType.Handles:
                    this.DrawHandles(renderTarget, scene, (Counter)sceneItem, resources);
                    break;
                case VideoOverlayLayer.VideoOverlayLayerType.Items:
                    this.DrawItem(renderTarget, directWriteFactory, scene, (Counter)sceneItem, resources);
                    break;
            }
        }

        #endregion

        /// <summary>
        /// The outline shows on Selected or MouseOver, but resize handles appear only when Active
        /// or Selected is also set, so a hovered, unselected item gets just the outline.
        /// GetHandleBrush cannot return null here because one of its flags is set.
        /// </summary>
        private void DrawHandles(RenderTarget renderTarget, IScene sceneData, Counter item, VideoOverlayResources resources)
        {
            if (item.Status.HasFlag(ItemStatuses.Selected) || item.Status.HasFlag(ItemStatuses.MouseOver))
            {
                var iconBrush = VideoOverlayItemRendererHelper.GetHandleBrush(item.Status, resources);

                // Drawn in the rectangle's own coordinates, using the render target's transform as
                // it stands on entry.
                renderTarget.DrawRectangle(item.Rectangle.ToRectangleF(), iconBrush, 2);

                if (item.Status.HasFlag(ItemStatuses.Active) || item.Status.HasFlag(ItemStatuses.Selected))
                {
                    var handles = Counter.CalculateHandles(item);

                    foreach (var handle in handles)
                    {
                        VideoOverlayItemRendererHelper.DrawRoundHandle(
                                renderTarget, handle.Value.ToVector2(), item.Status, resources);
                    }
                }
            }
        }

        private void DrawItem(RenderTarget renderTarget, DirectWriteFactory directWriteFactory, IScene scene, Counter item, VideoOverlayResources resources)
        {
            Rect rect = item.Rectangle;

            renderTarget.DrawRectangle(Helpers.ToRectangleF(rect), resources.ControlBrush, 2);

            // iconWidth stays 0 when there is no icon id or no bitmap is found, so the title then
            // starts 2 units in from the left.
            float iconWidth = 0.0f;
            Color whiteColor = Color.White;
            if (item.IconId != null)
            {
                var bitmapInfo = new BitmapInfo(item.IconId, whiteColor);

                var bitmap = resources.GetBitmap(bitmapInfo.Id, renderTarget);

                if (bitmap != null)
                {
                    // Reserves the bitmap width plus a 2-unit gap for the title.
                    iconWidth = bitmap.Size.Width + 2;
                    var matrix = scene.Matrix;
                    // The icon is placed at the scene-transformed top-left plus 2 in each
                    // direction, and BaseMatrix is then applied after that translation.
                    Point p = matrix.Transform(rect.TopLeft);
                    Matrix posMatrix = new Matrix();
                    posMatrix.Translate(p.X + 2, p.Y + 2);

                    posMatrix *= scene.BaseMatrix;

                    var iconColor = bitmapInfo.Color;
                    // Clipped to the item rectangle so a bitmap larger than the item does not
                    // spill out.
                    using (HelpersD2D.Clip(renderTarget, Helpers.ToRectangleF(item.Rectangle), AntialiasMode.Aliased))
                    {
                        using (HelpersD2D.DrawingStateBlock(renderTarget))
                        {
                            renderTarget.Transform = posMatrix.ToMatrix3X2();
                            HelpersD2D.RenderBitmap(renderTarget, bitmap, iconColor);
                        }
                    }
                }
            }

            Matrix mx = scene.Matrix;
            Point pnt = mx.Transform(rect.TopLeft);
            Matrix posMx = new Matrix();

            // Adds a left margin. With a 16-wide bitmap, iconWidth becomes 18 and then 20, so the
            // title starts 20 units right of the corner and textWidth = rect.Width − 22, clamped
            // to 0 for narrow items.
            iconWidth += 2;
            posMx.Translate(pnt.X + iconWidth, pnt.Y + 2);
            
            rect = item.Rectangle;
            double textWidth = rect.Width - iconWidth - 2;
            if (textWidth < 0)
            {
                textWidth = 0;
            }
            
            rect = item.Rectangle;
            // The height leaves room for the 2-unit top offset and a matching bottom margin.
            double textHeight = rect.Height - 4;
            var textRectangle = new RectangleF(0, 0, (float)textWidth, (float)textHeight);
            using (HelpersD2D.Clip(renderTarget, Helpers.ToRectangleF(item.Rectangle), AntialiasMode.Aliased))
            {
                using (HelpersD2D.DrawingStateBlock(renderTarget))
                {
                    using (var textBrush = new SolidColorBrush(renderTarget, whiteColor))
                    {
                        renderTarget.Transform = posMx.ToMatrix3X2();

                        // The title is drawn in white with the shared TitleTextFormat, laid out
                        // from origin (0,0) of the translated transform.
                        renderTarget.DrawText(item.Title, resources.TitleTextFormat, textRectangle, textBrush);
                    }
                }
            }

            using (var textBrush = new SolidColorBrush(renderTarget, item.ForeColor))
            {
                float fx, fy, fw, fh;
                var scenexform = scene.Matrix;
                Point pos = scenexform.Transform(rect.TopLeft);

                Matrix localXfrm = new Matrix();
                // The display text uses the transformed top-left directly, with no margin, and a
                // layout box as big as the whole rectangle.
                localXfrm.Translate(pos.X, pos.Y);
                fx = 0;
                fy = 0;
                rect = item.Rectangle;
                fw = (float)rect.Width;
                rect = item.Rectangle;
                fh = (float)rect.Height;
                var rcf = new RectangleF(fx, fy, fw, fh);

                // Sizes outside the open range 0 to 96 fall back to 16, so FontSize 120 or 0 both
                // give 16, while 24 is used as is.
                var fontSize = item.FontSize > 0 && item.FontSize<96 ? (float)item.FontSize : 16;

                // A null or empty font name falls back to Tahoma, matching the Counter default.
                var font = string.IsNullOrEmpty(item.FontName) ? "Tahoma" : item.FontName;
                var text = item.GetDisplayText();

                using (HelpersD2D.Clip(renderTarget, Helpers.ToRectangleF(item.Rectangle), AntialiasMode.Aliased))
                {
                    using (HelpersD2D.DrawingStateBlock(renderTarget))
                    {
                        // Bold, leading-aligned and vertically centred, so the label line and the
                        // "#####" line from GetDisplayText sit in the middle of the rectangle's
                        // height.
                        using (var textFormat = new TextFormat(directWriteFactory, font, FontWeight.Bold, FontStyle.Normal, fontSize)
                        {
                            TextAlignment = TextAlignment.Leading,
                            ParagraphAlignment = ParagraphAlignment.Center
                        })
                        {
                            renderTarget.Transform = localXfrm.ToMatrix3X2();

                            renderTarget.DrawText(text, textFormat, rcf, textBrush);
                        }
                    }
                }
            }
        }
    }
}
