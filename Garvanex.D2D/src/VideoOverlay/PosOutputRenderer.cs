/*
 * Draws PosOutput items in two passes, chosen by the layer type. The Items pass fills and outlines
 * the rectangle, then paints the item's icon just inside its top-left corner. The Handles pass
 * draws a highlight outline and round handles at the points from PosOutput.CalculateHandles. Other
 * layer types draw nothing.
 */
namespace Garvanex.D2D.VideoOverlay
{
	using System.Windows.Media;
	using Garvanex.Infrastructure;
	using SharpDX;
	using SharpDX.Direct2D1;
	using SharpDX.DirectWrite;
	using Brush = SharpDX.Direct2D1.Brush;
	using Color = SharpDX.Color;
	using Factory = SharpDX.DirectWrite.Factory;
	using Matrix = System.Windows.Media.Matrix;
	using Point = System.Windows.Point;

	/// <remarks/>
	public class PosOutputRenderer : SceneItemRender<VideoOverlayResources, VideoOverlayLayer>
	{
		public override void Render(RenderTarget renderTarget, Factory directWriteFactory, VideoOverlayResources resources, IScene scene, ISceneItem sceneItem, VideoOverlayLayer enumLayer)
		{
			switch (enumLayer.LayerType)
			{
				case VideoOverlayLayer.VideoOverlayLayerType.Items:
					// The cast throws if sceneItem is not a PosOutput.
					DrawItem(renderTarget, scene, (PosOutput) sceneItem, resources);
					break;

				case VideoOverlayLayer.VideoOverlayLayerType.Handles:
					DrawHandles(renderTarget, scene, (PosOutput) sceneItem, resources);
					break;
			}
		}

		/// <remarks/>
		/// <param name="renderTarget"></param>
		/// <param name="sceneData"></param>
		/// <param name="item"></param>
		/// <param name="resources"></param>
		private void DrawHandles(RenderTarget renderTarget, IScene sceneData, PosOutput item, VideoOverlayResources resources)
		{
			// Hovering alone gives only the outline, and round handles also need Active or
			// Selected. An item that is Active but neither Selected nor MouseOver draws nothing,
			// because this outer test fails first.
			if (item.Status.HasFlag(ItemStatuses.Selected) ||
				item.Status.HasFlag(ItemStatuses.MouseOver))
			{
				Brush handleBrush = VideoOverlayItemRendererHelper.GetHandleBrush(item.Status, resources);

				// Draw bounding rectangle.
				renderTarget.DrawRectangle(Helpers.ToRectangleF(item.Rectangle), handleBrush, 2);

				if (item.Status.HasFlag(ItemStatuses.Active) ||
					item.Status.HasFlag(ItemStatuses.Selected))
				{
					foreach (var pair in PosOutput.CalculateHandles(item))
					{
						VideoOverlayItemRendererHelper.DrawRoundHandle(renderTarget, Helpers.ToVector2(pair.Value), item.Status, resources);
					}
				}
			}
		}

		/// <remarks/>
		/// <param name="renderTarget"></param>
		/// <param name="scene"></param>
		/// <param name="item"></param>
		/// <param name="resources"></param>
		private void DrawItem(RenderTarget renderTarget, IScene scene, PosOutput item, VideoOverlayResources resources)
		{
			renderTarget.FillRectangle(Helpers.ToRectangleF(item.Rectangle), resources.FillBrush);
			renderTarget.DrawRectangle(Helpers.ToRectangleF(item.Rectangle), resources.ControlBrush, 2);

			// A missing icon id or bitmap leaves only the filled rectangle.
			if (item.IconId == null)
			{
				return;
			}

			// BitmapInfo carries white as the tint passed to RenderBitmap.
			BitmapInfo bitmapInfo = new BitmapInfo(item.IconId, Color.White);

			// Get source bitmap.
			Bitmap bitmap = resources.GetBitmap(bitmapInfo.Id, renderTarget);

			if (bitmap == null)
			{
				return;
			}

			Matrix matrix = scene.Matrix;
			// The corner is mapped to view coordinates with scene.Matrix and inset by 2. For
			// example, a corner mapped to (100,40) gives a translation of (102,42) before
			// BaseMatrix. The icon is placed by the scene matrix but not scaled by it.
			Point pt = matrix.Transform(item.Rectangle.TopLeft);

			Matrix iconMatrix = new Matrix();
			iconMatrix.Translate(pt.X + 2, pt.Y + 2);
			iconMatrix *= scene.BaseMatrix;

			Color? color = bitmapInfo.Color;

			// The clip is set before Transform changes, so it uses the outer transform and cuts
			// off any part of the icon outside the item. The state block restores the previous
			// Transform afterwards.
			using (HelpersD2D.Clip(renderTarget, Helpers.ToRectangleF(item.Rectangle), AntialiasMode.Aliased))
			using (HelpersD2D.DrawingStateBlock(renderTarget))
			{
				renderTarget.Transform = Helpers.ToMatrix3X2(iconMatrix);
				HelpersD2D.RenderBitmap(renderTarget, bitmap, color);
			}
		}
	}
}
