/*
 * Draws a Polyline on the video overlay layers. The Items layer gets the open path through
 * item.Points in the item's colour, plus, for every segment from GetLines, a pair of arrows at its
 * midpoint labelled "A" and "B". The Handles layer gets a status-coloured copy of the path and one
 * handle per entry of Polyline.CalculateHandles. Path geometry and brushes are built per call and
 * disposed, while the arrow geometry and text format belong to VideoOverlayResources. Arrows and
 * letters replace the render target's transform with one built from the scene matrix and
 * BaseMatrix.
 */
namespace Garvanex.D2D.VideoOverlay
{
    using System;
    using System.Windows;
    using System.Windows.Media;
    using Drawing = System.Drawing;

    using SharpDX;
    using SharpDX.Direct2D1;
    using SharpDX.DirectWrite;

    using Helpers = Garvanex.D2D.Helpers;
    using Color = SharpDX.Color;
    using DirectWriteFactory = SharpDX.DirectWrite.Factory;
    using Geometry = SharpDX.Direct2D1.Geometry;
    using Matrix = System.Windows.Media.Matrix;
    using PathGeometry = SharpDX.Direct2D1.PathGeometry;
    using Point = System.Windows.Point;
    using RectangleF = SharpDX.RectangleF;
    using Resource = SharpDX.Direct2D1.Resource;
    using SolidColorBrush = SharpDX.Direct2D1.SolidColorBrush;

    public class PolylineRenderer : SceneItemRender<VideoOverlayResources, VideoOverlayLayer>
    {
        #region Implementation of SceneItemRender

        public override void Render(RenderTarget renderTarget,
                                    DirectWriteFactory directWriteFactory,
                                    VideoOverlayResources resources,
                                    IScene scene,
                                    ISceneItem sceneItem,
                                    VideoOverlayLayer enumLayer)
        {
            // Other layers draw nothing; sceneItem must be a Polyline, or the cast throws.
            switch (enumLayer.LayerType)
            {
                case VideoOverlayLayer.VideoOverlayLayerType.Handles:
                    this.DrawHandles(renderTarget, scene, (Polyline)sceneItem, resources);
                    break;
                case VideoOverlayLayer.VideoOverlayLayerType.Items:
                    this.DrawItem(renderTarget, scene, (Polyline)sceneItem, resources);
                    break;
            }
        }

        #endregion

        /// <summary>
        /// Uses the same gating as the other renderers: the path outline appears on Selected or
        /// MouseOver, and handles only when Active or Selected is also set.
        /// </summary>
        private void DrawHandles(RenderTarget renderTarget,
                                 IScene sceneData,
                                 Polyline item,
                                 VideoOverlayResources resources)
        {
            if (item.Status.HasFlag(ItemStatuses.Selected) || item.Status.HasFlag(ItemStatuses.MouseOver))
            {
                var iconBrush = VideoOverlayItemRendererHelper.GetHandleBrush(item.Status, resources);

                using (var pathGeometry = new PathGeometry(renderTarget.Factory))
                {
                    using (var geometrySink = pathGeometry.Open())
                    {
                        // Points[0] is read unconditionally, so Points must hold at least one
                        // point; a single point gives a figure with no lines. Hollow marks the
                        // figure as not fillable, and FigureEnd.Open leaves the first and last
                        // points unjoined.
                        geometrySink.BeginFigure(item.Points[0].ToVector2(), FigureBegin.Hollow);

                        for (int i = 1; i < item.Points.Length; i++)
                        {
                            geometrySink.AddLine(item.Points[i].ToVector2());
                        }

                        geometrySink.EndFigure(FigureEnd.Open);
                        geometrySink.Close();
                    }
                    renderTarget.DrawGeometry(pathGeometry, iconBrush, 2);
                }

                if (item.Status.HasFlag(ItemStatuses.Active) || item.Status.HasFlag(ItemStatuses.Selected))
                {
                    var handles = Polyline.CalculateHandles(item);

                    foreach (var handle in handles)
                    {
                        // Keys that are a PointHandleType with IsValid false get a cross drawn
                        // with the active brush. All other keys, including those that are not
                        // PointHandleType, get the round status handle.
                        var pointHandleType = handle.Key as PointHandleType;

                        if (pointHandleType != null && !pointHandleType.IsValid)
                        {
                            VideoOverlayItemRendererHelper.DrawCrossHandle(renderTarget,
                                                                           handle.Value.ToVector2(),
                                                                           resources);
                        }
                        else
                        {
                            VideoOverlayItemRendererHelper.DrawRoundHandle(renderTarget,
                                                                           handle.Value.ToVector2(),
                                                                           item.Status,
                                                                           resources);
                        }
                    }
                }
            }
        }

        private void DrawItem(RenderTarget renderTarget, IScene scene, Polyline item, VideoOverlayResources resources)
        {
            // The white brush is for the A and B letters; drawingBrush, in item.Color, serves both
            // the line and the arrows.
            using (var textBrush = new SolidColorBrush(renderTarget, Color.White))
            {
                using (var drawingBrush = new SolidColorBrush(renderTarget, item.Color))
                {
                    Geometry arrow;
                    using (var lineGeometry = new PathGeometry(renderTarget.Factory))
                    {
                        using (var geometrySink = lineGeometry.Open())
                        {
                            geometrySink.BeginFigure(item.Points[0].ToVector2(), FigureBegin.Hollow);

                            for (int i = 1; i < item.Points.Length; i++)
                            {
                                geometrySink.AddLine(item.Points[i].ToVector2());
                            }

                            geometrySink.EndFigure(FigureEnd.Open);
                            geometrySink.Close();
                        }
                        // Hover without selection draws the line in the highlight brush. Selected
                        // or idle items use their own colour, and the Handles layer draws the
                        // selected outline separately.
                        if (!item.Status.HasFlag(ItemStatuses.Selected) && item.Status.HasFlag(ItemStatuses.MouseOver))
                        {
                            var iconBrush = VideoOverlayItemRendererHelper.GetHandleBrush(item.Status, resources);
                            renderTarget.DrawGeometry(lineGeometry, iconBrush, 2);
                        }
                        else
                        {
                            renderTarget.DrawGeometry(lineGeometry, drawingBrush, 2);
                        }

                        // Shared geometry owned by resources, so it is not disposed here.
                        arrow = resources.ArrowGeometry;

                        foreach (Line ln in item.GetLines())
                        {
                            Point center = ln.Center();
                            // Gives the segment direction in degrees; HelpersD2D.Angle's result is
                            // multiplied by 180/π, so it is treated as radians. Example: a segment
                            // from (0,0) to (10,0) gives 0, so the two arrows are rotated by 90
                            // and −90, half a turn apart.
                            double angle =
                                HelpersD2D.Angle(new Vector2((float)(ln.Point2.X - ln.Point1.X),
                                                             (float)(ln.Point2.Y - ln.Point1.Y))) * 180 / Math.PI;
                            Point transformedCenter = scene.Matrix.Transform(center);
                            Matrix posMatrix = new Matrix();
                            posMatrix.Translate(transformedCenter.X, transformedCenter.Y);
                            Matrix rotateMatrix = new Matrix();
                            rotateMatrix.Rotate(angle + 90);
                            // WPF matrix products apply left to right: rotate about the origin,
                            // move to the transformed midpoint, then apply BaseMatrix.
                            Matrix rotmatrix = rotateMatrix * posMatrix * scene.BaseMatrix;

                            // Transforming a Vector ignores the matrix offset, so this is (25,0)
                            // rotated and passed through BaseMatrix's linear part. It is an offset
                            // from the midpoint rather than an absolute point.
                            Drawing.PointF textPosition = HelpersD2D.ToPointF((rotmatrix).Transform(new Vector(25, 0)));
                            using (HelpersD2D.DrawingStateBlock(renderTarget))
                            {
                                renderTarget.Transform = rotmatrix.ToMatrix3X2();
                                renderTarget.FillGeometry(arrow, drawingBrush);
                                // The letter transform drops the rotation, so "A" stays upright
                                // while sitting 25 units along the arrow's direction.
                                var matrix = posMatrix * scene.BaseMatrix;
                                renderTarget.Transform = matrix.ToMatrix3X2();
                                renderTarget.DrawText("A", resources.ArrowTextFormat, new RectangleF(textPosition.X, textPosition.Y, 0.0f, 0.0f), textBrush);
                            }

                            Matrix backRotateMatrix = new Matrix();
                            // The second arrow is rotated half a turn from the first, and its
                            // letter is placed the same way on the opposite side of the midpoint.
                            backRotateMatrix.Rotate(angle - 90);
                            Matrix backRotmatrix = backRotateMatrix * posMatrix * scene.BaseMatrix;

                            Drawing.PointF backTextPosition = HelpersD2D.ToPointF(backRotmatrix.Transform(new Vector(25, 0)));
                            using (HelpersD2D.DrawingStateBlock(renderTarget))
                            {
                                renderTarget.Transform = backRotmatrix.ToMatrix3X2();
                                renderTarget.FillGeometry(arrow, drawingBrush);
                                var backMatrix = posMatrix * scene.BaseMatrix;
                                renderTarget.Transform = backMatrix.ToMatrix3X2();
                                renderTarget.DrawText("B", resources.ArrowTextFormat, new RectangleF(backTextPosition.X, backTextPosition.Y, 0.0f, 0.0f), textBrush);
                            }
                        }
                    }
                }
            }
        }
    }
}
