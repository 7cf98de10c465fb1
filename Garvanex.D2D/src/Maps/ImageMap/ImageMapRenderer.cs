/*
 * Draws image map scenes by handing each item to the renderer registered for its runtime type.
 * Each frame is cleared to the resources' back color. Every layer except attribution and debug
 * info is clipped to the scene bounds while it draws. The handles layer draws only active,
 * selected or hovered items, with the active ones last. Other layers draw all their items in scene
 * order, or only items with such a status when the layer event is marked selected.
 */
using System;
using System.Collections.Generic;
using Garvanex.Infrastructure.Utililities;

namespace Garvanex.D2D.Maps.ImageMap
{
    public class ImageMapRenderer : MapRenderer
    {
        private readonly IDictionary<Type, ISceneItemRenderer> _renderers;
        public ImageMapRenderer(MapRendererKind rendererKind)
            : base(rendererKind, EnumLayer<MapLayer.MapLayerType, MapLayer>.CreateLayers(new[] { MapLayer.MapLayerType.DebugInfo }))
        {
            _renderers = new Dictionary<Type, ISceneItemRenderer>
            {
                {typeof (Background), new BackgroundRenderer(this)},
                {typeof (Camera), new CameraRenderer(this)},
                {typeof (MapLink), new MapLinkRenderer(this)},
                {typeof (UserButton), new UserButtonRenderer(this)},
                {typeof (SharedLayout), new SharedLayoutRenderer(this)},
                {typeof (Door), new DoorRenderer(this)},
                {typeof (Indicator), new IndicatorRenderer(this)},
                {typeof (Webpage), new WebpageRenderer(this)},
                {typeof (DataChannel), new DataChannelRenderer(this)},
                {typeof (DebugInfo), new DebugInfoRenderer(this)},
                {typeof (SnapGrid), new SnapGridRenderer(this)},
                {typeof (SelectionRectangle), new SelectionRectangleRenderer(this)},
                {typeof (Zone), new ZoneRenderer(this)},
                {typeof (AccessControlMapIconItem), new AccessControlMapIconItemRenderer(this)},
                {typeof (ControlPanel), new ControlPanelRenderer(this)},
            };

        }

        /// <summary>
        /// Keys are exact runtime types, so a subclass of a listed type does not find its base's
        /// renderer.
        /// </summary>
        protected override ISceneItemRenderer GetRenderer(ISceneItem item)
        {
            return _renderers.GetValueOrDefault(item.GetType());
        }

        protected override void OnClearing(RenderingEventArgs<MapResources, Scene> e)
        {
            e.RenderTarget.Clear(e.Resources.BackColor);
        }

        protected override void OnLayerRendering(LayerRenderingEventArgs<MapResources, Scene, MapLayer> e)
        {
            // Attribution and debug info draw outside the clip, the attribution at the client
            // corner; every other layer is clipped to the scene bounds.
            var clip = e.Layer.LayerType == MapLayer.MapLayerType.Attribution ||
                       e.Layer.LayerType == MapLayer.MapLayerType.DebugInfo
                ? (SharpDX.RectangleF?)null
                : e.Scene.Bounds.ToRectangleF();
            if (clip != null)
            {
                e.RenderTarget.PushAxisAlignedClip(clip.Value, SharpDX.Direct2D1.AntialiasMode.PerPrimitive);
            }
            if (e.Layer.LayerType == MapLayer.MapLayerType.Handles)
            {
                RenderHandles(e);
            }
            else
            {
                RenderLayer(e);
            }
            // The pop is paired with the push above by the same condition, which keeps the clip
            // stack balanced.
            if (clip != null)
            {
                e.RenderTarget.PopAxisAlignedClip();
            }
        }
        private void RenderHandles(LayerRenderingEventArgs<MapResources, Scene, MapLayer> e)
        {
            var activeItems = new List<ISceneItem>();
            foreach (var item in e.Scene.Items)
            {
                if (item.IsDrawableOnLayer(e.Layer))
                {
                    // Items without an active, selected or hover status draw no handles here.
                    if (item is ISceneDataItem si && (si.Status & (ItemStatuses.Active | ItemStatuses.Selected | ItemStatuses.MouseOver)) != 0)
                    {
                        if (si.Status.HasFlag(ItemStatuses.Active))
                        {
                            activeItems.Add(item);
                        }
                        else
                        {
                            SafeRender(e, item);
                        }
                    }
                }
            }

            // Active items are drawn after the rest so their handles lie on top; a selected item
            // that follows an active item in the scene is still drawn before it.
            foreach (var item in activeItems)
            {
                SafeRender(e, item);
            }
        }
        private void RenderLayer(LayerRenderingEventArgs<MapResources, Scene, MapLayer> e)
        {
            // A selected layer draws only items that are selected, active or hovered, while the
            // normal pass draws every item the layer accepts.
            if (e.Selected)
            {
                foreach (var item in e.Scene.Items)
                {
                    if (item.Status.HasFlag(ItemStatuses.Selected) || item.Status.HasFlag(ItemStatuses.Active) || item.Status.HasFlag(ItemStatuses.MouseOver))
                    {
                        if (item.IsDrawableOnLayer(e.Layer))
                        {
                            SafeRender(e, item);
                        }
                    }
                }
            }
            else
            {
                foreach (var item in e.Scene.Items)
                {
                    if (item.IsDrawableOnLayer(e.Layer))
                    {
                        SafeRender(e, item);
                    }
                }
            }
        }
    }
}
