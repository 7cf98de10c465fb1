/*
 * An open multi-segment overlay line defined by a vertex array, with one drag handle per vertex.
 * Setting Points, moving a handle, moving the line or rescaling it rewrites the vertices and then
 * recomputes Rectangle through Helpers.GetRect. When SceneData is set, OnRectangleUpdate clamps
 * that rectangle to the scene bounds and re-evaluates IsSimple with the polyline test. A drag
 * starts with BeginHandleMove, which snapshots the vertices and the current simplicity. It ends
 * with EndHandleMove, which restores the snapshot if the drag made a simple line
 * self-intersecting. Unlike a polygon, there is no closing segment from the last vertex to the
 * first, and hit testing uses only the segments.
 */
using System.Collections.Generic;
using System.Linq;
using System.Windows;

namespace Garvanex.D2D.VideoOverlay
{
    public class Polyline : VideoOverlayItem, ISceneItem, IMultiPoint
    {
        private System.Windows.Point[] _points;
        /// <summary>
        /// Simplicity captured when a handle drag begins; EndHandleMove and CalculateHandles
        /// compare it with the live IsSimple.
        /// </summary>
        private bool _wasSimple = true;

        public Polyline()
        {
            IsSelectable = true;
            VideoOverlayItemType = VideoOverlayItemType.Polyline;
            // Default stroke color is blue with alpha 127 of 255.
            Color = new SharpDX.Color(SharpDX.Color.Blue.R, SharpDX.Color.Blue.G, SharpDX.Color.Blue.B, (byte)127);
            _points = System.Array.Empty<System.Windows.Point>();
        }

        public Polyline(Polyline other)
            : base(other) 
        {
            Color = other.Color;
            // ToArray gives the copy its own vertex storage, separate from the source's.
            _points = other.Points.ToArray();
            OldPoints = other.OldPoints?.ToArray();
            IsSimple = other.IsSimple;
        }
        
        public SharpDX.Color Color { get; set; }

        /// <summary>
        /// Private setter: only OnRectangleUpdate and the copy constructor change it.
        /// </summary>
        public bool IsSimple { get; private set; }

        /// <summary>
        /// Copy of the vertices taken at BeginHandleMove; it is null again after EndHandleMove.
        /// </summary>
        public System.Windows.Point[] OldPoints { get; private set; }

        public System.Windows.Point[] Points
        {
            get { return _points; }
            set
            {
                // Stores the caller's array itself, so in-place edits to that array change this
                // line.
                _points = value;
                Rectangle = Helpers.GetRect(_points);
            }
        }

        /// <summary>
        /// For the segment from i-1 to i it returns i and sets target to the nearest point on it
        /// (within 3 units). With vertices A,B,C, a click on B–C returns 2. There is no closing
        /// segment, so the ends cannot produce 0, and a miss returns -1 with target set to the
        /// point.
        /// </summary>
        public int GetInsertPointIndex(ISceneData sceneData, System.Windows.Point point, out Point target)
        {
            for (int i = 1; i < Points.Length; i++)
            {
                if (Helpers.IsPointInLine(point, new Line(Points[i - 1], Points[i]), 3))
                {
                    target = Helpers.GetNearestPointOnLine(point, Points[i - 1], Points[i]);
                    return i;
                }
            }

            target = point;
            return -1;
        }

        public int MaxPoints => 15;
        /// <summary>
        /// The cast throws InvalidCastException for any ILayer that is not a VideoOverlayLayer.
        /// </summary>
        public bool IsDrawableOnLayer(ILayer layer) => ((VideoOverlayLayer)layer).LayerType == VideoOverlayLayer.VideoOverlayLayerType.Items ||
                   ((VideoOverlayLayer)layer).LayerType == VideoOverlayLayer.VideoOverlayLayerType.Handles;

        public override void BeginHandleMove(HandleType handleType)
        {
            // A copied snapshot is needed because SetHandleLocation writes into _points in place.
            OldPoints = _points.ToArray();
            _wasSimple = IsSimple;
            base.BeginHandleMove(handleType);
        }

        /// <summary>
        /// When the line is simple, every handle is valid. Otherwise every handle is invalid if no
        /// point handle is active or the line was already non-simple when the drag began. If
        /// neither holds, only the dragged vertex is marked invalid.
        /// </summary>
        public static IDictionary<HandleType, System.Windows.Point> CalculateHandles(Polyline item)
        {
            var result = new Dictionary<HandleType, System.Windows.Point>();
            PointHandleType activePointHandle = item.ActiveHandle as PointHandleType;
            for (int i = 0; i < item.Points.Length; i++)
            {
                if (item.IsSimple)
                    result.Add(new PointHandleType() { PointIndex = i }, item.Points[i]);
                else
                {
                    if (item.ActiveHandle == null || activePointHandle == null)
                        result.Add(new PointHandleType { PointIndex = i, IsValid = false }, item.Points[i]);
                    else if(!item._wasSimple)
                        result.Add(new PointHandleType { PointIndex = i, IsValid = false }, item.Points[i]);
                    else if (i == activePointHandle.PointIndex)
                        result.Add(new PointHandleType { PointIndex = i, IsValid = false }, item.Points[i]);
                    else
                        result.Add(new PointHandleType() { PointIndex = i }, item.Points[i]);
                }
            }
            return result;
        }

        public override object Clone()
        {
            return new Polyline(this);
        }

        public override ISceneItem Compute(ISceneData sceneData, System.TimeSpan renderTime)
        {
            return new Polyline(this);
        }

        public override void EndHandleMove()
        {
            // Reverts only when this drag created the crossing. Assigning through Points also
            // recomputes Rectangle.
            if (!IsSimple && _wasSimple)            
                Points = OldPoints;
            OldPoints = null;
            base.EndHandleMove();
        }

        public override HandleType GetHandleTypeByPoint(ISceneData sceneData, System.Windows.Point point)
        {
            // Handles can be grabbed only while the item is selected or active.
            if (!Status.HasFlag(ItemStatuses.Selected) && !Status.HasFlag(ItemStatuses.Active))
            {
                return HandleType.None;
            }
            foreach (var kv in CalculateHandles(this))
            {
                // Dividing by the horizontal scale keeps the grab radius about 5 screen pixels at
                // any zoom.
                var handle = new Circle(kv.Value, 5d / sceneData.Matrix.M11);
                if (handle.ContainsPoint(point))
                {
                    return kv.Key;
                }
            }

            return HandleType.None;
        }

        /// <summary>
        /// Yields one segment fewer than there are vertices, so zero or one vertex yields nothing.
        /// </summary>
        public IEnumerable<Line> GetLines()
        {
            for (int i = 1; i < Points.Length; i++)
            {
                yield return new Line(Points[i - 1], Points[i]);
            }
        }

        public override System.Windows.Rect GetPlacementBounds(ISceneData sceneData)
        {
            return Rectangle;
        }

        public override bool HitTest(ISceneData sceneData, System.Windows.Point point)
        {
            // Only nearness (3 units) to a segment counts, since an open line has no interior.
            return GetLines().Any(line => Helpers.IsPointInLine(point, line, 3));
        }

        public override void RecalculateBounds(System.Windows.Rect oldSceneBounds, System.Windows.Rect newSceneBounds)
        {
            for (int i = 0; i < Points.Length; i++)
            {
                // Writes straight into _points; Rectangle is recomputed once after the loop.
                _points[i] = new System.Windows.Point(Points[i].X, Points[i].Y).ToRelative(oldSceneBounds.Size).ToAbsolute(newSceneBounds.Size);
            }
            Rectangle = Helpers.GetRect(_points);
        }

        public override void SetHandleLocation(ISceneData sceneData, HandleType handleType, System.Windows.Point point)
        {
            // The new vertex is clamped into the scene bounds first; non-point handle types are
            // ignored.
            var newLocation = Helpers.Clamp(point, sceneData.Bounds.TopLeft, sceneData.Bounds.BottomRight);
            if (handleType is PointHandleType)
            {
                var ph = handleType as PointHandleType;
                Points[ph.PointIndex] = newLocation;
                Rectangle = Helpers.GetRect(_points);
            }
        }

        protected override void OnRectangleUpdate(ref System.Windows.Rect rect)
        {
            // With no SceneData there are no bounds to clamp to, and IsSimple keeps its previous
            // value.
            if (SceneData == null)
                return;
            rect = rect.ConstrainRectangle(SceneData.Bounds);
            IsSimple = Helpers.IsSimplePolyline(Points);
        }

        protected override void UpdateLocation(System.Windows.Point location)
        {
            // Every vertex shifts by the gap between the requested location and the current
            // top-left of Rectangle.
            System.Windows.Vector offset = location - Rectangle.Location;
            for (int i = 0; i < Points.Length; i++)
            {
                Points[i] = Points[i] + offset;
            }
            Rectangle = Helpers.GetRect(_points);
        }
    }
}
