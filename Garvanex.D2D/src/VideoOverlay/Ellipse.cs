using System.Windows;

namespace Garvanex.D2D.VideoOverlay
{
    /// <summary>
    /// Эллипс с осями, параллельными осям координат.
    /// </summary>
    public struct Ellipse
    {
        /// <summary>
        /// Radii of zero or less make the ellipse contain no point (see ContainsPoint).
        /// </summary>
        public Ellipse(Point center, double radiusX, double radiusY)
        {
            Center = center;
            RadiusX = radiusX;
            RadiusY = radiusY;
        }

        public Point Center { get; }

        public double RadiusX { get; }

        public double RadiusY { get; }

        public bool ContainsPoint(Point point)
        {
            if (RadiusX <= 0 || RadiusY <= 0)
                return false;

            // Scaling by the radii turns the ellipse into a unit circle. For example, with center
            // (0,0), radii 4 and 2, the point (2,1) gives dx = 0.5 and dy = 0.5, a sum of 0.5, so
            // it is inside.
            double dx = (point.X - Center.X) / RadiusX;
            double dy = (point.Y - Center.Y) / RadiusY;
            // Points exactly on the edge count as inside.
            return dx * dx + dy * dy <= 1;
        }
    }
}
