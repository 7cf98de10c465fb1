/*
 * Block of grid cells kept in cell units and placed in scene coordinates by scaling with the size
 * of one cell; it carries exclusion and selection flags that the copy constructor carries over.
 */
namespace Garvanex.D2D.ExclusionGrid
{
	using System.Windows;
	using SharpDX;

	public class GridCell : SceneItem
	{
		public readonly Rectangle Cell;

		public GridCell(Rectangle cell, ExclusionGridData sceneData)
		{
			Cell = cell;

			// Size of one cell, e.g. a scene 400 high with 4 rows gives 100, so a cell at Top 1
			// with Height 2 spans 100 to 300.
			var heightDimension = sceneData.Size.Height / sceneData.GridSize.Height;
			var widthDimension = sceneData.Size.Width / sceneData.GridSize.Width;

			Rectangle = new Rect(
				widthDimension * Cell.Left,
				heightDimension * Cell.Top,
				widthDimension * Cell.Width,
				heightDimension * Cell.Height);
		}

		public GridCell(GridCell other)
			: base(other)
		{
			Cell = other.Cell;
			IsExcluded = other.IsExcluded;
			SelectionMode = other.SelectionMode;
		}

		public bool IsExcluded { get; set; }

		public SelectionMode SelectionMode { get; set; }

		public override object Clone()
		{
			return new GridCell(this);
		}

		public override ISceneItem Compute(ISceneData sceneData, System.TimeSpan renderTime)
		{
			return new GridCellSceneItem(this);
		}
	}
}
