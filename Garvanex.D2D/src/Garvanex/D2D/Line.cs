/*
 * Immutable segment built on WPF `Point`s. Every operation returns a new value, and intersection
 * is delegated to `Helpers.Intersects`.
 */
using System.Windows;

namespace Garvanex.D2D
{
    /// <summary>
    /// Отрезок между двумя точками.
    /// </summary>
    public struct Line
    {
        public Line(double x1, double y1, double x2, double y2)
            : this(new Point(x1, y1), new Point(x2, y2))
        {
        }

        public Line(Point point1, Point point2)
        {
            Point1 = point1;
            Point2 = point2;
        }

        public Point Point1 { get; }

        public Point Point2 { get; }

        public Point Center()
        {
            // For example, (0,0)–(4,2) gives a midpoint of (2,1).
            return new Point((Point1.X + Point2.X) / 2, (Point1.Y + Point2.Y) / 2);
        }

        public Line Offset(Vector offset)
        {
            // Both ends move by the same vector, so the length and direction are kept.
            return new Line(Point1 + offset, Point2 + offset);
        }

        public static bool Intersects(Line line1, Line line2)
        {
            return Helpers.Intersects(line1.Point1, line1.Point2, line2.Point1, line2.Point2);
        }
    }
}
