/*
 * Base for video wall item renderers, tying them to video wall resources and layers.
 */
namespace Garvanex.D2D.VideoWall
{
	public abstract class VideoWallItemRenderer : SceneItemRender<VideoWallResources, VideoWallLayer>
	{
	}
}
