/*
 * Render-time copy of a selection frame that draws only on the selection layer; the cast assumes
 * an ExclusionGridLayer.
 */
namespace Garvanex.D2D.ExclusionGrid
{
    public class SelectionSceneSceneItem : SelectionScene, ISceneItem
    {
        public SelectionSceneSceneItem(SelectionScene source) : base(source)
        {
        }

        public bool IsDrawableOnLayer(ILayer layer) => ((ExclusionGridLayer)layer).LayerType == ExclusionGridLayer.ExclusionGridLayerType.Selection;
    }
}
