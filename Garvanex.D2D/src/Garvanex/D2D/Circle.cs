/*
 * A circle in WPF point coordinates that can test whether a point lies inside it or on its edge.
 */
using System.Windows;

namespace Garvanex.D2D
{
    public struct Circle
    {
        public Circle(Point center, double radius)
        {
            Center = center;
            Radius = radius;
        }

        public Point Center { get; }

        public double Radius { get; }

        public bool ContainsPoint(Point point)
        {
            // Squared lengths are compared, so no square root is needed. A point exactly Radius
            // away counts as inside.
            return (point - Center).LengthSquared <= Radius * Radius;
        }
    }
}
