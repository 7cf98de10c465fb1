// Stand-in for BruTile's Extent (the BruTile library is not on NuGet): a rectangle in schema units.
namespace BruTile
{
    /// <summary>
    /// Axis-aligned rectangle in the units of a tile schema (metres for spherical mercator), Y pointing up.
    /// </summary>
    public struct Extent
    {
        public Extent(double minX, double minY, double maxX, double maxY)
        {
            MinX = minX;
            MinY = minY;
            MaxX = maxX;
            MaxY = maxY;
        }

        public double MinX { get; }
        public double MinY { get; }
        public double MaxX { get; }
        public double MaxY { get; }

        public double Width => MaxX - MinX;
        public double Height => MaxY - MinY;
        public double Area => Width * Height;
    }
}
