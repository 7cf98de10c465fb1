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
    }
}
