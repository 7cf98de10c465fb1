/*
 * Models an editable map shape (polygon, rectangle or ellipse) as a vertex array plus a bounding
 * Rectangle kept in step with it. Assigning Points recomputes self-intersection and bounds, but
 * code that edits vertices in place must redo both itself. CalculateHandles picks corner and edge
 * handles or per-vertex handles by shape type, GetHandleTypeByPoint hit-tests them and
 * SetHandleLocation moves them. BeginHandleMove and EndHandleMove bracket a drag so that a polygon
 * ending self-intersecting is restored. Pick tolerances are screen pixels divided by the scene
 * matrix's M11.
 */
using Garvanex.Infrastructure;
using SharpDX;
using System;
using System.Drawing;
using System.Linq;
using System.Windows;
using System.Windows.Media;
using System.Xml.Serialization;
using Garvanex.D2D.VideoOverlay;
using Garvanex.Infrastructure.Ui;
using Color = SharpDX.Color;
using Matrix = System.Windows.Media.Matrix;
using Point = System.Windows.Point;

namespace Garvanex.D2D.Maps
{
  public abstract class MapShapeItem : MapItem, IMultiPoint
  {
    #region constructors

    protected MapShapeItem()
    {
      _points = new Point[0];
      ShowTitle = true;
      ColorAlpha = 0.15f;
    }

    protected MapShapeItem(MapShapeItem other) : base(other)
    {
      // The arrays are copied, so editing the copy's vertices does not move the source shape; a
      // null OldPoints stays null.
      _points = other._points.ToArray();
      OldPoints = other.OldPoints?.ToArray();
      IsSimple = other.IsSimple;
      Centroid = other.Centroid;
      Color = other.Color;
      ColorAlpha = other.ColorAlpha;
      OutlineColor = other.OutlineColor;
      ShowTitle = other.ShowTitle;
      _shapeType = other._shapeType;
    }

    #endregion

    #region properties

    public bool ShowTitle { get; set; }

    private ShapeType _shapeType = ShapeType.Polygon;

    public ShapeType ShapeType
    {
      get => _shapeType;
      set
      {
        _shapeType = value;
        // Switching to Rectangle replaces the vertices with the current bounds' corners in the
        // order top-left, top-right, bottom-right, bottom-left. Other shape types keep their
        // existing vertices.
        if (_shapeType == ShapeType.Rectangle)
        {
          RectanglePoints();
        }
      }
    }

    private void RectanglePoints()
    {
      var arr = new Point[]
      {
        Rectangle.TopLeft,
        Rectangle.TopRight,
        Rectangle.BottomRight,
        Rectangle.BottomLeft
      };
      Points = arr;
    }

    public Color? Color { get; set; }

    public float ColorAlpha { get; set; }

    public Color? OutlineColor { get; set; }

    public Point[] OldPoints { get; private set; }

    private Point[] _points;

    public Point[] Points
    {
      get => _points;
      set
      {
        // The array is stored, not copied, so later writes to its elements bypass the IsSimple and
        // Rectangle updates below and must repeat them.
        _points = value;
        IsSimple = Helpers.IsSimplePolygon(Points);
        Rectangle = Helpers.GetRect(_points);
      }
    }

    /// <summary>
    /// Edge i-1→i returns i and the closing edge from last to first returns 0, with target snapped
    /// to the nearest point on that edge; the first matching edge wins. Non-polygons and misses
    /// return -1 with target set to the click. The tolerance is 3 / M11, e.g. 1.5 scene units at a
    /// scale of 2.
    /// </summary>
    public int GetInsertPointIndex(ISceneData sceneData, Point point, out Point target)
    {
      if (ShapeType != ShapeType.Polygon)
      {
        target = point;
        return -1;
      }

      for (int i = 1; i < Points.Length; i++)
      {
        if (Helpers.IsPointInLine(point,
          new Line(Points[i - 1], Points[i]), 3 / sceneData.Matrix.M11))
        {
          target = Helpers.GetNearestPointOnLine(point, Points[i - 1], Points[i]);
          return i;
        }
      }

      if (Helpers.IsPointInLine(point,
        new Line(Points[Points.Length - 1], Points[0]), 3 / sceneData.Matrix.M11))
      {
        target = Helpers.GetNearestPointOnLine(point, Points[Points.Length - 1], Points[0]);
        return 0;
      }

      target = point;
      return -1;
    }

    public int MaxPoints => 64;

    #endregion

    #region state

    public bool IsSimple { get; private set; }

    public override void BeginHandleMove(HandleType handleType)
    {
      // A snapshot is taken only while the polygon is simple, so EndHandleMove can roll back only
      // to a shape that does not self-intersect.
      if (IsSimple)
      {
        OldPoints = _points.ToArray();
      }

      base.BeginHandleMove(handleType);
    }

    public override void EndHandleMove()
    {
      // If the drag left the polygon self-intersecting, the snapshot is restored through the
      // Points setter, which also refreshes IsSimple and Rectangle. The snapshot is cleared either
      // way.
      if (!IsSimple && OldPoints != null)
      {
        Points = OldPoints;
      }

      OldPoints = null;
      base.EndHandleMove();
    }

    #endregion

    #region centroid

    public Point Centroid { get; protected set; }

    #endregion


    /// <summary>
    /// Yields the closed outline including the last-to-first edge; a single vertex yields one
    /// zero-length edge and an empty array yields none.
    /// </summary>
    System.Collections.Generic.IEnumerable<Line> GetLines()
    {
      if (Points.Length == 0)
      {
        yield break;
      }

      for (int i = 1; i < Points.Length; i++)
      {
        yield return new Line(Points[i - 1], Points[i]);
      }

      yield return new Line(Points[Points.Length - 1], Points[0]);
    }

    #region rectangle

    /// <summary>
    /// Returns eight resize handles: the four corners and the midpoints of the four sides of the
    /// bounds.
    /// </summary>
    private static System.Collections.Generic.IDictionary<HandleType, Point> CalculateHandlesRectangle(MapItem item)
    {
      return new System.Collections.Generic.Dictionary<HandleType, Point>
      {
        {HandleType.ResizeSw, new Point(item.Rectangle.Left, item.Rectangle.Bottom)},
        {HandleType.ResizeNe, new Point(item.Rectangle.Right, item.Rectangle.Top)},
        {HandleType.ResizeNw, new Point(item.Rectangle.Left, item.Rectangle.Top)},
        {HandleType.ResizeSe, new Point(item.Rectangle.Right, item.Rectangle.Bottom)},
        {HandleType.ResizeN, new Point(HelpersD2D.Center(item.Rectangle).X, item.Rectangle.Top)},
        {HandleType.ResizeW, new Point(item.Rectangle.Left, HelpersD2D.Center(item.Rectangle).Y)},
        {HandleType.ResizeS, new Point(HelpersD2D.Center(item.Rectangle).X, item.Rectangle.Bottom)},
        {HandleType.ResizeE, new Point(item.Rectangle.Right, HelpersD2D.Center(item.Rectangle).Y)}
      };
    }

    #endregion

    #region multipoints

    /// <summary>
    /// Builds one handle per vertex, keyed by a PointHandleType carrying its index. While the
    /// polygon is simple, every handle is valid. Once it self-intersects, every handle is marked
    /// invalid if no point handle is active; during a point drag, only the dragged vertex is marked
    /// invalid.
    /// </summary>
    public static System.Collections.Generic.IDictionary<HandleType, Point> CalculateHandlesMultiPoint(MapShapeItem item)
    {
      var result = new System.Collections.Generic.Dictionary<HandleType, Point>();
      var ht = item.ActiveHandle as PointHandleType;
      for (var i = 0; i < item.Points.Length; i++)
      {
        if (item.IsSimple)
        {
          result.Add(new PointHandleType {PointIndex = i}, item.Points[i]);
        }
        else if (item.ActiveHandle == null || ht == null)
        {
          result.Add(new PointHandleType { PointIndex = i, IsValid = false }, item.Points[i]);
        }
        else if (i == ht.PointIndex)
        {
          result.Add(new PointHandleType { PointIndex = i, IsValid = false }, item.Points[i]);
        }
        else
        {
          result.Add(new PointHandleType { PointIndex = i }, item.Points[i]);
        }
      }

      return result;
    }

    #endregion

    #region common

    public static System.Collections.Generic.IDictionary<HandleType, Point> CalculateHandles(MapShapeItem item)
    {
      switch (item.ShapeType)
      {
        // Ellipses are edited through their bounds and share the rectangle handles; any other
        // shape type yields no handles.
        case ShapeType.Ellipse:
        case ShapeType.Rectangle:
          return CalculateHandlesRectangle(item);
        case ShapeType.Polygon:
          return CalculateHandlesMultiPoint(item);
      }

      return new System.Collections.Generic.Dictionary<HandleType, Point>();
    }

    public override HandleType GetHandleTypeByPoint(ISceneData sceneData, Point point)
    {
      // Only selected or active items report handle hits.
      if (!Status.HasFlag(ItemStatuses.Selected) && !Status.HasFlag(ItemStatuses.Active))
      {
        return HandleType.None;
      }


      var handles = CalculateHandles(this);

      foreach (var handle in handles)
      {
        // The hit radius is 5 screen pixels in scene units, and the first handle in enumeration
        // order whose circle contains the point is returned.
        var circle = new Circle(handle.Value, 5 / sceneData.Matrix.M11);
        if (circle.ContainsPoint(point))
        {
          return handle.Key;
        }
      }

      return HandleType.None;
    }

    public override bool HitTest(ISceneData sceneData, Point point)
    {
      // A point counts as a hit if it lies inside the outline or within 3 screen pixels of any
      // edge, so degenerate shapes can still be picked.
      return Helpers.IsPointInPolygon(point, Points) ||
             GetLines().Any(line => Helpers.IsPointInLine(point, line, 3 / sceneData.Matrix.M11));
    }

    public override void RecalculateBounds(Rect oldSceneBounds, Rect newSceneBounds)
    {
      base.RecalculateBounds(oldSceneBounds, newSceneBounds);
      for (var i = 0; i < Points.Length; ++i)
      {
        // Each vertex is remapped from the old scene size to the new one through relative
        // coordinates and written in place, so Rectangle is rebuilt by hand afterwards.
        Points[i] = HelpersD2D.ToAbsolute(
          HelpersD2D.ToRelative(Points[i], oldSceneBounds.Size),
          newSceneBounds.Size);
      }

      Rectangle = Helpers.GetRect(_points);
    }

    private void SetHandleLocationRectangle(ISceneData sceneData, HandleType handleType, Point point)
    {
      // The point is clamped to the scene bounds, and each handle moves only its own edges. Min
      // and Max stop an edge from passing the opposite one, so the rectangle collapses instead of
      // flipping. For example, bounds (10,10)-(50,40) with ResizeSe dragged to (5,60), inside the
      // scene, give X = max(5,10) = 10 and so (10,10)-(10,60).
      var p = Helpers.Clamp(point, sceneData.Bounds.TopLeft, sceneData.Bounds.BottomRight);
      if (handleType == HandleType.ResizeSw)
      {
        Rectangle = new Rect(new Point(Math.Min(p.X, Rectangle.Right), Rectangle.Top),
          new Point(Rectangle.Right, Math.Max(p.Y, Rectangle.Top)));
      }
      else if (handleType == HandleType.ResizeNe)
      {
        Rectangle = new Rect(new Point(Rectangle.Left, Math.Min(p.Y, Rectangle.Bottom)),
          new Point(Math.Max(p.X, Rectangle.Left), Rectangle.Bottom));
      }
      else if (handleType == HandleType.ResizeNw)
      {
        Rectangle = new Rect(new Point(Math.Min(p.X, Rectangle.Right), Math.Min(p.Y, Rectangle.Bottom)),
          new Point(Rectangle.Right, Rectangle.Bottom));
      }
      else if (handleType == HandleType.ResizeSe)
      {
        Rectangle = new Rect(new Point(Rectangle.Left, Rectangle.Top),
          new Point(Math.Max(p.X, Rectangle.Left), Math.Max(p.Y, Rectangle.Top)));
      }
      else if (handleType == HandleType.ResizeN)
      {
        Rectangle = new Rect(new Point(Rectangle.Left, Math.Min(p.Y, Rectangle.Bottom)),
          new Point(Rectangle.Right, Rectangle.Bottom));
      }
      else if (handleType == HandleType.ResizeW)
      {
        Rectangle = new Rect(new Point(Math.Min(p.X, Rectangle.Right), Rectangle.Top),
          new Point(Rectangle.Right, Rectangle.Bottom));
      }
      else if (handleType == HandleType.ResizeS)
      {
        Rectangle = new Rect(new Point(Rectangle.Left, Rectangle.Top),
          new Point(Rectangle.Right, Math.Max(p.Y, Rectangle.Top)));
      }
      else if (handleType == HandleType.ResizeE)
      {
        Rectangle = new Rect(new Point(Rectangle.Left, Rectangle.Top),
          new Point(Math.Max(p.X, Rectangle.Left), Rectangle.Bottom));
      }

      // The vertices are rebuilt for ellipses too, so hit testing an ellipse uses its bounding
      // rectangle.
      var arr = new Point[]
      {
        Rectangle.TopLeft,
        Rectangle.TopRight,
        Rectangle.BottomRight,
        Rectangle.BottomLeft
      };
      Points = arr;
    }

    private void SetHandleLocationMultiPoint(ISceneData sceneData, HandleType handleType, Point point)
    {
      var p = Helpers.Clamp(point, sceneData.Bounds.TopLeft, sceneData.Bounds.BottomRight);
      // Non-point handles are ignored. The vertex is overwritten in place, so IsSimple and
      // Rectangle are refreshed explicitly.
      if (handleType is PointHandleType ph)
      {
        Points[ph.PointIndex] = p;
        IsSimple = Helpers.IsSimplePolygon(Points);
        Rectangle = Helpers.GetRect(_points);
      }
    }

    public override void SetHandleLocation(ISceneData sceneData, HandleType handleType, Point point)
    {
      switch (ShapeType)
      {
        case ShapeType.Ellipse:
        case ShapeType.Rectangle:
          SetHandleLocationRectangle(sceneData, handleType, point);
          break;
        case ShapeType.Polygon:
          SetHandleLocationMultiPoint(sceneData, handleType, point);
          break;
      }
    }
    #endregion

    #region update

    protected override void OnRectangleUpdate(ref Rect rect)
    {
      // IsSimple is false for a null or empty array. The centroid comes from the polygon only when
      // it is simple; otherwise the centre of the passed rectangle is used.
      IsSimple = Points != null && Points.Length != 0 && Helpers.IsSimplePolygon(Points);
      if (Points != null && Points.Length > 0 && IsSimple)
      {
        Centroid = Helpers.FindCentroid(Points);
      }
      else
      {
        Centroid = HelpersD2D.Center(rect);
      }
    }

    protected override void UpdateLocation(Point location)
    {
      // Shifts every vertex by the offset from the current top-left to the new location; for
      // example, top-left (10,10) and location (15,5) give (5,-5).
      var diff = location - Rectangle.Location;
      for (var i = 0; i < Points.Length; i++)
      {
        Points[i] += diff;
      }

      Rectangle = Helpers.GetRect(_points);
    }

    #endregion
    public override Point GetCenterPoint()
    {
      // Returns the centroid cached by OnRectangleUpdate rather than computing it here.
      return Centroid;
    }
  }
}
