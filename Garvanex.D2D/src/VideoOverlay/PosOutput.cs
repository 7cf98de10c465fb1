/*
 * A selectable rectangular overlay item that cannot be removed. It draws on the Items and Handles
 * layers and is resized by dragging one of eight handles at its corners and edge midpoints.
 * CalculateHandles is the single source of handle positions: GetHandleTypeByPoint hit-tests them,
 * and PosOutputRenderer draws them. SetHandleLocation clamps the dragged point to the scene bounds
 * and rebuilds Rectangle so that the moved edge never crosses the opposite one. OnRectangleUpdate
 * fits an incoming rectangle to the scene bounds once SceneData is present. Clone and Compute both
 * copy the item through the copy constructor.
 */
namespace Garvanex.D2D.VideoOverlay
{
	using System;
	using System.Collections.Generic;
	using System.Windows;
	using System.Windows.Media;
	using Garvanex.Infrastructure;
	using SharpDX;
	using SharpDX.Direct2D1;
	using SharpDX.DirectWrite;
	using Color = SharpDX.Color;
	using Enum = System.Enum;
	using Matrix = System.Windows.Media.Matrix;
	using Point = System.Windows.Point;

	/// <remarks/>
	/// <seealso cref="Garvanex.D2D.VideoOverlay.VideoOverlayItem"/>
	/// <seealso cref="Garvanex.D2D.ISceneItem"/>
	public class PosOutput : VideoOverlayItem, ISceneItem
	{
		/// <remarks/>
		public PosOutput()
		{
			IsSelectable = true;
			VideoOverlayItemType = VideoOverlayItemType.PosOutput;
			IconId = ImageHelpers.GetId(ImageType.OnOff);
			// This overrides the true set by the VideoOverlayItem constructor. The
			// VideoOverlayItem copy constructor copies IsRemovable, so clones and computed copies
			// also stay non-removable.
			IsRemovable = false;
		}

		/// <remarks/>
		/// <param name="other"></param>
		public PosOutput(PosOutput other) : base(other)
		{
			// nop
		}

		/// <remarks/>
		/// <param name="layer"></param>
		/// <returns></returns>
		public bool IsDrawableOnLayer(ILayer layer)
		{
			// The cast throws InvalidCastException if the layer is not a VideoOverlayLayer.
			VideoOverlayLayer.VideoOverlayLayerType sourceVideoOverlayLayerType = ((VideoOverlayLayer) layer).LayerType;
			return sourceVideoOverlayLayerType == VideoOverlayLayer.VideoOverlayLayerType.Items ||
				   sourceVideoOverlayLayerType == VideoOverlayLayer.VideoOverlayLayerType.Handles;
		}

		/// <remarks/>
		/// <param name="item"></param>
		/// <returns></returns>
		public static IDictionary<HandleType, Point> CalculateHandles(PosOutput item)
		{
			// Example: for a rectangle from (10,20) to (50,60), ResizeSw is at (10,60) and
			// ResizeNe is at (50,20). The edge handles use the centre on the other axis.
			return new Dictionary<HandleType, Point>
			{
				{ HandleType.ResizeSw, new Point(item.Rectangle.Left, item.Rectangle.Bottom) },
				{ HandleType.ResizeNe, new Point(item.Rectangle.Right, item.Rectangle.Top) },
				{ HandleType.ResizeNw, new Point(item.Rectangle.Left, item.Rectangle.Top) },
				{ HandleType.ResizeSe, new Point(item.Rectangle.Right, item.Rectangle.Bottom) },

				{ HandleType.ResizeN, new Point(HelpersD2D.Center(item.Rectangle).X, item.Rectangle.Top) },
				{ HandleType.ResizeW, new Point(item.Rectangle.Left, HelpersD2D.Center(item.Rectangle).Y) },
				{ HandleType.ResizeS, new Point(HelpersD2D.Center(item.Rectangle).X, item.Rectangle.Bottom) },
				{ HandleType.ResizeE, new Point(item.Rectangle.Right, HelpersD2D.Center(item.Rectangle).Y) },
			};
		}

		/// <remarks/>
		/// <returns></returns>
		public override object Clone()
		{
			return new PosOutput(this);
		}

		/// <remarks/>
		/// <param name="sceneData"></param>
		/// <param name="renderTime"></param>
		/// <returns></returns>
		public override ISceneItem Compute(ISceneData sceneData, TimeSpan renderTime)
		{
			// Nothing in the item depends on sceneData or renderTime, so the computed item is a
			// plain copy.
			return new PosOutput(this);
		}

		/// <remarks/>
		/// <param name="sceneData"></param>
		/// <param name="point"></param>
		/// <returns></returns>
		public override HandleType GetHandleTypeByPoint(ISceneData sceneData, Point point)
		{
			// Handles only react while the item is selected or active. Otherwise a click falls
			// through to the item-level hit test.
			if (!Status.HasFlag(ItemStatuses.Selected) && !Status.HasFlag(ItemStatuses.Active))
			{
				return HandleType.None;
			}

			foreach (KeyValuePair<HandleType, Point> handle in CalculateHandles(this))
			{
				// Dividing by the horizontal scale turns a 5-pixel radius into scene units. At M11
				// = 2 the radius is 2.5 units, so handles keep the same on-screen size at any
				// zoom.
				Circle circle = new Circle(handle.Value, 5.0 / sceneData.Matrix.M11);

				if (circle.ContainsPoint(point))
				{
					return handle.Key;
				}
			}

			return HandleType.None;
		}

		/// <remarks/>
		/// <param name="sceneData"></param>
		/// <returns></returns>
		public override Rect GetPlacementBounds(ISceneData sceneData)
		{
			return Rectangle;
		}

		/// <remarks/>
		/// <param name="sceneData"></param>
		/// <param name="handleType"></param>
		/// <param name="point"></param>
		public override void SetHandleLocation(ISceneData sceneData, HandleType handleType, Point point)
		{
			// Clamping first keeps a handle from being dragged outside the scene.
			Point constrainedPoint = Helpers.Clamp(point, sceneData.Bounds.TopLeft, sceneData.Bounds.BottomRight);

			// The Min and Max with the opposite edge stop an edge at that edge instead of flipping
			// the rectangle. Example: with Left 10, Right 50, Top 20 and Bottom 60, dragging
			// ResizeSw to (70,5) gives left = min(70,50) = 50 and bottom = max(5,20) = 20, which
			// is a zero-size rectangle. Any other handle type leaves Rectangle unchanged.
			if (handleType == HandleType.ResizeSw)
			{
				Rectangle = new Rect(
					new Point(Math.Min(constrainedPoint.X, Rectangle.Right), Rectangle.Top),
					new Point(Rectangle.Right, Math.Max(constrainedPoint.Y, Rectangle.Top)));
			}
			else if (handleType == HandleType.ResizeNe)
			{
				Rectangle = new Rect(
					new Point(Rectangle.Left, Math.Min(constrainedPoint.Y, Rectangle.Bottom)),
					new Point(Math.Max(constrainedPoint.X, Rectangle.Left), Rectangle.Bottom));
			}
			else if (handleType == HandleType.ResizeNw)
			{
				Rectangle = new Rect(
					new Point(Math.Min(constrainedPoint.X, Rectangle.Right), Math.Min(constrainedPoint.Y, Rectangle.Bottom)),
					new Point(Rectangle.Right, Rectangle.Bottom));
			}
			else if (handleType == HandleType.ResizeSe)
			{
				Rectangle = new Rect(
					new Point(Rectangle.Left, Rectangle.Top),
					new Point(Math.Max(constrainedPoint.X, Rectangle.Left), Math.Max(constrainedPoint.Y, Rectangle.Top)));
			}
			else if (handleType == HandleType.ResizeN)
			{
				// Edge handles change one coordinate, so the other three edges stay fixed.
				Rectangle = new Rect(
					new Point(Rectangle.Left, Math.Min(constrainedPoint.Y, Rectangle.Bottom)),
					new Point(Rectangle.Right, Rectangle.Bottom));
			}
			else if (handleType == HandleType.ResizeW)
			{
				Rectangle = new Rect(
					new Point(Math.Min(constrainedPoint.X, Rectangle.Right), Rectangle.Top),
					new Point(Rectangle.Right, Rectangle.Bottom));
			}
			else if (handleType == HandleType.ResizeS)
			{
				Rectangle = new Rect(
					new Point(Rectangle.Left, Rectangle.Top),
					new Point(Rectangle.Right, Math.Max(constrainedPoint.Y, Rectangle.Top)));
			}
			else if (handleType == HandleType.ResizeE)
			{
				Rectangle = new Rect(
					new Point(Rectangle.Left, Rectangle.Top),
					new Point(Math.Max(constrainedPoint.X, Rectangle.Left), Rectangle.Bottom));
			}
		}

		/// <remarks/>
		/// <param name="rect"></param>
		protected override void OnRectangleUpdate(ref Rect rect)
		{
			// Without a scene there are no bounds, so the rectangle passes through unconstrained.
			if (SceneData == null)
			{
				return;
			}

			rect = HelpersD2D.ConstrainRectangle(rect, SceneData.Bounds);
		}
	}
}
