/*
 * Draws a GridSceneItem's precomputed lines as 1-pixel dashed strokes with the dotted grid brush,
 * but only when the grid layer is being rendered; calls for any other layer draw nothing.
 */
namespace Garvanex.D2D.ExclusionGrid
{
	using SharpDX.Direct2D1;
	using SharpDX.DirectWrite;

	public class GridRenderer : ExclusionGridItemRenderer
	{
		public override void Render(
			RenderTarget renderTarget,
			SharpDX.DirectWrite.Factory directWriteFactory,
			ExclusionGridResources resources,
			IScene scene,
			ISceneItem sceneItem,
			ExclusionGridLayer enumLayer)
		{
			if (enumLayer.LayerType == ExclusionGridLayer.ExclusionGridLayerType.Grid)
			{
				DrawGrid(renderTarget, (GridSceneItem)sceneItem, resources);
			}
		}

		private void DrawGrid(RenderTarget renderTarget, GridSceneItem item, ExclusionGridResources resources)
		{
			// The factory and the dashed stroke style are created and disposed on each draw call,
			// and aliased mode turns off antialiasing for the lines.
			using (var factory = renderTarget.Factory)
			using (var strokeStyle = new StrokeStyle(factory, new StrokeStyleProperties { DashStyle = DashStyle.Dash }))
			{
				renderTarget.AntialiasMode = AntialiasMode.Aliased;

				foreach (var line in item.Lines)
				{
					renderTarget.DrawLine(
						line.Point1.ToVector2(),
						line.Point2.ToVector2(),
						resources.DottedGridBrush,
						1,
						strokeStyle);
				}
			}
		}
	}
}
