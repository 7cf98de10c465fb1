/*
 * Names the layer kinds that item renderers switch on to decide what, if anything, to draw in each
 * pass.
 */
namespace Garvanex.D2D.Maps
{
    public class MapLayer : EnumLayer<MapLayer.MapLayerType, MapLayer>
    {
        public enum MapLayerType
        {
            Background,
            SlippyMap,
            Sectors,
            Text,
            Items,
            Handles,
            Attribution,
            DebugInfo
        }
    }
}
