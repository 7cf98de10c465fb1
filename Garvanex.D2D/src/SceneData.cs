/*
 * SceneData holds the viewing state of a scene: content bounds, client size, a scale vector, the
 * visible viewport and a derived transform matrix. Most setters change one input and then call
 * Calculate, which sizes the viewport from client size divided by scale, clamps it inside the
 * bounds and rebuilds _matrix as a scale followed by a translation. Setters that change the scale
 * capture the center first and restore it afterwards, so zooming keeps the view centred.
 * SceneData<TItem> adds an observable item list that keeps each item's SceneData back-reference in
 * sync, deep-clones items when copied, and builds an IScene by computing every item for a render
 * time.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.Linq;
using System.Windows;
using System.Windows.Media;

namespace Garvanex.D2D
{
    public abstract class SceneData : ISceneData
    {
        /// <summary>
        /// Starts as a unit rect, and the Bounds setter never stores a non-positive width or
        /// height, so RelativeScale's setter can divide by these sizes.
        /// </summary>
        protected Rect _bounds = new Rect(0, 0, 1, 1);
        protected Matrix _baseMatrix = Matrix.Identity;
        protected Size _clientSize;
        /// <summary>
        /// Written only by Calculate or the Matrix setter; Transform applies it first and
        /// _baseMatrix second.
        /// </summary>
        protected Matrix _matrix = Matrix.Identity;
        /// <summary>
        /// Visible region in bounds coordinates; Calculate overwrites its size and clamps its
        /// position into _bounds.
        /// </summary>
        protected Rect _viewPort;
        protected Vector _scaleVector = new Vector(1, 1);
        private DpiScale _dpiScale = DpiScale.Default;

        #region constructors

        protected SceneData()
        {
        }

        /// <summary>
        /// All copied fields are structs, so the new instance shares no mutable state with other.
        /// </summary>
        protected SceneData(SceneData other)
        {
            _bounds = other._bounds;
            _baseMatrix = other._baseMatrix;
            _clientSize = other._clientSize;
            _viewPort = other._viewPort;
            _matrix = other._matrix;
            _scaleVector = other._scaleVector;
            _dpiScale = other._dpiScale;
        }

        #endregion constructors

        #region public properties

        public Point Center
        {
            get => new Point(_viewPort.X + _viewPort.Width / 2, _viewPort.Y + _viewPort.Height / 2);
            // Keeps the viewport size and moves its midpoint to value; Calculate then clamps it,
            // so near an edge the resulting Center can differ from value.
            set
            {
                _viewPort.Location = new Point(value.X - _viewPort.Width / 2, value.Y - _viewPort.Height / 2);
                Calculate();
            }
        }

        public Point Location
        {
            get => _bounds.Location;
            set => Bounds = new Rect(value, _bounds.Size);
        }

        public double RelativeScale
        {
            // Size of the whole content in client units on its larger axis, e.g. bounds 200x100 at
            // scale 2 gives max(400, 200) = 400.
            get
            {
                double scaleX = _bounds.Width * _scaleVector.X;
                double scaleY = _bounds.Height * _scaleVector.Y;

                return Math.Max(scaleX, scaleY);
            }
            set
            {
                // Zero is ignored; otherwise the smaller per-axis scale is used so the larger side
                // of the bounds maps to value, e.g. value 400 with bounds 200x100 gives min(2, 4)
                // = 2.
                if (value.Equals(0))
                    return;

                double scaleX = value / _bounds.Width;
                double scaleY = value / _bounds.Height;

                double scale = Math.Min(scaleX, scaleY);

                ScaleVector = new Vector(scale, scale);
            }
        }

        /// <summary>
        /// Relative zoom = 1.0 if the viewport size is the same as the bounds size
        /// </summary>
        public double RelativeZoom
        {
            // Has no zero check on the client size; GetScene only reads it after confirming the
            // client size is non-zero.
            get
            {
                double scaleX = _bounds.Width / _clientSize.Width * _scaleVector.X;
                double scaleY = _bounds.Height / _clientSize.Height * _scaleVector.Y;

                return Math.Max(scaleX, scaleY);
            }
            set
            {
                if (value.Equals(0))
                    return;

                if (_clientSize.Width.Equals(0) || _clientSize.Height.Equals(0))
                    return;

                // Inverse of the getter, e.g. value 1, client 400x400 and bounds 200x100 give
                // min(2, 4) = 2, so the whole bounds fits inside the client.
                double scaleX = _clientSize.Width / _bounds.Width * value;
                double scaleY = _clientSize.Height / _bounds.Height * value;

                double scale = Math.Min(scaleX, scaleY);

                ScaleVector = new Vector(scale, scale);
            }
        }

        public Size Size
        {
            get => _bounds.Size;
            set => Bounds = new Rect(_bounds.Location, value);
        }

        public Matrix Transform => _matrix * _baseMatrix;

        public Rect Bounds
        {
            get => _bounds;
            // Equal values return early, so no Calculate runs and no OnBoundsChanged is raised.
            set
            {
                if (_bounds.Equals(value))
                    return;

                // Rect.Empty has negative-infinite size, so it is replaced by a unit rect;
                // non-positive sizes become 1 on that axis.
                if (value.IsEmpty)
                    value = new Rect(0, 0, 1, 1);
                if (value.Width <= 0)
                    value.Width = 1;
                if (value.Height <= 0)
                    value.Height = 1;

                Rect oldBounds = _bounds;
                _bounds = value;
                // Runs before OnBoundsChanged so overrides already see the viewport and matrix
                // fitted to the new bounds.
                Calculate();

                OnBoundsChanged(oldBounds, _bounds);
            }
        }

        public Rect ClientRect { get; set; }

        public Size ClientSize
        {
            get => _clientSize;
            set
            {
                if (_clientSize.Equals(value))
                    return;

                _clientSize = value;
                Calculate();
            }
        }

        public Vector ScaleVector
        {
            get => _scaleVector;
            set
            {
                if (_scaleVector.Equals(value))
                    return;

                // Without restoring the center, a scale change would keep the viewport's top-left
                // corner fixed instead of zooming about its middle.
                Point center = Center;
                _scaleVector = value;
                Calculate();
                Center = center;
            }
        }

        public Matrix Matrix
        {
            get => _matrix;
            set => _matrix = value;
        }

        public Matrix BaseMatrix
        {
            get => _baseMatrix;
            set
            {
                if (_baseMatrix.Equals(value))
                    return;

                _baseMatrix = value;
                Calculate();
            }
        }

        public Rect ViewPort
        {
            get => _viewPort;
            set
            {
                if (_viewPort.Equals(value))
                    return;

                _viewPort = value;
                // Read after the assignment, so this is the requested viewport's center, which is
                // restored after Calculate has resized the viewport.
                Point center = Center;
                // A uniform scale that fits the whole requested viewport, e.g. client 800x600 and
                // viewport 400x400 give min(2, 1.5) = 1.5, after which Calculate widens the
                // viewport to about 533x400. A zero side yields scale 0, which makes Calculate
                // return early.
                double scaleX = _viewPort.Width.Equals(0) ? 0 : _clientSize.Width / _viewPort.Width;
                double scaleY = _viewPort.Height.Equals(0) ? 0 : _clientSize.Height / _viewPort.Height;
                double scale = Math.Min(scaleX, scaleY);
                Vector scaleVector = new Vector(scale, scale);

                if (!_scaleVector.Equals(scaleVector))
                {
                    _scaleVector = scaleVector;
                }

                Calculate();
                Center = center;
            }
        }

        public DpiScale DpiScale
        {
            get => _dpiScale;
            set
            {
                if (Equals(_dpiScale, value))
                    return;

                _dpiScale = value;
                Calculate();
            }
        }

        public TimeSpan RenderTime { get; set; }

        #endregion public properties

        #region public methods

        public void MoveViewPort(Vector offset)
        {
            // Moves without resizing; Calculate then pulls the viewport back inside the bounds.
            _viewPort.Offset(offset);
            Calculate();
        }

        #endregion public methods

        #region calculations

        protected virtual void Calculate()
        {
            Calculate(_bounds, _clientSize, ref _viewPort, ref _scaleVector, ref _matrix);
        }

        protected static void Calculate(Rect bounds, Size clientSize, ref Rect viewPort, ref Vector scaleVector, ref Matrix transform)
        {
            // A zero client size or scale returns before anything is written, leaving viewPort and
            // transform unchanged.
            if (clientSize.Width.Equals(0) || clientSize.Height.Equals(0))
                return;

            if (scaleVector.X.Equals(0) || scaleVector.Y.Equals(0))
                return;

            viewPort.Width = clientSize.Width / scaleVector.X;
            viewPort.Height = clientSize.Height / scaleVector.Y;

            // Capping the size to the bounds first means the right/bottom clamp and the left/top
            // clamp below cannot conflict.
            if (viewPort.Width > bounds.Width)
                viewPort.Width = bounds.Width;
            if (viewPort.Height > bounds.Height)
                viewPort.Height = bounds.Height;

            if (viewPort.X > bounds.Right - viewPort.Width)
                viewPort.X = bounds.Right - viewPort.Width;
            if (viewPort.Y > bounds.Bottom - viewPort.Height)
                viewPort.Y = bounds.Bottom - viewPort.Height;

            if (viewPort.X < bounds.X)
                viewPort.X = bounds.X;
            if (viewPort.Y < bounds.Y)
                viewPort.Y = bounds.Y;

            // Centres content smaller than the client, e.g. client width 800, bounds width 200 and
            // scale 2 give (800 - 400) / 2 = 200.
            Vector offset = new Vector(
                clientSize.Width > bounds.Width * scaleVector.X ? (clientSize.Width - bounds.Width * scaleVector.X) / 2 : 0,
                clientSize.Height > bounds.Height * scaleVector.Y ? (clientSize.Height - bounds.Height * scaleVector.Y) / 2 : 0);

            transform = Matrix.Identity;
            transform.Scale(scaleVector.X, scaleVector.Y);
            // A bounds point p maps to (p - viewPort) * scale + offset, so the viewport's top-left
            // corner lands at offset.
            transform.Translate(-viewPort.X * scaleVector.X + offset.X, -viewPort.Y * scaleVector.Y + offset.Y);
        }

        protected virtual void OnBoundsChanged(Rect oldBounds, Rect newBounds)
        {
        }

        #endregion calculations

        #region ISceneData

        public abstract object Clone();

        public abstract IScene GetScene(TimeSpan renderTime);

        public abstract IEnumerable<ISceneItem> SceneItems { get; }

        #endregion ISceneData
    }

    public abstract class SceneData<TItem>
        : SceneData
        where TItem : class, ISceneDataItem
    {
        /// <summary>
        /// Created in both constructors and never replaced, so the handler attached there stays
        /// valid.
        /// </summary>
        private readonly ObservableCollection<TItem> _items;

        protected SceneData()
        {
            _items = new ObservableCollection<TItem>();
            _items.CollectionChanged += _items_CollectionChanged;
        }

        protected SceneData(SceneData<TItem> other)
            : base(other)
        {
            _items = new ObservableCollection<TItem>();
            // Subscribed before the clones are added, so the handler points each clone's SceneData
            // at this instance rather than at other.
            _items.CollectionChanged += _items_CollectionChanged;

            for (int i = 0; i < other._items.Count; i++)
            {
                TItem other_item = other._items[i];
                TItem item = (TItem)other_item.Clone();
                _items.Add(item);
            }
        }

        public ObservableCollection<TItem> Items => _items;

        #region ISceneData

        /// <summary>
        /// Built from GetAllItems, which subclasses define and which can differ from Items; only
        /// entries implementing ISceneItem are kept.
        /// </summary>
        public override IEnumerable<ISceneItem> SceneItems => GetAllItems().OfType<ISceneItem>();

        public abstract IEnumerable<TItem> GetAllItems();

        public override IScene GetScene(TimeSpan renderTime)
        {
            // Returns null instead of a scene while the client has no area, matching Calculate's
            // early return.
            if (ClientSize.Width.Equals(0) || ClientSize.Height.Equals(0))
                return null;

            // Passes Matrix and BaseMatrix separately rather than their product, Transform.
            Scene scene = new Scene(Bounds, Matrix, BaseMatrix, DpiScale, RelativeZoom, renderTime);

            foreach (var item in GetAllItems())
            {
                // Each item computes its result against this data, so the current viewport, zoom
                // and bounds apply.
                ISceneItem resultItem = item.Compute(this, renderTime);
                scene.Items.Add(resultItem);
            }

            return scene;
        }

        #endregion ISceneData

        #region overrides

        protected override void OnBoundsChanged(Rect oldBounds, Rect newBounds)
        {
            foreach (var item in GetAllItems())
            {
                // Called after Calculate has already fitted the viewport to newBounds.
                item.RecalculateBounds(oldBounds, newBounds);
            }
        }

        #endregion overrides

        #region events handling

        /// <summary>
        /// Add and Replace point new items at this instance, and Remove and Replace clear the
        /// reference on removed items.
        /// </summary>
        private void _items_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            switch (e.Action)
            {
                case NotifyCollectionChangedAction.Add:
                    foreach (var newItem in e.NewItems.Cast<TItem>())
                    {
                        newItem.SceneData = this;
                    }
                    break;

                case NotifyCollectionChangedAction.Remove:
                    foreach (var oldItem in e.OldItems.Cast<TItem>())
                    {
                        oldItem.SceneData = null;
                    }
                    break;

                case NotifyCollectionChangedAction.Replace:
                    foreach (var newItem in e.NewItems.Cast<TItem>())
                    {
                        newItem.SceneData = this;
                    }

                    foreach (var oldItem in e.OldItems.Cast<TItem>())
                    {
                        oldItem.SceneData = null;
                    }
                    break;

                case NotifyCollectionChangedAction.Reset:
                    // A Reset carries no list of removed items, so only items still in the
                    // collection are reassigned.
                    foreach (var item in _items)
                    {
                        item.SceneData = this;
                    }

                    break;

                case NotifyCollectionChangedAction.Move:
                    // Moving an item does not change membership, so no reference changes.
                    break;

                default:
                    throw new ArgumentOutOfRangeException();
            }
        }

        #endregion events handling
    }
}
