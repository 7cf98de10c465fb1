/*
 * Portal is a selectable overlay region kept as an array of points, with the bounding Rectangle
 * recomputed from them. Its ShapeType chooses between eight box-resize handles (Rectangle and
 * Ellipse) and one handle per vertex (Polygon). A handle drag runs BeginHandleMove, then
 * SetHandleLocation, then EndHandleMove. BeginHandleMove snapshots the points and IsSimple,
 * OnRectangleUpdate re-evaluates IsSimple, and EndHandleMove restores the snapshot if a polygon
 * that started simple ended self-intersecting. PortalRenderer draws the fill and outline, icon,
 * title and centered label on the Items layer, and the selection outline and handles on the
 * Handles layer.
 */
using System;
using System.Linq;
using System.Windows;
using Garvanex.Infrastructure;
using SharpDX;
using SharpDX.Direct2D1;
using DirectWrite = SharpDX.DirectWrite;
using Matrix = System.Windows.Media.Matrix;
using Point = System.Windows.Point;

namespace Garvanex.D2D.VideoOverlay
{
    public class Portal : VideoOverlayItem, ISceneItem, IMultiPoint
    {
        /// <summary>
        /// Backing array for Points. Only the Points setter recomputes Rectangle, so code that
        /// writes elements in place must reassign Rectangle itself.
        /// </summary>
        private Point[] _points;
        public ShapeType ShapeType { get; set; } = ShapeType.Polygon;

        public Portal()
        {
            // Starts with no points. GetLines, GetInsertPointIndex and the polygon rendering index
            // Points[0] and Points[Length - 1], so points must be assigned before those run.
            IsSelectable = true;
            VideoOverlayItemType = VideoOverlayItemType.Portal;
            // Half-transparent blue fill, with alpha 0.5.
            BackColor = new Color((Vector3)Color.Blue.ToColor3(),0.5f);
            ForeColor = new Color((Vector3)Color.White.ToColor3(),1f);
            IconId = ImageHelpers.GetId(ImageType.location);
            _points = new Point[] {};
            FontName = "Tahoma";
            FontSize = 16;
        }

        /// <summary>
        /// Returns Label when the label flag is set and Label is non-empty, and Title when the flag
        /// is set but Label is empty. It returns null when the flag is off, and DrawItem then skips
        /// the centered label.
        /// </summary>
        public virtual string GetDisplayText()
        {
            if (IsLabelSet)
            {
                if (!string.IsNullOrEmpty(Label)) return Label;
                return Title;
            }
            return null;
        }

        public Portal(Portal other) : base(other)
        {
            // The point arrays are copied, so in-place vertex edits on a clone do not reach the
            // source. _points is assigned directly, not through the setter, so Rectangle is not
            // recomputed here. _wasSimple is not copied and starts as true.
            _points = other.Points.ToArray();
            OldPoints = other.OldPoints?.ToArray();
            BackColor = other.BackColor;
            ForeColor = other.ForeColor;
            IsSimple = other.IsSimple;
            FontName = other.FontName;
            FontSize = other.FontSize;
            Label = other.Label;
            IsLabelSet = other.IsLabelSet;
            ShapeType = other.ShapeType;
        }

        public string FontName { get; set; }
        public double FontSize { get; set; }

        public string Label { get; set; }
        public bool IsLabelSet { get; set; }

        /// <summary>
        /// Written only by OnRectangleUpdate, from the current Points.
        /// </summary>
        public bool IsSimple
        {
            get; private set;
        }

        /// <summary>
        /// Simplicity captured when a handle drag begins. EndHandleMove uses it to decide whether
        /// to roll back, and CalculateHandlesMultiPoint uses it to decide which vertices to mark
        /// invalid.
        /// </summary>
        private bool _wasSimple = true;

        /// <summary>
        /// Snapshot of the points taken in BeginHandleMove and cleared in EndHandleMove.
        /// </summary>
        public Point[] OldPoints { get; private set; }

        public Color BackColor { get; set; }

        public Color ForeColor { get; set; }

        public Point[] Points
        {
            get => _points;
            set
            {
                // _points is stored before Rectangle is assigned, so the rectangle update hook
                // evaluates IsSimple against the new points. The array reference is kept, not
                // copied.
                _points = value;
                Rectangle = Helpers.GetRect(_points);
            }
        }

        /// <summary>
        /// Only polygons accept inserted vertices. Edges are tested in order: edge i-1 to i returns
        /// i, so a new point goes before Points[i]. The closing edge, from last to first, returns
        /// 0. For example, with points A, B, C, a click within 3 units of B–C returns 2, and target
        /// is the nearest point on B–C. With no hit, the method returns -1 and target is the input
        /// point.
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
                if (Helpers.IsPointInLine(point, new Line(Points[i - 1], Points[i]), 3))
                {
                    target = Helpers.GetNearestPointOnLine(point, Points[i - 1], Points[i]);
                    return i;
                }
            }

            if (Helpers.IsPointInLine(point, new Line(Points[Points.Length - 1], Points[0]), 3))
            {
                target = Helpers.GetNearestPointOnLine(point, Points[Points.Length - 1], Points[0]);
                return 0;
            }

            target = point;
            return -1;
        }

        public int MaxPoints => 15;

        public bool IsDrawableOnLayer(ILayer layer)
        {
            // Casting to VideoOverlayLayer throws for any other layer type. Both enum values are
            // accepted, so a Portal draws on both layers.
            var type = ((VideoOverlayLayer)layer).LayerType;
            return type == VideoOverlayLayer.VideoOverlayLayerType.Items ||
                   type == VideoOverlayLayer.VideoOverlayLayerType.Handles;
        }
            

        public override void BeginHandleMove(HandleType handleType)
        {
            // A copy is needed because SetHandleLocationMultiPoint writes vertices in place, which
            // would otherwise change the snapshot too.
            OldPoints = _points.ToArray();
            _wasSimple = IsSimple;
            base.BeginHandleMove(handleType);
        }

        /// <summary>
        /// Eight handles at the corners and edge midpoints of the current Rectangle.
        /// </summary>
        private static System.Collections.Generic.IDictionary<HandleType, Point> CalculateHandlesRectangle(Portal item)
        {
            return new System.Collections.Generic.Dictionary<HandleType, Point>
            {
                {HandleType.ResizeSw, new Point(item.Rectangle.Left, item.Rectangle.Bottom)},
                {HandleType.ResizeNe, new Point(item.Rectangle.Right, item.Rectangle.Top)},
                {HandleType.ResizeNw, new Point(item.Rectangle.Left, item.Rectangle.Top)},
                {HandleType.ResizeSe, new Point(item.Rectangle.Right, item.Rectangle.Bottom)},
                {HandleType.ResizeN, new Point(item.Rectangle.Center().X, item.Rectangle.Top)},
                {HandleType.ResizeW, new Point(item.Rectangle.Left, item.Rectangle.Center().Y)},
                {HandleType.ResizeS, new Point(item.Rectangle.Center().X, item.Rectangle.Bottom)},
                {HandleType.ResizeE, new Point(item.Rectangle.Right, item.Rectangle.Center().Y)}
            };
        }

        /// <summary>
        /// Builds one PointHandleType per vertex. If the polygon is simple, every handle is valid.
        /// If it is not simple, all handles are marked invalid when no point handle is active or
        /// the drag started non-simple. When the drag started simple, only the dragged vertex is
        /// marked invalid. DrawHandles draws invalid handles as crosses.
        /// </summary>
        public static System.Collections.Generic.IDictionary<HandleType, Point> CalculateHandlesMultiPoint(Portal item)
        {
            var result = new System.Collections.Generic.Dictionary<HandleType, Point>();
            var existing = item.ActiveHandle as PointHandleType;
            for (int i = 0; i < item.Points.Length; i++)
            {
                if (item.IsSimple)
                {
                    result.Add(new PointHandleType { PointIndex = i}, item.Points[i]);
                }
                else
                {
                    if (item.ActiveHandle == null || existing == null)
                    {
                        result.Add(new PointHandleType { PointIndex = i, IsValid = false }, item.Points[i]);
                    }
                    else
                    {
                        if (!item._wasSimple)
                        {
                            result.Add(new PointHandleType { PointIndex = i, IsValid = false }, item.Points[i]);
                        }
                        else
                        {
                            if (i == existing.PointIndex)
                            { 
                                result.Add(new PointHandleType { PointIndex = i, IsValid = false}, item.Points[i]);
                            }
                            else
                            {
                                result.Add(new PointHandleType { PointIndex = i}, item.Points[i]);
                            }
                        }
                    }
                }
            }

            return result;
        }

        /// <summary>
        /// Shape types other than the three listed get no handles.
        /// </summary>
        public static System.Collections.Generic.IDictionary<HandleType, Point> CalculateHandles(Portal item)
        {
            switch (item.ShapeType)
            {
                case ShapeType.Rectangle:
                case ShapeType.Ellipse:
                    return CalculateHandlesRectangle(item);
                case ShapeType.Polygon:
                    return CalculateHandlesMultiPoint(item);
            }

            return new System.Collections.Generic.Dictionary<HandleType, Point>();
        }

        public override object Clone()
        {
            return new Portal(this);
        }

        /// <summary>
        /// Returns a fresh copy for every render time, with no time-dependent change.
        /// </summary>
        public override ISceneItem Compute(ISceneData sceneData, System.TimeSpan renderTime)
        {
            return (Portal)Clone();
        }

        public override void EndHandleMove()
        {
            // A drag that makes a simple polygon self-intersecting is undone by restoring the
            // snapshot through the setter, which also recomputes Rectangle. A polygon that was
            // already non-simple keeps the result of the drag.
            if (!IsSimple && _wasSimple)
            {
                Points = OldPoints;
            }
            OldPoints = null;
            base.EndHandleMove();
        }

        public override HandleType GetHandleTypeByPoint(ISceneData sceneData, Point point)
        {
            // Handles can be hit only while the item is selected or active.
            if (!Status.HasFlag(ItemStatuses.Selected) && !Status.HasFlag(ItemStatuses.Active)) return HandleType.None;

            var result = CalculateHandles(this);
            foreach (var kvp in result)
            {
                // The radius of 5 is divided by the horizontal scale, so the hit area stays about
                // 5 screen units at any zoom. With M11 = 2, the radius is 2.5 scene units. The
                // first handle whose circle contains the point wins.
                var circle = new Circle(kvp.Value, 5.0 / sceneData.Matrix.M11);
                if (circle.ContainsPoint(point)) return kvp.Key;
            }
            return HandleType.None;
        }

        /// <summary>
        /// Yields the n-1 consecutive edges plus the closing edge back to Points[0]. With a single
        /// point, this gives one zero-length line.
        /// </summary>
        private System.Collections.Generic.IEnumerable<Line> GetLines()
        {
            for (int i = 1; i < Points.Length; i++)
            {
                yield return new Line(Points[i - 1], Points[i]);
            }
            yield return new Line(Points[Points.Length - 1], Points[0]);
        }

        public override Rect GetPlacementBounds(ISceneData sceneData)
        {
            return Rectangle;
        }

        public override bool HitTest(ISceneData sceneData, Point point)
        {
            // A hit is anywhere inside the polygon or within 3 units of any edge, including the
            // closing edge. Points are used for every shape type, since box shapes store their
            // four corners there.
            return Helpers.IsPointInPolygon(point, Points) || GetLines().Any(line => Helpers.IsPointInLine(point, line, 3));
        }

        public override void RecalculateBounds(Rect oldSceneBounds, Rect newSceneBounds)
        {
            for (int i = 0; i < Points.Length; i++)
            {
                // Each vertex is converted to coordinates relative to the old scene size and then
                // back to absolute coordinates for the new size. The writes are in place, so
                // Rectangle is recomputed after the loop.
                Points[i] = HelpersD2D.ToAbsolute(
                    HelpersD2D.ToRelative(Points[i], oldSceneBounds.Size), newSceneBounds.Size);
            }

            Rectangle = Helpers.GetRect(_points);
        }

        private void SetHandleLocationRectangle(ISceneData sceneData, HandleType handleType, Point point)
        {
            // The dragged point is clamped to the scene bounds. In each case below, Math.Min or
            // Math.Max against the opposite edge stops the dragged edge from crossing it, so the
            // box collapses to zero size instead of flipping. For example, with ResizeW, Right =
            // 100 and the pointer at x = 120, Left becomes min(120, 100) = 100 and the width
            // becomes 0.
            var clampedPoint = point.Clamp(sceneData.Bounds.TopLeft, sceneData.Bounds.BottomRight);
            if (handleType == HandleType.ResizeSw)
            {
                Rectangle = new Rect(
                    new Point(Math.Min(clampedPoint.X, Rectangle.Right), Rectangle.Top),
                    new Point(Rectangle.Right, Math.Max(clampedPoint.Y, Rectangle.Top)));
            }
            else if (handleType == HandleType.ResizeNe)
            {
                Rectangle = new Rect(
                    new Point(Rectangle.Left, Math.Min(clampedPoint.Y, Rectangle.Bottom)),
                    new Point(Math.Max(clampedPoint.X, Rectangle.Left), Rectangle.Bottom));
            }
            else if (handleType == HandleType.ResizeNw)
            {
                Rectangle = new Rect(
                    new Point(Math.Min(clampedPoint.X, Rectangle.Right), Math.Min(clampedPoint.Y, Rectangle.Bottom)),
                    new Point(Rectangle.Right, Rectangle.Bottom));
            }
            else if (handleType == HandleType.ResizeSe)
            {
                Rectangle = new Rect(
                    new Point(Rectangle.Left, Rectangle.Top),
                    new Point(Math.Max(clampedPoint.X, Rectangle.Left), Math.Max(clampedPoint.Y, Rectangle.Top)));
            }
            else if (handleType == HandleType.ResizeN)
            {
                Rectangle = new Rect(
                    new Point(Rectangle.Left, Math.Min(clampedPoint.Y, Rectangle.Bottom)),
                    new Point(Rectangle.Right, Rectangle.Bottom));
            }
            else if (handleType == HandleType.ResizeW)
            {
                Rectangle = new Rect(
                    new Point(Math.Min(clampedPoint.X, Rectangle.Right), Rectangle.Top),
                    new Point(Rectangle.Right, Rectangle.Bottom));
            }
            else if (handleType == HandleType.ResizeS)
            {
                Rectangle = new Rect(
                    new Point(Rectangle.Left, Rectangle.Top),
                    new Point(Rectangle.Right, Math.Max(clampedPoint.Y, Rectangle.Top)));
            }
            else if (handleType == HandleType.ResizeE)
            {
                Rectangle = new Rect(
                    new Point(Rectangle.Left, Rectangle.Top),
                    new Point(Math.Max(clampedPoint.X, Rectangle.Left), Rectangle.Bottom));
            }

            // The points are rebuilt as the four corners, in the order top-left, top-right,
            // bottom-right, bottom-left, for both Rectangle and Ellipse. The Points setter then
            // recomputes Rectangle from them.
            Points = new[] {Rectangle.TopLeft, Rectangle.TopRight, Rectangle.BottomRight, Rectangle.BottomLeft};
        }

        private void SetHandleLocationMultiPoint(ISceneData sceneData, HandleType handleType, Point point)
        {
            var clampedPoint = point.Clamp(sceneData.Bounds.TopLeft, sceneData.Bounds.BottomRight);
            // Only vertex handles move anything. Other handle types are ignored for polygons.
            if (handleType is PointHandleType iht)
            {
                // The vertex is written before Rectangle is reassigned, so the IsSimple check in
                // OnRectangleUpdate sees the moved point.
                Points[iht.PointIndex] = clampedPoint;
                Rectangle = Helpers.GetRect(_points);
            }
        }

        public override void SetHandleLocation(ISceneData sceneData, HandleType handleType, Point point)
        {
            switch (ShapeType)
            {
                case ShapeType.Rectangle:
                case ShapeType.Ellipse:
                    SetHandleLocationRectangle(sceneData, handleType, point);
                    break;
                case ShapeType.Polygon:
                    SetHandleLocationMultiPoint(sceneData, handleType, point);
                    break;
            }
        }

        protected override void OnRectangleUpdate(ref Rect rect)
        {
            // Without scene data, both the rectangle and IsSimple are left unchanged.
            if (SceneData == null) return;
            // Keeps the rectangle inside the scene bounds. IsSimple is then re-evaluated from the
            // current Points, not from rect.
            rect = rect.ConstrainRectangle(SceneData.Bounds);
            IsSimple = Helpers.IsSimplePolygon(Points);
        }

        protected override void UpdateLocation(Point location)
        {
            // Moves every vertex by the distance from the current top-left corner to the new
            // location. For example, Rectangle at (10,10) with location (30,15) gives an offset of
            // (20,5) for each point. Rectangle is recomputed afterwards because the writes are in
            // place.
            var offset = location - Rectangle.Location;
            for (int i = 0; i < Points.Length; i++)
            {
                Points[i] += offset;
            }
            Rectangle = Helpers.GetRect(_points);
        }
    }

    public class PortalRenderer : SceneItemRender<VideoOverlayResources, VideoOverlayLayer>
    {
        public override void Render(RenderTarget renderTarget, DirectWrite.Factory directWriteFactory, VideoOverlayResources resources,
                                    IScene scene, ISceneItem sceneItem, VideoOverlayLayer enumLayer)
        {
            // The Items layer draws the body and the Handles layer draws the selection
            // decorations. The cast assumes the item is a Portal.
            switch (enumLayer.LayerType)
            {
                case VideoOverlayLayer.VideoOverlayLayerType.Items:
                    DrawItem(renderTarget, directWriteFactory, scene, (Portal)sceneItem, resources);
                    break;
                case VideoOverlayLayer.VideoOverlayLayerType.Handles:
                    DrawHandles(renderTarget, scene, (Portal)sceneItem, resources);
                    break;
            }
        }

        private void DrawHandles(RenderTarget renderTarget, IScene sceneData, Portal item, VideoOverlayResources resources)
        {
            // Nothing is drawn unless the item is selected or under the mouse.
            if (!(item.Status.HasFlag(ItemStatuses.Selected) || item.Status.HasFlag(ItemStatuses.MouseOver))) return;
            var brush = VideoOverlayItemRendererHelper.GetHandleBrush(item.Status, resources);
            switch (item.ShapeType)
            {
                case ShapeType.Rectangle:
                case ShapeType.Ellipse:
                    if (!item.Status.HasFlag(ItemStatuses.Selected) && !item.Status.HasFlag(ItemStatuses.MouseOver)) break;
                    // Box shapes get their Rectangle outlined with the status handle brush at
                    // width 2. Round handles are drawn only when the item is active or selected.
                    renderTarget.DrawRectangle(item.Rectangle.ToRectangleF(), brush, 2);

                    if (item.Status.HasFlag(ItemStatuses.Active) || item.Status.HasFlag(ItemStatuses.Selected))
                    {
                        var handles = Portal.CalculateHandles(item);
                        foreach (var handle in handles)
                        {
                            VideoOverlayItemRendererHelper.DrawRoundHandle(renderTarget, handle.Value.ToVector2(), item.Status, resources);
                        }
                    }
                    break;
                case ShapeType.Polygon:
                    // Builds a closed, filled figure from Points in order, so at least one point
                    // is required. The path is disposed after stroking.
                    using (var pathGeometry = new PathGeometry(renderTarget.Factory))
                    {
                        using (var geoSink = pathGeometry.Open())
                        {
                            geoSink.BeginFigure(item.Points[0].ToVector2(), FigureBegin.Filled);

                            for (int i = 1; i < item.Points.Length; i++)
                            {
                                geoSink.AddLine(item.Points[i].ToVector2());
                            }

                            geoSink.EndFigure(FigureEnd.Closed);
                            geoSink.Close();
                        }
                        renderTarget.DrawGeometry(pathGeometry, brush, 2);
                    }
                    if (item.Status.HasFlag(ItemStatuses.Active) || item.Status.HasFlag(ItemStatuses.Selected))
                    {
                        var handles = Portal.CalculateHandles(item);
                        foreach (var kvp in handles)
                        {
                            // Vertices marked invalid by CalculateHandlesMultiPoint are drawn as
                            // crosses. All other handles are drawn round.
                            if (kvp.Key is PointHandleType pht && !pht.IsValid)
                            {
                                VideoOverlayItemRendererHelper.DrawCrossHandle(renderTarget, kvp.Value.ToVector2(), resources);
                            }
                            else
                            {
                                VideoOverlayItemRendererHelper.DrawRoundHandle(renderTarget, kvp.Value.ToVector2(), item.Status, resources);
                            }   
                           
                        }
                    }
                    break;
             
            }
        }

        private void DrawItem(RenderTarget renderTarget, DirectWrite.Factory directWriteFactory, IScene scene, Portal item, VideoOverlayResources resources)
        {
            Color textColor = Color.White;

            // Rectangle and Ellipse share the same rectangle fill and outline. Polygon fills and
            // strokes a closed path built from Points.
            switch (item.ShapeType)
            {
                case ShapeType.Rectangle:
                case ShapeType.Ellipse:
                    
                    using (var brush = new SolidColorBrush(renderTarget, item.BackColor))
                    {
                        renderTarget.FillRectangle(item.Rectangle.ToRectangleF(), brush);
                    }

                    // A hovered item that is not selected is outlined with the handle brush.
                    // Otherwise the outline uses BackColor.
                    if (!item.Status.HasFlag(ItemStatuses.Selected) && item.Status.HasFlag(ItemStatuses.MouseOver))
                    {
                        var handleColor = VideoOverlayItemRendererHelper.GetHandleBrush(item.Status, resources);
                        renderTarget.DrawRectangle(item.Rectangle.ToRectangleF(), handleColor, 2);
                    }
                    else
                    {
                        using (var brush = new SolidColorBrush(renderTarget, item.BackColor))
                        {
                            renderTarget.DrawRectangle(item.Rectangle.ToRectangleF(), brush, 2);
                        }
                    }

                    break;
                case ShapeType.Polygon:
                    using (var pathGeometry = new PathGeometry(renderTarget.Factory))
                    {
                        using (var geoSink = pathGeometry.Open())
                        {
                            geoSink.BeginFigure(item.Points[0].ToVector2(), FigureBegin.Filled);

                            for (int i = 1; i < item.Points.Length; i++)
                            {
                                geoSink.AddLine(item.Points[i].ToVector2());
                            }

                            geoSink.EndFigure(FigureEnd.Closed);
                            geoSink.Close();
                        }

                        using (var brush = new SolidColorBrush(renderTarget, item.BackColor))
                        {
                            renderTarget.FillGeometry(pathGeometry, brush);
                        }

                        if (!item.Status.HasFlag(ItemStatuses.Selected) && item.Status.HasFlag(ItemStatuses.MouseOver))
                        {
                            var handleColor = VideoOverlayItemRendererHelper.GetHandleBrush(item.Status, resources);
                            renderTarget.DrawGeometry(pathGeometry, handleColor, 2);
                        }
                        else
                        {
                            using (var brush = new SolidColorBrush(renderTarget, item.BackColor))
                            {
                                renderTarget.DrawGeometry(pathGeometry, brush, 2);
                            }
                        }
                    }

                    break;

            }

          
            // iconWidth is the horizontal space the title must skip. It becomes the bitmap width
            // plus 2 only when a bitmap is found.
            var iconWidth = 0f;
            if (item.IconId!=null)
            {
                var bi = new BitmapInfo(item.IconId, Color.White);
                var bmp = resources.GetBitmap(bi.Id, renderTarget);
                if (bmp != null)
                {
                    iconWidth = bmp.Size.Width + 2;
                    // The icon sits 2 units inside the transformed top-left corner. BaseMatrix is
                    // applied after that translation, and drawing is clipped to Rectangle.
                    var iconCenter = scene.Matrix.Transform(item.Rectangle.TopLeft);
                    var iconMatrix = new Matrix();
                    iconMatrix.Translate(iconCenter.X+2, iconCenter.Y+2);
                    iconMatrix *= scene.BaseMatrix;
                    using (renderTarget.Clip(item.Rectangle.ToRectangleF(), AntialiasMode.Aliased))
                    using (renderTarget.DrawingStateBlock())
                    {
                        renderTarget.Transform = iconMatrix.ToMatrix3X2();
                        renderTarget.RenderBitmap(bmp, bi.Color);
                    }
                }
            }

            var corner = scene.Matrix.Transform(item.Rectangle.TopLeft);
            var textMatrix = new Matrix();
            // Adds a 2-unit left margin. With a 16-wide icon, iconWidth goes 18 then 20, so the
            // title starts 20 units right of the corner and is 20 + 2 narrower than Rectangle.
            // With no icon, iconWidth is 2 and the title box is Width - 4 wide. The width floors
            // at 0, and the height is Height - 4.
            iconWidth += 2;
            textMatrix.Translate(corner.X + iconWidth, corner.Y + 2);
            var textBounds = new SharpDX.RectangleF(0,
                0, (float)(Math.Max(0, item.Rectangle.Width - iconWidth - 2)),
                (float)item.Rectangle.Height - 4);
            using (renderTarget.Clip(item.Rectangle.ToRectangleF(), AntialiasMode.Aliased))
            using (renderTarget.DrawingStateBlock())
            {
                using (var brush = new SolidColorBrush(renderTarget, textColor))
                {
                    renderTarget.Transform = textMatrix.ToMatrix3X2();
                    renderTarget.DrawText(item.Title, resources.TitleTextFormat, textBounds, brush);
                }
            }
            {
                // center text
                var label = item.GetDisplayText();
                // The label is centered both ways over the whole Rectangle in bold. A new
                // TextFormat is created and disposed on each draw.
                if (!string.IsNullOrEmpty(label))
                {
                    corner = scene.Matrix.Transform(item.Rectangle.TopLeft);
                    var labelOffsetMatrix = new Matrix();
                    labelOffsetMatrix.Translate(corner.X, corner.Y);
                    var labelBounds = new SharpDX.RectangleF(0, 0, (float)item.Rectangle.Width, (float)item.Rectangle.Height);
                    // Font sizes outside the open range 0 to 96 fall back to 16, so 0 or 120 both
                    // give 16. An empty font name falls back to Tahoma.
                    var fontSize = item.FontSize > 0 && item.FontSize < 96 ? (float)item.FontSize : 16;
                    var fontName = string.IsNullOrEmpty(item.FontName) ? "Tahoma" : item.FontName;
                    using (renderTarget.Clip(item.Rectangle.ToRectangleF(), AntialiasMode.Aliased))
                    using (renderTarget.DrawingStateBlock()) 
                    using (var brush = new SolidColorBrush(renderTarget, item.ForeColor))
                    using (var labelFormat = new DirectWrite.TextFormat(directWriteFactory, fontName, DirectWrite.FontWeight.Bold, DirectWrite.FontStyle.Normal,
                               fontSize))
                    {
                        labelFormat.TextAlignment = DirectWrite.TextAlignment.Center;
                        labelFormat.ParagraphAlignment =DirectWrite.ParagraphAlignment.Center;
                        renderTarget.Transform = labelOffsetMatrix.ToMatrix3X2();
                        renderTarget.DrawText(label, labelFormat,
                            labelBounds, brush);
                    }
                }
            }
        }

    }
}
