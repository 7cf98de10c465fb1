namespace Garvanex.Infrastructure.Ui
{
    /// <summary>
    /// Положение карты: центр и масштаб (уровень тайлов Zoom или, если не 0, относительный RelativeZoom).
    /// </summary>
    public struct GeoPosition
    {
        public GeoCoordinate Coordinate { get; set; }

        public double Zoom { get; set; }

        public double RelativeZoom { get; set; }
    }
}
