using System;
using System.Collections.Generic;
using System.Drawing.Imaging;
using System.Linq;
using System.Windows;
using System.Windows.Media;
using Garvanex.Infrastructure.MathUtils;
using Garvanex.Infrastructure.Ui;
using SharpDX;
using SharpDX.Direct2D1;
using SharpDX.DXGI;
using Point = System.Windows.Point;
using Matrix = System.Windows.Media.Matrix;

namespace Garvanex.D2D
{
    public static class Helpers
    {
        #region public methods

        /// <summary>
        /// Reverses the byte order: 0xAARRGGBB becomes 0xBBGGRRAA, so 0x11223344 gives 0x44332211.
        /// </summary>
        public static uint ArgbToBrga(uint x)
        {
            return ((x & 0xff000000) >> 24)
                   | ((x & 0x00ff0000) >> 8)
                   | ((x & 0x0000ff00) << 8)
                   | ((x & 0x000000ff) << 24);
        }

        /// <summary>
        /// Clamps value into [min, max] in place and returns false when it had to move it. A value
        /// already in range is left as is and gives true.
        /// </summary>
        public static bool CheckBounds<T>(ref T value, T min, T max)
            where T : struct, IComparable<T>
        {
            if (value.CompareTo(min) < 0)
            {
                value = min;
                return false;
            }
            if (value.CompareTo(max) > 0)
            {
                value = max;
                return false;
            }

            return true;
        }

        public static Point Clamp(this Point value, Point min, Point max)
        {
            // Max is applied before min, so when min exceeds max the result is min.
            double x = value.X > max.X ? max.X : value.X;
            double x1 = x < min.X ? min.X : x;
            double y = value.Y > max.Y ? max.Y : value.Y;
            double y1 = y < min.Y ? min.Y : y;

            return new Point(x1, y1);
        }

        public static SharpDX.Point Clamp(this SharpDX.Point value, SharpDX.Point min, SharpDX.Point max)
        {
            int x = value.X > max.X ? max.X : value.X;
            int x1 = x < min.X ? min.X : x;
            int y = value.Y > max.Y ? max.Y : value.Y;
            int y1 = y < min.Y ? min.Y : y;

            return new SharpDX.Point(x1, y1);
        }

        public static Vector2 Clamp(this Vector2 value, Vector2 min, Vector2 max)
        {
            float x = value.X > max.X ? max.X : value.X;
            float x1 = x < min.X ? min.X : x;
            float y = value.Y > max.Y ? max.Y : value.Y;
            float y1 = y < min.Y ? min.Y : y;

            return new Vector2(x1, y1);
        }

        /// <summary>
        /// Compares two values taking precision into account.
        /// </summary>
        /// <returns>Returns <c>-1</c> if a is less than b, <c>0</c> if they are equal
        /// (within the given precision) and <c>1</c> if a is greater than b.</returns>
        public static int CompareValues(double a, double b, double precision)
        {
            // A difference of exactly precision counts as unequal: a = 3, b = 1, precision 2
            // returns 1.
            double temp = a - b;
            if (temp >= precision)
            {
                return 1;
            }
            else
            {
                if (temp <= -precision)
                {
                    return -1;
                }
                else
                {
                    return 0;
                }
            }
        }

        /// <summary>
        /// Compares two values taking precision into account.
        /// </summary>
        /// <returns>Returns <c>-1</c> if a is less than b, <c>0</c> if they are equal 
        /// (within the given precision) and <c>1</c> if a is greater than b.</returns>
        public static int CompareValues(float a, float b, float precision)
        {
            float temp = a - b;
            if (temp >= precision)
            {
                return 1;
            }
            else
            {
                if (temp <= -precision)
                {
                    return -1;
                }
                else
                {
                    return 0;
                }
            }
        }

        /// <summary>
        /// π radians gives 180.
        /// </summary>
        public static float ConvertoToDegree(float radian)
        {
            return (float)(radian * (180 / Math.PI));
        }

	    public static float ConvertToRadian(float degree)
	    {
		    return (float)(Math.PI * degree / 180);
	    }

        public static Point GeoCoordinateToPoint(GeoCoordinate coordidate, Rect pointBounds)
        {
            Rect worldBounds = WorldBounds;
            double x = coordidate.Longitude;
            // Longitude is used directly as x. Latitude is negated so north maps to smaller y,
            // passed through the inverse Gudermannian and scaled by Height / (2π) into world units
            // before mapping into pointBounds.
            double y = Trigonometry.GudermannianInv(-coordidate.Latitude) / (2 * Math.PI / worldBounds.Height);
            Transform(ref x, ref y, worldBounds, pointBounds);

            return new Point(x, y);
        }

        /// <summary>
        /// Calculates the minimum rectangle containing all given points.
        /// </summary>
        public static Rect GetRect(this IEnumerable<Point> points)
        {
            using (IEnumerator<Point> iterator = points.GetEnumerator())
            {
                // An empty sequence gives Rect.Empty, and one point gives a zero-size rect at that
                // point. The sequence is enumerated only once.
                if (!iterator.MoveNext()) return Rect.Empty;

                Point point = iterator.Current;
                double minX = point.X;
                double minY = point.Y;
                double maxX = point.X;
                double maxY = point.Y;
                //Loops through all points to find the minimum X and Y coordinate and the maximum X and Y coordinate.
                while (iterator.MoveNext())
                {
                    point = iterator.Current;
                    if (point.X < minX)
                    {
                        minX = point.X;
                    }
                    if (point.Y < minY)
                    {
                        minY = point.Y;
                    }
                    if (point.X > maxX)
                    {
                        maxX = point.X;
                    }
                    if (point.Y > maxY)
                    {
                        maxY = point.Y;
                    }
                }
                //Initializes a new rectangle with these coordinate.
                return new Rect(new Point(minX, minY), new Point(maxX, maxY));
            }
        }

        public static Vector GetScaleVector(this Matrix matrix)
        {
            return new Vector(matrix.M11, matrix.M22);
        }

        public static double GetScaleX(this Matrix matrix)
        {
            return matrix.M11;
        }

        public static double GetAverageScale(this Matrix matrix)
        {
            // Halving each term first keeps the sum from overflowing. The scale is read from the
            // diagonal only, so rotation or skew changes the result.
            return matrix.M11 / 2 + matrix.M22 / 2;
        }

        public static double GetScaleY(this Matrix matrix)
        {
            return matrix.M22;
        }

        /// <summary>
        /// Calculates whether the point is in line regarding a tolerance.
        /// </summary>
        public static bool IsPointInLine(this Point point, Point point1, Point point2, double tolerance)
        {
            //Builds a rectangle of the points and checks whether the point is inside this rectangle plus/minus the tolerance.
            if (point.X - Math.Max(point1.X, point2.X) > tolerance || Math.Min(point1.X, point2.X) - point.X > tolerance ||
                point.Y - Math.Max(point1.Y, point2.Y) > tolerance || Math.Min(point1.Y, point2.Y) - point.Y > tolerance)
            {
                return false;
            }

            //Special case for performance reasons. If the points have the same X- or Y-value the point must be the same as the X- or Y-value.
            if (Math.Abs(point2.X - point1.X) < tolerance)
            {
                return Math.Abs(point1.X - point.X) < tolerance || Math.Abs(point2.X - point.X) < tolerance;
            }

            if (Math.Abs(point2.Y - point1.Y) < tolerance)
            {
                return Math.Abs(point1.Y - point.Y) < tolerance || Math.Abs(point2.Y - point.Y) < tolerance;
            }

            //Calculates whether the point is on the line or is it in line by tolerance reflects the tolerance to the other side and measures the difference.

            double calculatedXValue = point1.X + ((point.Y - point1.Y) * (point2.X - point1.X) / (point2.Y - point1.Y));
            // The x of the line at point.Y and the y of the line at point.X are both tried, so
            // steep and flat segments are each matched along their spread axis.
            double calculatedYValue = point1.Y + ((point.X - point1.X) * (point2.Y - point1.Y) / (point2.X - point1.X));

            return Math.Abs(point.X - calculatedXValue) < tolerance || Math.Abs(point.Y - calculatedYValue) < tolerance;
        }

        public static bool IsPointInLine(this Point point, Line line, double tolerance)
        {
            return IsPointInLine(point, line.Point1, line.Point2, tolerance);
        }

        public static bool IsPointInPolygon(this Point point, Point[] polygon)
        {
            bool result = false;
            int j = polygon.Length - 1;

            for (int i = 0; i < polygon.Length; i++)
            {
                // Ray casting with even-odd counting. The half-open test counts a vertex lying on
                // the ray once and ensures the two Y values differ before dividing. Starting j at
                // the last vertex supplies the closing edge, and an empty array gives false.
                if ((polygon[i].Y < point.Y && polygon[j].Y >= point.Y) || (polygon[j].Y < point.Y && polygon[i].Y >= point.Y))
                {
                    if (polygon[i].X + (point.Y - polygon[i].Y) / (polygon[j].Y - polygon[i].Y) * (polygon[j].X - polygon[i].X) < point.X)
                    {
                        result = !result;
                    }
                }

                j = i;
            }

            return result;
        }

        public static bool IsSimplePolygon(this Point[] polygon)
        {
            var lines = new Line[polygon.Length];

            for (int i = 1; i < polygon.Length; i++)
            {
                lines[i - 1] = new Line(polygon[i - 1], polygon[i]);
            }

            lines[polygon.Length - 1] = new Line(polygon[polygon.Length - 1], polygon[0]);

            for (int i = 0; i < lines.Length; i++)
            {
                int intersectionCount = 0;

                for (int j = 0; j < lines.Length; j++)
                {
                    if (i != j)
                    {
                        if (Line.Intersects(lines[i], lines[j]))
                        {
                            intersectionCount++;
                        }
                    }
                }

                // Up to 2 hits are allowed for the two neighbouring edges that share an endpoint;
                // any more means another crossing. At least one point is required.
                if (intersectionCount > 2) return false;
            }

            return true;
        }

        public static bool IsSimplePolyline(this Point[] polyline)
        {
            // At least one point is required for this array size.
            var lines = new Line[polyline.Length - 1];

            for (int i = 1; i < polyline.Length; i++)
            {
                lines[i - 1] = new Line(polyline[i - 1], polyline[i]);
            }

            for (int i = 0; i < lines.Length; i++)
            {
                int intersectionCount = 0;

                for (int j = 0; j < lines.Length; j++)
                {
                    if (i != j)
                    {
                        if (Line.Intersects(lines[i], lines[j]))
                        {
                            intersectionCount++;
                        }
                    }
                }

                // The first and last segments have only one neighbour, so each may touch only one
                // other segment.
                if (i == 0)
                {
                    if (intersectionCount > 1) return false;
                }

                if (i == lines.Length - 1)
                {
                    if (intersectionCount > 1) return false;
                }

                if (intersectionCount > 2) return false;
            }

            return true;
        }

        public static Bitmap LoadBitmapFromGdiBitmap(RenderTarget renderTarget, System.Drawing.Image bitmap)
        {
            var converter = new System.Drawing.ImageConverter();
            // The converter yields encoded image bytes, not raw pixels.
            var pix = (byte[])converter.ConvertTo(bitmap, typeof(byte[]));

            var rawBitmap = ViewPortRendering.D2D1Helper.CreateBitmap(renderTarget.NativePointer, pix);

            return new Bitmap(rawBitmap);
        }

        public static SharpDX.WIC.BitmapSource LoadBWicitmapSource(SharpDX.WIC.ImagingFactory factory, string filename)
        {
            using (var decoder = new SharpDX.WIC.BitmapDecoder(factory, filename, SharpDX.WIC.DecodeOptions.CacheOnLoad))
            {
                SharpDX.WIC.FormatConverter converter = new SharpDX.WIC.FormatConverter(factory);

                // 32bpp premultiplied BGRA is the format Direct2D bitmaps take. The caller owns
                // and must dispose the returned converter.
                converter.Initialize(decoder.GetFrame(0), SharpDX.WIC.PixelFormat.Format32bppPBGRA);

                return converter;
            }
        }

        public static Bitmap LoadImage(System.Drawing.Bitmap frame, RenderTarget target)
        {
            System.Drawing.Rectangle rectangle = new System.Drawing.Rectangle(0, 0, frame.Width, frame.Height);
            // Format32bppPArgb is stored in memory as B, G, R, A bytes, matching the premultiplied
            // B8G8R8A8_UNorm format below.
            System.Drawing.Imaging.BitmapData data = frame.LockBits(rectangle, ImageLockMode.ReadOnly, System.Drawing.Imaging.PixelFormat.Format32bppPArgb);

            var dataPointer = new DataPointer(data.Scan0, data.Stride * data.Height);

            BitmapProperties properties = new BitmapProperties();
            properties.PixelFormat = new SharpDX.Direct2D1.PixelFormat(Format.B8G8R8A8_UNorm, SharpDX.Direct2D1.AlphaMode.Premultiplied);

            Bitmap resultBitmap = new Bitmap(target, frame.Size.ToSize2(), properties);
            // The source stride is passed through, so row padding in the GDI bitmap is skipped.
            // The bits are unlocked only after the copy, while Scan0 is still valid.
            resultBitmap.CopyFromMemory(dataPointer.Pointer, data.Stride);

            frame.UnlockBits(data);

            return resultBitmap;
        }

        public static SharpDX.WIC.Bitmap LoadWicBitmap(SharpDX.WIC.ImagingFactory factory, string filename)
        {
            using (var source = LoadBWicitmapSource(factory, filename))
            {
                return new SharpDX.WIC.Bitmap(factory, source, SharpDX.WIC.BitmapCreateCacheOption.CacheOnDemand);
            }
        }

        public static float NormalizeAngleDegree(float degree)
        {
            //convert the angle between 0 and 360 degrees
            float result = degree % 360;
            if (result < 0)
                result += 360;

            return result;
        }

        public static double NormalizeAngleDegree(double degree)
        {
            //convert the angle between 0 and 360 degrees
            double result = degree % 360;
            if (result < 0)
                result += 360;

            return result;
        }

        public static GeoCoordinate PointToGeoCoordinate(Point point, Rect pointBounds)
        {
            Rect worldBounds = WorldBounds;
            double x = point.X;
            double y = point.Y;
            Transform(ref x, ref y, pointBounds, worldBounds);
            // This reverses GeoCoordinateToPoint. It maps into world units, applies the
            // Gudermannian to y scaled by 2π / Height, and negates the result back to latitude.
            double latitude = Trigonometry.Gudermannian(y * Math.PI * 2 / worldBounds.Height);

            return new GeoCoordinate(x, -latitude);
        }

        public static Vector Rotate(this Vector v, double degrees)
        {
            return RotateRadians(v, degrees * DegToRad);
        }

        public static Vector RotateRadians(this Vector v, double radians)
        {
            double ca = Math.Cos(radians);
            double sa = Math.Sin(radians);
            // This rotates counter-clockwise when y points up and clockwise on a y-down screen.
            // For example, (1, 0) rotated by 90° gives about (0, 1).
            return new Vector(ca * v.X - sa * v.Y, sa * v.X + ca * v.Y);
        }

        /// <summary>
        /// Rounds the specified value.
        /// </summary>
        /// <param name="value">The value to round.</param>
        /// <param name="precision">The precision/step.</param>
        /// <param name="digits">The number of significant digits in the result.</param>
        /// <returns>The rounded number.</returns>
        public static double RoundTo(this double value, double precision, int digits)
        {
            // Snaps to a multiple of precision, then rounds to digits places after the decimal
            // point to drop floating-point noise. For example, 7.3 with precision 0.5 gives 7.5.
            // With precision 0.1, the value 0.3 becomes 3 × 0.1 = 0.30000000000000004, which
            // rounds to 0.3 with digits 1.
            return Math.Round(Math.Round(value / precision, MidpointRounding.AwayFromZero) * precision, digits);
        }

        /// <summary>
        /// Rounds a floating point number to the nearest half value (0.5).
        /// </summary>
        public static float RoundToHalf(this float value)
        {
            // Midpoints go away from zero: 2.25 gives 2.5, and -2.25 gives -2.5.
            return (float)(Math.Round(value / 0.5, MidpointRounding.AwayFromZero) * 0.5);
        }

        /// <summary>
        /// Rounds a floating point number to the nearest half value (0.5).
        /// </summary>
        public static double RountToHalf(this double value)
        {
            return Math.Round(value / 0.5, MidpointRounding.AwayFromZero) * 0.5;
        }

        public static Rect SnapToPixels(this Rect rect)
        {
            // Math.Round without a mode rounds midpoints to even, so 2.5 becomes 2 and 3.5 becomes
            // 4. SnapToPixels2 states the same mode explicitly.
            return new Rect(new Point(Math.Round(rect.X), Math.Round(rect.Y)),
                new Size(Math.Round(rect.Width), Math.Round(rect.Height)));
        }

        public static Rect SnapToPixels2(this Rect rect)
        {
            return new Rect(new Point(Math.Round(rect.X, MidpointRounding.ToEven), Math.Round(rect.Y, MidpointRounding.ToEven)),
                new Size(Math.Round(rect.Width, MidpointRounding.ToEven), Math.Round(rect.Height, MidpointRounding.ToEven)));
        }

        public static Matrix ToMatrix(this Matrix3x2 matrix)
        {
            // M31 and M32 hold the translation, which becomes OffsetX and OffsetY.
            return new Matrix(matrix.M11, matrix.M12, matrix.M21, matrix.M22, matrix.M31, matrix.M32);
        }

        public static Matrix3x2 ToMatrix3X2(this Matrix matrix)
        {
            // Casting to float drops precision beyond about seven significant digits.
            return new Matrix3x2((float)matrix.M11, (float)matrix.M12, (float)matrix.M21, (float)matrix.M22, (float)matrix.OffsetX,
                (float)matrix.OffsetY);
        }

        public static Point ToPoint(this Vector2 point)
        {
            return new Point(point.X, point.Y);
        }

        /// <summary>
        /// RectangleF here is the SharpDX type; the overload below converts it to
        /// System.Drawing.RectangleF.
        /// </summary>
        public static RectangleF ToRectangleF(this Rect rect)
        {
            return new RectangleF((float)rect.X, (float)rect.Y, (float)rect.Width, (float)rect.Height);
        }

        public static System.Drawing.RectangleF ToRectangleF(this RectangleF rect)
        {
            return new System.Drawing.RectangleF(rect.X, rect.Y, rect.Width, rect.Height);
        }

        public static Vector ToVector(this Vector2 vector)
        {
            return new Vector(vector.X, vector.Y);
        }

        public static Vector2 ToVector2(this Point point)
        {
            return new Vector2((float)point.X, (float)point.Y);
        }

        public static void Transform(ref double x, ref double y, Rect sourceBounds, Rect targetBounds)
        {
            // Linear map from sourceBounds to targetBounds. For example, x = 0 with source X =
            // -180, Width = 360 and target X = 0, Width = 720 gives 360. A zero-width or
            // zero-height source divides by zero.
            x = (x - sourceBounds.X) / sourceBounds.Width * targetBounds.Width + targetBounds.X;
            y = (y - sourceBounds.Y) / sourceBounds.Height * targetBounds.Height + targetBounds.Y;
        }

        /// <summary>
        /// Gets the transformed point. (X and Y coordinates in index counts)
        /// </summary>
        /// <returns>The transformed point in index counts.</returns>
        public static Point TransformClientPoint(this IScene scene, Point point)
        {
            // Matrix is a struct, so scaling and inverting this copy leave scene.Matrix unchanged.
            // Scale appends the base scale after the scene matrix, and inverting maps client
            // pixels back to scene coordinates. Invert throws InvalidOperationException if the
            // combined matrix is singular.
            Matrix matrix = scene.Matrix;
            matrix.Scale(scene.BaseMatrix.M11, scene.BaseMatrix.M22);
            matrix.Invert();
            Point resultPoint = matrix.Transform(point);

            return resultPoint;
        }

        /// <summary>
        /// Gets the transformed point. (X and Y coordinates in scene index counts)
        /// </summary>
        /// <returns>The transformed point in scene index counts.</returns>
        public static Point TransformPoint(this IScene scene, Point point)
        {
            // This is the forward direction of TransformClientPoint: the same combined matrix
            // without the inversion.
            Matrix matrix = scene.Matrix;
            matrix.Scale(scene.BaseMatrix.M11, scene.BaseMatrix.M22);
            Point resultPoint = matrix.Transform(point);

            return resultPoint;
        }

        public static Vector TranslationVector(this Matrix matrix)
        {
            return new Vector(matrix.OffsetX, matrix.OffsetY);
        }

        #region private methods

        /// <summary>
        /// Returns the nearest point on a line to a given point.
        /// </summary>
        /// <param name="point"> The point to find the nearest point to.</param>
        /// <param name="point1"> The first point of the line.</param>
        /// <param name="point2"> The second point of the line.</param>
        /// <returns> The nearest point on the line.</returns>
        public static Point GetNearestPointOnLine(Point point, Point point1, Point point2)
        {
            double l2 = (point1 - point2).LengthSquared;
            if (l2 == 0)
            {
                //point1 == point2
                return point1;
            }

            // Vector * Vector is the dot product, so t is the projection along the segment,
            // clamped to [0, 1] below. For example, point (1, 1) on (0, 0)–(2, 0) gives t = 0.5
            // and returns (1, 0).
            double t = ((point - point1) * (point2 - point1)) / l2;
            if (t < 0)
            {
                return point1;
            }

            if (t > 1)
            {
                return point2;
            }

            return point1 + t * (point2 - point1);
        }

        // Given three collinear points p, q, r, the function checks if
        // point q lies on line segment 'pr'
        private static bool OnSegment(Point p, Point q, Point r)
        {
            return (q.X <= Math.Max(p.X, r.X)) && (q.X >= Math.Min(p.X, r.X)) &&
                    (q.Y <= Math.Max(p.Y, r.Y)) && (q.Y >= Math.Min(p.Y, r.Y));
        }

        private static int Orientation(Point p, Point q, Point r)
        {
            // See https://www.geeksforgeeks.org/orientation-3-ordered-points/ 
            // for details of below formula. 
            double val = (q.Y - p.Y) * (r.X - q.X) -
                    (q.X - p.X) * (r.Y - q.Y);

            // This is an exact comparison; only a zero cross product counts as collinear.
            if (Equals(val, 0.0)) return 0; // collinear

            return (val > 0) ? 1 : 2; // clock or counterclock wise 
        }

        // The main function that returns true if line segment 'p1q1' 
        // and 'p2q2' intersect. 
        public static bool Intersects(Point p1, Point q1, Point p2, Point q2)
        {
            // Find the four orientations needed for general and 
            // special cases 
            int o1 = Orientation(p1, q1, p2);
            // Touching at an endpoint and collinear overlap both count as intersecting.
            int o2 = Orientation(p1, q1, q2);
            int o3 = Orientation(p2, q2, p1);
            int o4 = Orientation(p2, q2, q1);

            // General case 
            if (o1 != o2 && o3 != o4)
                return true;

            // Special Cases 
            // p1, q1 and p2 are collinear and p2 lies on segment p1q1 
            if (o1 == 0 && OnSegment(p1, p2, q1)) return true;

            // p1, q1 and q2 are collinear and q2 lies on segment p1q1 
            if (o2 == 0 && OnSegment(p1, q2, q1)) return true;

            // p2, q2 and p1 are collinear and p1 lies on segment p2q2 
            if (o3 == 0 && OnSegment(p2, p1, q2)) return true;

            // p2, q2 and q1 are collinear and q1 lies on segment p2q2 
            if (o4 == 0 && OnSegment(p2, q1, q2)) return true;

            return false; // Doesn't fall in any of the above cases 
        }

        private static bool Intersects(Line l1, Line l2)
        {
            return Intersects(l1.Point1, l1.Point2, l2.Point1, l2.Point2);
        }

        /// <summary>
        /// Finds the centroid of a polygon.
        /// </summary>
        /// <param name="vertices">The vertices of the polygon in counter clockwise order. (If the y-axis goes upwards and the x-axis to the right)</param>
        public static Point FindCentroid(Point[] vertices)
        {
            // Each edge i → i+1 adds its shoelace term. The closing edge last → first is added
            // after the loop, and it contributes zero when the first vertex is repeated at the
            // end.
            double signedArea = 0.0;
            double x = 0.0;
            double y = 0.0;

            // Dependendent on whether you have specified or not that first = last vertice the loop have to start at the first vertice.
            for (int i = 0; i < vertices.Length - 1; i++)
            {
                // Current vertice.
                double x0 = vertices[i].X;
                double y0 = vertices[i].Y;

                // Next vertice. (Dependendent on target system.)
                double x1 = vertices[i + 1].X;
                double y1 = vertices[i + 1].Y;

                // Shoelace formula.
                double a = x0 * y1 - x1 * y0;
                signedArea += a;
                x += (x0 + x1) * a;
                y += (y0 + y1) * a;
            }

            // Last iteration in the loop is missing. It has been simplified as follows:
            // Current vertice.
            double x0Temp = vertices[vertices.Length - 1].X;
            double y0Temp = vertices[vertices.Length - 1].Y;
            // Next vertice. (Dependendent on target system.)
            double x1Temp = vertices[0].X;
            double y1Temp = vertices[0].Y;
            // Shoelace formula.
            double aTemp = x0Temp * y1Temp - x1Temp * y0Temp;
            signedArea += aTemp;
            x += (x0Temp + x1Temp) * aTemp;
            y += (y0Temp + y1Temp) * aTemp;

            // The sums and the area both flip sign with orientation, so the sign cancels. For the
            // unit square (0,0), (1,0), (1,1), (0,1) the sums 2, 3, 3 give area 1 and centroid
            // (0.5, 0.5). Zero area divides by zero.
            signedArea *= 0.5;
            x /= (6 * signedArea);
            y /= (6 * signedArea);

            return new Point(x, y);
        }

        public static double PolygonArea(Point[] points)
        {
            return Math.Abs(SignedPolygonArea(points));
        }
        #endregion

        private static double SignedPolygonArea(Point[] points)
        {
            // Array.Resize allocates a new array, so the appended closing point does not modify
            // the caller's array.
            Array.Resize(ref points, points.Length + 1);
            // Add the first point to the end.
            points[points.Length - 1] = points[0];
            // Get the areas.
            double area = 0;
            // This is a trapezoid sum whose sign follows orientation. The unit square (0,0),
            // (1,0), (1,1), (0,1) gives -1, which PolygonArea turns into 1.
            for (int i = 0; i < points.Length - 1; i++)
            {
                area +=
                     (points[i + 1].X - points[i].X) *
                     (points[i + 1].Y + points[i].Y)
                     / 2;
            }

            return area;
        }

        #endregion public methods

        #region public properties

        /// <summary>
        /// Longitude spans -180..180 and latitude -90..90, so Height is 180.
        /// </summary>
        public static readonly Rect WorldBounds = new Rect(new Point(-180, -90), new Point(180, 90));

        #endregion public properties

        private const double DegToRad = 0.017453292519943295769236907685; // pi/180
    }
}
