/*
 * Shared base for map item renderers. It keeps the owning MapRenderer to learn which kind of
 * renderer is drawing, and supplies brushes, colours and transforms that depend on item status,
 * warnings and scale. Brushes it creates belong to the caller, which must dispose them.
 */
using System;
using Garvanex.Infrastructure;
using Garvanex.Infrastructure.Extensions;
using SharpDX;
using SharpDX.Direct2D1;
using Brush = SharpDX.Direct2D1.Brush;
using Color = SharpDX.Color;
using Ellipse = SharpDX.Direct2D1.Ellipse;
using Matrix = System.Windows.Media.Matrix;
using Point = System.Windows.Point;

namespace Garvanex.D2D.Maps
{
    public abstract class MapItemRenderer : SceneItemRender<MapResources, MapLayer>
    {
        /// <summary>
        /// Read through on each RendererKind access, so the kind is never cached here.
        /// </summary>
        private readonly MapRenderer _mapRenderer;

        protected MapItemRenderer(MapRenderer mapRenderer)
        {
            _mapRenderer = mapRenderer;
        }

        protected MapRendererKind RendererKind
        {
            get { return _mapRenderer.RendererKind; }
        }

        protected Brush CreateHandleBrush(RenderTarget renderTarget,
            ItemStatuses itemStatus, MapResources resources)
        {
            // Priority differs by renderer kind. The console prefers mouse-over, then active, then
            // selected; the browser prefers selected, then mouse-over, then active. Null is
            // returned for an item with none of these flags or for any other renderer kind.
            if (RendererKind == MapRendererKind.Console)
            {
                if (itemStatus.HasFlag(ItemStatuses.MouseOver))
                {
                    return new SolidColorBrush(renderTarget, resources.HandleMouseOverBrushColor);
                }
                if (itemStatus.HasFlag(ItemStatuses.Active))
                {
                    return new SolidColorBrush(renderTarget, resources.HandleActiveBrushColor);
                }
                if (itemStatus.HasFlag(ItemStatuses.Selected))
                {
                    return new SolidColorBrush(renderTarget, resources.HandleSelectedBrushColor);
                }
            }
            if (RendererKind == MapRendererKind.Browser)
            {
                if (itemStatus.HasFlag(ItemStatuses.Selected))
                {
                    return new SolidColorBrush(renderTarget, resources.HandleSelectedBrushColor);
                }
                if (itemStatus.HasFlag(ItemStatuses.MouseOver))
                {
                    return new SolidColorBrush(renderTarget, resources.HandleMouseOverBrushColor);
                }
                if (itemStatus.HasFlag(ItemStatuses.Active))
                {
                    return new SolidColorBrush(renderTarget, resources.HandleActiveBrushColor);
                }
            }
            return null;
        }

        protected Brush CreateItemTitleBrush(RenderTarget renderTarget, MapItem item, MapResources resources)
        {
            // A warning takes precedence over a title colour and uses the resource warning colour,
            // or black if that is unset. Without a warning, the item's own title colour is used,
            // or black if it has none.
            return item.WarnEndTime != null
                ? new SolidColorBrush(renderTarget,
                    resources.WarnColor ?? Color4.Black,
                    new BrushProperties {Opacity = 1})
                : item.TitleColor != null
                    ? new SolidColorBrush(renderTarget, item.TitleColor.Value)
                    : new SolidColorBrush(renderTarget, Color4.Black);
        }

        protected static Color? GetItemColor(MapIconItem item, MapResources resources)
        {
            // Returns null when no warning is active and the item has no icon colour, or when a
            // warning is active but the warning colour is unset.
            return item.WarnEndTime != null
                ? resources.WarnColor
                : item.IconColor;
        }

        protected Matrix GetTextScaleTransform(IScene scene, MapItem item)
        {
            double scaleX = scene.DpiScale.X*item.Scale*item.TextScale;
            double scaleY = scene.DpiScale.Y*item.Scale*item.TextScale;
            var scaleMatrix = Matrix.Identity;
            // Scales within 0.01 of 1 are snapped to exactly 1, so 1.005 becomes 1 and nearly
            // unscaled text is drawn unscaled.
            if (Math.Abs(scaleX - 1) < 0.01)
                scaleX = 1;
            if (Math.Abs(scaleY - 1) < 0.01)
                scaleY = 1;
            scaleMatrix.Scale(scaleX, scaleY);
            return scaleMatrix;
        }

        protected bool HasAnyHandle(MapItem item)
        {
            // Handles are drawn for items that are active, selected or under the mouse.
            return item.Status.HasAnyFlag(ItemStatuses.Active | ItemStatuses.Selected | ItemStatuses.MouseOver);
        }
    }
}
