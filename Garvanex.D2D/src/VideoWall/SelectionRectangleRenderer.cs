/*
 * Draws the selection on the selection layer as a translucent fill followed by a 2-pixel frame
 * over the same rectangle; calls for other layers draw nothing.
 */
namespace Garvanex.D2D.VideoWall
{
	using SharpDX.Direct2D1;
	using SharpDX.DirectWrite;

	public class SelectionRectangleRenderer : VideoWallItemRenderer
	{
		public override void Render(
			RenderTarget renderTarget,
			SharpDX.DirectWrite.Factory directWriteFactory,
			VideoWallResources resources,
			IScene scene,
			ISceneItem sceneItem,
			VideoWallLayer enumLayer)
		{
			if (enumLayer.LayerType == VideoWallLayer.VideoWallLayerType.Selection)
			{
				DrawSelection(renderTarget, (SelectionSceneSceneItem)sceneItem, resources);
			}
		}

		private void DrawSelection(RenderTarget renderTarget, SelectionSceneSceneItem sceneItem, VideoWallResources resources)
		{
			renderTarget.AntialiasMode = AntialiasMode.Aliased;
			// The fill goes first so that the frame is painted over it.
			renderTarget.FillRectangle(sceneItem.Rectangle.ToRectangleF(), resources.SelectionFillBrush);
			renderTarget.DrawRectangle(sceneItem.Rectangle.ToRectangleF(), resources.SelectionFrameBrush, 2.0f);
		}
	}
}
