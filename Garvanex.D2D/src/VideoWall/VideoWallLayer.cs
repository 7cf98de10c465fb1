/*
 * Defines the video wall's three layer kinds: grid, screen items and selection.
 */
namespace Garvanex.D2D.VideoWall
{
	public class VideoWallLayer : EnumLayer<VideoWallLayer.VideoWallLayerType, VideoWallLayer>
	{
		public enum VideoWallLayerType
		{
			Grid,
			Items,
			Selection,
		}
	}
}
