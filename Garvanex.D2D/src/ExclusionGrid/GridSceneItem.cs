/*
 * Computes the grid lines once per Compute call: two border lines along the top and left edges,
 * then one horizontal line below each row and one vertical line right of each column, so the array
 * holds rows + columns + 2 lines.
 */
namespace Garvanex.D2D.ExclusionGrid
{
	public class GridSceneItem : Grid, ISceneItem
	{
		public readonly Line[] Lines;

		public GridSceneItem(Grid source, ExclusionGridData sceneData)
			: base(source)
		{
			Lines = new Line[sceneData.GridSize.Height + sceneData.GridSize.Width + 2];

			int lineIndex = 0;
			Lines[lineIndex++] = new Line(0, 0, (float)source.Width, 0);
			Lines[lineIndex++] = new Line(0, 0, 0, (float)source.Height);

			// With Height 300 and 3 rows the step is 100, so horizontal lines sit at 100, 200 and
			// 300; only these lines are shifted by Location.
			var heightDimension = source.Height / sceneData.GridSize.Height;

			for (int i = 0; i < sceneData.GridSize.Height; i++)
			{
				Lines[lineIndex++] = new Line(0, (float)(heightDimension * (i + 1)), (float)source.Width, (float)(heightDimension * (i + 1)))
					.Offset(source.Location.ToVector2().ToVector());
			}

			var widthDimension = source.Width / sceneData.GridSize.Width;

			for (int i = 0; i < sceneData.GridSize.Width; i++)
			{
				Lines[lineIndex++] = new Line((float)(widthDimension * (i + 1)), 0, (float)(widthDimension * (i + 1)), (float)source.Height);
			}
		}

		public bool IsDrawableOnLayer(ILayer layer)
		{
			return ((ExclusionGridLayer)layer).LayerType == ExclusionGridLayer.ExclusionGridLayerType.Grid;
		}
	}
}
