/*
 * Holds a layout template scene: a grid size in cells, the grid item, an optional selection and
 * the general item list. The copy constructor clones the grid and the selection, so copies share
 * neither of them. GetAllItems yields the grid first, then Items, then the selection.
 */
using System.Collections.Generic;
using SharpDX;
using System.Linq;

namespace Garvanex.D2D.LayoutTemplate
{
    public class LayoutTemplateData: SceneData<ISceneDataItem>
    {
        public LayoutTemplateData()
        {
            // A single cell by default, so divisions by GridSize in Grid and SelectionScene start
            // with non-zero divisors.
            GridSize = new Size2(1, 1);
            GridItem = new Grid(this);
        }

        public LayoutTemplateData(LayoutTemplateData other): base(other)
        {
            GridSize = other.GridSize;

            // The grid and the selection are cloned only when present, so a null stays null in the
            // copy.
            if (other.SelectionSceneItem != null)
                SelectionSceneItem = (SelectionScene)other.SelectionSceneItem.Clone();

            if (other.GridItem != null)
                GridItem = (Grid)other.GridItem.Clone();
        }

        public Grid GridItem { get; set; }

        /// <summary>
        /// Количество ячеек сетки
        /// </summary>
        public Size2 GridSize { get; set; }

        /// <summary>
        /// Выделенная область
        /// </summary>
        public SelectionScene SelectionSceneItem { get; set; }


        /// <summary>
        /// Окна отображения
        /// </summary>
        public IEnumerable<Viewport> Viewports
        {
            // Filtered from Items on each enumeration, so it reflects later additions.
            get { return Items.OfType<Viewport>(); }
        }

        public override object Clone()
        {
            return new LayoutTemplateData(this);
        }

        public override IEnumerable<ISceneDataItem> GetAllItems()
        {
            if(GridItem!=null)
                yield return GridItem;

            foreach (var item in Items)
            {
                yield return item;
            }

            if(SelectionSceneItem!=null)
                yield return SelectionSceneItem;
           
        }
    }

}
