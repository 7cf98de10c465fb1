/*
 * Defines a selectable, resizable rectangle for the video overlay, drawn on the items and handles
 * layers. Eight handles sit at the corners and edge midpoints. When the item is selected or
 * active, GetHandleTypeByPoint maps a pointer to one of them, and SetHandleLocation moves only the
 * edges that handle controls. Handle positions are clamped to the scene bounds. OnRectangleUpdate
 * constrains incoming rectangles to those bounds once the item has scene data.
 */
using SharpDX;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using Point = System.Windows.Point;

namespace Garvanex.D2D.VideoOverlay
{
    public class Rectangle : VideoOverlayItem, ISceneItem
    {
        public Rectangle()
        {
            IsSelectable = true;
            VideoOverlayItemType = VideoOverlayItemType.Rectangle;
            // Blue at alpha 127, roughly half transparent.
            Color = new Color(Color.Blue.R, Color.Blue.G, Color.Blue.B, (byte)127);
        }

        public Rectangle(Rectangle other) : base(other)
        {
            // Only Color is copied here; all other state is left to the base copy constructor.
            Color = other.Color;
        }

        public Color Color { get; set; }

        public bool IsDrawableOnLayer(ILayer layer)
        {
            var layerType = ((VideoOverlayLayer)layer).LayerType;
            return layerType == VideoOverlayLayer.VideoOverlayLayerType.Items || layerType == VideoOverlayLayer.VideoOverlayLayerType.Handles;
        }

        /// <summary>
        /// Maps each handle to its point; for example, Rect(10,20,100,40) puts ResizeNe at (110,20)
        /// and ResizeSw at (10,60).
        /// </summary>
        public static IDictionary<HandleType, Point> CalculateHandles(Rectangle item)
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
                { HandleType.ResizeE, new Point(item.Rectangle.Right, item.Rectangle.Center().Y) }
            };
        }

        public override object Clone() => new Rectangle(this);

        /// <summary>
        /// Returns a copy rather than this instance, so rendering works on a snapshot of the item.
        /// </summary>
        public override ISceneItem Compute(ISceneData sceneData, TimeSpan renderTime) => new Rectangle(this);

        public override HandleType GetHandleTypeByPoint(ISceneData sceneData, Point point)
        {
            // Items that are neither selected nor active report no handle, whatever the point.
            if (!Status.HasFlag(ItemStatuses.Selected) && !Status.HasFlag(ItemStatuses.Active))
            {
                return HandleType.None;
            }

            var handles = CalculateHandles(this);

            // On a small rectangle the circles overlap, and the first handle in enumeration order
            // wins.
            foreach (var handle in handles)
            {
                // Radius 5 is divided by the matrix's M11 scale to express it in scene units; at
                // M11 = 2 the radius is 2.5.
                var circle = new Circle(handle.Value, 5d / sceneData.Matrix.M11);

                if (circle.ContainsPoint(point))
                {
                    return handle.Key;
                }
            }

            return HandleType.None;
        }

        public override Rect GetPlacementBounds(ISceneData sceneData) => Rectangle;

        public override void SetHandleLocation(ISceneData sceneData, HandleType handleType, Point point)
        {
            // The target point is clamped into the scene bounds first, so a handle cannot be
            // dragged outside them.
            var position = point.Clamp(sceneData.Bounds.TopLeft, sceneData.Bounds.BottomRight);

            // Each branch moves only the edges its handle owns. Min and Max stop a dragged edge at
            // the opposite one, so the size shrinks to zero instead of flipping. For example, with
            // Left at 10, dragging ResizeE to X 4 leaves Right at 10 and width 0.
            if (handleType == HandleType.ResizeSw)
            {
                Rectangle = new Rect(
                    new Point(Math.Min(position.X, Rectangle.Right), Rectangle.Top),
                    new Point(Rectangle.Right, Math.Max(position.Y, Rectangle.Top))
                );
            }
            else if (handleType == HandleType.ResizeNe)
            {
                Rectangle = new Rect(
                    new Point(Rectangle.Left, Math.Min(position.Y, Rectangle.Bottom)),
                    new Point(Math.Max(position.X, Rectangle.Left), Rectangle.Bottom)
                );
            }
            else if (handleType == HandleType.ResizeNw)
            {
                Rectangle = new Rect(
                    new Point(Math.Min(position.X, Rectangle.Right), Math.Min(position.Y, Rectangle.Bottom)),
                    new Point(Rectangle.Right, Rectangle.Bottom)
                );
            }
            else if (handleType == HandleType.ResizeSe)
            {
                Rectangle = new Rect(
                    new Point(Rectangle.Left, Rectangle.Top),
                    new Point(Math.Max(position.X, Rectangle.Left), Math.Max(position.Y, Rectangle.Top))
                );
            }
            else if (handleType == HandleType.ResizeN)
            {
                Rectangle = new Rect(
                    new Point(Rectangle.Left, Math.Min(position.Y, Rectangle.Bottom)),
                    new Point(Rectangle.Right, Rectangle.Bottom)
                );
            }
            else if (handleType == HandleType.ResizeW)
            {
                Rectangle = new Rect(
                    new Point(Math.Min(position.X, Rectangle.Right), Rectangle.Top),
                    new Point(Rectangle.Right, Rectangle.Bottom)
                );
            }
            else if (handleType == HandleType.ResizeS)
            {
                Rectangle = new Rect(
                    new Point(Rectangle.Left, Rectangle.Top),
                    new Point(Rectangle.Right, Math.Max(position.Y, Rectangle.Top))
                );
            }
            else if (handleType == HandleType.ResizeE)
            {
                Rectangle = new Rect(
                    new Point(Rectangle.Left, Rectangle.Top),
                    new Point(Math.Max(position.X, Rectangle.Left), Rectangle.Bottom)
                );
            }
        }

        protected override void OnRectangleUpdate(ref Rect rect)
        {
            // Without scene data there are no bounds, so the rectangle is accepted unchanged.
            if (SceneData == null)
            {
                return;
            }

            // ConstrainRectangle fits the incoming rectangle to SceneData.Bounds, and the result
            // replaces it through the ref parameter.
            rect = rect.ConstrainRectangle(SceneData.Bounds);
        }
    }
}
