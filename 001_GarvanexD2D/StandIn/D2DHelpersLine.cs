// Stands in for the d2d branch's Garvanex.D2D framework (src/Helpers.cs and Line) until that branch is merged; drop this file then.
using Point = System.Windows.Point;
using SharpDX;

namespace Garvanex.D2D
{
    public static class Helpers
    {
        public static Vector2 Clamp(this Vector2 value, Vector2 min, Vector2 max)
        {
            float x = value.X > max.X ? max.X : value.X;
            float x1 = x < min.X ? min.X : x;
            float y = value.Y > max.Y ? max.Y : value.Y;
            float y1 = y < min.Y ? min.Y : y;

            return new Vector2(x1, y1);
        }

        public static Vector2 ToVector2(this Point point)
        {
            return new Vector2((float)point.X, (float)point.Y);
        }
    }

    public class Line
    {
        public Line(double x1, double y1, double x2, double y2)
        {
            Point1 = new Point(x1, y1);
            Point2 = new Point(x2, y2);
        }

        public Point Point1 { get; }
        public Point Point2 { get; }
    }
}
