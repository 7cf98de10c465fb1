using SharpDX.Direct2D1;

namespace Garvanex.D2D.Maps
{
    /// <summary>
    /// Draws user buttons with the base helpers: the default icon on the Items layer, the item
    /// handle on Handles and the default title on Text. Other layers draw nothing, and the casts
    /// assume the item is a UserButton.
    /// </summary>
    public class UserButtonRenderer : MapIconItemRenderer
    {
        public UserButtonRenderer(MapRenderer mapRenderer)
            : base(mapRenderer)
        {
        }

        protected override void OnRender(RenderTarget renderTarget, MapResources resources, IScene scene, MapIconItem sceneItem, MapLayer enumLayer, System.Windows.Media.Matrix itemMatrix)
        {
            switch (enumLayer.LayerType)
            {
                case MapLayer.MapLayerType.Items:
                    DrawItem(renderTarget, scene, (UserButton)sceneItem, resources, itemMatrix);
                    break;

                case MapLayer.MapLayerType.Handles:
                    DrawHandles(renderTarget, scene, (UserButton)sceneItem, resources, itemMatrix);
                    break;

                case MapLayer.MapLayerType.Text:
                    DrawDefaultTitle(renderTarget, scene, (UserButton)sceneItem, resources, itemMatrix);
                    break;
            }
        }

        private void DrawHandles(RenderTarget renderTarget, IScene scene, UserButton item, MapResources resources, System.Windows.Media.Matrix itemMatrix)
        {
            DrawItemHandle(renderTarget, scene, item, resources, itemMatrix);
        }

        private void DrawItem(RenderTarget renderTarget, IScene scene, UserButton item, MapResources resources, System.Windows.Media.Matrix itemMatrix)
        {
            DrawDefaultIcon(renderTarget, scene, item, resources, itemMatrix);
        }
    }
}
