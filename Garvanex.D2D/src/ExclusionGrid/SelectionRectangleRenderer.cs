/*
 * Outlines the drag selection on the selection layer with a frame 2 units wide, drawn along the
 * item's scene rectangle.
 */
using SharpDX.Direct2D1;
using SharpDX.DirectWrite;

namespace Garvanex.D2D.ExclusionGrid
{
    public class SelectionRectangleRenderer : ExclusionGridItemRenderer
    {
        public override void Render(RenderTarget renderTarget, SharpDX.DirectWrite.Factory directWriteFactory, ExclusionGridResources resources, IScene scene, ISceneItem sceneItem, ExclusionGridLayer enumLayer)
        {
            if (enumLayer.LayerType == ExclusionGridLayer.ExclusionGridLayerType.Selection)
            {
                DrawSelection(renderTarget, (SelectionSceneSceneItem)sceneItem, resources);
            }
        }

        private void DrawSelection(RenderTarget renderTarget, SelectionSceneSceneItem sceneItem, ExclusionGridResources resources)
        {
            // Aliased mode turns off edge blending for the frame lines.
            renderTarget.AntialiasMode = AntialiasMode.Aliased;

            renderTarget.DrawRectangle(Helpers.ToRectangleF(sceneItem.Rectangle), resources.SelectionFrameBrush, 2);
        }
    }
}
