/*
 * Drives the exclusion grid controller through simulated mouse and key input on a 320x240 control
 * split into 4 columns and 3 rows, so each cell is 80x80 pixels. The asserts read the excluded
 * cells and count DataUpdated, which fires once per finished drag and not for a cancelled one.
 */
using System.Linq;
using System.Windows;
using System.Windows.Forms;
using Garvanex.D2D;
using Garvanex.D2D.ExclusionGrid;
using Xunit;

namespace Garvanex.Tests.Scenes
{
    public class ExclusionGridTests
    {
        private readonly UiControl _control = new UiControl();
        private readonly ExclusionGridController _controller;
        private int _dataUpdated;

        public ExclusionGridTests()
        {
            _controller = new ExclusionGridController(new WfUiEventSource(_control)) { ClientRect = new Rect(0, 0, 320, 240) };
            _controller.Resize(4, 3);
            _controller.DataUpdated += (s, e) => _dataUpdated++;
        }

        /// <summary>
        /// Turns each excluded cell into a row-major index y * 4 + x; the 4 matches the column
        /// count set in the constructor.
        /// </summary>
        private int[] Excluded() => _controller.Data.GridCells.Where(x => x.IsExcluded).Select(x => x.Cell.Y * 4 + x.Cell.X).ToArray();

        [Fact]
        public void DragExcludesTheCellsAndADragFromAnExcludedCellIncludes()
        {
            int updated = 0;
            _controller.Updated += (s, e) => updated++;

            // (10, 10) lies in cell (0, 0) and (170, 90) in cell (2, 1), since 170 / 80 = 2.1 and
            // 90 / 80 = 1.1, so columns 0 to 2 of rows 0 and 1 are excluded: indices 0, 1, 2, 4,
            // 5, 6.
            _control.Drag(10, 10, 170, 90);
            Assert.Equal(new[] { 0, 1, 2, 4, 5, 6 }, Excluded().OrderBy(x => x));
            Assert.Equal(1, _dataUpdated);
            // Nested locks and repeated update requests: one Updated per mouse event.
            Assert.Equal(3, updated);

            // The drag starts in cell (1, 1), index 5, which is excluded, so this drag includes
            // columns 1 to 3 of rows 1 and 2. That clears 5 and 6 and leaves 0, 1, 2, 4.
            _control.Drag(90, 90, 250, 170);
            Assert.Equal(new[] { 0, 1, 2, 4 }, Excluded().OrderBy(x => x));
            Assert.Equal(2, _dataUpdated);
        }

        [Fact]
        public void EscapeCancelsTheDrag()
        {
            // The button is held, so (310, 230) in cell (3, 2) marks all 12 cells for exclusion
            // without committing them.
            _control.Drag(10, 10, 310, 230, release: false);
            Assert.Equal(12, _controller.Data.GridCells.Count(x => x.SelectionMode == Garvanex.D2D.ExclusionGrid.SelectionMode.Exclude));

            // Escape comes before the button is released, so the release commits nothing and no
            // DataUpdated is raised.
            _control.Key(Keys.Escape);
            _control.Up(310, 230);

            Assert.Empty(Excluded());
            Assert.Equal(0, _dataUpdated);
            Assert.Null(_controller.Data.SelectionSceneItem);
        }

        [Fact]
        public void ResizeRebuildsTheGridAndTheCellsFollowTheClientSize()
        {
            // A drag of zero length excludes cell 0, so the rebuild below has a cell to clear.
            _control.Drag(10, 10, 10, 10);
            _controller.Resize(2, 2);
            Assert.Equal(4, _controller.Data.GridCells.Count());
            Assert.Empty(Excluded());

            // A 100x100 client over the 2x2 grid gives 50x50 cells, so cell (1, 1) starts at (50,
            // 50).
            _controller.ClientRect = new Rect(0, 0, 100, 100);
            var last = _controller.Data.GridCells.Single(x => x.Cell.X == 1 && x.Cell.Y == 1);
            Assert.Equal(new Rect(50, 50, 50, 50), last.Rectangle);
        }
    }
}
