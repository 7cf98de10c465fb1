/*
 * Draws a Zone one map layer at a time. The Sectors layer gets the shape itself, Items the item
 * drawing, Handles the shape handles and Text the title at the shape's centroid. Other layer types
 * draw nothing, and sceneItem must be a Zone or the casts throw.
 */
using SharpDX.Direct2D1;
using Garvanex.D2D.Maps;

namespace Garvanex.D2D.Maps
{
    public class ZoneRenderer :
        MapShapeItemRenderer
    {
        public ZoneRenderer(MapRenderer mapRenderer)
            : base(mapRenderer)
        {
        }

        public override void Render(
            RenderTarget renderTarget,
            SharpDX.DirectWrite.Factory directWriteFactory,
            MapResources resources,
            IScene scene,
            ISceneItem sceneItem,
            MapLayer layer)
        {

            switch (layer.LayerType)
            {
                case MapLayer.MapLayerType.Sectors:
                    DrawShape(renderTarget, scene, (Zone)sceneItem, resources);
                    break;

                case MapLayer.MapLayerType.Items:
                    DrawItem(renderTarget, scene, (Zone)sceneItem, resources);
                    break;

                case MapLayer.MapLayerType.Handles:
                    DrawHandles(renderTarget, scene, (Zone)sceneItem, resources);
                    break;

                case MapLayer.MapLayerType.Text:
                    DrawTitle(renderTarget, scene, (Zone)sceneItem, resources);
                    break;
            }
        }

        private void DrawHandles(
            RenderTarget renderTarget,
            IScene scene,
            Zone item,
            MapResources resources)
        {
            // Handles are drawn only when HasAnyHandle reports at least one for this zone.
            if (!HasAnyHandle(item))
                return;

            DrawShapeHandles(renderTarget, scene, item, resources);
        }

        private void DrawTitle(
            RenderTarget renderTarget,
            IScene scene,
            Zone item,
            MapResources resources)
        {
            if (!item.IsTitleVisible)
                return;

            var text = item.Title;
            // A null title draws nothing, as does a hidden title, but an empty string still
            // reaches DrawItemTitle.
            if (text == null)
                return;

            // The title is drawn inside the block from DrawingStateBlock, which the using
            // statement disposes even if drawing throws.
            using (HelpersD2D.DrawingStateBlock(renderTarget))
            {
                DrawItemTitle(text, renderTarget, scene, item, resources, item.Centroid);
            }
        }
    }
}
