/*
 * Holds the grid's scene state: the cell items in Items, a separate Grid item, an optional
 * selection frame and the grid dimensions in cells. GetAllItems yields them in draw order, grid
 * first and selection last; the controller reverses that order for hit testing.
 */
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using SharpDX;

namespace Garvanex.D2D.ExclusionGrid
{
    public class ExclusionGridData : SceneData<ISceneDataItem>
    {
        public ExclusionGridData()
        {
            GridSize = new Size2(1, 1);
            GridItem = new Grid(this);
        }

        /// <summary>
        /// Copies GridSize and takes clones of the selection and grid items rather than sharing the
        /// source's instances.
        /// </summary>
        public ExclusionGridData(ExclusionGridData other) : base(other)
        {
            GridSize = other.GridSize;

            if (other.SelectionSceneItem != null)
            {
                SelectionSceneItem = (SelectionScene) other.SelectionSceneItem.Clone();
            }

            if (other.GridItem != null)
            {
                GridItem = (Grid) other.GridItem.Clone();
            }
        }

        public IEnumerable<GridCell> GridCells => Items.OfType<GridCell>();
        public Grid GridItem { get; set; }
        public Size2 GridSize { get; set; }

        public int Height
        {
            get => GridSize.Height;
            // Size2 is a struct, so changing one dimension replaces the whole GridSize value;
            // Width does the same below.
            set => GridSize = new Size2(GridSize.Width, value);
        }

        public SelectionScene SelectionSceneItem { get; set; }

        public int Width
        {
            get => GridSize.Width;
            set => GridSize = new Size2(value, GridSize.Height);
        }

        public override object Clone() => new ExclusionGridData(this);

        public override IEnumerable<ISceneDataItem> GetAllItems()
        {
            if (GridItem != null)
            {
                yield return GridItem;
            }

            foreach (var item in Items)
            {
                yield return item;
            }

            if (SelectionSceneItem != null)
            {
                yield return SelectionSceneItem;
            }
        }
    }
}
