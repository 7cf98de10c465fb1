/*
 * Defines a selectable counter overlay item that occupies a rectangle in scene coordinates and
 * shows an optional label above a fixed "#####" text. CalculateHandles yields eight resize points,
 * and both GetHandleTypeByPoint and CounterRenderer use them, so hit-testing and drawing agree on
 * where handles sit. SetHandleLocation moves the edges owned by the dragged handle, and
 * OnRectangleUpdate keeps any new rectangle inside the scene bounds once SceneData is present.
 * Compute hands back a new Counter built by the copy constructor.
 */
namespace Garvanex.D2D.VideoOverlay
{
    using System;
    using System.Windows;
    using System.Windows.Media;
    using System.Collections.Generic;

    using Garvanex.D2D;

    using SharpDX;

    using Color = SharpDX.Color;
    using Point = System.Windows.Point;

    public class Counter : VideoOverlayItem, ISceneItem
    {
        #region Constructor
        /// <summary>
        /// Defaults are a half-transparent blue fore colour (alpha 127 of 255) and Tahoma at 16.
        /// These match the renderer's fallbacks for an empty font name or an out-of-range size.
        /// </summary>
        public Counter()
        {
            IsSelectable = true;
            VideoOverlayItemType = VideoOverlayItemType.Counter;
            ForeColor = new Color(Color.Blue.R, Color.Blue.G, Color.Blue.B, (byte)127);
            IconId = ImageHelpers.GetId(ImageType.ToolTextSmall);
            FontName = "Tahoma";
            FontSize = 16;
        }

        /// <summary>
        /// Copy constructor used by Clone; base(other) carries the shared overlay state, and the
        /// counter's own colour, font and label properties are copied here.
        /// </summary>
        public Counter(Counter other) : base(other)
        {
            ForeColor = other.ForeColor;
            FontName = other.FontName;
            FontSize = other.FontSize;
            Label = other.Label;
            IsLabelSet = other.IsLabelSet;
        }

        #endregion

        public Color ForeColor { get; set; }

        public string FontName { get; set; }
        public double FontSize { get; set; }
        /// <summary>
        /// Label is shown only when IsLabelSet is true; an empty Label then falls back to Title, as
        /// GetDisplayText shows.
        /// </summary>
        public string Label { get; set; }
        public bool IsLabelSet { get; set; }
        #region Implementation of ISceneItem

        /// <summary>
        /// Expects a VideoOverlayLayer, since any other ILayer makes the cast throw
        /// InvalidCastException. The item is drawn on the Items and Handles layers only.
        /// </summary>
        public bool IsDrawableOnLayer(ILayer layer)
        {
            var overlayLayerType = ((VideoOverlayLayer)layer).LayerType;
            return overlayLayerType == VideoOverlayLayer.VideoOverlayLayerType.Items ||
                    overlayLayerType == VideoOverlayLayer.VideoOverlayLayerType.Handles;
        }

        #endregion

        #region Static Fields

        /// <summary>
        /// Returns handle positions in the same scene coordinates as Rectangle: four corners, then
        /// four edge midpoints. Example: Rectangle (10,20,40,30) gives ResizeNw at (10,20),
        /// ResizeSe at (50,50) and ResizeN at (30,20).
        /// </summary>
        public static IDictionary<HandleType, Point> CalculateHandles(Counter item)
        {
            return new Dictionary<HandleType, Point>
            {
                { HandleType.ResizeSw, new Point(item.Rectangle.Left, item.Rectangle.Bottom) },
                { HandleType.ResizeNe, new Point(item.Rectangle.Right, item.Rectangle.Top) },
                { HandleType.ResizeNw, new Point(item.Rectangle.Left, item.Rectangle.Top) },
                 { HandleType.ResizeSe, new Point(item.Rectangle.Right, item.Rectangle.Bottom) },
                 
                { HandleType.ResizeN, new Point(item.Rectangle.Center().X, item.Rectangle.Top) },
                { HandleType.ResizeW, new Point(item.Rectangle.Left, item.Rectangle.Center().Y) },
                { HandleType.ResizeS, new Point(item.Rectangle.Center().X, item.Rectangle.Bottom) },
                { HandleType.ResizeE, new Point(item.Rectangle.Right, item.Rectangle.Center().Y) },
            };
        }

        #endregion
        #region Methods

        public override object Clone()
        {
            return new Counter(this);
        }

        /// <summary>
        /// Returns a fresh Counter built through Clone and the copy constructor; renderTime and
        /// sceneData are not used.
        /// </summary>
        public override ISceneItem Compute(ISceneData sceneData, TimeSpan renderTime)
        {
            return (Counter)Clone();
        }

        /// <summary>
        /// Builds the label line first. It is null when IsLabelSet is false; otherwise it is Label,
        /// or Title if Label is null or empty. Example: with IsLabelSet true, Label "" and Title
        /// "Gate", the result is "Gate", a newline, then "#####". With IsLabelSet false the result
        /// is just "#####". The method is virtual, so derived types may supply other text.
        /// </summary>
        public virtual string GetDisplayText()
        {
            string label = (!IsLabelSet)
                               ? null
                               : string.IsNullOrEmpty(Label)
                                     ? Title
                                     : Label;

            if (label != null)
            {
                return label + Environment.NewLine + "#####";
            }
            return "#####";
        }

        /// <summary>
        /// Handles only react while the item is Selected or Active; otherwise every point yields
        /// None.
        /// </summary>
        public override HandleType GetHandleTypeByPoint(ISceneData sceneData, Point point)
        {
            if (!Status.HasFlag(ItemStatuses.Selected) && !Status.HasFlag(ItemStatuses.Active))
            {
                return HandleType.None;
            }

            var handles = CalculateHandles(this);

            foreach (var handle in handles)
            {
                // The radius is 5 divided by the matrix's horizontal scale, turning a 5-pixel grab
                // radius into scene units; with M11 = 2 the circle has radius 2.5. When circles
                // overlap on a small rectangle, the first handle enumerated wins.
                var circle = new Circle(handle.Value, 5 / sceneData.Matrix.M11);
                if (circle.ContainsPoint(point))
                {
                    return handle.Key;
                }
            }

            return HandleType.None;
        }

        /// <summary>
        /// Placement uses the full rectangle unchanged.
        /// </summary>
        public override Rect GetPlacementBounds(ISceneData sceneData)
        {
            return Rectangle;
        }

        /// <summary>
        /// Clamps the pointer into the scene bounds, then moves only the edges the handle owns. Min
        /// and Max against the opposite edge stop an edge from crossing it. Example: dragging
        /// ResizeE on (10,10)-(50,40) to x = 5 gives Max(5,10) = 10, a zero-width rectangle at x =
        /// 10 rather than a flipped one. Handle types not listed leave Rectangle unchanged.
        /// </summary>
        public override void SetHandleLocation(ISceneData sceneData, HandleType handleType, Point point)
        {
            var pointToSet = point.Clamp(sceneData.Bounds.TopLeft, sceneData.Bounds.BottomRight);
            if (handleType == HandleType.ResizeSw)
            {
                // ResizeSw takes the left edge from X and the bottom edge from Y, keeping the
                // right and top edges fixed.
                Rectangle = new Rect(new Point(Math.Min(pointToSet.X, Rectangle.Right), Rectangle.Top),
                                     new Point(Rectangle.Right, Math.Max(pointToSet.Y, Rectangle.Top)));
            }
            else if (handleType == HandleType.ResizeNe)
            {
                Rectangle = new Rect(new Point(Rectangle.Left, Math.Min(pointToSet.Y, Rectangle.Bottom)),
                                     new Point(Math.Max(pointToSet.X, Rectangle.Left), Rectangle.Bottom));
            }
            else if (handleType == HandleType.ResizeNw)
            {
                Rectangle = new Rect(new Point(Math.Min(pointToSet.X, Rectangle.Right),
                                               Math.Min(pointToSet.Y, Rectangle.Bottom)),
                                     new Point(Rectangle.Right, Rectangle.Bottom));
            }
            else if (handleType == HandleType.ResizeSe)
            {
                Rectangle = new Rect(new Point(Rectangle.Left, Rectangle.Top),
                                     new Point(Math.Max(pointToSet.X, Rectangle.Left),
                                               Math.Max(pointToSet.Y, Rectangle.Top)));
            }
            else if (handleType == HandleType.ResizeN)
            {
                Rectangle = new Rect(new Point(Rectangle.Left, Math.Min(pointToSet.Y, Rectangle.Bottom)),
                                     new Point(Rectangle.Right, Rectangle.Bottom));
            }
            else if (handleType == HandleType.ResizeW)
            {
                Rectangle = new Rect(new Point(Math.Min(pointToSet.X, Rectangle.Right), Rectangle.Top),
                                     new Point(Rectangle.Right, Rectangle.Bottom));
            }
            else if (handleType == HandleType.ResizeS)
            {
                Rectangle = new Rect(new Point(Rectangle.Left, Rectangle.Top),
                                     new Point(Rectangle.Right, Math.Max(pointToSet.Y, Rectangle.Top)));
            }
            else if (handleType == HandleType.ResizeE)
            {
                Rectangle = new Rect(new Point(Rectangle.Left, Rectangle.Top),
                                     new Point(Math.Max(pointToSet.X, Rectangle.Left), Rectangle.Bottom));
            }
        }

        /// <summary>
        /// Runs on a proposed rectangle passed by ref. Before SceneData is set the rectangle passes
        /// through unconstrained; afterwards it is forced inside the scene bounds.
        /// </summary>
        protected override void OnRectangleUpdate(ref Rect rect)
        {
            if (SceneData == null)
            {
                return;
            }

            rect = rect.ConstrainRectangle(SceneData.Bounds);
        }

        #endregion
    }
}
