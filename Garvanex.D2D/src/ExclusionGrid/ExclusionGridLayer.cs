/*
 * Defines the three drawing passes, grid, items and selection, that route each scene item to its
 * layer.
 */
namespace Garvanex.D2D.ExclusionGrid
{
    public class ExclusionGridLayer : EnumLayer<ExclusionGridLayer.ExclusionGridLayerType, ExclusionGridLayer>
    {
        public enum ExclusionGridLayerType
        {
            Grid = 0,
            Items = 1,
            Selection = 2
        }
    }
}
