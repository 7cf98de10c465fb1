/*
 * Grid item of a layout template: Cell holds its position and span in grid units, and the first
 * constructor scales it once into a scene Rectangle. The copy constructor keeps Cell and Title,
 * and Compute gives the renderer a ViewportSceneItem copy.
 */
using System;
using System.Windows;
using SharpDX;

namespace Garvanex.D2D.LayoutTemplate
{
    public class Viewport : SceneItem
    {
        public readonly Rectangle Cell;

        public Viewport(Rectangle cell, LayoutTemplateData sceneData)
        {
            Cell = cell;
            var yAdapter = sceneData.Size.Height / sceneData.GridSize.Height;
            var xAdapter = sceneData.Size.Width / sceneData.GridSize.Width;
            // With Size 600x400 and GridSize 3x2, both factors are 200, so cell (1,0,2,1) maps to
            // Rect(200,0,400,200).
            Rectangle = new Rect(xAdapter * Cell.Left, yAdapter * Cell.Top, xAdapter * Cell.Width, yAdapter * Cell.Height);
        }

        public Viewport(Viewport other)
            : base(other)
        {
            Cell = other.Cell;
            Title = other.Title;
        }

        public string Title { get; set; }

        public override object Clone()
        {
            return new Viewport(this);
        }

        public override ISceneItem Compute(ISceneData sceneData, TimeSpan renderTime)
        {
            return new ViewportSceneItem(this);
        }
    }
}
