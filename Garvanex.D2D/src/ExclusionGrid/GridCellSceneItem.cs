/*
 * Render-time copy of a grid cell that draws only on the items layer; the cast assumes the layer
 * is an ExclusionGridLayer.
 */
namespace Garvanex.D2D.ExclusionGrid
{
    public class GridCellSceneItem : GridCell, ISceneItem
    {
        public GridCellSceneItem(GridCell source) : base(source)
        {
        }

        public bool IsDrawableOnLayer(ILayer layer) => ((ExclusionGridLayer) layer).LayerType == ExclusionGridLayer.ExclusionGridLayerType.Items;
    }
}
