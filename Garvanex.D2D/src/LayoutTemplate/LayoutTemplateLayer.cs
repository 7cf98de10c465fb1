/*
 * Declares the three layers of a layout template scene: grid, items and selection.
 */
namespace Garvanex.D2D.LayoutTemplate
{
    public class LayoutTemplateLayer : EnumLayer<LayoutTemplateLayer.LayoutTemplateLayerType, LayoutTemplateLayer>
    {
        public enum LayoutTemplateLayerType
        {
            Grid,
            Items,
            Selection
        }
    }
}
