/*
 * Fills each grid cell on the items layer according to its committed IsExcluded flag and its
 * pending SelectionMode from a drag.
 */
using System.Windows;

using SharpDX.Direct2D1;
using SharpDX.DirectWrite;

namespace Garvanex.D2D.ExclusionGrid
{
    public class GridCellRenderer : ExclusionGridItemRenderer
    {
        public override void Render(RenderTarget renderTarget, SharpDX.DirectWrite.Factory directWriteFactory, ExclusionGridResources resources, IScene scene, ISceneItem sceneItem, ExclusionGridLayer enumLayer)
        {
            if (enumLayer.LayerType == ExclusionGridLayer.ExclusionGridLayerType.Items)
            {
                DrawItem(renderTarget, (GridCellSceneItem) sceneItem, resources);
            }
        }

        private void DrawItem(RenderTarget renderTarget, GridCellSceneItem item, ExclusionGridResources resources)
        {
            // Aliased mode turns off edge blending, so neighbouring cell fills do not share
            // half-covered pixels.
            renderTarget.AntialiasMode = AntialiasMode.Aliased;

            switch (item.SelectionMode)
            {
                // Included cells with no pending mode draw nothing, leaving the background
                // visible.
                case SelectionMode.None:
                    if (item.IsExcluded)
                    {
                        renderTarget.FillRectangle(Helpers.ToRectangleF(item.Rectangle), (Brush) resources.ExculdedGridCellBrush);
                    }
                    break;
                // During a re-include drag only excluded cells are drawn, with the faint 0.25
                // brush; already included cells stay blank.
                case SelectionMode.Include:
                    if (item.IsExcluded)
                    {
                        renderTarget.FillRectangle(Helpers.ToRectangleF(item.Rectangle), (Brush) resources.SelectedIncludedGridCellBrush);
                    }
                    break;
                // During an exclude drag, cells already excluded keep the 0.75 fill and included
                // ones show the 0.5 preview.
                case SelectionMode.Exclude:
                    if (item.IsExcluded)
                    {
                        renderTarget.FillRectangle(Helpers.ToRectangleF(item.Rectangle), (Brush) resources.ExculdedGridCellBrush);
                    }
                    else
                    {
                        renderTarget.FillRectangle(Helpers.ToRectangleF(item.Rectangle), (Brush) resources.SelectedExcludedGridCellBrush);    
                    }
                    break;
            }
        }
    }
}
