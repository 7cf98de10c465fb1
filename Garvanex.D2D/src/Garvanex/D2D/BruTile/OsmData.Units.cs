using BruTile;

namespace Garvanex.D2D.BruTile
{
    public partial class OsmData
    {
        /// <summary>
        /// Schema units per client pixel of a scene whose view port shows extent.
        /// </summary>
        public static double GetUnits(ISceneData data, Extent extent)
        {
            // For example, an extent 2000 units wide shown in a 500-pixel view port at scale 2
            // gives 2 units per pixel.
            return extent.Width / (data.ViewPort.Width * data.ScaleVector.X);
        }

        /// <summary>
        /// Schema units per client pixel of a scene whose bounds show the whole schema.
        /// </summary>
        public static double GetUnits(ISceneData data, ITileSchema schema)
        {
            // This uses Bounds, not ViewPort, so the result does not depend on panning.
            return schema.Extent.Width / (data.Bounds.Width * data.ScaleVector.X);
        }
    }
}
