/*
 * Draws each viewport on the Items layer as a 2-pixel frame with its title laid out inside the
 * same rectangle; the other layers draw nothing for it.
 */
using SharpDX;
using SharpDX.Direct2D1;

namespace Garvanex.D2D.LayoutTemplate
{
    public class ViewportRenderer : LayoutTemplateItemRenderer
    {
        public override void Render(RenderTarget renderTarget, SharpDX.DirectWrite.Factory directWriteFactory, LayoutTemplateResources resources,
            IScene scene, ISceneItem sceneItem, LayoutTemplateLayer enumLayer)
        {
            if (enumLayer.LayerType == LayoutTemplateLayer.LayoutTemplateLayerType.Items)
                DrawItem(renderTarget, (ViewportSceneItem) sceneItem, resources);
        }

        private void DrawItem(RenderTarget renderTarget, ViewportSceneItem item, LayoutTemplateResources resources)
        {
            // Antialiasing is switched off for the frame and stays off on the render target after
            // this call.
            renderTarget.AntialiasMode = AntialiasMode.Aliased;
            renderTarget.DrawRectangle(item.Rectangle.ToRectangleF(), resources.CellFrameBrush, 2f);

            // Title stays null until the controller numbers the viewport, so an unnumbered
            // viewport draws only its frame.
            if (item.Title != null)
                renderTarget.DrawText(item.Title, resources.PlaceholderTitleTextFormat,
                    item.Rectangle.ToRectangleF(), resources.ItemTitleBrush);
        }
    }
}
