namespace Garvanex.D2D
{
    /// <summary>
    /// Масштаб DPI монитора по осям.
    /// </summary>
    public struct DpiScale
    {
        public static readonly DpiScale Default = new DpiScale(1, 1);

        /// <summary>
        /// X and Y are factors, where 1 means unscaled. Scale averages them, so 1.25 and 1.5 give
        /// 1.375.
        /// </summary>
        public DpiScale(double x, double y)
        {
            X = x;
            Y = y;
        }

        public double X { get; }

        public double Y { get; }

        /// <summary>
        /// Средний масштаб.
        /// </summary>
        public double Scale => (X + Y) / 2;
    }
}
