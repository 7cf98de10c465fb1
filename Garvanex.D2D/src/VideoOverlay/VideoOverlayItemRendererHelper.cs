/*
 * Shared drawing helpers for overlay renderers. GetHandleBrush maps an item status to a handle
 * brush from VideoOverlayResources, and the two handle painters draw round handles or a rotated
 * cross marker at a point.
 */
namespace Garvanex.D2D.VideoOverlay
{
    using System.Windows.Media;

    using SharpDX;
    using SharpDX.Direct2D1;

    using Brush = SharpDX.Direct2D1.Brush;
    using Matrix = System.Windows.Media.Matrix;

    public static class VideoOverlayItemRendererHelper
    {

        #region Public Methods and Operators

        /// <summary>
        /// Builds scale 1.5, then rotate 45°, then move to point, then the render target's current
        /// transform, so the cross lands where a shape drawn at point would. It always uses the
        /// active brush, whatever the item status.
        /// </summary>
        public static void DrawCrossHandle(RenderTarget renderTarget, Vector2 point, VideoOverlayResources resources)
        {
            var iconBrush = resources.HandleActiveBrush;

            var matrix = new Matrix();
            matrix.Scale(1.5, 1.5);
            matrix.Rotate(45);
            matrix.Translate(point.X, point.Y);
            matrix.Append(renderTarget.Transform.ToMatrix());

            using (HelpersD2D.DrawingStateBlock(renderTarget))
            {
                renderTarget.Transform = matrix.ToMatrix3X2();
                renderTarget.FillGeometry(resources.CrossGeometry, iconBrush);
            }
        }

        /// <summary>
        /// Draws a radius-5 circle. Active takes precedence over Selected, and a status with
        /// neither flag gets no handle.
        /// </summary>
        public static void DrawRoundHandle(RenderTarget renderTarget,
                                           Vector2 point,
                                           ItemStatuses itemStatuses,
                                           VideoOverlayResources resources)
        {
            if (itemStatuses.HasFlag(ItemStatuses.Active))
            {
                renderTarget.FillEllipse(new SharpDX.Direct2D1.Ellipse(point, 5, 5), GetHandleBrush(ItemStatuses.Active, resources));
            }
            else if (itemStatuses.HasFlag(ItemStatuses.Selected))
            {
                renderTarget.FillEllipse(new SharpDX.Direct2D1.Ellipse(point, 5, 5), GetHandleBrush(ItemStatuses.Selected, resources));
            }
        }

        #endregion

        /// <summary>
        /// Flags are checked in the order Active, Selected, MouseOver, so Selected plus MouseOver
        /// still gives the inactive brush. A status with none of the three flags returns null.
        /// </summary>
        public static Brush GetHandleBrush(ItemStatuses itemStatus, VideoOverlayResources resources)
        {
            if (itemStatus.HasFlag(ItemStatuses.Active))
                return resources.HandleActiveBrush;

            if (itemStatus.HasFlag(ItemStatuses.Selected))
                return resources.HandleInactiveBrush;

            if (itemStatus.HasFlag(ItemStatuses.MouseOver))
                return resources.HandleActiveBrush;

            return null;
        }
    }
}
