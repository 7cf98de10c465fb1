/*
 * Draws the drag-selection rectangle as a lightly filled box with a solid border, and only on the
 * Handles layer.
 */
using System.Windows;
using SharpDX.Direct2D1;
using SharpDX.DirectWrite;
using Factory = SharpDX.DirectWrite.Factory;

namespace Garvanex.D2D.Maps
{
	/// <summary>
	/// LM Local map renderer.
	/// </summary>
	public class SelectionRectangleRenderer : MapItemRenderer
	{
		public SelectionRectangleRenderer(MapRenderer mapRenderer)
			: base(mapRenderer)
		{
		}

		#region MapItemRenderer Members

		public override void Render(
			RenderTarget renderTarget,
			Factory directWriteFactory,
			MapResources resources,
			IScene scene,
			ISceneItem sceneItem,
			MapLayer layer)
		{
			if(layer.LayerType == MapLayer.MapLayerType.Handles)
				DrawHandles(renderTarget, scene, (SelectionRectangle)sceneItem, resources);
		}

		private void DrawHandles(RenderTarget renderTarget, IScene scene, SelectionRectangle item, MapResources resources)
		{
			// The corners are mapped through scene.Matrix, so only the base matrix is left for the
			// target; aliased mode draws the edges without antialiasing.
			renderTarget.Transform = scene.BaseMatrix.ToMatrix3X2();
			renderTarget.AntialiasMode = AntialiasMode.Aliased;
			Point p1 = scene.Matrix.Transform(item.Rectangle.TopLeft);
			Point p2 = scene.Matrix.Transform(item.Rectangle.BottomRight);
			// Building a Rect from two points orders the corners, so a rectangle dragged in any
			// direction still has positive width and height.
			SharpDX.RectangleF rect = new Rect(p1, p2).ToRectangleF();
			using (var brush = new SolidColorBrush(renderTarget, resources.HandleSelectedBrushColor))
			using (var fillBrush = new SolidColorBrush(renderTarget, resources.HandleSelectedBrushColor, new BrushProperties { Opacity = 0.1f }))
			{
				// The fill uses the same color at 0.1 opacity and comes first, so the border is
				// drawn over it.
				renderTarget.FillRectangle(rect, fillBrush);
				renderTarget.DrawRectangle(rect, brush);
			}
		}

		#endregion
	}
}
