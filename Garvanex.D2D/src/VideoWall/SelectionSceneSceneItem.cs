/*
 * Render-time copy of the selection rectangle that reports itself drawable only on the selection
 * layer.
 */
namespace Garvanex.D2D.VideoWall
{
	public class SelectionSceneSceneItem : SelectionScene, ISceneItem
	{
		public SelectionSceneSceneItem(SelectionScene source)
			: base(source)
		{
		}

		public bool IsDrawableOnLayer(ILayer layer)
		{
			return ((VideoWallLayer)layer).LayerType == VideoWallLayer.VideoWallLayerType.Selection;
		}
	}
}
