/*
 * Scene item that covers the whole scene: it takes its size from the scene data, reports the
 * data's bounds as visible, and Compute turns it into a GridSceneItem holding the lines to draw.
 */
namespace Garvanex.D2D.ExclusionGrid
{
	using System.Windows;

	public class Grid : SceneItem
	{
		public Grid(ExclusionGridData sceneData)
		{
			Location = new Point(0, 0);
			Size = sceneData.Size;
		}

		public Grid(Grid other)
			: base(other)
		{
		}

		public override object Clone()
		{
			return new Grid(this);
		}

		public override ISceneItem Compute(ISceneData sceneData, System.TimeSpan renderTime)
		{
			return new GridSceneItem(this, (ExclusionGridData)sceneData);
		}

		protected override Rect GetVisibleBounds(ISceneData sceneData)
		{
			return sceneData.Bounds;
		}
	}
}
