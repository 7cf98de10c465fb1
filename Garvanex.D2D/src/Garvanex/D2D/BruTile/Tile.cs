namespace Garvanex.D2D.BruTile
{
    /// <summary>
    /// A fetched tile: the encoded image (PNG) as the tile server sent it.
    /// </summary>
    public class Tile
    {
        public Tile(byte[] data)
        {
            // The array is kept as given.
            Data = data;
        }

        public byte[] Data { get; }
    }
}
