// Stand-in for BruTile's Resolution (the BruTile library is not on NuGet): the scale of one zoom level.
namespace BruTile
{
    public struct Resolution
    {
        public Resolution(double unitsPerPixel)
        {
            UnitsPerPixel = unitsPerPixel;
        }

        /// <summary>
        /// Schema units covered by one pixel of a tile.
        /// </summary>
        public double UnitsPerPixel { get; }
    }
}
