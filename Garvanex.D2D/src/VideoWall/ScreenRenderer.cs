/*
 * Draws a screen on the items layer: a 2-pixel frame with the cell frame brush if the screen is
 * used, then its title inside the cell rectangle; calls for other layers draw nothing.
 */
namespace Garvanex.D2D.VideoWall
{
	using SharpDX.Direct2D1;
	using SharpDX.DirectWrite;

	public class ScreenRenderer : VideoWallItemRenderer
	{
		public override void Render(
			RenderTarget renderTarget,
			SharpDX.DirectWrite.Factory directWriteFactory,
			VideoWallResources resources,
			IScene scene,
			ISceneItem sceneItem,
			VideoWallLayer enumLayer)
		{
			if (enumLayer.LayerType == VideoWallLayer.VideoWallLayerType.Items)
			{
				DrawItem(renderTarget, (ScreenSceneItem)sceneItem, resources);
			}
		}

		private void DrawItem(RenderTarget renderTarget, ScreenSceneItem item, VideoWallResources resources)
		{
			renderTarget.AntialiasMode = AntialiasMode.Aliased;

			if (item.IsUsed)
			{
				renderTarget.DrawRectangle(item.Rectangle.ToRectangleF(), resources.CellFrameBrush, 2.0f);
			}

			// Title here is the label ScreenSceneItem built with GetTitle, so used screens show
			// their index.
			if (item.Title != null)
			{
				renderTarget.DrawText(
					item.Title,
					resources.PlaceholderTitleTextFormat,
					item.Rectangle.ToRectangleF(),
					resources.ItemTitleBrush);
			}
		}
	}
}
