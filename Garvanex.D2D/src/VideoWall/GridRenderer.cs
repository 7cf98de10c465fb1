/*
 * Draws the video-wall grid on the Grid layer by stroking each precomputed line of a GridSceneItem
 * as a 1-pixel dashed line with antialiasing off.
 */
using SharpDX;
using SharpDX.Direct2D1;

namespace Garvanex.D2D.VideoWall
{
    public class GridRenderer : VideoWallItemRenderer
    {
        public override void Render(RenderTarget renderTarget, SharpDX.DirectWrite.Factory directWriteFactory, VideoWallResources resources, IScene scene,
            ISceneItem sceneItem, VideoWallLayer enumLayer)
        {
            switch (enumLayer.LayerType)
            {
                case VideoWallLayer.VideoWallLayerType.Grid:
                    DrawGrid(renderTarget, (GridSceneItem) sceneItem, resources);
                    break;
            }
        }

        private void DrawGrid(RenderTarget renderTarget, GridSceneItem item, VideoWallResources resources)
        {
            // The dashed StrokeStyle is created from the render target's own factory on each call,
            // and both are disposed once the lines are drawn.
            using (Factory factory = renderTarget.Factory)
            {
                using (var strokeStyle = new StrokeStyle(factory, new StrokeStyleProperties()
                {
                    DashStyle = DashStyle.Dash,
                }))
                {
                    // Aliased mode stays set on the render target after this call.
                    renderTarget.AntialiasMode = AntialiasMode.Aliased;
                    foreach (var line in item.Lines)
                    {
                        renderTarget.DrawLine(line.Point1.ToVector2(), line.Point2.ToVector2(), resources.DottedGridBrush, 1f, strokeStyle);
                    }
                }
            }
        }

    }
}
