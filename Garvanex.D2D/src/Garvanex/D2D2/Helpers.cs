/*
 * Adds SharpDX geometry helpers: building a rectangle from two corners, intersecting rectangles,
 * and converting between SharpDX and System.Drawing size and point types.
 */
using SharpDX;

namespace Garvanex.D2D2
{
    public static class Helpers
    {
        /// <summary>
        /// Gets the rectangle spanned by two corner points.
        /// </summary>
        public static RectangleF GetRectangleF(this Vector2 point1, Vector2 point2)
        {
            // The minimum and maximum are taken per component, so any pair of opposite corners
            // works. For example, (4,1) and (1,3) give x=1, y=1, width=3, height=2.
            var min = Vector2.Min(point1, point2);
            var max = Vector2.Max(point1, point2);
            return new RectangleF(min.X, min.Y, max.X - min.X, max.Y - min.Y);
        }

        /// <summary>
        /// Gets the intersection of two rectangles, edges included, or <see cref="RectangleF.Empty"/> if they do not meet.
        /// </summary>
        public static RectangleF GetIntersection(this RectangleF rectangle1, RectangleF rectangle2)
        {
            var left = System.Math.Max(rectangle1.Left, rectangle2.Left);
            var top = System.Math.Max(rectangle1.Top, rectangle2.Top);
            var right = System.Math.Min(rectangle1.Right, rectangle2.Right);
            var bottom = System.Math.Min(rectangle1.Bottom, rectangle2.Bottom);
            // The test is strict, so rectangles that only touch do not return `Empty`. For
            // example, x ranges [0,2] and [2,5] give a rectangle of width 0 at x=2.
            if (right < left || bottom < top)
            {
                return RectangleF.Empty;
            }
            return new RectangleF(left, top, right - left, bottom - top);
        }

        public static System.Drawing.Size ToSize(this Size2 size)
        {
            // Width and height are copied as-is.
            return new System.Drawing.Size(size.Width, size.Height);
        }

        public static Vector2 ToVector2(this System.Drawing.Point point)
        {
            // The integer coordinates become floats.
            return new Vector2(point.X, point.Y);
        }
    }
}
