/*
 * Turns mouse input from an attached UI event source into map interaction. A left drag on empty
 * space pans the view port, the wheel zooms around the cursor, a right drag draws a rubber-band
 * selection, and hovering or clicking hittable items raises item events. Public members and mouse
 * handlers run under Lock() and request a redraw. Each Updated pass expires warn and blink
 * timestamps, keeps a 100 ms timer running while any are pending, and raises
 * RelativeViewPortChanged when Ptz has changed. Most members read _data without a null check, so
 * SetData must be called first. DebugInfo is a map item drawn only on the debug layer.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Timers;
using System.Windows;
using Garvanex.Infrastructure.Annotations;

namespace Garvanex.D2D.Maps
{
    /// <summary>
    /// Subclasses supply the pan/zoom model through Ptz, ActualPtz and the zoom methods. This base
    /// drives them from input and from client size changes.
    /// </summary>
    public abstract class MapClientController<T> : Controller<T>, IMapClientController
        where T : MapData
    {
        #region Constants and Fields

        /// <summary>
        /// The client rectangle in screen coordinates.
        /// </summary>
        private Rect _clientRect = new Rect(0, 0, 10, 10);

        /// <summary>
        /// Only stored and returned here. Setting a different value requests a redraw.
        /// </summary>
        Rect _clipRect;

        /// <summary>
        /// Ticks every 100 ms while Monitor_Updated finds a pending warn or blink. Each tick
        /// requests another update, so highlights keep redrawing until they expire.
        /// </summary>
        private readonly System.Timers.Timer _timer;

        /// <summary>
        /// The item that currently carries the MouseOver status flag. SetMouseOverItem keeps the
        /// flag and this field in step.
        /// </summary>
        private MapItem _mouseOverItem;

        /// <summary>
        /// The last Ptz seen by Monitor_Updated. A differing value triggers
        /// RelativeViewPortChanged.
        /// </summary>
        private PtzData _ptz = new PtzData(0.5, 0.5, 0);

        /// <summary>
        /// Map-space corner where the right-button rubber band began. It is null while no selection
        /// is in progress.
        /// </summary>
        private Point? _selectionStartPoint;

        private IUiEventSource _ui;

        /// <summary>
        /// True from a single left press on empty space until release. While true, mouse moves pan
        /// instead of hovering.
        /// </summary>
        private bool _isMove;

        /// <summary>
        /// Click count from the last left press. MouseUp uses it to choose between click and double
        /// click, then resets it to 0.
        /// </summary>
        private int _lClicks;

        /// <summary>
        /// Client-space location of the left press. A release at exactly this point counts as a
        /// click, and moving off it over an item raises ItemDragged.
        /// </summary>
        private Point? _lMouseDownPoint;

        /// <summary>
        /// Right-button click count. Only a count of 1 starts a selection.
        /// </summary>
        private int _rClicks;

        /// <summary>
        /// Client-space point of the previous pan step. Each move pans by the delta from it and
        /// then moves it to the cursor.
        /// </summary>
        private Point? _moveStartPoint;

        #endregion

        #region Abstract Members

        /// <summary>
        /// ClientRect and SetData write Ptz back to refit the view after the client size changes.
        /// ProcessUser copies ActualPtz into it after user-driven moves.
        /// </summary>
        public abstract PtzData Ptz { get; set; }

        public abstract PtzData ActualPtz { get; }

        public abstract void SetZoom(double zoom);

        public abstract void ZoomIn();

        public abstract void ZoomOut();

        #endregion

        #region Constructors and Destructors

        protected MapClientController()
        {
            // Every update pass runs Monitor_Updated, which expires highlights and detects view
            // changes.
            Updated += Monitor_Updated;
            // Starts disabled. Monitor_Updated enables it only while highlights are pending.
            _timer = new Timer(100) { Enabled = false };
            _timer.Elapsed += _timer_Elapsed;
        }

        #endregion

        #region Interface IController

        /// <summary>
        /// Exposes the typed Data through the non-generic interface.
        /// </summary>
        ISceneData IController.Data => Data;

        #endregion

        #region Public Properties

        public Rect ClipRect {
            get {
                return _clipRect;
            }
            set {
                using (Lock()) {
                    // Rect is a struct compared by value, so an unchanged rectangle skips the
                    // redraw.
                    if (object.Equals(_clipRect, value)) {
                        return;
                    }
                    _clipRect = value;
                    RequestUpdate();
                }
            }
        }

        public virtual void Reset()
        {
        }

        /// <summary>
        /// Gets or sets client rectangle in screen coordinates
        /// </summary>
        public Rect ClientRect {
            get {
                using (Lock()) {
                    return _clientRect;
                }
            }
            set {
                using (Lock()){
                    if (_clientRect == value) {
                        return;
                    }
                    // Zero or negative sizes are ignored, keeping the last valid rectangle.
                    if (value.Width <= 0 || value.Height <= 0) {
                        return;
                    }
                    _clientRect = value;
                    // Without data only the rectangle is stored. SetData copies its size into the
                    // data later.
                    if (_data == null) {
                        return;
                    }
                    _data.ClientSize = _clientRect.Size;
                    Ptz = Ptz; // Restore Ptz fitting the current view port
                    RequestUpdate();
                }
            }
        }

        public IUiEventSource UiEventSource {
            get {
                return _ui;
            }
            set {
                using (Lock()) {
                    // Assigning the same source again keeps its handlers and state untouched.
                    if (Equals(_ui, value)) {
                        return;
                    }
                    // The old source is detached before the new one is hooked. ResetState then
                    // drops any gesture begun on the old source.
                    SetUiEventSource(value);
                    ResetState();
                    RequestUpdate();
                }
            }
        }

        public Size ClientSize {
            get {
                using (Lock()) {
                    return _clientRect.Size;
                }
            }
            set {
                using (Lock()) {
                    // Keeps the rectangle's origin and changes only its size. Going through the
                    // ClientRect setter applies the same size validation and Ptz refit.
                    ClientRect = new Rect(_clientRect.X, _clientRect.Y, value.Width, value.Height);
                }
            }
        }

        public Rect RelativeViewPort {
            get {
                using (Lock()) {
                    // Converts between the data's absolute view port and one relative to the map
                    // size, using the HelpersD2D helpers.
                    return HelpersD2D.ToRelative(_data.ViewPort, _data.Size);
                }
            }
            set {
                using (Lock()) {
                    _data.ViewPort = HelpersD2D.ToAbosolute(value, _data.Size);
                    RequestUpdate();
                }
            }
        }

        public void BlinkItem(MapItem item, double milliseconds)
        {
            using (Lock()) {
                // A request ending no later than the current blink end is ignored, so a blink is
                // never shortened. For example, an end at now+5 s is kept when 2000 ms is
                // requested. OnUpdate clears the time once it passes.
                var time = DateTime.Now.AddMilliseconds(milliseconds);
                if (item.BlinkEndTime != null && time <= item.BlinkEndTime) {
                    return;
                }
                item.BlinkEndTime = time;
                RequestUpdate();
            }
        }
        public void BringIntoView(MapItem item)
        {
            using (Lock()) {
                if (item == null) {
                    return;
                }
                // Pans by the offset from the current center to the item, putting the item at the
                // center. For example, center (100,100) and item (130,90) give a move of (30,-10).
                Point center = _data.Center;
                if (item.Location == center) {
                    return;
                }
                _data.MoveViewPort((item.Location - center));
                // Writes the new view back into Ptz so Monitor_Updated sees the change.
                ProcessUser();
                RequestUpdate();
            }
        }

        public void SetData(MapData mapData)
        {
            // The cast throws InvalidCastException when mapData is not a T.
            SetData((T)mapData);
        }

        public MapData GetData()
        {
            return _data;
        }

        public MapItem GetItemsByHitPoint(double x, double y)
        {
            using (Lock()) {
                // x and y are client coordinates and are converted to map space before hit
                // testing. The first hittable item in priority order is returned, or null.
                var pt = new Point(x,y);
                var clientPoint = Helpers.TransformClientPoint(_data, pt); ;
                return GetItemsByHitPoint(clientPoint).FirstOrDefault(i => i.CanHit());
            }
        }

        public void HighlightItem(MapItem item, double milliseconds)
        {
            using (Lock()) {
                DateTime time = DateTime.Now.AddMilliseconds(milliseconds);
                // Same rule as BlinkItem: a warn that would end no later than the current one is
                // ignored.
                if (item.WarnEndTime != null && time <= item.WarnEndTime) {
                    return;
                }
                item.WarnEndTime = time;
                RequestUpdate();
            }
        }
        public event EventHandler<MapItemEvenArgs> ItemClicked;
        public event EventHandler<MapItemEvenArgs> ItemDoubleClicked;
        public event EventHandler<MapItemEvenArgs> ItemDragged;
        public event EventHandler RelativeViewPortChanged;
        public event EventHandler<MapItemEvenArgs> ItemMouseOver;
        public event EventHandler<MapItemGroupEvenArgs> ItemGroupSelected;

        public void ResetBlink(MapItem item){
            using (Lock()) {
                // Nothing to clear, so no redraw is requested.
                if (item.BlinkEndTime == null) {
                    return;
                }
                item.BlinkEndTime = null;
                RequestUpdate();
            }
        }
        public void ResetItem(MapItem item)
        {
            using (Lock()){
                ResetWarn(item);
                ResetBlink(item);
            }
        }

        [UsedImplicitly]
        public void ResetItems()
        {
            using (Lock()){
                // Clears warn and blink on every item. The final RequestUpdate also covers a map
                // with no items.
                foreach (MapItem mapItem in GetData().GetAllItems()) {
                    ResetItem(mapItem);
                }
                RequestUpdate();
            }
        }
        public void ResetWarn(MapItem item){
            using (Lock()) {
                if (item.WarnEndTime == null) {
                    return;
                }
                item.WarnEndTime = null;
                RequestUpdate();
            }
        }

        public void SetActiveItems(IList<MapItem> items)
        {
            using (Lock()) {
                // Every item loses Active first, so afterwards exactly the listed items are
                // active.
                foreach (var item in GetData().GetAllItems()) {
                    // clear active flag
                    item.Status &= ~ItemStatuses.Active;
                }
                foreach (var item in items) {
                    item.Status |= ItemStatuses.Active;
                }
                RequestUpdate();
            }
        }

        public bool HitTest(System.Drawing.Point clientPoint)
        {
            // The client point is mapped into map space and tested against the map bounds, edges
            // inclusive. With width 200, X = 200 is inside and X = 200.1 is outside. This method
            // takes no lock.
            var p = Helpers.TransformClientPoint(_data, HelpersD2D.ToPoint(clientPoint));

            if (p.X < 0) {
                return false;
            }

            if (p.Y < 0) {
                return false;
            }

            if (p.X > _data.Size.Width) {
                return false;
            }

            return p.Y <= _data.Size.Height;
        }

        /// <summary>
        /// Cancels panning, a pending click, hover (which releases mouse capture) and any rubber
        /// band. It runs on mouse leave and whenever the UI source changes.
        /// </summary>
        public void ResetState()
        {
            using (Lock()) {
                RequestUpdate();
                _isMove = false;
                _lMouseDownPoint = null;

                _moveStartPoint = null;
                _lClicks = 0;
                SetMouseOverItem(null);
                ClearSelection();
            }
        }

        /// <summary>
        /// Returns false when no UI source is attached. Otherwise the UI's client size is copied
        /// into ClientSize.
        /// </summary>
        public bool Resize()
        {
            if (_ui == null) {
                return false;
            }
            ClientSize = HelpersD2D.ToSize(_ui.ClientSize);
            return true;
        }

        public void SetData(T data)
        {
            using (Lock()) {
                _data = data;
                // The data's own Ptz is captured before ClientSize is assigned. It is then
                // re-applied through the Ptz setter, so its pan/zoom is fitted to this
                // controller's client size.
                PtzData ptz = _data.Ptz;
                _data.ClientSize = _clientRect.Size;
                Ptz = ptz;
                RequestUpdate();
            }
        }

        #endregion

        #region Methods

        /// <summary>
        /// Empty hook for subclasses. SetUiEventSource already calls Resize() when a source is
        /// attached.
        /// </summary>
        protected virtual void _ui_Resize(object sender, EventArgs e)
        { }

        protected virtual IEnumerable<MapItem> GetItemsByHitPoint(Point point)
        {
            // Reverse followed by the stable OrderBy yields ascending PlacementPriority, with
            // later items first among equals. For example, A then B, both priority 0, yield B, A.
            // The query is lazy and is evaluated when callers take the first hittable item.
            return _data.GetAllItems()
                        .Reverse()
                        .OrderBy(x=>x.PlacementPriority)
                        .Where(item => item.HitTest(_data, point));
        }

        protected override void OnDispose()
        {
            // Stops the timer and detaches from the UI before the base disposal runs.
            _timer.Dispose();
            SetUiEventSource(null);
            base.OnDispose();
        }

        protected virtual void OnItemClicked(MapItemEvenArgs e)
        {
            ItemClicked?.Invoke(this, e);
        }

        protected virtual void OnItemDoubleClicked(MapItemEvenArgs e)
        {
            ItemDoubleClicked?.Invoke(this, e);
        }

        protected virtual void OnItemDragged(MapItemEvenArgs e)
        {
            ItemDragged?.Invoke(this, e);
        }
        protected virtual void OnItemGroupSelected(MapItemGroupEvenArgs e)
        {
            ItemGroupSelected?.Invoke(this, e);
        }
        protected virtual void OnItemMouseOver(MapItemEvenArgs e)
        {
            ItemMouseOver?.Invoke(this, e);
        }

        protected virtual void OnRelativeViewPortChanged()
        {
            RelativeViewPortChanged?.Invoke(this, EventArgs.Empty);
        }

        protected void ProcessUser()
        {
            // Syncs the stored Ptz with the view after the user pans or zooms.
            Ptz = ActualPtz;
        }

        protected void SetMouseOverItem(MapItem item)
        {
            // An unchanged item is a no-op, so ItemMouseOver fires only on transitions, including
            // to null.
            if (_mouseOverItem == item) {
                return;
            }
            if (_mouseOverItem != null) {
                // reset status
                _mouseOverItem.Status &= ~ItemStatuses.MouseOver;
            }
            _mouseOverItem = item;
            if (_mouseOverItem != null) {
                _mouseOverItem.Status = _mouseOverItem.Status | ItemStatuses.MouseOver;
            }
            RequestUpdate();
            // Capture is taken before the event when entering an item. It is released after the
            // event when leaving, so handlers run while capture is held in both cases.
            if (_ui != null) {
                if (_mouseOverItem != null) {
                    _ui.CaptureMouse();
                }
            }
            OnItemMouseOver(new MapItemEvenArgs(_mouseOverItem, _data));
            if (_ui != null) {
                if (_mouseOverItem == null) {
                    _ui.ReleaseCapture();
                }
            }
        }

        protected void SetUiEventSource(IUiEventSource ui)
        {
            // Releases capture and unhooks every handler, so the controller listens to at most one
            // source.
            if (_ui != null) {
                _ui.ReleaseCapture();
                _ui.MouseWheel -= _ui_MouseWheel;
                _ui.MouseDown -= _ui_MouseDown;
                _ui.MouseUp -= _ui_MouseUp;
                _ui.MouseMove -= _ui_MouseMove;
                _ui.MouseLeave -= _ui_MouseLeave;
                _ui.Resize -= _ui_Resize;
                _ui = null;
            }
            if (ui != null) {
                _ui = ui;
                _ui.MouseWheel += _ui_MouseWheel;
                _ui.MouseDown += _ui_MouseDown;
                _ui.MouseUp += _ui_MouseUp;
                _ui.MouseMove += _ui_MouseMove;
                _ui.MouseLeave += _ui_MouseLeave;
                _ui.Resize += _ui_Resize;
                // Sizes the client area from the newly attached source.
                Resize();
            }
        }

        private void _timer_Elapsed(object sender, ElapsedEventArgs e)
        {
            // System.Timers.Timer raises Elapsed on a thread-pool thread, possibly after disposal.
            if (IsDisposed) {
                return;
            }
            using (Lock()) {
                RequestUpdate();
            }
        }

        private void _ui_MouseDown(object sender, System.Windows.Forms.HandledMouseEventArgs e)
        {
            using (Lock()) {
                // Only the first press of a right click starts a rubber band. Its start point is
                // stored in map space.
                if (e.Button == System.Windows.Forms.MouseButtons.Right) {
                    // Rubber band selection
                    Point point = HelpersD2D.ToPoint(e.Location);
                    _rClicks = e.Clicks;
                    if( _rClicks == 1 )
                        StartSelection(Helpers.TransformClientPoint(_data, point));
                } else if (e.Button == System.Windows.Forms.MouseButtons.Left) {

                    Point point = HelpersD2D.ToPoint(e.Location);
                    Point transPoint = Helpers.TransformClientPoint(_data, point);

                    RequestUpdate();
                    _lClicks = e.Clicks;
                    _lMouseDownPoint = point;
                    MapItem item = GetItemsByHitPoint(transPoint).FirstOrDefault(x => x.CanHit());
                    // The event is marked handled when a hittable item is under the cursor.
                    e.Handled = item != null;
                    // A single press on empty space starts panning. A press on an item leaves
                    // _isMove false, so moves then hover and drag instead.
                    if (_lClicks == 1) {
                        if (item == null) {
                            _isMove = true;
                            _moveStartPoint = point;
                        }
                    }
                }
            }
        }

        private void _ui_MouseLeave(object sender, EventArgs e)
        {
            ResetState();
        }

        private void _ui_MouseMove(object sender, System.Windows.Forms.HandledMouseEventArgs e)
        {
            using (Lock()) {
                Point point = HelpersD2D.ToPoint(e.Location);
                var p = Helpers.TransformClientPoint(_data, point);
                // Returns at once when no rubber band is active.
                UpdateSelection(p);
                if (_isMove) {
                    if (_moveStartPoint != null) {
                        Point moveStart = _moveStartPoint.Value;
                        // The pixel delta is divided by the transform scales to get map units; for
                        // example, a 20 px drag at M11 = 2 is 10 units. The vector is applied
                        // negated, opposite to the drag.
                        var v = new Vector((e.X - moveStart.X) / _data.Transform.M11, (e.Y - moveStart.Y) / _data.Transform.M22);
                        _data.MoveViewPort(-v);
                    }
                    // Reset to the cursor so the next move pans by its own increment only.
                    _moveStartPoint = HelpersD2D.ToPoint(e.Location);
                    ProcessUser();
                    RequestUpdate();
                } else {
                    MapItem item = GetItemsByHitPoint(p).FirstOrDefault(x => x.CanHit());
                    SetMouseOverItem(item);
                    if (item != null) {
                        if (_lMouseDownPoint != null) {
                            // Raised on each move while the left button is held and the cursor is
                            // away from the press point over a hittable item.
                            if (point != _lMouseDownPoint) {
                                OnItemDragged(new MapItemEvenArgs(item, _data));
                            }
                        }
                    }
                }
            }
        }

        private void _ui_MouseUp(object sender, System.Windows.Forms.HandledMouseEventArgs e)
        {
            using (Lock()) {
                if (e.Button == System.Windows.Forms.MouseButtons.Right) {
                    RequestUpdate();
                    // The list is materialized before ClearSelection, which strips the Selected
                    // flags. A null or empty result raises no group event.
                    var selectedItems = GetSelectedItems()?.ToList();
                    ClearSelection();

                    if (selectedItems != null && selectedItems.Count > 0)
                    {
                        var evnt = new MapItemGroupEvenArgs(selectedItems, _data);
                        OnItemGroupSelected(evnt);
                    }
                } else if (e.Button == System.Windows.Forms.MouseButtons.Left) {
                    int lClicks = 0;
                    MapItem transactionItem = null;
                    RequestUpdate();
                    Point point = HelpersD2D.ToPoint(e.Location);
                    Point transPoint = Helpers.TransformClientPoint(_data, point);
                    // Releasing ends a pan with a final delta step. No click is raised after a
                    // pan.
                    if (_isMove) {
                        if (_moveStartPoint != null) {
                            Point moveStart = _moveStartPoint.Value;
                            if (point != moveStart)
                            {
                                var v = new Vector((e.X - moveStart.X) / _data.Transform.M11, (e.Y - moveStart.Y) / _data.Transform.M22);
                                _data.MoveViewPort(-v);
                            }
                        }
                        _isMove = false;
                    } else {
                        // A click counts only when the release lands exactly on the press point; a
                        // 1-pixel move cancels it. The item is re-hit at release.
                        if (point == _lMouseDownPoint) {
                            transactionItem = GetItemsByHitPoint(transPoint).FirstOrDefault(x => x.CanHit());
                            lClicks = _lClicks;
                        }
                    }
                    // Press state is cleared before any event is raised.
                    _lClicks = 0;
                    _lMouseDownPoint = null;
                    if (transactionItem == null) {
                        return;
                    }
                    // WinForms reports Clicks = 2 on the second press of a double click, so that
                    // release raises ItemDoubleClicked.
                    if (lClicks <= 1) {
                        var evnt = new MapItemEvenArgs(transactionItem, _data);
                        OnItemClicked(evnt);
                    } else {
                        var evnt = new MapItemEvenArgs(transactionItem, _data);
                        OnItemDoubleClicked(evnt);
                    }
                }
            }
        }
        private void _ui_MouseWheel(object sender, System.Windows.Forms.HandledMouseEventArgs e)
        {
            using (Lock()) {
                Point point = HelpersD2D.ToPoint(e.Location);
                var p = Helpers.TransformClientPoint(_data, point);
                // A delta of 0 falls into ZoomOut.
                if (e.Delta > 0) {
                    ZoomIn();
                } else {
                    ZoomOut();
                }
                var p2 = Helpers.TransformClientPoint(_data, point);

                // p is the map point under the cursor before zooming and p2 is the point after.
                // Moving by p - p2 keeps the same map point under the cursor; for example, p =
                // (50,50) and p2 = (45,45) give a move of (5,5).
                Vector v = (p - p2);
                _data.MoveViewPort(v);
                var p3 = Helpers.TransformClientPoint(_data, point);

                // Hover is recomputed because different content may now be under the cursor.
                MapItem item = GetItemsByHitPoint(p3).FirstOrDefault(x => x.CanHit());
                SetMouseOverItem(item);
                ProcessUser();
                RequestUpdate();
            }
        }

        private void Monitor_Updated(object sender, EventArgs e)
        {
            // The timer keeps running while a warn or blink is still in the future.
            _timer.Enabled = OnUpdate();
            var ptz = Ptz;
            // RelativeViewPortChanged is raised only when Ptz differs from the last seen value by
            // Equals.
            if (_ptz.Equals(ptz)) {
                return;
            }
            _ptz = ptz;
            OnRelativeViewPortChanged();
        }

        private bool OnUpdate()
        {
            bool result = false;
            DateTime time = DateTime.Now;
            // Walks _data.Items. Expired times, including those equal to now, are cleared, and the
            // result is true if any time lies in the future.
            foreach (MapItem item in _data.Items) {
                if (item.WarnEndTime != null) {
                    if (item.WarnEndTime <= time) {
                        item.WarnEndTime = null;
                    } else {
                        result = true;
                    }
                }
                if (item.BlinkEndTime != null) {
                    if (item.BlinkEndTime <= time) {
                        item.BlinkEndTime = null;
                    } else {
                        result = true;
                    }
                }
            }
            return result;
        }

        protected void StartSelection(Point point)
        {
            _selectionStartPoint = point;
            RequestUpdate();
            // Starts as a zero-size rectangle at the press point. UpdateSelectionRectangle then
            // marks items whose hit rectangles touch it.
            _data.SelectionRectangle = new SelectionRectangle()
            {
                Rectangle = new Rect(_selectionStartPoint.Value, point)
            };
            UpdateSelectionRectangle(_data.SelectionRectangle.Rectangle);
        }

        protected void UpdateSelection(Point point)
        {
            // Ignored while no rubber band is active.
            if( _selectionStartPoint == null || _data.SelectionRectangle == null ) return;

            RequestUpdate();
            _data.SelectionRectangle.Rectangle = new Rect(_selectionStartPoint.Value, point);
            UpdateSelectionRectangle(_data.SelectionRectangle.Rectangle);
        }

        protected void ClearSelection()
        {
            // The start point is cleared even when no rectangle exists. Rect.Empty intersects
            // nothing, so every hittable item loses Selected.
            _selectionStartPoint = null;
            if (_data.SelectionRectangle == null) return;

            RequestUpdate();
            _data.SelectionRectangle = null;
            UpdateSelectionRectangle(Rect.Empty);
        }

        protected IEnumerable<MapItem> GetSelectedItems()
        {
            // Returns null while no rubber band is active. Otherwise the lazy query yields
            // hittable items flagged Selected.
            if (_selectionStartPoint == null || _data.SelectionRectangle == null) return null;

            return Data.GetAllItems().Where(x => x.CanHit() && x.GetStatusFlag(ItemStatuses.Selected));
        }

        private void UpdateSelectionRectangle(Rect selectionRect)
        {
            // Sets or clears Selected on each hittable item by intersecting the rectangle with its
            // hit-test rectangle. Items that cannot be hit keep their flag.
            var activeItems = Data.GetAllItems().Where(x => x.CanHit());
            foreach (var item in activeItems)
            {
                if (!selectionRect.IntersectsWith(item.GetHitTestRect(Data)))
                {
                    item.Status &= ~ItemStatuses.Selected;
                    continue;
                }
                else
                {
                    item.Status = (item.Status | ItemStatuses.Selected);
                }
            }
        }

        #endregion
    }

    /// <summary>
    /// A non-selectable map item carrying text and an optional mouse point for the debug layer.
    /// </summary>
    public class DebugInfo : MapItem, ISceneItem
    {
        #region Constructors and Destructors

        public DebugInfo()
        {
            IsSelectable = false;
        }

        /// <summary>
        /// Copies the base state, then the text and mouse point. Compute relies on it.
        /// </summary>
        public DebugInfo(DebugInfo other)
            : base(other)
        {
            Text = other.Text;
            MousePoint = other.MousePoint;
        }

        #endregion

        #region Public Properties

        public string Text { get; set; }

        public Point? MousePoint { get; set; }

        #endregion

        #region ISceneItem Members

        public bool IsDrawableOnLayer(ILayer layer)
        {
            // The cast throws when the layer is not a MapLayer.
            return ((MapLayer) layer).LayerType == MapLayer.MapLayerType.DebugInfo;
        }

        public override object Clone()
        {
            // A shallow copy via MemberwiseClone.
            return MemberwiseClone();
        }

        public override ISceneItem Compute(ISceneData sceneData, TimeSpan renderTime)
        {
            // Returns a fresh copy bound to the given scene data, leaving this item unchanged.
            return new DebugInfo(this) { SceneData = sceneData };
        }

        #endregion
    }
}
