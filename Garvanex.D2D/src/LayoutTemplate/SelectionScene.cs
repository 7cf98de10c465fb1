/*
 * Represents a selected block of grid cells and draws it. SelectionScene converts the cell
 * rectangle into scene coordinates when it is built. Compute wraps it in a
 * SelectionSceneSceneItem, and SelectionRectangleRenderer fills and frames that item on the
 * Selection layer.
 */
using System;
using System.Windows;
using SharpDX;
using SharpDX.Direct2D1;

namespace Garvanex.D2D.LayoutTemplate
{
    public class SelectionScene: SceneItem
    {
        /// <summary>
        /// The selection in grid cell units; Rectangle holds the same area in scene units.
        /// </summary>
        public readonly Rectangle Cell;
        public SelectionScene(Rectangle cell, LayoutTemplateData sceneData)
        {
            Cell = cell;
            // Example: a 300 by 200 scene with a 3 by 2 grid gives factors of 100 and 100, so cell
            // (1, 0, 2, 1) maps to Rect (100, 0, 200, 100).
            double heightFormFactor = sceneData.Size.Height / sceneData.GridSize.Height;
            double widthFormFactor = sceneData.Size.Width / sceneData.GridSize.Width;


            Rectangle = new Rect(widthFormFactor * Cell.Left, heightFormFactor * Cell.Top, widthFormFactor * Cell.Width, heightFormFactor* Cell.Height);
        }

        /// <summary>
        /// Only Cell is copied here. Rectangle is not worked out again, so it depends on what the
        /// base copy constructor carries over.
        /// </summary>
        public SelectionScene(SelectionScene other):base(other)
        {
            Cell = other.Cell;
        }

        public override object Clone()
        {
            return new SelectionScene(this);
        }

        public override ISceneItem Compute(ISceneData sceneData, TimeSpan renderTime)
        {
            return new SelectionSceneSceneItem(this);
        }
    }

    public class SelectionSceneSceneItem : SelectionScene, ISceneItem
    {
        public SelectionSceneSceneItem(SelectionScene source) : base(source)
        {
        }

        public bool IsDrawableOnLayer(ILayer layer)
        {
            // Selection items are drawn only on the Selection layer.
            return ((LayoutTemplateLayer)layer).LayerType == LayoutTemplateLayer.LayoutTemplateLayerType.Selection ;
        }
    }

    public class SelectionRectangleRenderer : LayoutTemplateItemRenderer
    {
        public override void Render(RenderTarget renderTarget, SharpDX.DirectWrite.Factory directWriteFactory, LayoutTemplateResources resources, IScene scene, ISceneItem sceneItem, LayoutTemplateLayer enumLayer)
        {
            if (enumLayer.LayerType == LayoutTemplateLayer.LayoutTemplateLayerType.Selection)
                DrawSelection(renderTarget, (SelectionSceneSceneItem)sceneItem, resources);

        }
        private void DrawSelection(RenderTarget renderTarget, SelectionSceneSceneItem sceneItem, LayoutTemplateResources resources)
        {
            renderTarget.AntialiasMode = AntialiasMode.Aliased;
            // The fill comes first and the frame second, so the 2-pixel border sits on top of the
            // half-transparent fill.
            renderTarget.FillRectangle(sceneItem.Rectangle.ToRectangleF(), resources.SelectionFillBrush);
            renderTarget.DrawRectangle(sceneItem.Rectangle.ToRectangleF(), resources.SelectionFrameBrush, 2.0f);
        }
        
    }
}
