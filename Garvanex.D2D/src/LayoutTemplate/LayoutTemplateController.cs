/*
 * Lets the mouse select viewport cells on a grid and edits that grid: merging a selection into one
 * viewport, splitting it again and clipping to a new grid size. Every public operation and UI
 * handler runs under Lock(), changes _data and calls RequestUpdate. Operations that change the set
 * of items also set _updateData, so the next Updated event raises DataUpdated once. A left press
 * on a viewport starts a drag; each move re-selects the union of the start and current cells,
 * which Select(Rectangle) grows to cover every viewport it overlaps. Resize events go through
 * ClientSize into ApplyClientRect, which sizes the scene and recenters its ViewPort.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Windows;
using System.Windows.Forms;
using SharpDX;
using Point = System.Windows.Point;
using Size = System.Windows.Size;
using WinFrms = System.Windows.Forms;

namespace Garvanex.D2D.LayoutTemplate
{
    public class LayoutTemplateController : Controller<LayoutTemplateData>, IController
    {
        /// <summary>
        /// Select is entered only when the left press lands on a viewport; only then do mouse moves
        /// change the selection.
        /// </summary>
        enum Mode
        {
            None,
            Select,
        }

        private readonly IUiEventSource _ui;
        /// <summary>
        /// Placeholder size until the constructor copies the UI's client size.
        /// </summary>
        private Rect _clientRect = new Rect { Size = new Size(10, 10) };
        private Mode _mode;
        /// <summary>
        /// Press point in scene coordinates; every move and release measures the selection from
        /// this fixed anchor.
        /// </summary>
        private Point _startVector;
        /// <summary>
        /// Raised by operations that change items; consumed in LayoutTemplateController_Updated so
        /// DataUpdated fires after a data change, not on every redraw.
        /// </summary>
        private bool _updateData;

        public LayoutTemplateController(IUiEventSource ui)
        {
            _ui = ui;
            _ui.MouseDown += _ui_MouseDown;
            _ui.MouseUp += _ui_MouseUp;
            _ui.MouseMove += _ui_MouseMove;
            _ui.MouseLeave += _ui_MouseLeave;
            _ui.Resize += _ui_Resize;
            // Must exist before ClientSize is set below; with _data null the ClientRect setter
            // stores the rect but skips ApplyClientRect.
            _data = new LayoutTemplateData();
            ClientSize = _ui.ClientSize.ToSize();
            SelectedItems = new List<Viewport>();
            Updated += LayoutTemplateController_Updated;
        }

        public event EventHandler DataUpdated;
        
        public Size ClientSize
        {
            get
            {
                using (Lock())
                    return _clientRect.Size;
            }
            set
            {
                using (Lock())
                {
                    // Keeps the current X and Y and swaps only the size; RequestUpdate runs even
                    // if the rect turns out unchanged.
                    ClientRect = new Rect(_clientRect.X, _clientRect.Y, value.Width, value.Height);
                    RequestUpdate();
                }
            }
        }

        public IList<Viewport> SelectedItems { get; private set; }

        public Rect ClientRect
        {
            get
            {
                using (Lock())
                    return _clientRect;
            }
            set
            {
                using (Lock())
                {
                    // An equal rect returns early, so repeated resize events with the same size
                    // neither resize nor recenter the scene.
                    if (_clientRect == value)
                        return;
                    _clientRect = value;
                    if (_data == null)
                        return;
                    ApplyClientRect();
                }
            }
        }

        ISceneData IController.Data { get { return Data; } }

        public void ClearSelection()
        {
            using (Lock())
            {
                SelectedItems.Clear();
                _data.SelectionSceneItem = null;
                RequestUpdate();
            }
        }

        /// <summary>
        /// Replaces the selected viewports with one viewport covering their bounding rectangle,
        /// e.g. cells (0,0,1,1) and (1,0,1,1) become (0,0,2,1), then selects it and renumbers all
        /// titles.
        /// </summary>
        public void Merge()
        {
            using (Lock())
            {
                if (SelectedItems.Count == 0)
                {
                    return;
                }

                foreach (var vp in SelectedItems)
                    _data.Items.Remove(vp);

                var cell = SelectedItems.First().Cell;
                // The fold starts from the first cell and unions it again, which leaves it
                // unchanged.
                SelectedItems.ToList().ForEach(x => cell = Rectangle.Union(cell, x.Cell));
                var viewport = new Viewport(cell, _data);
                _data.Items.Add(viewport);
                SelectedItems.Clear();
                SelectedItems.Add(viewport);
                Rename();
                _updateData = true;
                RequestUpdate();
            }
        }

        /// <summary>
        /// Clips every viewport to the current grid, drops those wholly outside it, and fills each
        /// HelpersD2D.Split cell of the grid that overlaps no kept viewport with a new viewport.
        /// </summary>
        public void Normalize()
        {
            using (Lock())
            {
                // A snapshot list, so the removal loop does not enumerate the collection it
                // modifies.
                var viewports = _data.Items.OfType<Viewport>().ToList();
                foreach (var vp in viewports)
                    _data.Items.Remove(vp);

                var gridRect = _data.GridSize.ToRectangle();

                var keptViewports = new List<Viewport>();
                foreach (var vp in viewports)
                {
                    var isect = Rectangle.Intersect(gridRect, vp.Cell);
                    if (isect.IsEmpty)
                        continue;
                    // A new Viewport is built rather than reusing the old one so its scene
                    // Rectangle is recomputed from the clipped cell and current GridSize.
                    var vpNew = new Viewport(isect, _data);
                    keptViewports.Add(vpNew);
                    _data.Items.Add(vpNew);
                }
                foreach (var cell in HelpersD2D.Split(gridRect))
                {
                    if (keptViewports.Any(x => cell.Intersects(x.Cell)))
                        continue;
                    var vp = new Viewport(cell, _data);
                    _data.Items.Add(vp);
                }
                Rename();
                if (_data.SelectionSceneItem != null)
                {
                    // The old selection is clipped to the new grid and re-grown by Select, e.g.
                    // shrinking a 4x4 grid to 3x3 turns selection (2,2,2,2) into (2,2,1,1).
                    var intersect = Rectangle.Intersect(gridRect, _data.SelectionSceneItem.Cell);
                    Select(intersect);
                }
                _updateData = true;
                RequestUpdate();
            }
        }

        public void SetData(LayoutTemplateData data)
        {
            using (Lock())
            {
                // SelectedItems is cleared because it refers to viewports of the replaced data.
                _data = data;
                ApplyClientRect();
                SelectedItems.Clear();
                _updateData = true;
                RequestUpdate();
            }
        }

        public void SetGridSize(int width, int height)
        {
            using (Lock())
            {
                _data.GridSize = new Size2(width, height);
                // Normalize clips or fills the viewports to match the new dimensions before the
                // redraw.
                Normalize();
                RequestUpdate();
            }
        }

        /// <summary>
        /// Replaces the selected viewports with one viewport per HelpersD2D.Split cell of their
        /// bounding rectangle, then reselects that same area.
        /// </summary>
        public void Unmerge()
        {
            using (Lock())
            {
                if (SelectedItems.Count == 0)
                {
                    return;
                }

                foreach (var vp in SelectedItems)
                    _data.Items.Remove(vp);

                var r = SelectedItems.First().Cell;
                SelectedItems.ToList().ForEach(x => r = Rectangle.Union(r, x.Cell));

                foreach (var cell in HelpersD2D.Split(r))
                {
                    _data.Items.Add(new Viewport(cell, _data));
                }
                // Selecting by rectangle rebuilds SelectedItems from the new viewports, since the
                // old ones were removed.
                Select(r);
                Rename();
                _updateData = true;
                RequestUpdate();
            }
        }

        protected virtual IEnumerable<ISceneDataItem> GetItemsByHitPoint(Point point)
        {
            // Reversing makes items later in GetAllItems test first, so FirstOrDefault in
            // Select(Point, Point) picks the last matching item.
            return _data.GetAllItems().Reverse().Where(item => item.HitTest(_data, point));
        }

        protected virtual void OnDataUpdated()
        {
            // Copying the handler to a local keeps the null check and the call on the same
            // delegate.
            var h = DataUpdated;
            if (h != null)
                h(this, EventArgs.Empty);
        }

        protected override void OnDispose()
        {
            _ui.MouseDown -= _ui_MouseDown;
            _ui.MouseUp -= _ui_MouseUp;
            _ui.MouseMove -= _ui_MouseMove;
            _ui.MouseLeave -= _ui_MouseLeave;
            _ui.Resize -= _ui_Resize;
            base.OnDispose();
        }

        private void _ui_MouseDown(object sender, WinFrms.MouseEventArgs e)
        {
            using (Lock())
            {
                // Presses of other buttons leave the current mode and selection unchanged.
                if (e.Button != WinFrms.MouseButtons.Left)
                    return;
                _mode = Mode.None;
                var p1 = e.Location.ToPoint();
                _startVector = Helpers.TransformClientPoint(_data, p1);

                // Selecting the same point twice selects the viewport under it; a miss leaves the
                // mode at None so later moves are ignored.
                if (Select(_startVector, _startVector))
                    _mode = Mode.Select;
            }
        }

        private void _ui_MouseLeave(object sender, EventArgs e)
        {
            using (Lock())
            {
                RequestUpdate();
            }
        }

        private void _ui_MouseMove(object sender, WinFrms.MouseEventArgs e)
        {
            using (Lock())
            {
                if (_mode == Mode.Select)
                {
                    var p2 = e.Location.ToPoint();
                    var newVector = Helpers.TransformClientPoint(_data, p2);
                    // Recomputed from the fixed anchor each time, so dragging back shrinks the
                    // selection as well as growing it.
                    Select(_startVector, newVector);
                }
            }
        }

        private void _ui_MouseUp(object sender, WinFrms.MouseEventArgs e)
        {
            using (Lock())
            {
                if (e.Button != WinFrms.MouseButtons.Left)
                    return;
                if (_mode == Mode.Select)
                {
                    var p2 = e.Location.ToPoint();
                    var newVector = Helpers.TransformClientPoint(_data, p2);
                    // If the release point hits no viewport, Select returns false and the
                    // selection from the last move stays.
                    Select(_startVector, newVector);
                }
                _mode = Mode.None;
            }
        }

        private void _ui_Resize(object sender, EventArgs e)
        {
            // Goes through the property setter so the lock, ApplyClientRect and redraw apply.
            ClientSize = _ui.ClientSize.ToSize();
        }

        private void ApplyClientRect()
        {
            _data.ClientSize = _clientRect.Size;
            // A 4-pixel margin is taken off, e.g. a 10x10 client gives a 6x6 scene before the
            // lower bound of 1 is applied.
            var w = ClientSize.Width - 4;
            var h = ClientSize.Height - 4;
            Helpers.CheckBounds(ref w, 1, double.MaxValue);
            Helpers.CheckBounds(ref h, 1, double.MaxValue);
            _data.Size = new Size(w, h);
            Center();
        }

        private void Center()
        {
            using (Lock())
            {
                // Moves ViewPort so its center matches the Bounds center, keeping its size; e.g.
                // center (50,40) with a 100x80 ViewPort gives origin (0,0).
                Point bCenter = _data.Bounds.Center();
                _data.ViewPort = new Rect(
                    bCenter.X - _data.ViewPort.Width / 2,
                    bCenter.Y - _data.ViewPort.Height / 2,
                    _data.ViewPort.Width,
                    _data.ViewPort.Height);

                RequestUpdate();
            }
        }

        private void LayoutTemplateController_Updated(object sender, EventArgs e)
        {
            if (_updateData)
            {
                // The flag is cleared before raising, so a handler that triggers another update
                // does not raise DataUpdated again without a new data change.
                _updateData = false;
                OnDataUpdated();
            }
        }

        /// <summary>
        /// Numbers viewports from 1 in reading order by Top then Right; a 2x2 grid of single cells
        /// gets 1 and 2 on the top row and 3 and 4 below.
        /// </summary>
        private void Rename()
        {
            int index = 0;
            foreach (var vp in _data.Items.OfType<Viewport>()
                .OrderBy(x => x.Cell.Top).ThenBy(x => x.Cell.Right))
                vp.Title = (++index).ToString(CultureInfo.InvariantCulture);
        }

        private void Reset()
        {
            using (Lock()) 
            {
                foreach (var vp in _data.Items.OfType<Viewport>()
                    .ToArray())
                    _data.Items.Remove(vp);

                int index = 0;
                // Titles are assigned in Split order here rather than through Rename.
                foreach (var cell in HelpersD2D.Split(((Size2) _data.GridSize).ToRectangle()))
                    _data.Items.Add(new Viewport(cell, _data) { Title = (++index).ToString(CultureInfo.InvariantCulture) });
                if (_data.SelectionSceneItem != null)
                    Select(_data.SelectionSceneItem.Cell);
                _updateData = true;
                RequestUpdate();
            }
        }

        /// <summary>
        /// Clears the selection, clips the rectangle to the grid, then grows it until it cuts no
        /// viewport; e.g. (1,1,1,1) overlapping a merged viewport (0,0,2,2) grows to (0,0,2,2), and
        /// later passes may pull in more.
        /// </summary>
        private void Select(Rectangle rectangle)
        {
            using (Lock())
            {
                ClearSelection();
                // An empty rectangle only deselects.
                if (rectangle.IsEmpty)
                    return;
                rectangle = Rectangle.Intersect(((Size2)_data.GridSize).ToRectangle(), rectangle);
                IList<Viewport> viewports = new List<Viewport>();
                // Each pass that returns true adds at least one new viewport, so the loop ends
                // after at most as many passes as there are viewports.
                while (SelectViewports(ref viewports, ref rectangle))
                {
                }
                if (viewports.Count > 0)
                {
                    SelectedItems.Clear();
                    foreach (var vp in viewports)
                        SelectedItems.Add(vp);
                    // The overlay uses the grown rectangle, not the one that was requested.
                    _data.SelectionSceneItem = new SelectionScene(rectangle, _data);
                }
                RequestUpdate();
            }
        }

        private bool Select(Point p1, Point p2)
        {
            // Both points must hit a viewport; if either misses, false is returned and the current
            // selection is left untouched.
            var s1 = GetItemsByHitPoint(p1).OfType<Viewport>().FirstOrDefault();
            if (s1 == null)
                return false;
            var s2 = GetItemsByHitPoint(p2).OfType<Viewport>().FirstOrDefault();
            if (s2 == null)
                return false;
            var rect = Rectangle.Union(s1.Cell, s2.Cell);
            Select(rect);
            return true;
        }

        private bool SelectViewports(ref IList<Viewport> viewports, ref Rectangle rectangle)
        {
            bool isTouching = false;
            foreach (var vp in _data.GetAllItems().OfType<Viewport>())
            {
                if (viewports.Contains(vp) || !rectangle.Intersects(vp.Cell)) 
                    continue;
                viewports.Add(vp);
                // The rectangle grows inside the pass, so viewports later in the same pass are
                // tested against the enlarged area.
                rectangle = Rectangle.Union(vp.Cell, rectangle);
                isTouching = true;
            }
            return isTouching;
        }
    }
}
