/*
 * An immutable position X, Y and zoom level with value equality, used as the map's requested and
 * actual pan and zoom. Equality compares all three doubles through the static object.Equals, which
 * boxes them and uses Double.Equals, so NaN counts as equal to NaN. ToString uses the current
 * culture, so the decimal separator changes with locale.
 */
namespace Garvanex.D2D.Maps
{
    using System;
    using System.Globalization;
    using System.Runtime.CompilerServices;
    using System.Windows;

    using Garvanex.Infrastructure.Utililities;

    using SharpDX.Direct2D1;


    public struct PtzData : IEquatable<PtzData>
    {
        public readonly double X;
        public readonly double Y;
        public readonly double Zoom;

        public PtzData(Point vector, double zoom)
        {
            this.X = vector.X;
            this.Y = vector.Y;
            this.Zoom = zoom;
        }

        public PtzData(double x, double y, double zoom)
        {
            this.X = x;
            this.Y = y;
            this.Zoom = zoom;
        }

        /// <summary>
        /// Passing by ref avoids copying the struct; the other two Equals overloads forward here.
        /// </summary>
        public bool Equals(ref PtzData other)
        {
            return Equals(other.X, this.X) && Equals(other.Y, this.Y) && Equals(other.Zoom, this.Zoom);
        }

        public bool Equals(PtzData other)
        {
            return this.Equals(ref other);
        }

        public override bool Equals(object value)
        {
            if (!(value is PtzData))
            {
                return false;
            }

            PtzData args = (PtzData)value;
            return this.Equals(ref args);
        }
        public override int GetHashCode()
        {
            return HashHelper.GetHashCode(this.X, this.Y, this.Zoom);
        }

        public override string ToString()
        {
            return string.Format(CultureInfo.CurrentCulture, "X:{0} Y:{1} Z:{2}", this.X, this.Y, this.Zoom);
        }
    }
}
