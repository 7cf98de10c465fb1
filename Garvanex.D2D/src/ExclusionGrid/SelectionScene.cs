/*
 * Selection frame item that keeps the selected area both in grid cells and in scene units.
 */
using System;
using System.Windows;
using Garvanex.Infrastructure.Utililities;

namespace Garvanex.D2D.ExclusionGrid
{
    public class SelectionScene : SceneItem
    {
        public readonly SharpDX.Rectangle Cell;

        public SelectionScene(SharpDX.Rectangle cell, ExclusionGridData sceneData)
        {
            Cell = cell;

            // Cell size is the data size divided by the grid size. For example, Size 320 by 240
            // with a 32 by 24 grid gives 10 by 10 cells, so Cell (2,3,4,5) maps to
            // Rect(20,30,40,50).
            var cellHeight = sceneData.Size.Height / (float) sceneData.GridSize.Height;
            var cellWidth = sceneData.Size.Width / (float) sceneData.GridSize.Width;

            Rectangle = new Rect(cellWidth * Cell.Left, cellHeight * Cell.Top, cellWidth * Cell.Width, cellHeight * Cell.Height);
        }

        /// <summary>
        /// Copies Cell and SelectionMode; Rectangle is not recomputed here.
        /// </summary>
        public SelectionScene(SelectionScene other) : base(other)
        {
            Cell = other.Cell;
            SelectionMode = other.SelectionMode;
        }

        public SelectionMode SelectionMode { get; set; }
        public override object Clone() => new SelectionScene(this);

        /// <summary>
        /// Each render gets a fresh SelectionSceneSceneItem copy of this frame.
        /// </summary>
        public override ISceneItem Compute(ISceneData sceneData, TimeSpan renderTime) => new SelectionSceneSceneItem(this);
    }
}
