namespace Garvanex.Infrastructure.Ui
{
    /// <summary>
    /// Точка с координатами float для отображения в окне свойств.
    /// </summary>
    public struct UiPointF
    {
        public UiPointF(float x, float y)
        {
            X = x;
            Y = y;
        }

        public float X { get; }

        public float Y { get; }

        public override string ToString()
        {
            return $"{X}; {Y}";
        }
    }
}
