/*
 * Defines a circular lens overlay item whose circle is inscribed in Rectangle. Dragging any of its
 * four edge handles sets a new radius around a fixed centre, and RecalculateBounds rescales the
 * circle when the scene bounds change, so Rectangle becomes square after either. Hit-testing uses
 * the ellipse rather than the rectangle, and placement is reduced to the centre point.
 */
namespace Garvanex.D2D.VideoOverlay
{
    using System;
    using System.Windows;
    using System.Windows.Media;
    using System.Collections.Generic;

    using Garvanex.D2D;

    public class Fisheye : VideoOverlayItem, ISceneItem
    {
        #region Constructor
        /// <summary>
        /// Unlike Counter, the default constructor sets no colour, font or icon.
        /// </summary>
        public Fisheye()
        {
            IsSelectable = true;
            VideoOverlayItemType = VideoOverlayItemType.Fisheye;
        }
        public Fisheye(Fisheye other) : base(other)
        {
        }

        #endregion

        #region Implementation of ISceneItem

        public bool IsDrawableOnLayer(ILayer layer)
        {
            var overlayLayerType = ((VideoOverlayLayer)layer).LayerType;
            return overlayLayerType == VideoOverlayLayer.VideoOverlayLayerType.Items ||
                    overlayLayerType == VideoOverlayLayer.VideoOverlayLayerType.Handles;
        }
        #endregion

        #region Static Fields

        /// <summary>
        /// Only edge midpoints are returned, since any drag changes only the radius.
        /// </summary>
        public static IDictionary<HandleType, Point> CalculateHandles(Fisheye item)
        {
            return new Dictionary<HandleType, Point>
            {
                { HandleType.ResizeN, new Point(item.Rectangle.Center().X, item.Rectangle.Top) },
                { HandleType.ResizeW, new Point(item.Rectangle.Left, item.Rectangle.Center().Y) },
                { HandleType.ResizeS, new Point(item.Rectangle.Center().X, item.Rectangle.Bottom) },
                { HandleType.ResizeE, new Point(item.Rectangle.Right, item.Rectangle.Center().Y) },
            };
        }

        #endregion
        #region Overrides of VideoOverlayItem

        public override object Clone()
        {
            return new Fisheye(this);
        }

        /// <summary>
        /// Returns a new copy built by the copy constructor; the arguments are not used.
        /// </summary>
        public override ISceneItem Compute(ISceneData sceneData, TimeSpan renderTime)
        {
            return new Fisheye(this);
        }

        public override HandleType GetHandleTypeByPoint(ISceneData sceneData, Point point)
        {
            if (!Status.HasFlag(ItemStatuses.Selected) && !Status.HasFlag(ItemStatuses.Active))
            {
                return HandleType.None;
            }

            var handles = CalculateHandles(this);

            foreach (var handle in handles)
            {
                var circle = new Circle(handle.Value, 5 / sceneData.Matrix.M11);
                if (circle.ContainsPoint(point))
                {
                    return handle.Key;
                }
            }

            return HandleType.None;
        }

        /// <summary>
        /// Returns a zero-size rectangle at the centre, so placement reasons about the centre point
        /// only.
        /// </summary>
        public override Rect GetPlacementBounds(ISceneData sceneData)
        {
            var point = Rectangle.Center();
            return new Rect(point.X, point.Y, 0, 0);
        }

        /// <summary>
        /// Tests the inscribed ellipse, so clicks in the rectangle's corners miss the item.
        /// </summary>
        public override bool HitTest(ISceneData sceneData, Point point)
        {
            return new Ellipse(Rectangle.Center(), Rectangle.Width/2, Rectangle.Height/2).ContainsPoint(point);
        }

        /// <summary>
        /// Maps the centre proportionally between the two scene bounds and scales the radius by the
        /// ratio of their diagonals. Example: with old bounds (0,0,100,100), new bounds
        /// (0,0,200,200) and Rectangle (30,30,40,40), the centre (50,50) becomes (100,100) and
        /// radius 20 becomes 40, giving (60,60,80,80). Old bounds of zero width or height give
        /// non-finite values.
        /// </summary>
        public override void RecalculateBounds(Rect oldSceneBounds, Rect newSceneBounds)
        {
            var centerPoint = Rectangle.Center();

            var newCenterX = (centerPoint.X - oldSceneBounds.X) / oldSceneBounds.Width * newSceneBounds.Width + newSceneBounds.X;
            var newCenterY = (centerPoint.Y - oldSceneBounds.Y)/ oldSceneBounds.Height * newSceneBounds.Height + newSceneBounds.Y;

            centerPoint = new Point(newCenterX, newCenterY);

            // Uses Rectangle.Width only, so the result is a square even if the old rectangle was
            // not.
            var ratio = Rectangle.Width/2/oldSceneBounds.Size.ToVector().Length*newSceneBounds.Size.ToVector().Length;
            var newRect = new Rect(centerPoint.X - ratio, centerPoint.Y - ratio, 2*ratio, 2*ratio);
            Rectangle = newRect;
        }

        /// <summary>
        /// The handle type is ignored. The new radius is the pointer's distance from the fixed
        /// centre, capped at half the scene diagonal. Example: centre (100,100) and pointer
        /// (130,140) give radius 50 and Rectangle (50,50,100,100); in a 300×400 scene the cap is
        /// 250.
        /// </summary>
        public override void SetHandleLocation(ISceneData sceneData, HandleType handleType, Point point)
        {
            Point centerPoint = Rectangle.Center();
            double maxRadius = new Vector(sceneData.Bounds.Size.Width, sceneData.Bounds.Size.Height).Length / 2;

            var radiusVector = centerPoint - point;
            double radius = radiusVector.Length;
            if (radius > maxRadius)
            {
                radius = maxRadius;
            }

            Rectangle = new Rect(centerPoint.X - radius, centerPoint.Y - radius, 2 * radius, 2 * radius);
        }

        #endregion
    }
}
