/*
 * Render-time copy of a screen whose Title becomes the composed label; it is drawn only on the
 * items layer.
 */
namespace Garvanex.D2D.VideoWall
{
	public class ScreenSceneItem : Screen, ISceneItem
	{
		public ScreenSceneItem(Screen source)
			: base(source)
		{
			Title = source.GetTitle();
		}

		public bool IsDrawableOnLayer(ILayer layer)
		{
			return ((VideoWallLayer)layer).LayerType == VideoWallLayer.VideoWallLayerType.Items;
		}
	}
}
