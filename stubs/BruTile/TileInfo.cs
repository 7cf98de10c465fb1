// Stand-in for BruTile's TileInfo (the BruTile library is not on NuGet): a tile's index and extent.
namespace BruTile
{
    public class TileInfo
    {
        public TileIndex Index { get; set; }
        public Extent Extent { get; set; }
    }
}
