using SharpDX.Direct2D1;
using SharpDX.DirectWrite;

namespace Garvanex.D2D.Maps.ImageMap
{
    /// <summary>
    /// Draws the background image for Background items. Work happens only for the Background layer,
    /// and nothing is drawn when no background bitmap is loaded.
    /// </summary>
    public class BackgroundRenderer : MapItemRenderer
    {
        public BackgroundRenderer(MapRenderer mapRenderer)
            : base(mapRenderer)
        {
        }

        public override void Render(RenderTarget renderTarget, SharpDX.DirectWrite.Factory directWriteFactory, MapResources resources, IScene scene, ISceneItem sceneItem, MapLayer enumLayer)
        {
            // Every other layer falls through and draws nothing for this item.
            switch (enumLayer.LayerType)
            {
                case MapLayer.MapLayerType.Background:
                    {
                        var background = (Background)sceneItem;
                        DrawBackground(renderTarget, background, resources);
                        break;
                    }
            }
        }

        private void DrawBackground(RenderTarget renderTarget, Background background, MapResources resources)
        {
            // The bitmap is looked up by a fixed image id for this render target rather than taken
            // from the item.
            var bitmap = resources.GetBitmap(MapResources.ImageIds.BackgroundImage, renderTarget);
            if (bitmap != null)
                renderTarget.DrawBitmap(bitmap, background.Rectangle.ToRectangleF(), 1.0f, BitmapInterpolationMode.Linear);
        }
    }
}
