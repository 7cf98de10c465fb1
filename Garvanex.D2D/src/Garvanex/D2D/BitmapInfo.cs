/*
 * Converts an icon's bitmap reference between this immutable class and the BitmapData form, in
 * which the color is held as an HTML color string.
 */
using SharpDX;

namespace Garvanex.D2D
{
    /// <summary>
    /// Ссылка на растр иконки и цвет, которым он рисуется.
    /// </summary>
    public class BitmapInfo
    {
        public BitmapInfo(string id, Color? color = null)
        {
            Id = id;
            Color = color;
        }

        public string Id { get; }

        public Color? Color { get; }

        /// <summary>
        /// A null reference gives no value. Otherwise the id is copied and the color is passed
        /// through ToHtmlColor; it stays null when no color is set.
        /// </summary>
        public static BitmapData? GetBitmapData(BitmapInfo bitmapInfo)
        {
            if (bitmapInfo == null)
                return null;

            return new BitmapData { Id = bitmapInfo.Id, Color = bitmapInfo.Color?.ToHtmlColor() };
        }

        public static BitmapInfo GetBitmapInfo(BitmapData bitmapData)
        {
            return new BitmapInfo(bitmapData.Id, bitmapData.Color.ToColor());
        }
    }
}
