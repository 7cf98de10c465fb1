using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using SharpDX;
using SharpDX.Direct2D1;
using SharpDX.Mathematics.Interop;
using Matrix = System.Windows.Media.Matrix;
using Point = System.Windows.Point;
using Rectangle = SharpDX.Rectangle;
using Size = System.Windows.Size;

namespace Garvanex.D2D
{
    /// <summary>
    /// Преобразования между типами WPF, WinForms и SharpDX и вспомогательные функции отрисовки Direct2D.
    /// </summary>
    public static class HelpersD2D
    {
        #region cells

        /// <summary>
        /// Разбивает прямоугольник сетки на единичные ячейки построчно.
        /// </summary>
        public static IEnumerable<Rectangle> Split(Rectangle rectangle)
        {
            // Cells come row by row. A 2x2 rectangle at (1,1) yields (1,1), (2,1), (1,2), (2,2),
            // and a zero or negative size yields nothing.
            for (int y = rectangle.Top; y < rectangle.Bottom; y++)
            {
                for (int x = rectangle.Left; x < rectangle.Right; x++)
                    yield return new Rectangle(x, y, 1, 1);
            }
        }

        public static Rectangle ToRectangle(this Size2 size)
        {
            return new Rectangle(0, 0, size.Width, size.Height);
        }

        #endregion cells

        #region geometry

        public static Point Center(this Rect rect)
        {
            return new Point(rect.X + rect.Width / 2, rect.Y + rect.Height / 2);
        }

        /// <summary>
        /// Сдвигает (и при необходимости уменьшает) прямоугольник так, чтобы он лежал внутри <paramref name="bounds"/>.
        /// </summary>
        public static Rect ConstrainRectangle(this Rect rect, Rect bounds)
        {
            // The rectangle shrinks first so the clamp below always has room. For example, X 80
            // with width 50 in bounds 0..100 moves to X 50.
            double width = Math.Min(rect.Width, bounds.Width);
            double height = Math.Min(rect.Height, bounds.Height);
            double x = Math.Min(Math.Max(rect.X, bounds.X), bounds.Right - width);
            double y = Math.Min(Math.Max(rect.Y, bounds.Y), bounds.Bottom - height);

            return new Rect(x, y, width, height);
        }

        /// <summary>
        /// Ограничивает смещение прямоугольника <paramref name="rect"/> так, чтобы он остался внутри <paramref name="bounds"/>.
        /// </summary>
        public static void ConstrainDelta(ref Vector delta, Rect rect, Rect bounds)
        {
            // An empty rectangle leaves delta unchanged.
            if (rect.IsEmpty)
                return;

            // For example, Left 10 in bounds 0..100 limits delta.X to at least -10. If the
            // rectangle is wider than the bounds, Min wins and aligns the right edges.
            delta.X = Math.Min(Math.Max(delta.X, bounds.Left - rect.Left), bounds.Right - rect.Right);
            delta.Y = Math.Min(Math.Max(delta.Y, bounds.Top - rect.Top), bounds.Bottom - rect.Bottom);
        }

        /// <summary>
        /// Объединение прямоугольников. Mono объединяет <see cref="Rect.Empty"/> с прямоугольником в NaN, поэтому пустые пропускаются.
        /// </summary>
        public static Rect Union(this IEnumerable<Rect> rects)
        {
            return rects.Aggregate(Rect.Empty, (union, rect) => union.IsEmpty ? rect : rect.IsEmpty ? union : Rect.Union(union, rect));
        }

        public static Point ToRelative(this Point point, Size size)
        {
            // A zero size gives infinity or NaN.
            return new Point(point.X / size.Width, point.Y / size.Height);
        }

        public static Point ToAbsolute(this Point point, Size size)
        {
            return new Point(point.X * size.Width, point.Y * size.Height);
        }

        public static Vector ToRelative(this Vector vector, Size size)
        {
            return new Vector(vector.X / size.Width, vector.Y / size.Height);
        }

        public static Vector ToAbsolute(this Vector vector, Size size)
        {
            return new Vector(vector.X * size.Width, vector.Y * size.Height);
        }

        public static Rect ToRelative(this Rect rect, Size size)
        {
            return new Rect(rect.Location.ToRelative(size), new Size(rect.Width / size.Width, rect.Height / size.Height));
        }

        public static Rect ToAbosolute(this Rect rect, Size size)
        {
            // The counterpart of ToRelative for rectangles.
            return new Rect(rect.Location.ToAbsolute(size), new Size(rect.Width * size.Width, rect.Height * size.Height));
        }

        /// <summary>
        /// Угол вектора в радианах.
        /// </summary>
        public static float Angle(Vector2 vector)
        {
            // The result is in -π..π, and the zero vector gives 0. With Y pointing down, positive
            // angles turn clockwise.
            return (float)Math.Atan2(vector.Y, vector.X);
        }

        #endregion geometry

        #region conversions

        public static Point ToPoint(this System.Drawing.Point point)
        {
            return new Point(point.X, point.Y);
        }

        public static Point ToPoint(this System.Drawing.PointF point)
        {
            return new Point(point.X, point.Y);
        }

        public static System.Drawing.PointF ToPointF(this Point point)
        {
            // Narrowing to float loses precision on large coordinates.
            return new System.Drawing.PointF((float)point.X, (float)point.Y);
        }

        public static System.Drawing.PointF ToPointF(this Vector vector)
        {
            return new System.Drawing.PointF((float)vector.X, (float)vector.Y);
        }

        public static Vector ToVector(this System.Drawing.PointF point)
        {
            return new Vector(point.X, point.Y);
        }

        public static Vector ToVector(this Size size)
        {
            return new Vector(size.Width, size.Height);
        }

        public static Size ToSize(this System.Drawing.Size size)
        {
            return new Size(size.Width, size.Height);
        }

        public static Size2 ToSize2(this System.Drawing.Size size)
        {
            return new Size2(size.Width, size.Height);
        }

        public static RectangleF ToRectangleF(this Size2F size)
        {
            return new RectangleF(0, 0, size.Width, size.Height);
        }

        /// <summary>
        /// В SharpDX 4 <see cref="RenderTarget.Transform"/> имеет тип <see cref="RawMatrix3x2"/>.
        /// </summary>
        public static Matrix ToMatrix(this RawMatrix3x2 matrix)
        {
            // Elements are copied in the same row order, M31 and M32 being the translation.
            return new Matrix(matrix.M11, matrix.M12, matrix.M21, matrix.M22, matrix.M31, matrix.M32);
        }

        #endregion conversions

        #region colors

        /// <summary>
        /// Разбирает цвет вида "#AARRGGBB" или "#RRGGBB".
        /// </summary>
        public static Color FromWpfColor(string color)
        {
            // Up to six hex digits are read as RRGGBB and given opaque alpha, so "#FFF" becomes
            // 0x000FFF, not a short form. A null string, non-hex text or more than eight digits
            // throws.
            uint value = uint.Parse(color.TrimStart('#'), System.Globalization.NumberStyles.HexNumber);
            if (color.TrimStart('#').Length <= 6)
                value |= 0xFF000000;

            // For example, "#80FF0000" gives R 255, G 0, B 0, A 128.
            return new Color((byte)(value >> 16), (byte)(value >> 8), (byte)value, (byte)(value >> 24));
        }

        public static Color? ToColor(this string color)
        {
            return string.IsNullOrEmpty(color) ? (Color?)null : FromWpfColor(color);
        }

        public static string ToHtmlColor(this Color color)
        {
            // Alpha always comes first and every part has two digits, which is the form
            // FromWpfColor reads back.
            return $"#{color.A:X2}{color.R:X2}{color.G:X2}{color.B:X2}";
        }

        public static string ToHtmlColor(this Color4 color)
        {
            return ((Color)color).ToHtmlColor();
        }

        public static Color4 SetAlpha(this Color color, float alpha)
        {
            // Alpha is a float from 0 to 1, not a byte.
            return new Color4(color.ToColor3(), alpha);
        }

        public static Color4 SetAlpha(this Color4 color, float alpha)
        {
            return new Color4(color.Red, color.Green, color.Blue, alpha);
        }

        #endregion colors

        #region rendering

        /// <summary>
        /// Сохраняет состояние отрисовки и восстанавливает его при освобождении.
        /// </summary>
        public static IDisposable DrawingStateBlock(this RenderTarget renderTarget)
        {
            // The factory obtained here is released together with the state block.
            var factory = renderTarget.Factory;
            var stateBlock = new DrawingStateBlock(factory);
            renderTarget.SaveDrawingState(stateBlock);

            return new Disposer(() =>
            {
                // State is restored before the block is disposed, because restoring reads from it.
                renderTarget.RestoreDrawingState(stateBlock);
                stateBlock.Dispose();
                factory.Dispose();
            });
        }

        /// <summary>
        /// Ограничивает отрисовку прямоугольником до освобождения результата.
        /// </summary>
        public static IDisposable Clip(this RenderTarget renderTarget, RectangleF rectangle, AntialiasMode antialiasMode)
        {
            // Clips form a stack, so nested results must be disposed in reverse order.
            renderTarget.PushAxisAlignedClip(rectangle, antialiasMode);
            return new Disposer(renderTarget.PopAxisAlignedClip);
        }

        /// <summary>
        /// Рисует растр по центру начала координат; цвет, отличный от белого, закрашивает непрозрачные точки растра.
        /// </summary>
        public static void RenderBitmap(this RenderTarget renderTarget, Bitmap bitmap, Color? color)
        {
            var size = bitmap.Size;
            // The bitmap is centred on the origin, so the caller positions it by the transform. A
            // 32x32 bitmap spans -16..16.
            var rectangle = new RectangleF(-size.Width / 2, -size.Height / 2, size.Width, size.Height);

            // White or no colour draws the pixels as they are, so a white tint equals no tint.
            if (color == null || color.Value == Color.White)
            {
                renderTarget.DrawBitmap(bitmap, rectangle, 1.0f, BitmapInterpolationMode.Linear);
                return;
            }

            using (var tint = new SolidColorBrush(renderTarget, color.Value))
            {
                var antialiasMode = renderTarget.AntialiasMode;
                // Direct2D's FillOpacityMask needs aliased mode. The previous mode is restored
                // afterwards.
                renderTarget.AntialiasMode = AntialiasMode.Aliased;
                renderTarget.FillOpacityMask(bitmap, tint, OpacityMaskContent.Graphics, rectangle, null);
                renderTarget.AntialiasMode = antialiasMode;
            }
        }

        /// <summary>
        /// Рисует растр как <see cref="RenderBitmap"/>, обводя его силуэт цветом <paramref name="outline"/> (если задан).
        /// </summary>
        public static void RenderBitmapWithOutline(this RenderTarget renderTarget, Bitmap bitmap, Color? color, Color? outline)
        {
            if (outline != null)
            {
                var size = bitmap.Size;
                using (var brush = new SolidColorBrush(renderTarget, outline.Value))
                {
                    var antialiasMode = renderTarget.AntialiasMode;
                    renderTarget.AntialiasMode = AntialiasMode.Aliased;
                    // The silhouette is stamped at the eight one-unit neighbours, which leaves a
                    // one-unit border once the bitmap is drawn over it.
                    foreach (var offset in OutlineOffsets)
                    {
                        var rectangle = new RectangleF(offset.X - size.Width / 2, offset.Y - size.Height / 2, size.Width, size.Height);
                        renderTarget.FillOpacityMask(bitmap, brush, OpacityMaskContent.Graphics, rectangle, null);
                    }

                    renderTarget.AntialiasMode = antialiasMode;
                }
            }

            // The bitmap goes last so it covers the outline stamps.
            RenderBitmap(renderTarget, bitmap, color);
        }

        /// <summary>
        /// Рисует текст, обведённый цветом <paramref name="outline"/> (если задан) толщиной <paramref name="width"/>.
        /// </summary>
        public static void DrawTextWithOutline(RenderTarget renderTarget, string text, SharpDX.DirectWrite.TextFormat textFormat, RectangleF rectangle,
            Brush brush, DrawTextOptions options, Color? outline, float width)
        {
            if (outline != null)
            {
                using (var outlineBrush = new SolidColorBrush(renderTarget, outline.Value))
                {
                    foreach (var offset in OutlineOffsets)
                    {
                        // Offsets are scaled by width, so width 2 shifts each copy up to 2 units
                        // on each axis.
                        var outlineRectangle = new RectangleF(rectangle.X + offset.X * width, rectangle.Y + offset.Y * width, rectangle.Width, rectangle.Height);
                        renderTarget.DrawText(text, textFormat, outlineRectangle, outlineBrush, options);
                    }
                }
            }

            renderTarget.DrawText(text, textFormat, rectangle, brush, options);
        }

        #endregion rendering

        /// <summary>
        /// These are the eight neighbours around (0,0), excluding (0,0) itself.
        /// </summary>
        private static readonly Vector2[] OutlineOffsets =
        {
            new Vector2(-1, -1), new Vector2(0, -1), new Vector2(1, -1), new Vector2(-1, 0),
            new Vector2(1, 0), new Vector2(-1, 1), new Vector2(0, 1), new Vector2(1, 1),
        };

        /// <summary>
        /// Runs its action on the first Dispose only.
        /// </summary>
        internal sealed class Disposer : IDisposable
        {
            private Action _action;

            public Disposer(Action action)
            {
                _action = action;
            }

            public void Dispose()
            {
                _action?.Invoke();
                // Clearing the action makes every later Dispose do nothing.
                _action = null;
            }
        }
    }
}
