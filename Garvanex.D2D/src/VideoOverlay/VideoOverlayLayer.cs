/*
 * Layer enumeration for video overlay rendering: an Items layer and a Handles layer.
 */
namespace Garvanex.D2D.VideoOverlay
{
    public class VideoOverlayLayer : EnumLayer<VideoOverlayLayer.VideoOverlayLayerType, VideoOverlayLayer>
    {
        public enum VideoOverlayLayerType
        {
            Items,
            Handles
        }
    }
}
