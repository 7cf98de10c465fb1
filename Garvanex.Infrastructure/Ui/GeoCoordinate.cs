namespace Garvanex.Infrastructure.Ui
{
    /// <summary>
    /// Географическая координата (долгота, широта) в градусах.
    /// </summary>
    public struct GeoCoordinate
    {
        public GeoCoordinate(double longitude, double latitude)
        {
            Longitude = longitude;
            Latitude = latitude;
        }

        public double Longitude { get; }

        public double Latitude { get; }
    }
}
