/*
 * Models the background grid of a layout template and draws it. Grid is an item sized to the whole
 * scene. Compute turns it into a GridSceneItem that works out the grid lines from the scene's
 * GridSize. GridRenderer draws those lines dashed, plus a solid frame, but only when the Grid
 * layer is rendered.
 */
using System;
using SharpDX;
using SharpDX.Direct2D1;
using System.Windows;

namespace Garvanex.D2D.LayoutTemplate
{
    public class Grid : SceneItem
    {
       
        /// <summary>
        /// Places the grid at the origin with the full scene size, so each cell size is that size
        /// divided by GridSize.
        /// </summary>
        public Grid(LayoutTemplateData sceneData)
        {
            Location = new System.Windows.Point(0, 0);
            Size = sceneData.Size;
        }
        public Grid(Grid other) : base(other)
        {

        }


        public override object Clone()
        {
            return new Grid(this);
        }


        /// <summary>
        /// Builds a new line set on every render, from the current GridSize; the scene data must be
        /// a LayoutTemplateData or the cast throws.
        /// </summary>
        public override ISceneItem Compute(ISceneData sceneData, TimeSpan renderTime)
        {
            return new GridSceneItem(this, (LayoutTemplateData)sceneData);
        }

        protected override System.Windows.Rect GetVisibleBounds(ISceneData sceneData)
        {
            return sceneData.Bounds;
        }

    }

    public class GridSceneItem : Grid, ISceneItem
    {
        public readonly Line[] Lines;
        public  GridSceneItem(Grid source, LayoutTemplateData sceneData):base(source)
        {
            // Two slots for the top and left edges, plus one per row and column. Example: a
            // 3-wide, 2-high grid on a 300 by 200 grid gives 7 lines: the two edges, horizontals
            // at y 100 and 200, and verticals at x 100, 200 and 300.
            Lines = new Line[(sceneData.GridSize.Height + sceneData.GridSize.Width + 2)];
           
            int k = 0;
            Lines[k++] = new Line(0, 0, (float)source.Width, 0);
            Lines[k++] = new Line(0, 0, 0, (float)source.Height);

            // The last pass of this loop lands on the full height, so the bottom edge comes from
            // here and not from the edge lines above.
            double height = source.Height / sceneData.GridSize.Height;
            for (int i = 0; i < sceneData.GridSize.Height; i++)
            {
                Lines[k++] = new Line(0, (float)(height * (i + 1)), (float)source.Width, (float)(height * (i + 1))).Offset(source.Location.ToVector2().ToVector());
            }
            double width = source.Width / sceneData.GridSize.Width;
            for (int i = 0; i < sceneData.GridSize.Width; i++)
            {
                Lines[k++] = new Line((float)(width * (i + 1)), 0, (float)(width * (i + 1)), (float)source.Height);
            }
        }
        public bool IsDrawableOnLayer(ILayer layer)
        {
            // Assumes a LayoutTemplateLayer; grid items take part only in the Grid layer.
            return ((LayoutTemplateLayer)layer).LayerType == LayoutTemplateLayer.LayoutTemplateLayerType.Grid;
        }
    }

    public class GridRenderer: LayoutTemplateItemRenderer
    {
        public override void Render(RenderTarget renderTarget, SharpDX.DirectWrite.Factory directWriteFactory, LayoutTemplateResources resources, IScene scene, ISceneItem sceneItem, LayoutTemplateLayer enumLayer)
        {
            if (enumLayer.LayerType == LayoutTemplateLayer.LayoutTemplateLayerType.Grid)
                DrawGrid(renderTarget, (GridSceneItem)sceneItem, resources);
        }
        private void DrawGrid(RenderTarget renderTarget, GridSceneItem item, LayoutTemplateResources resources)
        {
            renderTarget.AntialiasMode = AntialiasMode.Aliased;
            // A dashed stroke style is created on every draw and disposed at the end of the block,
            // together with the factory reference taken from the render target.
            using (var factory = renderTarget.Factory)
            using (var strokeStyle = new StrokeStyle(factory, new StrokeStyleProperties { DashStyle = DashStyle.Dash }))
            { 
            foreach (var line in item.Lines)
            {
                renderTarget.DrawLine(line.Point1.ToVector2(), line.Point2.ToVector2(), resources.DottedGridBrush, 1.0F, strokeStyle);
                    }
            // The 2-pixel frame is drawn after the lines, so it covers the outer dashed lines.
            renderTarget.DrawRectangle(item.Rectangle.ToRectangleF(), resources.CellFrameBrush, 2.0f);
            }
        }
        
    }

}
