/*
 * Draws access-control icons one layer at a time. OnRender sends the item, handle and text layers
 * each to a private step, and each step calls the shared drawing helpers of the base renderer. Any
 * other layer type draws nothing.
 */
using SharpDX.Direct2D1;
using Garvanex.Infrastructure;
using System.Windows.Media;

namespace Garvanex.D2D.Maps
{
    public class AccessControlMapIconItemRenderer : MapIconItemRenderer
    {
        public AccessControlMapIconItemRenderer(MapRenderer mapRenderer) : base(mapRenderer)
        {
        }

        protected override void OnRender(RenderTarget renderTarget, MapResources resources, IScene scene,
            MapIconItem sceneItem, MapLayer enumLayer, Matrix itemTransform)
        {
            switch (enumLayer.LayerType)
            {
                case MapLayer.MapLayerType.Items:
                    // These casts throw InvalidCastException if any other MapIconItem type reaches
                    // this renderer.
                    DrawItem(renderTarget, scene, (AccessControlMapIconItem)sceneItem, resources, itemTransform);
                    break;
                case MapLayer.MapLayerType.Handles:
                    DrawHandles(renderTarget, scene, (AccessControlMapIconItem)sceneItem, resources, itemTransform);
                    break;
                case MapLayer.MapLayerType.Text:
                    DrawTitle(renderTarget, scene, (AccessControlMapIconItem)sceneItem, resources, itemTransform);
                    break;
            }
        }

        private void DrawHandles(RenderTarget renderTarget, IScene scene,
            AccessControlMapIconItem item, MapResources resources, Matrix itemTransform)
        {
            // Nothing is drawn unless HasAnyHandle reports at least one handle for the item.
            if (!HasAnyHandle(item))
            {
                return;
            } 
            DrawItemHandle(renderTarget, scene, item, resources, itemTransform);
        }

        private void DrawItem(RenderTarget renderTarget, IScene scene, AccessControlMapIconItem item, MapResources resources, Matrix itemTransform)
        {
            // The icon id and its tint are resolved per frame from the item and the shared
            // resources.
            DrawIcon(new BitmapInfo(item.GetRenderIconId(), GetItemColor(item, resources)), renderTarget, scene, item, resources, itemTransform);
            // The status icon is drawn after the main icon, so it paints over it.
            DrawConnectionStatusIcon(renderTarget, scene, item, resources, itemTransform);
        }

        private void DrawTitle(RenderTarget renderTarget, IScene scene, AccessControlMapIconItem item, MapResources resources, Matrix itemTransform)
        {
            if (!item.IsTitleVisible)
            {
                return;
            }
	        
            var title = item.Title;
            // A null title is skipped, but an empty string still reaches DrawItemTitle.
            if (title == null)
            {
                return;
            }
			DrawItemTitle(title, renderTarget, scene, item, resources, itemTransform);
		}
	}
}
