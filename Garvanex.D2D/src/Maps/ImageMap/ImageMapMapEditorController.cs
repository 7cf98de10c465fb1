/*
 * Turns mouse, wheel, key and resize events from a UI source into panning, zooming, selection,
 * item dragging and handle editing on an ImageMapData. The constructor subscribes the handlers and
 * OnDispose removes them. Each handler and public operation runs under Lock(), and the input
 * handlers also run inside a selection scope. A left press picks a Mode and records a start point,
 * then later moves and the release act on that mode, and changes end with RequestUpdate. Zoom is
 * the data's RelativeZoom, held between 0.1 and 100, and client-size changes reach the data
 * through ApplyClientRect.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Forms;
using Garvanex.D2D.VideoOverlay;
using Garvanex.Infrastructure;
using Garvanex.Infrastructure.Utililities;

namespace Garvanex.D2D.Maps.ImageMap
{
    public class ImageMapMapEditorController : EditorController<ImageMapData, MapItem>, IMapEditorController, IController
    {
        private readonly IUiEventSource _ui;
        /// <summary>
        /// Set on each left press and read by the following moves and the release to decide what
        /// dragging does.
        /// </summary>
        private Mode _mode;
        private HandleType _activeHandleType = HandleType.None;
        /// <summary>
        /// Client-space pixel position: in Move mode it advances on every move so panning is
        /// incremental, while in ItemMove it stays at the press point so the delta is the total
        /// drag.
        /// </summary>
        private Point _startPoint;
        /// <summary>
        /// Nonzero initial size; if the control's first reported size equals it, the ClientRect
        /// setter sees no change and ApplyClientRect is skipped.
        /// </summary>
        private Rect _clientRect = new Rect(0, 0, 10, 10);
        private readonly double _maxZoom = 100;
        private readonly double _minZoom = 0.1f;

        public ImageMapMapEditorController(IUiEventSource ui)
        {
            // _data is created after the subscriptions and before ClientSize is set, because the
            // ClientRect setter skips applying the size while _data is null.
            _ui = ui;
            _ui.MouseWheel += _ui_MouseWheel;
            _ui.MouseDown += _ui_MouseDown;
            _ui.MouseUp += _ui_MouseUp;
            _ui.MouseMove += _ui_MouseMove;
            _ui.MouseLeave += _ui_MouseLeave;
            _ui.KeyDown += _ui_KeyDown;
            _ui.Resize += _ui_Resize;
            _data = new ImageMapData();
            ClientSize = _ui.ClientSize.ToSize();
        }

        public Size ClientSize
        {
            get
            {
                using (Lock())
                {
                    return _clientRect.Size;
                }
            }
            set
            {
                using (Lock())
                {
                    // Keeps the current offset and replaces only the size; the ClientRect setter
                    // does the rest.
                    ClientRect = new Rect(_clientRect.X, _clientRect.Y, value.Width, value.Height);
                }
            }
        }

        public bool SnapToGrid
        {
            get
            {
                using (Lock())
                {
                    // Snapping is on exactly when the snap grid is visible, so InitItemPoint and
                    // MoveSelection follow the grid's visibility.
                    return _data.SnapGrid.IsVisible;
                }
            }
            set
            {
                using (Lock())
                {
                    _data.SnapGrid.IsVisible = value;
                    RequestUpdate();
                }
            }
        }

        public bool LockGrid
        {
            get
            {
                using (Lock())
                {
                    // Locked means the grid holds a scale vector; locking copies the data's
                    // current scale vector and unlocking sets it back to null.
                    return _data.SnapGrid.ScaleVector != null;
                }
            }
            set
            {
                using (Lock())
                {
                    _data.SnapGrid.ScaleVector = !value ? (Vector?)null : _data.ScaleVector;
                    RequestUpdate();
                }
            }
        }

        public MapData MapData => Data;

        ISceneData IController.Data => Data;

        /// <summary>
        ///     Viewport on client control measured from the left and top edge of the control.
        /// </summary>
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
                    // Only a real change is stored and applied; with no data yet the rect is kept
                    // and SetData applies it later.
                    if (_clientRect != value)
                    {
                        _clientRect = value;
                        if (_data == null)
                        {
                            return;
                        }
                        ApplyClientRect();
                        RequestUpdate();
                    }
                }
            }
        }

        public void Fit()
        {
            using (Lock())
            {
                SetZoom(1);
                Center();
                RequestUpdate();
            }
        }

        /// <summary>
        /// Resets the scale vector rather than RelativeZoom, recentres and clears the selection,
        /// all inside one selection scope.
        /// </summary>
        public void Reset()
        {
            using (Lock())
            {
                using (SelectionManager.SelectionScope())
                {
                    _data.ScaleVector = new Vector(1, 1);
                    Center();
                    ClearSelection();
                    RequestUpdate();
                }
            }
        }

        public void SetData(MapData data)
        {
            using (Lock())
            {
                // The cast throws InvalidCastException for any MapData that is not ImageMapData;
                // the new data then receives the current client size.
                _data = (ImageMapData)data;
                ApplyClientRect();
                RequestUpdate();
            }
        }

        public void SetZoom(double zoom)
        {
            using (Lock())
            {
                // The requested zoom is clamped by CheckBounds to the 0.1 to 100 range before it
                // is stored.
                Helpers.CheckBounds(ref zoom, _minZoom, _maxZoom);
                _data.RelativeZoom = zoom;
                RequestUpdate();
            }
        }

        public void ZoomIn()
        {
            using (Lock())
            {
                // Each step multiplies by 1.1, so two steps from 1 give 1.21; the result still
                // goes through SetZoom's limits.
                SetZoom(_data.RelativeZoom * 1.1);
            }
        }

        public void ZoomOut()
        {
            using (Lock())
            {
                // Divides by 1.1, the inverse of one ZoomIn step, and is still limited by SetZoom.
                SetZoom(_data.RelativeZoom / 1.1f);
            }
        }
        protected override void ExecuteCommand(MapItem item, Command command, Point point)
        {
            // The command must still be one that GetCommands offers for this item and point, so a
            // stale command is ignored.
            if (GetCommands(item, point).All(x => x.Id != command.Id))
            {
                return;
            }

            var type = item.GetHandleTypeByPoint(_data, point);
            if (item is IMultiPoint multiPoint)
            {
                if (command.Id == Command.IdRemovePoint)
                {
                    if (type is PointHandleType pointHandle)
                    {
                        // A point is removed only while more than three remain, the same condition
                        // under which GetCommands offers removal; four points leave three.
                        if (multiPoint.Points.Length > 3)
                        {
                            var points = multiPoint.Points.ToList();
                            points.RemoveAt(pointHandle.PointIndex);
                            multiPoint.Points = points.ToArray();
                            return;
                        }
                    }
                }
                else if (command.Id == Command.IdAddPoint)
                {
                    // A negative index means no insert position was found near the point, and the
                    // point list is left as it is.
                    var index = multiPoint.GetInsertPointIndex(_data, point, out var newPoint);
                    if (index >= 0)
                    {
                        var points = multiPoint.Points.ToList();
                        points.Insert(index, newPoint);
                        multiPoint.Points = points.ToArray();
                    }
                }
            }
        }

        protected override Command[] GetCommands(MapItem item, Point point)
        {
            var type = item.GetHandleTypeByPoint(_data, point);
            var commands = new List<Command>();
            if (item is IMultiPoint multiPoint)
            {
                // Over a point handle of an item with more than three points, only removal is
                // offered, flagged with whether the remaining points form a simple polyline.
                // Otherwise, including a handle on a three-point item, adding is offered when the
                // item is below MaxPoints and an insert position exists.
                if (type is PointHandleType pointHandle && multiPoint.Points.Length > 3)
                {
                    var points = multiPoint.Points.ToList();
                    points.RemoveAt(pointHandle.PointIndex);
                    var isSimplePolyline = Helpers.IsSimplePolyline(points.ToArray());
                    commands.Add(Command.CreateRemovePointCommand(isSimplePolyline));
                }
                else
                {
                    if (multiPoint.Points.Length < multiPoint.MaxPoints)
                    {
                        if (multiPoint.GetInsertPointIndex(_data, point, out _) >= 0)
                        {
                            commands.Add(Command.CreateAddPointCommand(true));
                        }
                    }
                }
            }

            return commands.ToArray();
        }

        protected override IEnumerable<MapItem> GetItemsByClientPoint(Point point)
        {
            // Reverse puts later items first and OrderBy is stable, so lower priorities come first
            // and, among equal PlacementPriority, the later item comes first.
            return _data.GetAllItems().Reverse().OrderBy(x => x.PlacementPriority).Where(item => item.HitTestClient(_data, point));
        }

        protected override IEnumerable<MapItem> GetItemsByHitPoint(Point point)
        {
            return _data.GetAllItems().Reverse().OrderBy(x => x.PlacementPriority).Where(item => item.HitTest(_data, point));
        }

        protected override void InitItemPoint(MapItem item, Point point)
        {
            if (SnapToGrid)
            {
                point = GetSnapLocation(point);
            }
            item.Center = point;
        }

        protected override void MoveSelection(Vector delta, bool finalize)
        {
            using (Lock())
            {
                var items = SelectionManager.SelectedItems;
                if (items.Count > 0)
                {
                    foreach (var item in items)
                    {
                        // Every item is put back at its start location, so delta is the total
                        // offset from the drag start rather than a step, and repeated moves do not
                        // accumulate.
                        item.Location = item.StartLocation;
                    }

                    // ConstrainDelta keeps the union of the selection's placement bounds, cut to
                    // the map bounds, inside the map bounds, which the grid may first adjust.
                    var rect = items.Select(x => x.GetPlacementBounds(_data)).ToList().Union();
                    rect.Intersect(_data.Bounds);
                    var boundsRect = _data.Bounds;
                    if (SnapToGrid)
                    {
                        boundsRect = _data.SnapGrid.ConstrainRectangle(boundsRect);
                    }
                    HelpersD2D.ConstrainDelta(ref delta, rect, boundsRect);
                    var first = items.First();
                    {
                        var center = first.Center;
                        center += delta;
                        if (SnapToGrid)
                        {
                            center = GetSnapLocation(center);
                        }
                        // Only the first item snaps; the others move by the same corrected delta,
                        // which keeps their layout. For a first item at (10,10) and delta (7,3),
                        // if the grid's closest point to (17,13) is (15,15), delta becomes (5,5)
                        // for all items.
                        delta = center - first.Center;
                        foreach (var item in items)
                        {
                            item.Location += delta;
                        }
                    }
                }
                RequestUpdate();
            }
        }

        protected override void OnDispose()
        {
            // All seven handlers added in the constructor are removed before the base cleanup.
            _ui.MouseWheel -= _ui_MouseWheel;
            _ui.MouseDown -= _ui_MouseDown;
            _ui.MouseUp -= _ui_MouseUp;
            _ui.MouseMove -= _ui_MouseMove;
            _ui.MouseLeave -= _ui_MouseLeave;
            _ui.Resize -= _ui_Resize;
            _ui.KeyDown -= _ui_KeyDown;
            base.OnDispose();
        }
        private void _ui_KeyDown(object sender, KeyEventArgs e)
        {
            using (Lock())
            {
                using (SelectionManager.SelectionScope())
                {
                    // Ctrl+A selects all and Delete removes the selection; other keys do nothing.
                    if (e.KeyCode == Keys.A &&
                       Keyboard.IsKeyDown(Keys.ControlKey))
                    {
                        SelectAll();
                    }
                    else if (e.KeyCode == Keys.Delete)
                    {
                        RemoveSelectedItems();
                    }
                }
            }
        }

        private void _ui_MouseDown(object sender, MouseEventArgs e)
        {
            using (Lock())
            {
                using (SelectionManager.SelectionScope())
                {
                    // Non-left buttons return without changing mode; the lock and the scope are
                    // still entered and left.
                    if (e.Button != MouseButtons.Left)
                    {
                        return;
                    }

                    RequestUpdate();
                    // Only the left Control key is checked here, while the key handler checks
                    // ControlKey.
                    var isCtrlPressed = Keyboard.IsKeyDown(Keys.LControlKey);
                    var clientPoint = e.Location.ToPoint();
                    var modelPoint = Helpers.TransformClientPoint(_data, clientPoint);

                    _mode = Mode.None;
                    var active = GetActiveItem();
                    // A handle of the active item takes priority over hitting any item; only
                    // without one does the click select, drag or pan.
                    var type = active == null ? HandleType.None : active.GetHandleTypeByPoint(_data, modelPoint);
                    if (type == HandleType.None)
                    {
                        // The topmost hittable item under the point, in the GetItemsByHitPoint
                        // order.
                        var item = GetItemsByHitPoint(modelPoint).FirstOrDefault(x => x.CanHit());
                        if (item != null)
                        {
                            if (!isCtrlPressed)
                            {
                                _mode = Mode.ItemMove;
                                // Clicking an item that is already selected keeps the selection
                                // for dragging, passing the item to SelectItem if it is not the
                                // primary one; any other item replaces the selection.
                                if (SelectionManager.Contains(item))
                                {
                                    if (SelectionManager.PrimaryItem == item)
                                    {
                                        _mode = Mode.ItemMove;
                                    }
                                    else
                                    {
                                        SelectItem(item);
                                    }
                                }
                                else
                                {
                                    ClearSelection();
                                    AddRemoveSelection(item);
                                }
                                foreach (var sceneDataItem in SelectionManager.SelectedItems)
                                {
                                    // MoveSelection restores these start locations before it
                                    // applies the cumulative delta.
                                    sceneDataItem.StartLocation = sceneDataItem.Location;
                                }
                            }
                            else
                            {
                                // With Ctrl the item goes through AddRemoveSelection and no drag
                                // starts.
                                _mode = Mode.None;
                                AddRemoveSelection(item);
                            }
                        }
                        else
                        {
                            // Empty space without Ctrl clears the selection and starts panning;
                            // with Ctrl nothing changes.
                            if (!isCtrlPressed)
                            {
                                ClearSelection();
                                _mode = Mode.Move;
                            }
                        }
                        _startPoint = clientPoint;
                        _activeHandleType = HandleType.None;
                    }
                    else
                    {
                        _activeHandleType = type;
                        _mode = Mode.HandleMove;
                        _startPoint = clientPoint;
                        // A handle drag starts an edit on the active item; MouseMove and MouseUp
                        // then move that handle.
                        BeginEdit(active, type);
                    }
                }
            }
        }

        private void _ui_MouseLeave(object sender, EventArgs e)
        {
            using (Lock())
            {
                using (SelectionManager.SelectionScope())
                {
                    _data.MousePoint = null;
                    SetMouseOverItem(null);
                    EndEdit();
                    RequestUpdate();
                }
            }
        }

        private void _ui_MouseMove(object sender, MouseEventArgs e)
        {
            using (Lock())
            {
                using (SelectionManager.SelectionScope())
                {
                    RequestUpdate();
                    var clientPoint = e.Location.ToPoint();
                    var modelPoint = Helpers.TransformClientPoint(_data, clientPoint);
                    _data.MousePoint = modelPoint;
                    switch (_mode)
                    {
                        case Mode.None:
                            // With no drag in progress, the pointer only updates the hovered item.
                            var item = GetItemsByHitPoint(modelPoint).FirstOrDefault(x => x.CanHit());
                            SetMouseOverItem(item);
                            EndEdit();
                            break;
                        case Mode.Move:
                            // Pixels become model units by dividing by the transform's scale, and
                            // the viewport moves opposite to the drag so the content follows the
                            // pointer. Example: 20 px right with M11 of 2 gives delta (10,0), and
                            // the viewport shifts by -10.
                            var delta = new Vector((e.X - _startPoint.X) / _data.Transform.M11, (e.Y - _startPoint.Y) / _data.Transform.M22);
                            _startPoint = e.Location.ToPoint();
                            _data.MoveViewPort(-delta);
                            break;
                        case Mode.ItemMove:
                            {
                                // Measured from the press point, not from the last move, because
                                // MoveSelection expects the total offset.
                                var deltaPoint = new Vector((e.X - _startPoint.X) / _data.Transform.M11, (e.Y - _startPoint.Y) / _data.Transform.M22);
                                MoveSelection(deltaPoint, false);
                                break;
                            }
                        case Mode.HandleMove:
                            {
                                var activeItem = GetActiveItem();
                                // If the active item is gone mid-drag, the drag is dropped instead
                                // of moving a handle.
                                if (activeItem == null)
                                {
                                    _mode = Mode.None;
                                    _activeHandleType = HandleType.None;
                                }
                                else
                                {
                                    activeItem.SetHandleLocation(_data, _activeHandleType, modelPoint);
                                }
                                break;
                            }
                    }
                }
            }
        }

        private void _ui_MouseUp(object sender, MouseEventArgs e)
        {
            using (Lock())
            {
                using (SelectionManager.SelectionScope())
                {
                    if (e.Button != MouseButtons.Left)
                    {
                        return;
                    }
                    RequestUpdate();

                    if (_mode == Mode.Move)
                    {
                        // Pans by the remainder since the last move event, because _startPoint
                        // advanced with each move.
                        var delta = new Vector((e.X - _startPoint.X) / _data.Transform.M11, (e.Y - _startPoint.Y) / _data.Transform.M22);
                        _data.MoveViewPort(-delta);
                        _mode = Mode.None;
                    }
                    else if (_mode == Mode.ItemMove)
                    {
                        var delta = new Vector((e.X - _startPoint.X) / _data.Transform.M11, (e.Y - _startPoint.Y) / _data.Transform.M22);
                        // The final move passes finalize as true, and OnTouched then reports the
                        // change.
                        MoveSelection(delta, true);
                        _mode = Mode.None;
                        OnTouched();
                    }
                    else if (_mode == Mode.HandleMove)
                    {
                        var clientPoint = e.Location.ToPoint();
                        var modelPoint = Helpers.TransformClientPoint(_data, clientPoint);
                        var activeItem = GetActiveItem();
                        if (activeItem == null)
                        {
                            _mode = Mode.None;
                            _activeHandleType = HandleType.None;
                        }
                        else
                        {
                            activeItem.SetHandleLocation(_data, _activeHandleType, modelPoint);
                        }
                        // Mode and handle are cleared whether or not the item was still there.
                        _mode = Mode.None;
                        _activeHandleType = HandleType.None;
                        OnTouched();
                    }
                }
            }
        }

        private void _ui_MouseWheel(object sender, MouseEventArgs e)
        {
            using (Lock())
            {
                using (SelectionManager.SelectionScope())
                {
                    RequestUpdate();
                    var point = e.Location.ToPoint();
                    // The model point under the cursor is taken before and after zooming, and the
                    // viewport moves by their difference so that point stays under the cursor. Any
                    // positive wheel delta is one zoom-in step; zero or a negative delta is one
                    // zoom-out step.
                    var clientPoint = Helpers.TransformClientPoint(_data, point);
                    if (e.Delta > 0)
                    {
                        ZoomIn();
                    }
                    else
                    {
                        ZoomOut();
                    }
                    var newPoint = Helpers.TransformClientPoint(_data, point);
                    var delta = clientPoint - newPoint;
                    _data.MoveViewPort(delta);
                }
            }
        }

        private void _ui_Resize(object sender, EventArgs e)
        {
            using (Lock())
            {
                // Goes through ClientSize, so only a changed size is applied to the data.
                ClientSize = _ui.ClientSize.ToSize();
            }
        }

        private void ApplyClientRect()
        {
            // Scale vector and center are saved before ClientSize is assigned and written back
            // after it, so a resize keeps the view's scale and centre; the zoom is then pulled
            // back into range.
            var v = _data.ScaleVector;
            var c = _data.Center;
            _data.ClientSize = _clientRect.Size;
            _data.ScaleVector = v;
            _data.Center = c;
            EnsureZoom();
        }

        private void Center()
        {
            using (Lock())
            {
                var point = _data.Bounds.Center();
                // Keeps the viewport size and centres it on the bounds: a bounds centre of
                // (500,300) and a 200 by 100 viewport give (400,250,200,100).
                _data.ViewPort = new Rect(point.X - _data.ViewPort.Width / 2, point.Y - _data.ViewPort.Height / 2,
                    _data.ViewPort.Width, _data.ViewPort.Height);
                RequestUpdate();
            }
        }

        private void EnsureZoom()
        {
            using (Lock())
            {
                var zoom = _data.RelativeZoom;
                // When CheckBounds returns true the zoom is left alone and no update is requested;
                // otherwise the adjusted value is stored.
                if (Helpers.CheckBounds(ref zoom, _minZoom, _maxZoom))
                {
                    return;
                }
                _data.RelativeZoom = zoom;
                RequestUpdate();
            }
        }

        private Point GetSnapLocation(Point point)
        {
            // Without a snap grid the point is returned unchanged.
            return _data.SnapGrid?.GetClosestPoint(point) ?? point;
        }
        /// <summary>
        /// None means hover only, Move pans the viewport, ItemMove drags the selection and
        /// HandleMove drags a handle of the active item.
        /// </summary>
        private enum Mode
        {
            None = 0,
            Move = 1,
            ItemMove = 2,
            HandleMove = 3
        }
    }
}
