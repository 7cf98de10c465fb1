namespace Garvanex.Infrastructure.Ui
{
    /// <summary>
    /// Размер со сторонами float для отображения в окне свойств.
    /// </summary>
    public struct UiSizeF
    {
        public UiSizeF(float width, float height)
        {
            Width = width;
            Height = height;
        }

        public float Width { get; }

        public float Height { get; }

        public override string ToString()
        {
            return $"{Width}; {Height}";
        }
    }
}
