/*
 * Draws a Camera on each map layer it belongs to: a filled pie-shaped sector on the sector layer,
 * the icon and connection status on the item layer, selection and view-angle handles on the handle
 * layer, and the default title on the text layer. The sector and the handles share one layout.
 * Geometry is built in screen units with the start edge on the +X axis, then rotated by Angle -
 * ViewAngle/2 - 90 so the wedge is centred on the camera's facing. These positions match the ones
 * Camera.CalculateHandles uses for hit-testing. Each drawing step sets renderTarget.Transform
 * itself before drawing.
 */
using System;
using SharpDX.Direct2D1;
using Vector2 = SharpDX.Vector2;
using Matrix3x2 = SharpDX.Matrix3x2;
using Color4 = SharpDX.Color4;
using Size2F = SharpDX.Size2F;
using Ellipse = SharpDX.Direct2D1.Ellipse;
using Matrix = System.Windows.Media.Matrix;

namespace Garvanex.D2D.Maps
{
    public class CameraRenderer : MapIconItemRenderer
    {
        public CameraRenderer(MapRenderer mapRenderer) : base(mapRenderer)
        {
        }

        protected override void OnRender(RenderTarget renderTarget, MapResources resources, IScene scene,
            MapIconItem sceneItem, MapLayer enumLayer, Matrix itemMatrix)
        {
            // Layers not listed draw nothing, and each cast assumes the item given to this
            // renderer is a Camera.
            switch (enumLayer.LayerType)
            {
                case MapLayer.MapLayerType.Sectors:
                    DrawSector(renderTarget, scene, (Camera) sceneItem, resources, itemMatrix);
                    break;
                case MapLayer.MapLayerType.Items:
                    DrawItem(renderTarget, scene, (Camera) sceneItem, resources, itemMatrix);
                    break;
                case MapLayer.MapLayerType.Handles:
                    DrawHandles(renderTarget, scene, (Camera) sceneItem, resources, itemMatrix);
                    break;
                case MapLayer.MapLayerType.Text:
                    DrawDefaultTitle(renderTarget, scene, (Camera) sceneItem, resources, itemMatrix);
                    break;
            }
        }

        private void DrawCameraIcon(BitmapInfo bitmapInfo, RenderTarget renderTarget, IScene scene, Camera item,
            MapResources resources, Matrix itemTransform)
        {
            // Nothing is drawn when the bitmap is unavailable.
            Bitmap bitmap = resources.GetBitmap(bitmapInfo.Id, renderTarget);
            if (bitmap != null)
            {
                // Scale transform
                Matrix scaleMatrix = GetIconScaleTransform(scene, item);

                // local transform
                Matrix localTransform = Matrix.Identity;
                // Centres the bitmap on the origin first, so the optional rotation turns it about
                // its own centre. The product applies the local transform, then the icon scale,
                // then the item transform, in WPF row-vector order.
                localTransform.Translate(-0.5*bitmap.Size.Width, -0.5*bitmap.Size.Height);
                if (item.IsIconRotatable)
                {
                    // Subtracting 90 undoes the offset Camera adds to Angle, so when Angle is 90
                    // the icon is not rotated.
                    localTransform.Rotate(item.Angle - 90);
                }
                Matrix transform = localTransform*scaleMatrix*itemTransform;

                renderTarget.Transform = Helpers.ToMatrix3X2(transform);
                HelpersD2D.RenderBitmapWithOutline(renderTarget, bitmap, bitmapInfo.Color, item.IconOutlineColor);
            }
        }

        private void DrawHandles(RenderTarget renderTarget, IScene scene, Camera item, MapResources resources,
            Matrix itemTransform)
        {
            // Nothing is drawn unless the item is active, selected or under the mouse.
            if (!HasAnyHandle(item))
            {
                return;
            }

            // Item handle
            DrawItemHandle(renderTarget, scene, item, resources, itemTransform);

            // View angle handles
            if (RendererKind == MapRendererKind.Console && item.Status.HasFlag(ItemStatuses.Active))
            {
                // View-angle handles appear only in the console renderer for an active camera. The
                // view angle is reduced modulo 360 only when it lies beyond ±360, so 400 becomes
                // 40 while 360 stays 360; it is then converted to radians.
                float angle = Helpers.ConvertToRadian((float) item.ViewAngle > 360 || (float) item.ViewAngle < -360
                    ? (float) item.ViewAngle%360
                    : (float) item.ViewAngle);
                var viewAnglePoint1 = new Vector2(0, 0);
                // Points are in screen units: the radius is scaled by the map's X scale. The edge
                // lines end 8 pixels past the arc, and the round handles sit 12 pixels past it.
                var viewAnglePoint2 = new Vector2((float) (item.RadiusVector.Length*Helpers.GetScaleX(scene.Matrix) + 8),
                    0);
                var handlesPoint = new Vector2((float) (item.RadiusVector.Length*Helpers.GetScaleX(scene.Matrix) + 12),
                    0);
                var radiusPoint = new Vector2((float) (item.RadiusVector.Length*Helpers.GetScaleX(scene.Matrix)), 0);

                Matrix3x2 secondMatrix = Matrix3x2.Rotation(angle);
                Vector2 handlesPoint1 = viewAnglePoint1;
                Vector2 handlesPoint2 = Matrix3x2.TransformPoint(secondMatrix, viewAnglePoint2);
                Vector2 handlesPoint3 = Matrix3x2.TransformPoint(secondMatrix, handlesPoint);
                // The radius handle sits on the arc halfway through the view angle, the same place
                // Camera.CalculateHandles puts it.
                Vector2 radiusPoint1 = Matrix3x2.TransformPoint(Matrix3x2.Rotation(angle/2), radiusPoint);

                Matrix transform = Matrix.Identity;
                // Rotates the start edge to Angle - ViewAngle/2, less the 90 offset, which centres
                // the handles on the facing direction.
                transform.Rotate(item.Angle - item.ViewAngle/2 - 90);
                renderTarget.Transform = Helpers.ToMatrix3X2(transform*itemTransform);
                // The brush is disposed after drawing; a null brush, returned when no status
                // matches, skips the drawing.
                using (Brush brush = CreateHandleBrush(renderTarget, item.Status, resources))
                {
                    if (brush != null)
                    {
                        // Draws the two sector edges, then the two edge handles and the radius
                        // handle.
                        renderTarget.DrawLine(viewAnglePoint1, viewAnglePoint2, brush, 1);
                        renderTarget.DrawLine(handlesPoint1, handlesPoint2, brush, 1);
                        DrawRoundHandle(renderTarget, handlesPoint, brush, scene);
                        DrawRoundHandle(renderTarget, handlesPoint3, brush, scene);
                        DrawRoundHandle(renderTarget, radiusPoint1, brush, scene);
                    }
                }
            }
        }


        private void DrawRoundHandle(RenderTarget renderTarget, Vector2 point, Brush brush, IScene scene)
        {
            // A radius of 5 scaled by DPI matches the hit circle that Camera.GetHandleTypeByPoint
            // uses.
            renderTarget.FillEllipse(new Ellipse(point, (float) (5*scene.DpiScale.X), (float) (5*scene.DpiScale.Y)),
                brush);
        }

        private void DrawItem(RenderTarget renderTarget, IScene scene, Camera item, MapResources resources,
            Matrix itemTransform)
        {
            // The icon colour becomes the warning colour while a warning is active. The connection
            // status icon is drawn afterwards, on top of the camera icon.
            DrawCameraIcon(new BitmapInfo(item.GetRenderIconId(), GetItemColor(item, resources)), renderTarget, scene,
                item, resources, itemTransform);
            DrawConnectionStatusIcon(renderTarget, scene, item, resources, itemTransform);
        }

        private void DrawSector(RenderTarget renderTarget, IScene scene, Camera item, MapResources resources,
            Matrix itemTransform)
        {
            if (!item.IsSectorVisible)
            {
                return;
            }

            // A warning overrides any colour. A custom sector colour is forced to 15% opacity so
            // the wedge stays translucent; otherwise the resource default is used.
            Color4 brushColor = item.WarnEndTime != null
                ? resources.SectorWarnColor
                : (item.SectorColor != null ? item.SectorColor.Value.SetAlpha(0.15f) : resources.SectorColor);

            // Uses the same modulo reduction as the view-angle handles before converting to
            // radians.
            float angle = Helpers.ConvertToRadian((float) item.ViewAngle > 360 || (float) item.ViewAngle < -360
                ? (float) item.ViewAngle%360
                : (float) item.ViewAngle);

            Matrix3x2 matrix = Matrix3x2.Rotation(angle);
            var point1 = new Vector2(0, 0);
            var point2 = new Vector2((float) (item.RadiusVector.Length*Helpers.GetScaleX(scene.Matrix)), 0);

            Vector2 origin = point1;
            // The second edge ends at the start point rotated by the view angle.
            Vector2 destination = Matrix3x2.TransformPoint(matrix, point2);

            using (Factory factory = renderTarget.Factory)
                using (var pathGeometry = new PathGeometry(factory))
                    using (GeometrySink sink = pathGeometry.Open())
                        using (var brush = new SolidColorBrush(renderTarget, brushColor))
                        {
                            // The figure runs from the origin along the start edge, round the arc
                            // and back to the origin, forming a pie wedge.
                            sink.BeginFigure(point1, FigureBegin.Filled);
                            sink.AddLine(point2);

                            // Arc radii use separate X and Y scales, so a non-uniform map scale
                            // yields an elliptical arc.
                            var size = new Size2F((float) (item.RadiusVector.Length*Helpers.GetScaleX(scene.Matrix)),
                                (float) (item.RadiusVector.Length*Helpers.GetScaleY(scene.Matrix)));
                            // A large arc is needed from 180 degrees on, otherwise Direct2D takes
                            // the shorter way round. The sweep is clockwise, matching the positive
                            // rotation used for the destination in Y-down screen space.
                            var sweepSize = angle >= Helpers.ConvertToRadian(180) ? ArcSize.Large : ArcSize.Small;
                            SweepDirection direction = angle >= Helpers.ConvertToRadian(360)
                                ? SweepDirection.CounterClockwise
                                : SweepDirection.Clockwise;
                            sink.AddArc(new ArcSegment
                            {
                                Point = destination,
                                Size = size,
                                RotationAngle = 0,
                                ArcSize = sweepSize,
                                SweepDirection = direction,
                            });
                            sink.AddLine(origin);
                            sink.EndFigure(FigureEnd.Closed);
                            // The sink must be closed before the geometry can be filled.
                            sink.Close();

                            var localTransform = Matrix.Identity;
                            // With Angle 90 and ViewAngle 60 the wedge is rotated by -30 degrees.
                            // It then spans -30 to +30 around +X, the direction of the radius
                            // vector.
                            localTransform.Rotate(item.Angle - item.ViewAngle/2 - 90);
                            Matrix transform = localTransform*itemTransform;
                            renderTarget.Transform = Helpers.ToMatrix3X2(transform);
                            renderTarget.FillGeometry(pathGeometry, brush);
                        }
        }
    }
}
