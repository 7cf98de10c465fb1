namespace Garvanex.D2D.VideoOverlay
{
    /// <summary>
    /// Вид фигуры.
    /// </summary>
    public enum ShapeType
    {
        /// <summary>
        ///     Стандартный.
        /// </summary>
        Default,

        /// <summary>
        ///     Прямоугольник.
        /// </summary>
        Rectangle,

        /// <summary>
        ///     Многоугольник.
        /// </summary>
        Polygon,
        /// <summary>
        /// Ellipse is last, so the values of the earlier members do not change.
        /// </summary>
        Ellipse,
    }

    /// <summary>
    /// Типы элементов видео оверлеев.
    /// </summary>
    public enum VideoOverlayItemType
    {
        /// <summary>
        /// Unknown is the zero value, so a type that was never assigned reads as Unknown.
        /// </summary>
        Unknown,

        Fisheye,

        PosOutput,

        Counter,

        Portal,
        Polyline,
        Polygon,

        Rectangle
    }
}
