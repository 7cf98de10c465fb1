using System.Windows;
using SharpDX;
using SharpDX.Direct2D1;
using SharpDX.DirectWrite;
using Factory = SharpDX.DirectWrite.Factory;
using Matrix = System.Windows.Media.Matrix;
using Point = System.Windows.Point;
using TextAlignment = SharpDX.DirectWrite.TextAlignment;

namespace Garvanex.D2D.Maps
{
	/// <summary>
	/// Abstract Laser Mapping layer renderer.
	/// </summary>
	public abstract class MapIconItemRenderer : MapItemRenderer
	{
		/// <summary>
		/// Creates a new instance.
		/// </summary>
		/// <param name="mapRenderer">Graphics renderer.</param>
		public MapIconItemRenderer(MapRenderer mapRenderer) : base(mapRenderer)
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
		/// <param name="enumLayer">Rendering layer.</param>
		public override void Render(RenderTarget renderTarget, Factory directWriteFactory, MapResources resources, IScene scene, ISceneItem sceneItem, MapLayer enumLayer)
		{
			// Every item given to this renderer must be a MapIconItem, or the cast throws.
			var item = (MapIconItem)sceneItem;
			// Transform to the item (transform is reverse transpose)
			Point center = scene.Matrix.Transform(item.Center);

			// WPF matrices apply left to right, so the item is moved to its transformed center
			// first and BaseMatrix is applied after that.
			Matrix itemTransform = Matrix.Identity;
			itemTransform.Translate(center.X, center.Y);
			itemTransform *= scene.BaseMatrix;
			OnRender(renderTarget, resources, scene, item, enumLayer, itemTransform);
		}

		/// <summary>
		/// Draws the object to indicate that it is disconnected.
		/// </summary>
		/// <param name="renderTarget">The render target.</param>
		/// <param name="scene">The scene.</param>
		/// <param name="item">The item.</param>
		/// <param name="resources">The resources.</param>
		/// <param name="itemTransform">The item transform.</param>
		protected void DrawConnectionStatusIcon(RenderTarget renderTarget, IScene scene, MapIconItem item, MapResources resources, Matrix itemTransform)
		{
			// Tested as a flag, so Disconnected combined with other status bits still shows the
			// icon.
			if ((item.ConnectionStatus & ConnectionStatus.Disconnected) != 0)
			{
				var transform = GetIconScaleTransform(scene, item);
				var bitmap = resources.GetBitmap(MapResources.DisconnectedBitmapInfo.Id, renderTarget);
				if (bitmap != null)
				{
					var offsetTranslate = Matrix.Identity;
					// Offset by minus one width and zero height, so the marker lies left of the
					// item center and extends downward from it.
					offsetTranslate.Translate(-bitmap.Size.Width, 0 * bitmap.Size.Height);
					var disconnectedTransform = offsetTranslate * transform * itemTransform;
					renderTarget.Transform = disconnectedTransform.ToMatrix3X2();

					HelpersD2D.RenderBitmapWithOutline(renderTarget, bitmap, MapResources.DisconnectedBitmapInfo.Color, item.IconOutlineColor);
				}
			}
		}

		/// <summary>
		/// Draws the default icon.
		/// </summary>
		/// <param name="renderTarget">The render target.</param>
		/// <param name="scene">The scene.</param>
		/// <param name="item">The item.</param>
		/// <param name="resources">The resources.</param>
		/// <param name="itemTransform">The item transform.</param>
		protected void DrawDefaultIcon(RenderTarget renderTarget, IScene scene, MapIconItem item, MapResources resources, Matrix itemTransform)
		{
			var info = new BitmapInfo(item.GetRenderIconId(), GetItemColor(item, resources));
			DrawIcon(info, renderTarget, scene, item, resources, itemTransform);
		}

		/// <summary>
		/// Draws the default title.
		/// </summary>
		/// <remarks>Does nothing if title is not visible or null.</remarks>
		/// <param name="renderTarget">The render target.</param>
		/// <param name="scene">The scene.</param>
		/// <param name="item">The item.</param>
		/// <param name="resources">The resources.</param>
		/// <param name="itemTransform">The item transform.</param>
		protected void DrawDefaultTitle(RenderTarget renderTarget, IScene scene, MapIconItem item, MapResources resources, Matrix itemTransform)
		{
			if (!item.IsTitleVisible || item.Title == null) return;
			DrawItemTitle(item.Title, renderTarget, scene, item, resources, itemTransform);
		}

		/// <summary>
		/// Draws an icon.
		/// </summary>
		/// <param name="bitmapInfo">The bitmap information.</param>
		/// <param name="renderTarget">The render target.</param>
		/// <param name="scene">The scene.</param>
		/// <param name="item">The item.</param>
		/// <param name="resources">The resources.</param>
		/// <param name="itemTransform">The item transform.</param>
		protected void DrawIcon(BitmapInfo bitmapInfo, RenderTarget renderTarget, IScene scene, MapIconItem item, MapResources resources, Matrix itemTransform)
		{
			// Items with no icon id draw nothing. A bitmap missing from resources is skipped as
			// well.
			if (bitmapInfo.Id == null) return;
			var bitmap = resources.GetBitmap(bitmapInfo.Id, renderTarget);
			if (bitmap != null)
			{
				var scaleTransform = GetIconScaleTransform(scene, item);
				var translateTransform = Matrix.Identity;
				// Centers the bitmap on the item point before scaling. A 16x16 bitmap gets offset
				// (-8, -8).
				translateTransform.Translate(-.5 * bitmap.Size.Width, -.5 * bitmap.Size.Height);
				var matrix = translateTransform * scaleTransform * itemTransform;
				renderTarget.Transform = matrix.ToMatrix3X2();

				HelpersD2D.RenderBitmapWithOutline(renderTarget, bitmap, bitmapInfo.Color, item.IconOutlineColor);
			}
		}

		/// <summary>
		/// Draw item handle.
		/// </summary>
		/// <param name="renderTarget">Render target.</param>
		/// <param name="scene">Scene info.</param>
		/// <param name="item">Rendered item.</param>
		/// <param name="resources">Resources.</param>
		/// <param name="itemTransform">Item Transform.</param>
		protected void DrawItemHandle(RenderTarget renderTarget, IScene scene, MapIconItem item, MapResources resources, Matrix itemTransform)
		{
			if (!HasAnyHandle(item)) return;
			// Transform to the item (transform is reverse transpose)
			Matrix finalTransform = GetItemScaleTransform(scene, item) * itemTransform;

			renderTarget.Transform = finalTransform.ToMatrix3X2();

			// Ring radius is half the IconSize diagonal plus a 5-unit margin. The margin is
			// divided by Scale*IconScale so it keeps its size after scaling. For 16x16 with Scale
			// 2 and IconScale 1: 11.31 + 2.5 = 13.81, which becomes about 27.6 on screen at DPI
			// scale 1.
			double minDimension = new Vector(item.IconSize.Width, item.IconSize.Height).Length / 2 + 5 / (item.Scale * item.IconScale);

			// CreateHandleBrush returns null for renderer kinds or statuses it doesn't handle.
			// using accepts null, and the check below then skips drawing.
			using (var brush = CreateHandleBrush(renderTarget, item.Status, resources))
			{
				if (brush != null)
				{
					// Stroke width is divided by the same scale, so the ring line stays 3 units
					// times DPI scale.
					renderTarget.DrawEllipse(new Ellipse(new Vector2(0, 0), (float)minDimension, (float)minDimension), brush, (float)(3 / (item.Scale * item.IconScale)));
				}
			}
		}

		/// <summary>
		/// Draws item title.
		/// </summary>
		/// <remarks>Title</remarks>
		/// <param name="title">Item title text.</param>
		/// <param name="renderTarget">Render target.</param>
		/// <param name="scene">Scene.</param>
		/// <param name="item">Rendered item.</param>
		/// <param name="resources">Resources.</param>
		/// <param name="itemTransform">Item Transform.</param>
		protected void DrawItemTitle(string title, RenderTarget renderTarget, IScene scene, MapIconItem item, MapResources resources, Matrix itemTransform)
		{
			// TitlePlacement.None draws no title, so no brush is created.
			if (item.TitlePlacement == TitlePlacement.None) return;
			using (var textBrush = CreateItemTitleBrush(renderTarget, item, resources))
			{
				Matrix textScaleTransform = GetTextScaleTransform(scene, item);
				Matrix finalTransform = textScaleTransform * itemTransform;
				renderTarget.Transform = finalTransform.ToMatrix3X2();
				// MapItemTitleFormat is shared and changed here. Every placement below sets both
				// alignments, so settings from one item never carry over to the next.
				var textFormat = resources.MapItemTitleFormat;
				// Gap from the icon center to the text, in text space: half the scaled icon height
				// plus 5, divided by the text scale. Height 16, IconScale 1, M11 2 gives (8 + 5) /
				// 2 = 6.5.
				float iconOffset = (float)((item.IconSize.Height / 2.0 * item.IconScale + 5.0) / textScaleTransform.M11);
				RectangleF textRectangle;
				switch (item.TitlePlacement)
				{
					case TitlePlacement.Right:
						textFormat.TextAlignment = TextAlignment.Leading;
						textFormat.ParagraphAlignment = ParagraphAlignment.Center;
						// The title box is always 200x80. Here it starts iconOffset to the right
						// and is centered vertically from -40 to 40.
						textRectangle = new RectangleF(iconOffset, -40, 200, 80);
						break;
					case TitlePlacement.Top:
						textFormat.TextAlignment = TextAlignment.Center;
						textFormat.ParagraphAlignment = ParagraphAlignment.Far;
						// The box ends iconOffset above the center. Far alignment keeps the text
						// against the icon.
						textRectangle = new RectangleF(-100, -iconOffset - 80, 200, 80);
						break;
					case TitlePlacement.Left:
						textFormat.TextAlignment = TextAlignment.Trailing;
						textFormat.ParagraphAlignment = ParagraphAlignment.Center;
						// The box ends iconOffset left of the center. Trailing alignment keeps the
						// text against the icon.
						textRectangle = new RectangleF(-iconOffset - 200, -40, 200, 80);
						break;
					case TitlePlacement.None:
						return;
					// Default, Bottom and any other value put the box iconOffset below the center.
					case TitlePlacement.Default:
					case TitlePlacement.Bottom:
					default:
						textFormat.TextAlignment = TextAlignment.Center;
						textFormat.ParagraphAlignment = ParagraphAlignment.Near;
						textRectangle = new RectangleF(-100, iconOffset, 200, 80);
						break;
				}
				HelpersD2D.DrawTextWithOutline(renderTarget, title, textFormat, textRectangle, textBrush, DrawTextOptions.None, item.TitleOutlineColor, 1f);
			}
		}

		/// <summary>
		/// Gets the icon scaling transform.
		/// </summary>
		/// <param name="scene">The scene.</param>
		/// <param name="item">The item.</param>
		/// <returns></returns>
		protected Matrix GetIconScaleTransform(IScene scene, MapIconItem item)
		{
			// Half of the item scale transform. A 32px bitmap shows as 16 units at Scale 1,
			// matching the default 16x16 IconSize.
			double xPixelScaleFactor = scene.DpiScale.X * item.Scale * item.IconScale * 0.5;
			double yPixelScaleFactor = scene.DpiScale.Y * item.Scale * item.IconScale * 0.5;
			return new Matrix(xPixelScaleFactor, 0, 0, yPixelScaleFactor, 0, 0);
		}

		/// <summary>
		/// Gets the size scaling friendly transform.
		/// </summary>
		/// <param name="scene">The scene.</param>
		/// <param name="item">The item.</param>
		/// <returns></returns>
		protected Matrix GetItemScaleTransform(IScene scene, MapIconItem item)
		{
			// Full-size counterpart of GetIconScaleTransform, used for handle rings, which are
			// sized from IconSize.
			double x = scene.DpiScale.X * item.Scale * item.IconScale;
			double y = scene.DpiScale.Y * item.Scale * item.IconScale;
			return new Matrix(x, 0, 0, y, 0, 0);
		}

		/// <summary>
		/// Called by Render once the item transform is ready. The default draws nothing.
		/// </summary>
		protected virtual void OnRender(RenderTarget renderTarget, MapResources resources, IScene scene, MapIconItem sceneItem, MapLayer enumLayer, Matrix itemTransform)
		{
		}
	}
}
