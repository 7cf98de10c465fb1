/*
 * Common base that fixes the resources and layer types for all exclusion-grid item renderers.
 */
namespace Garvanex.D2D.ExclusionGrid
{
    public abstract class ExclusionGridItemRenderer : SceneItemRender<ExclusionGridResources, ExclusionGridLayer>
    {
    }
}
