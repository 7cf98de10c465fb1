using System.Windows;
using SharpDX;
using SharpDX.Direct2D1;
using SharpDX.DirectWrite;
using Matrix = System.Windows.Media.Matrix;
using Point = System.Windows.Point;

namespace Garvanex.D2D.Maps
{
	/// <summary>
	/// Abstract Laser Mapping layer renderer.
	/// </summary>
	public abstract class MapShapeItemRenderer : MapItemRenderer
	{
		/// <summary>
		/// Creates a new instance.
		/// </summary>
		/// <param name="mapRenderer">Graphics renderer.</param>
		protected MapShapeItemRenderer(MapRenderer mapRenderer) : base(mapRenderer)
		{
		}

		/// <summary>
		/// Draws a cross-hair handle.
		/// </summary>
		/// <param name="renderTarget">Render target.</param>
		/// <param name="item">Item.</param>
		/// <param name="scene">Scene.</param>
		/// <param name="resources">Resources.</param>
		/// <param name="point">Scene point.</param>
		/// <param name="brush">Handle brush.</param>
		protected void DrawCrossHandle(RenderTarget renderTarget, MapShapeItem item, Vector2 point, Brush brush, IScene scene, MapResources resources)
		{
			Matrix transform = Matrix.Identity;
			// Constant size on screen
			transform.Scale(1.5 / scene.Matrix.M11, 1.5 / scene.Matrix.M22);
			// Rotating by 45 degrees after scaling turns the plus into an X. Rotating before the
			// translation keeps it turning about its own centre.
			transform.Rotate(45);
			transform.Translate(point.X, point.Y);
			// Transform from Scene to pixel coordinates
			transform.Append(renderTarget.Transform.ToMatrix());
			using (HelpersD2D.DrawingStateBlock(renderTarget))
			{
				renderTarget.Transform = transform.ToMatrix3X2();
				renderTarget.FillGeometry(resources.CrossGeometry, brush);
			}
		}

		protected void DrawItem(RenderTarget renderTarget, IScene scene, MapShapeItem item, MapResources resources)
		{
		}

		/// <summary>
		/// Draws the item title.
		/// </summary>
		/// <remarks>Title</remarks>
		/// <param name="title">Item title text.</param>
		/// <param name="renderTarget">Render target.</param>
		/// <param name="scene">Scene.</param>
		/// <param name="item">Rendered item.</param>
		/// <param name="resources">Resources.</param>
		/// <param name="titleCenter">Title center</param>
		protected virtual void DrawItemTitle(string title, RenderTarget renderTarget, IScene scene, MapShapeItem item, MapResources resources, Point titleCenter)
		{
			if (!item.ShowTitle) return;
			Point point = scene.Matrix.Transform(titleCenter);
			Matrix itemTransform = Matrix.Identity;
			itemTransform.Translate(point.X, point.Y);
			itemTransform *= scene.BaseMatrix;
			// A LockScale of 0 turns off shrinking. Otherwise the title shrinks only when factor
			// is below 1 and is hidden below 0.4 once TextScale is applied. With LockScale 1 and
			// TextScale 1, zoom 0.5 draws at half size and zoom 0.3 hides the title.
			if (item.LockScale != 0)
			{
				double factor = scene.RelativeZoom / item.LockScale;
				if (factor < 1)
				{
					if (factor * item.TextScale < 0.4) return;
					// Multiplying on the left scales before the translation, so the title shrinks
					// about its centre.
					itemTransform = new Matrix(factor, 0, 0, factor, 0, 0)*itemTransform;
				}
			}

			using (var textBrush = CreateItemTitleBrush(renderTarget, item, resources))
			{
				Matrix finalTransform = GetTextScaleTransform(scene, item) * itemTransform;
				renderTarget.Transform = finalTransform.ToMatrix3X2();
				TextFormat textFormat = resources.MapItemTitleFormat2;
				// The 200 by 80 rect is centred on the origin, so with both alignments centred the
				// title sits on titleCenter, and text wider than 200 wraps.
				HelpersD2D.DrawTextWithOutline(renderTarget, title, textFormat, new RectangleF(-100, -40, 200, 80), textBrush, DrawTextOptions.None, item.TitleOutlineColor, 1);
			}
		}

		/// <summary>
		/// Draws the region (auto detect region).
		/// </summary>
		/// <param name="renderTarget">Render target.</param>
		/// <param name="scene">Scene.</param>
		/// <param name="item">GUI item.</param>
		/// <param name="resources">Resources.</param>
		protected void DrawShape(RenderTarget renderTarget, IScene scene, MapShapeItem item, MapResources resources)
		{
			// Limit line width at window size
			float lineWidth = (float)(2 / scene.Matrix.M11);
			// A width of 2 / M11 scene units becomes 2 pixels after the zoom, so at M11 = 4 it is
			// 0.5.
			using (PathGeometry geometry = new PathGeometry(renderTarget.Factory))
			{
				using (var sink = geometry.Open())
				{
					// Needs at least one point. Here, unlike DrawShapeHandles, a null or empty
					// Points array throws.
					sink.BeginFigure(item.Points[0].ToVector2(), FigureBegin.Filled);
					for (int i = 1; i < item.Points.Length; i++)
					{
						sink.AddLine(item.Points[i].ToVector2());
					}
					sink.EndFigure(FigureEnd.Closed);
					sink.Close();
				}
				Color4 brushColor = (item.Color != null) ? ((Color)item.Color).SetAlpha(item.ColorAlpha) : resources.SectorColor.SetAlpha(item.ColorAlpha);
				// A set WarnEndTime overrides both colours with SectorWarnColor at a fixed alpha
				// of 0.15.
				Color4 brush = (item.WarnEndTime != null) ? resources.SectorWarnColor.SetAlpha(0.15f) : brushColor;

				using (var shapeBrush = new SolidColorBrush(renderTarget, brush))
				{
					renderTarget.FillGeometry(geometry, shapeBrush);
				}

				// Draw selection/mouse over rectangle
				if (!item.Status.HasFlag(ItemStatuses.Selected) && item.Status.HasFlag(ItemStatuses.MouseOver))
				{
					// A hovered, unselected shape gets only the handle-coloured stroke and returns
					// before the outline colour is drawn.
					using (var handleBrush = CreateHandleBrush(renderTarget, item.Status, resources))
					{
						renderTarget.DrawGeometry(geometry, handleBrush, lineWidth);
					}
					return;
				}

				// Draw outline
				if (item.OutlineColor != null)
				{
					// The factor is capped at 1, so the outline only thins when zoomed out past
					// LockScale. With a LockScale of 0 and a positive zoom the division gives
					// infinity, and the cap restores full width.
					double factor = scene.RelativeZoom / item.LockScale;
					if (factor > 1)
					{
						factor = 1;
					}

					float lineWidth2 = lineWidth * (float)factor;
					Color4 shapeColor = item.WarnEndTime!=null? resources.SectorWarnColor.SetAlpha(0.25f) : ((Color)item.OutlineColor).SetAlpha(0.25f);
					using (var outlineBrush = new SolidColorBrush(renderTarget, shapeColor))
					{
						renderTarget.DrawGeometry(geometry, outlineBrush, lineWidth2);
					}
				}
			}
		}

		/// <summary>
		/// Draws the shape handles.
		/// </summary>
		/// <param name="renderTarget">Render target.</param>
		/// <param name="scene">Scene.</param>
		/// <param name="item">GUI item.</param>
		/// <param name="resources">Resources.</param>
		protected void DrawShapeHandles(RenderTarget renderTarget, IScene scene, MapShapeItem item, MapResources resources)
		{
			// No points means no handles
			if (item.Points == null || (item.Points.Length == 0)) return;

			// Handle size (in 3 device independent pixels)
			float handleSize = (float)(3 * scene.DpiScale.Scale / scene.Matrix.M11);
			// 3 pixels line width
			float lineWidth = handleSize;
			// Only selected or hovered shapes get handles, and the empty-points check above must
			// run first because Points[0] is read below.
			if (!item.Status.HasFlag(ItemStatuses.Selected) && !item.Status.HasFlag(ItemStatuses.MouseOver))
				return;

			using (var handleBrush = CreateHandleBrush(renderTarget, item.Status, resources))
			{
				// Draw outline
				using (PathGeometry geometry = new PathGeometry(renderTarget.Factory))
				{
					using (var sink = geometry.Open())
					{
						sink.BeginFigure(item.Points[0].ToVector2(), FigureBegin.Filled);
						for (int i = 1; i < item.Points.Length; i++)
						{
							sink.AddLine(item.Points[i].ToVector2());
						}
						sink.EndFigure(FigureEnd.Closed);
						sink.Close();
					}
					renderTarget.DrawGeometry(geometry, handleBrush, lineWidth);
				}

				// Point handles appear only when the shape is Active or Selected; hover alone
				// draws only the outline.
				if (item.Status.HasFlag(ItemStatuses.Active) || item.Status.HasFlag(ItemStatuses.Selected))
				{
					// Draw Handles 
					var handles = MapShapeItem.CalculateHandles(item);
					foreach (var kvp in handles)
					{
						// An invalid point handle is drawn as a cross instead of a round handle.
						if (kvp.Key is VideoOverlay.PointHandleType handleType && !handleType.IsValid)
						{
							DrawCrossHandle(renderTarget, item, kvp.Value.ToVector2(), handleBrush, scene, resources);
						}
						else
						{
							DrawRoundHandle(renderTarget, kvp.Value.ToVector2(), handleBrush, scene);
						}
					}
				}
			}
		}

		private void DrawRoundHandle(RenderTarget renderTarget, Vector2 point, Brush brush, IScene scene)
		{
			// The radius is 5 device-independent pixels divided by the current transform scale.
			// With DpiScale.X 1.25 and M11 2.5 it is 2.5 units, which is 6.25 pixels.
			renderTarget.FillEllipse(new Ellipse(point, (float)(5 * scene.DpiScale.X / renderTarget.Transform.M11), (float)(5 * scene.DpiScale.Y / renderTarget.Transform.M22)), brush);
		}
	}
}
