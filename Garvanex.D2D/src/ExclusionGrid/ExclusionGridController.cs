/*
 * Turns left-button drags on a hosted surface into exclusion edits on a grid of cells. A press
 * picks a mode from the cell under the pointer. Moves repaint a pending block of cells through
 * UpdateSelection, and release commits those marks into each cell's IsExcluded in
 * CompleteSelection. Handlers and public members run under Lock() and share _data, _mode and
 * _startVector. Mouse positions are shifted by the client origin and transformed into data
 * coordinates before hit testing. DataUpdated is raised from the base Updated event only after a
 * commit or a grid reset has set _updateData.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Forms;

namespace Garvanex.D2D.ExclusionGrid
{
    public class ExclusionGridController : Controller<ExclusionGridData>, IController
    {
        private readonly IUiEventSource _ui;
        /// <summary>
        /// Starts as a 10 by 10 placeholder that SetData copies into the data until the host
        /// assigns a real rectangle.
        /// </summary>
        private Rect _clientRect = new Rect(0, 0, 10, 10);
        /// <summary>
        /// None between drags; Select marks swept cells for exclusion, Unselect marks them for
        /// re-inclusion.
        /// </summary>
        private Mode _mode;
        /// <summary>
        /// Data-space point of the left press; every move and the release build their rectangle
        /// from it to the current point.
        /// </summary>
        private Point _startVector;
        /// <summary>
        /// Set by a commit or a reset and consumed by the Updated handler, so DataUpdated fires
        /// once per change; SetData clears it.
        /// </summary>
        private bool _updateData;

        public ExclusionGridController(IUiEventSource ui)
        {
            _ui = ui;

            _ui.MouseDown += _ui_MouseDown;
            _ui.MouseUp += _ui_MouseUp;
            _ui.MouseMove += _ui_MouseMove;
            _ui.MouseLeave += _ui_MouseLeave;
            _ui.KeyDown += _ui_KeyDown;
            _ui.Resize += _ui_Resize;

            // SetData must run before Resize, because Resize writes GridSize into _data and
            // rebuilds its cells; the default grid is 32 by 32 cells.
            SetData(new ExclusionGridData());
            Resize(32, 32);

            Updated += ExclusionGridController_Updated;
        }

        public Rect ClientRect
        {
            get
            {
                using (Lock())
                {
                    return _clientRect;
                }
            }
            set
            {
                using (Lock())
                {
                    // Only a changed rectangle is pushed into the data, but an unchanged one still
                    // requests a redraw. When there is no data, the early return also skips the
                    // redraw.
                    if (_clientRect != value)
                    {
                        _clientRect = value;

                        if (_data == null)
                        {
                            return;
                        }

                        _data.ClientSize = _clientRect.Size;
                        _data.Size = _clientRect.Size;
                    }

                    RequestUpdate();
                }
            }
        }

        ISceneData IController.Data => Data;

        /// <summary>
        /// Drops pending marks without committing them: IsExcluded is untouched, the selection
        /// frame is removed and any drag in progress ends.
        /// </summary>
        public void CancelSelection()
        {
            using (Lock())
            {
                foreach (var gridCell in _data.GetAllItems().OfType<GridCell>())
                {
                    gridCell.SelectionMode = SelectionMode.None;
                }

                _data.SelectionSceneItem = null;
                _mode = Mode.None;

                RequestUpdate();
            }
        }

        public event EventHandler DataUpdated;

        /// <summary>
        /// Rebuilding discards every cell's exclusion state, since Reset creates all new cells as
        /// included.
        /// </summary>
        public void Resize(int width, int height)
        {
            using (Lock())
            {
                _data.GridSize = new SharpDX.Size2(width, height);
                Reset();
                RequestUpdate();
            }
        }

        /// <summary>
        /// Adopts the given object as the live data and sizes it to the current client rectangle;
        /// clearing _updateData keeps this swap from raising DataUpdated.
        /// </summary>
        public void SetData(ExclusionGridData data)
        {
            using (Lock())
            {
                _data = data;

                _data.ClientSize = _clientRect.Size;
                _data.Size = _clientRect.Size;

                _updateData = false;

                RequestUpdate();
            }
        }

        /// <summary>
        /// Items are reversed so the last one yielded by GetAllItems is tested first; callers take
        /// the first GridCell, so overlapping cells resolve to the later one.
        /// </summary>
        protected virtual IEnumerable<ISceneDataItem> GetItemsByHitPoint(Point point)
        {
            return _data
                .GetAllItems()
                .Reverse()
                .Where(item => item.HitTest(_data, point));
        }

        protected virtual void OnDataUpdated()
        {
            DataUpdated?.Invoke(this, EventArgs.Empty);
        }

        /// <summary>
        /// Unhooks the six handlers attached in the constructor so the event source stops calling
        /// into this controller.
        /// </summary>
        protected override void OnDispose()
        {
            _ui.MouseDown -= _ui_MouseDown;
            _ui.MouseUp -= _ui_MouseUp;
            _ui.MouseMove -= _ui_MouseMove;
            _ui.MouseLeave -= _ui_MouseLeave;
            _ui.KeyDown -= _ui_KeyDown;
            _ui.Resize -= _ui_Resize;

            base.OnDispose();
        }

        private void _ui_KeyDown(object sender, KeyEventArgs e)
        {
            using (Lock())
            {
                if (e.KeyCode == Keys.Escape)
                {
                    CancelSelection();
                }
            }
        }

        private void _ui_MouseDown(object sender, MouseEventArgs e)
        {
            using (Lock())
            {
                if (e.Button != MouseButtons.Left)
                {
                    return;
                }

                // Any new left press abandons the earlier mode first, so a press outside every
                // cell leaves the controller idle.
                _mode = Mode.None;

                // Subtracting the client origin makes the mouse position client-relative, and
                // TransformClientPoint then maps it into the data space that HitTest uses.
                var point2D = new Point((int) (e.X - _clientRect.X), (int) (e.Y - _clientRect.Y));
                var sctPt = Helpers.TransformClientPoint(_data, point2D);

                _startVector = sctPt;
                var gridCell = GetItemsByHitPoint(_startVector).OfType<GridCell>().FirstOrDefault();

                if (gridCell != null)
                {
                    // Start and end are the same point here, so the rectangle is just the pressed
                    // cell's Cell.
                    if (TryGetRectangle(_startVector, sctPt, out var rectangle))
                    {
                        // The pressed cell decides the whole drag: starting on an excluded cell
                        // re-includes every cell swept, and starting on an included one excludes
                        // them.
                        _mode = gridCell.IsExcluded ? Mode.Unselect : Mode.Select;
                        UpdateSelection(rectangle, _mode == Mode.Select ? SelectionMode.Exclude : SelectionMode.Include);
                    }
                }
            }
        }

        private void _ui_MouseLeave(object sender, EventArgs e)
        {
            using (Lock())
            {
                RequestUpdate();
            }
        }

        private void _ui_MouseMove(object sender, MouseEventArgs e)
        {
            using (Lock())
            {
                // Each move recomputes the rectangle from the press point, so shrinking the drag
                // un-marks cells; a pointer outside every cell keeps the last preview.
                if (_mode == Mode.Select)
                {
                    var point2D = new Point((int) (e.X - _clientRect.X), (int) (e.Y - _clientRect.Y));
                    var sctPt = Helpers.TransformClientPoint(_data, point2D);

                    if (TryGetRectangle(_startVector, sctPt, out var rectangle))
                    {
                        UpdateSelection(rectangle, SelectionMode.Exclude);
                    }
                }
                else if(_mode == Mode.Unselect)
                {
                    var point2D = new Point((int) (e.X - _clientRect.X), (int) (e.Y - _clientRect.Y));
                    var sctPt = Helpers.TransformClientPoint(_data, point2D);

                    if (TryGetRectangle(_startVector, sctPt, out var rectangle))
                    {
                        UpdateSelection(rectangle, SelectionMode.Include);
                    }
                }
            }
        }

        private void _ui_MouseUp(object sender, MouseEventArgs e)
        {
            using (Lock())
            {
                if (e.Button != MouseButtons.Left)
                {
                    return;
                }

                // The release point gets one last update before the commit, so a release without a
                // prior move still counts; if it misses every cell, the last preview is committed.
                if (_mode == Mode.Select)
                {
                    var point2D = new Point((int) (e.X - _clientRect.X), (int) (e.Y - _clientRect.Y));
                    var sctPt = Helpers.TransformClientPoint(_data, point2D);

                    if (TryGetRectangle(_startVector, sctPt, out var rectangle))
                    {
                        UpdateSelection(rectangle, SelectionMode.Exclude);
                    }

                    CompleteSelection();
                }
                else if(_mode == Mode.Unselect)
                {
                    var point2D = new Point((int) (e.X - _clientRect.X), (int) (e.Y - _clientRect.Y));
                    var sctPt = Helpers.TransformClientPoint(_data, point2D);

                    if (TryGetRectangle(_startVector, sctPt, out var rectangle))
                    {
                        UpdateSelection(rectangle, SelectionMode.Include);
                    }

                    CompleteSelection();
                }
                
                _mode = Mode.None;
            }
        }

        private void _ui_Resize(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Commits pending marks: Exclude sets IsExcluded, Include clears it, and both return the
        /// cell to SelectionMode.None; unmarked cells keep their state.
        /// </summary>
        private void CompleteSelection()
        {
            using (Lock())
            {
                foreach (var gridCell in _data.GetAllItems().OfType<GridCell>())
                {
                    if (gridCell.SelectionMode == SelectionMode.Exclude)
                    {
                        gridCell.IsExcluded = true;
                        gridCell.SelectionMode = SelectionMode.None;
                    }
                    else if (gridCell.SelectionMode == SelectionMode.Include)
                    {
                        gridCell.IsExcluded = false;
                        gridCell.SelectionMode = SelectionMode.None;
                    }
                }

                _updateData = true;

                RequestUpdate();
            }
        }

        /// <summary>
        /// Runs on the base Updated event; the flag is cleared before raising DataUpdated, so later
        /// updates without a new change stay silent.
        /// </summary>
        private void ExclusionGridController_Updated(object sender, EventArgs e)
        {
            if (_updateData)
            {
                _updateData = false;

                OnDataUpdated();
            }
        }

        /// <summary>
        /// Adds to gridCells every cell not yet in it that intersects rectangle, and grows
        /// rectangle by its union with each added cell. Returns true when anything was added, so
        /// the caller loops until a pass adds nothing and the rectangle covers whole cells only.
        /// Because the rectangle can grow mid-pass, a cell skipped early in one pass may be caught
        /// on the next.
        /// </summary>
        private bool PopulateCells(ICollection<GridCell> gridCells, ref SharpDX.Rectangle rectangle)
        {
            var result = false;

            foreach (var item in _data.GetAllItems().OfType<GridCell>())
            {
                if (!gridCells.Contains(item))
                {
                    if (rectangle.Intersects(item.Cell))
                    {
                        gridCells.Add(item);
                        rectangle = SharpDX.Rectangle.Union(item.Cell, rectangle);
                        result = true;
                    }
                }
            }

            return result;
        }

        private void Reset()
        {
            using (Lock())
            {
                // ToArray snapshots the cells first, since removing from Items while enumerating
                // it would fail; items that are not cells are kept.
                foreach (var item in _data.Items.OfType<GridCell>().ToArray())
                {
                    _data.Items.Remove(item);
                }

                // HelpersD2D.Split divides the grid rectangle into cells, and each cell becomes an
                // included GridCell bound to _data.
                foreach (var cell in HelpersD2D.Split(_data.GridSize.ToRectangle()))
                {
                    _data.Items.Add(new GridCell(cell, _data) { IsExcluded = false });
                }

                _data.SelectionSceneItem = null;
                _updateData = true;
                RequestUpdate();
            }
        }

        /// <summary>
        /// Returns the union of the cells under both points, in grid units. For example, cells
        /// (2,1,1,1) and (5,3,1,1) give (2,1,4,3). Returns false with an empty rectangle when
        /// either point misses every cell.
        /// </summary>
        private bool TryGetRectangle(Point p1, Point p2, out SharpDX.Rectangle rectangle)
        {
            var rc1 = GetItemsByHitPoint(p1).OfType<GridCell>().FirstOrDefault();
            if (rc1 == null)
            {
                rectangle = SharpDX.Rectangle.Empty;
                return false;
            }

            var rc2 = GetItemsByHitPoint(p2).OfType<GridCell>().FirstOrDefault();
            if (rc2 == null)
            {
                rectangle = SharpDX.Rectangle.Empty;
                return false;
            }

            rectangle = SharpDX.Rectangle.Union(rc1.Cell, rc2.Cell);
            return true;
        }

        /// <summary>
        /// Clears every pending mark so only the current rectangle stays marked. It then clips the
        /// rectangle to the grid, snaps it to whole cells, marks those cells and replaces the
        /// selection frame with one covering the snapped rectangle.
        /// </summary>
        private void UpdateSelection(SharpDX.Rectangle rectangle, SelectionMode selectionMode)
        {
            using (Lock())
            {
                // Requested first so the early returns below still repaint the cleared marks.
                RequestUpdate();

                foreach (var gridCell in _data.GetAllItems().OfType<GridCell>())
                {
                    gridCell.SelectionMode = SelectionMode.None;
                }

                if (rectangle.IsEmpty)
                {
                    return;
                }

                rectangle = SharpDX.Rectangle.Intersect(_data.GridSize.ToRectangle(), rectangle);

                var gridCells = new List<GridCell>();

                while (PopulateCells(gridCells, ref rectangle))
                {
                }

                // When the clipped rectangle touches no cell, the marks stay cleared and the
                // previous selection frame is left in place.
                if (gridCells.Count <= 0)
                {
                    return;
                }

                foreach (var item in gridCells)
                {
                    item.SelectionMode = selectionMode;
                }

                _data.SelectionSceneItem = new SelectionScene(rectangle, _data) {SelectionMode = selectionMode};
            }
        }

        private enum Mode
        {
            None = 0,
            Select = 1,
            Unselect = 2
        }
    }
}
