/*
 * Per-render copy of a Viewport that reports itself drawable only on the Items layer of a
 * LayoutTemplateLayer.
 */
namespace Garvanex.D2D.LayoutTemplate
{
    public class ViewportSceneItem : Viewport, ISceneItem
    {
        public ViewportSceneItem(Viewport source)
            : base(source)
        {
        }

        public bool IsDrawableOnLayer(ILayer layer)
        {
            return ((LayoutTemplateLayer)layer).LayerType == LayoutTemplateLayer.LayoutTemplateLayerType.Items;
        }
    }
}
