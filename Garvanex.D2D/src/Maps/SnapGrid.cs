using System;
using System.Windows;

namespace Garvanex.D2D.Maps
{
	/// <summary>
	/// Snap Grid item.
	/// </summary>
	public class SnapGrid : MapItem, ISceneItem
	{
		public Point[] Points;

		/// <summary>
		/// Creates a new instance.
		/// </summary>
		public SnapGrid()
		{
			IsSelectable = false;
			IsVisible = false;
		}

		/// <summary>
		/// Clone constructor.
		/// </summary>
		/// <param name="other">Other.</param>
		public SnapGrid(SnapGrid other)
			: base(other)
		{
			GridSize = other.GridSize;
			ScaleVector = other.ScaleVector;
			// The points array is shared, not copied.
			Points = other.Points;
		}

		/// <summary>
		/// Gets or sets the size of the grid.
		/// </summary>
		/// <value>The size of the grid.</value>
		public Size GridSize { get; set; }

		/// <summary>
		/// Gets or sets the scale.
		/// </summary>
		/// <value>The scale vector.</value>
		public Vector? ScaleVector { get; set; }

		/// <summary>
		/// Determines whether this instance is drawable on the specified layer.
		/// </summary>
		/// <param name="layer">The layer.</param>
		/// <returns></returns>
		public bool IsDrawableOnLayer(ILayer layer)
		{
			var mapLayer = (MapLayer)layer;
			return ((mapLayer.LayerType == MapLayer.MapLayerType.Background) || (mapLayer.LayerType == MapLayer.MapLayerType.DebugInfo));
		}

		public override object Clone()
		{
			return MemberwiseClone();
		}

		public override ISceneItem Compute(ISceneData sceneData, TimeSpan renderTime)
		{
			// The snapshot carries the scene data that ConstrainRectangle, GetScale and
			// GetScaledSize read.
			return new SnapGrid(this) { SceneData = sceneData };
		}

		/// <summary>
		/// Constrains the rectangle.
		/// </summary>
		/// <param name="rect">The rectangle.</param>
		/// <returns></returns>
		public Rect ConstrainRectangle(Rect rect)
		{
			Size gridSize = GetScaledSize();
			Point center = SceneData.Bounds.Center();
			// The grid is aligned to the bounds center. Example: grid 20, center 50 gives offset
			// 10.
			double leftDiff = center.X % gridSize.Width;
			double topDiff = center.Y % gridSize.Height;
			Point topLeftCorner = new Point(leftDiff, topDiff);
			Point bottomRightCorner = new Point(SceneData.Bounds.Width - leftDiff, SceneData.Bounds.Height - topDiff);
			// With width 100 the limit runs 10 to 90. If the two rectangles do not overlap, the
			// result is Rect.Empty.
			return Rect.Intersect(rect, new Rect(topLeftCorner, bottomRightCorner));
		}

		/// <summary>
		/// Gets the closest point.
		/// </summary>
		/// <param name="point">The point.</param>
		/// <returns></returns>
		public Point GetClosestPoint(Point point)
		{
			Size gridSize = GetScaledSize();
			Point center = SceneData.Bounds.Center();
			// Snaps down to the grid line at or below the point. Example: grid 10, center 25
			// (offset 5), X 38 gives (38-5)%10 = 3, so 35.
			Point mainPoint = new Point(
				point.X - (point.X - (center.X % gridSize.Width)) % gridSize.Width,
				point.Y - (point.Y - (center.Y % gridSize.Height)) % gridSize.Height
				);

			Point secondPoint = mainPoint + new Vector(gridSize.Width, 0);
			Point thirdPoint = mainPoint + new Vector(0, gridSize.Height);
			Point fourthPoint = mainPoint + new Vector(gridSize.Width, gridSize.Height);
			// The four corners of the cell containing the point. The nearest one wins, and the
			// first wins on a tie.
			var points = new Point[] { mainPoint, secondPoint, thirdPoint, fourthPoint };
			var minDistance = double.MaxValue;
			Point result = point;
			for (int i = 0; i < 4; i++)
			{
				var p = points[i];
				var distance = new Vector(p.X - point.X, p.Y - point.Y).Length;
				if (distance < minDistance)
				{
					minDistance = distance;
					result = p;
				}
			}

			// Keeps the last candidate corners on the item.
			Points = points;
			return result;
		}

		/// <summary>
		/// Gets the scale vector.
		/// </summary>
		/// <returns></returns>
		public Vector GetScale()
		{
			// An explicit ScaleVector overrides the scene's, then both axes are divided by Scale.
			return (ScaleVector ?? SceneData.ScaleVector)/ Scale;
		}

		/// <summary>
		/// Gets the size of the scaled grid.
		/// </summary>
		/// <returns></returns>
		public Size GetScaledSize()
		{
			var scale = GetScale();
			// Example: grid 10 at scale 2 gives cells of 5.
			return new Size(GridSize.Width / scale.X, GridSize.Height / scale.Y);
		}
	}
}
