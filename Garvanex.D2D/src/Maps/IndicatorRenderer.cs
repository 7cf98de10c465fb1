/*
 * Draws an Indicator map item one layer at a time: OnRender picks the drawing step from the layer
 * type, drawing the icon and then the disconnected marker on the Items layer, a selection handle
 * on the Handles layer, and the title on the Text layer. All steps share the item transform
 * computed by the base class.
 */
using SharpDX;
using SharpDX.Direct2D1;
using Matrix = System.Windows.Media.Matrix;

namespace Garvanex.D2D.Maps
{
	/// <summary>
	/// LM Resource renderer.
	/// </summary>
	public class IndicatorRenderer : MapIconItemRenderer
	{
		/// <summary>
		/// Creates a new instance.
		/// </summary>
		/// <param name="mapRenderer">Graphics renderer.</param>
		public IndicatorRenderer(MapRenderer mapRenderer)
			: base(mapRenderer)
		{
		}

		protected override void OnRender(RenderTarget renderTarget, MapResources resources, IScene scene, MapIconItem sceneItem, MapLayer enumLayer, Matrix itemTransform)
		{
			// Layer types other than these three draw nothing; each cast assumes the caller passes
			// an Indicator.
			switch (enumLayer.LayerType)
			{
				case MapLayer.MapLayerType.Items:
					DrawItem(renderTarget, scene, (Indicator)sceneItem, resources, itemTransform);
					break;
				case MapLayer.MapLayerType.Handles:
					DrawHandles(renderTarget, scene, (Indicator)sceneItem, resources, itemTransform);
					break;
				case MapLayer.MapLayerType.Text:
					DrawTitle(renderTarget, scene, (Indicator)sceneItem, resources, itemTransform);
					break;
			}
		}

		private void DrawHandles(RenderTarget renderTarget, IScene scene, Indicator item, MapResources resources, Matrix itemTransform)
		{
			if (!HasAnyHandle(item)) return;
			DrawItemHandle(renderTarget, scene, item, resources, itemTransform);
		}

		private void DrawItem(RenderTarget renderTarget, IScene scene, Indicator item, MapResources resources, Matrix itemTransform)
		{
			// The disconnected marker is drawn after the icon, so it appears on top of it.
			DrawIcon(new BitmapInfo(item.GetRenderIconId(), GetItemColor(item, resources)), renderTarget, scene, item, resources, itemTransform);
			DrawConnectionStatusIcon(renderTarget, scene, item, resources, itemTransform);
		}

		private void DrawTitle(RenderTarget renderTarget, IScene scene, Indicator item, MapResources resources, Matrix itemTransform)
		{
			if(!item.IsTitleVisible) return;
			string title = item.Title;
			// For example, Title "Pump" with StateTitle "Running" and ShowState true draws "Pump"
			// and "Running" on two lines.
			if (item.ShowState && item.StateTitle != null)
			{
				title = title + System.Environment.NewLine + item.StateTitle;
			}
			// Title can only be null here if no state line was added, because joining null with a
			// string yields a string.
			if (title == null) return;
			DrawItemTitle(title, renderTarget, scene, item, resources, itemTransform);
		}
	}
}
