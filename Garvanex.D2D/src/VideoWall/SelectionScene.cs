/*
 * Selection rectangle kept in cell units and placed in scene coordinates like a screen; Compute
 * wraps it in a SelectionSceneSceneItem.
 */
namespace Garvanex.D2D.VideoWall
{
	using System.Windows;
	using SharpDX;

	public class SelectionScene : SceneItem
	{
		public readonly Rectangle Cell;

		public SelectionScene(Rectangle cell, VideoWallData sceneData)
		{
			Cell = cell;

			// For example, width 800 with 4 columns gives 200 per column, so Left 1 with Width 2
			// spans 200 to 600.
			var heightDimension = sceneData.Size.Height / sceneData.GridSize.Height;
			var widthDimension = sceneData.Size.Width / sceneData.GridSize.Width;

			Rectangle = new Rect(
				widthDimension * Cell.Left,
				heightDimension * Cell.Top,
				widthDimension * Cell.Width,
				heightDimension * Cell.Height);
		}

		public SelectionScene(SelectionScene other)
			: base(other)
		{
			Cell = other.Cell;
		}

		public override object Clone()
		{
			return new SelectionScene(this);
		}

		public override ISceneItem Compute(ISceneData sceneData, System.TimeSpan renderTime)
		{
			return new SelectionSceneSceneItem(this);
		}
	}
}
