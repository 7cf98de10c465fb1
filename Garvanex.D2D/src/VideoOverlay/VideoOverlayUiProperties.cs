/*
 * Wraps VideoOverlayData for the property grid and adds no properties beyond the base
 * UiProperties.
 */
using Garvanex.Infrastructure;
using Garvanex.Infrastructure.Ui;

namespace Garvanex.D2D.VideoOverlay
{
    public class VideoOverlayUiProperties:UiProperties<VideoOverlayData>
    {
        public VideoOverlayUiProperties(VideoOverlayData scene) : base(scene)
        {
        }
    }
}
