/*
 * Common base fixing layout-template resources and layer types for item renderers.
 */
namespace Garvanex.D2D.LayoutTemplate
{
    public abstract class LayoutTemplateItemRenderer : SceneItemRender<LayoutTemplateResources, LayoutTemplateLayer>
    {
        protected LayoutTemplateItemRenderer()
        {
        }
    }
}
