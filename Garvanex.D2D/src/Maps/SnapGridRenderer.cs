using System.Windows;
using SharpDX;
using SharpDX.Direct2D1;
using SharpDX.DirectWrite;
using Factory = SharpDX.DirectWrite.Factory;

namespace Garvanex.D2D.Maps
{
	/// <summary>
	/// SnapGridItem renderer.
	/// </summary>
	public class SnapGridRenderer : MapItemRenderer
	{
		/// <summary>
		/// Creates a new instance.
		/// </summary>
		/// <param name="mapRenderer">Map renderer.</param>
		public SnapGridRenderer(MapRenderer mapRenderer)
			: base(mapRenderer)
		{
		}

		/// <summary>
		/// Render method.
		/// </summary>
		/// <param name="renderTarget">Render target.</param>
		/// <param name="directWriteFactory">DirectwriteFactory.</param>
		/// <param name="resources">Resources.</param>
		/// <param name="scene">Scene info.</param>
		/// <param name="sceneItem">SceneItem to render.</param>
		/// <param name="enumLayer">The layer.</param>
		public override void Render(RenderTarget renderTarget, Factory directWriteFactory, MapResources resources, IScene scene, ISceneItem sceneItem, MapLayer enumLayer)
		{
			switch (enumLayer.LayerType)
			{
				case MapLayer.MapLayerType.Background:
					DrawGrid(renderTarget, scene, (SnapGrid)sceneItem, resources);
					break;
				case MapLayer.MapLayerType.DebugInfo:
					DrawPoints(renderTarget, scene, (SnapGrid) sceneItem, resources);
					break;
			}
		}

		/// <summary>
		/// Draws the grid perpendicular to the SceneData bounds.
		/// </summary>
		/// <param name="renderTarget">The render target.</param>
		/// <param name="scene">The render scene grid.</param>
		/// <param name="snapGrid">The grid item.</param>
		/// <param name="resources">The resources.</param>
		private void DrawGrid(RenderTarget renderTarget, IScene scene, SnapGrid snapGrid, MapResources resources)
		{
			// A hidden grid draws nothing.
			if (!snapGrid.IsVisible) return;
			Size scaledGridSize = snapGrid.GetScaledSize();
			Rect viewPort = snapGrid.SceneData.ViewPort;
			Vector scale = snapGrid.SceneData.ScaleVector;
			var center = scene.Bounds.Center();
			var leftDifference = center.X % scaledGridSize.Width;
			var topDifference = center.Y % scaledGridSize.Height;
			// Starts one cell before the viewport and is shifted by the center offset, so the
			// lines match SnapGrid.GetClosestPoint.
			double left = viewPort.Left - (viewPort.Left % scaledGridSize.Width) - scaledGridSize.Width + leftDifference;
			// Ends one cell past the viewport so partly visible cells still get both border lines.
			double right = viewPort.Right - (viewPort.Right % scaledGridSize.Width) + scaledGridSize.Width + leftDifference;
			double bottom;
			for (double i = left; i <= right; i += scaledGridSize.Width)
			{
				// Line thickness is the inverse of the scale, for example 0.5 at scale 2.
				renderTarget.DrawLine(new Vector2((float)i, (float)viewPort.Top), new Vector2((float)i, (float)viewPort.Bottom), resources.CameraSectorNormalBrush, (float)(1 / scale.X));
			}

			// Same as the vertical pass, using heights and the top offset.
			double top = viewPort.Top - (viewPort.Top % scaledGridSize.Height) - scaledGridSize.Height + topDifference;
			bottom = viewPort.Bottom - (viewPort.Bottom % scaledGridSize.Height) + scaledGridSize.Height + topDifference;
			for (double i = top; i <= bottom; i += scaledGridSize.Height)
			{
				renderTarget.DrawLine(new Vector2((float)viewPort.Left, (float)i), new Vector2((float)viewPort.Right, (float)i), resources.CameraSectorNormalBrush, (float)(1 / scale.Y));
			}
		}

		private void DrawPoints(RenderTarget renderTarget, IScene scene, SnapGrid snapGrid, MapResources resources)
		{
			if (!snapGrid.IsVisible) return;
			var vector = snapGrid.SceneData.ScaleVector;
		}
	}
}
