/*
 * Base for editable scene items that keep a rectangle in scene coordinates. Every change of
 * location, size or center goes through the `Rectangle` setter, which lets a subclass adjust the
 * value in `OnRectangleUpdate` before it is stored. Hit testing starts from `GetHitTestRect`, and
 * client points are first mapped to scene coordinates through the scene data. A handle move is
 * bracketed by `BeginHandleMove` and `EndHandleMove`, which set and reset `ActiveHandle`.
 */
using System;
using System.Windows;

namespace Garvanex.D2D
{
    /// <summary>
    /// Базовый элемент данных сцены: прямоугольник в координатах сцены, статусы и редактирование маркерами.
    /// </summary>
    public abstract class SceneItem : ISceneDataItem
    {
        /// <summary>
        /// The backing field is read directly by the derived properties. Only the `Rectangle`
        /// setter writes it, apart from the copy constructor.
        /// </summary>
        private Rect _rectangle;

        protected SceneItem()
        {
        }

        /// <summary>
        /// Lets subclasses copy the base state in their `Clone`. The rectangle is copied through
        /// the field, so `OnRectangleUpdate` is not called, and an in-progress handle and start
        /// location carry over.
        /// </summary>
        protected SceneItem(SceneItem other)
        {
            _rectangle = other._rectangle;
            SceneData = other.SceneData;
            Status = other.Status;
            IsVisible = other.IsVisible;
            IsSelectable = other.IsSelectable;
            StartLocation = other.StartLocation;
            ActiveHandle = other.ActiveHandle;
        }

        #region public properties

        public ISceneData SceneData { get; set; }

        public ItemStatuses Status { get; set; }

        public bool IsVisible { get; set; } = true;

        public bool IsSelectable { get; set; } = true;

        /// <summary>
        /// Маркер, которым элемент редактируется сейчас.
        /// </summary>
        public HandleType ActiveHandle { get; private set; } = HandleType.None;

        /// <summary>
        /// Положение элемента в начале перетаскивания.
        /// </summary>
        public Point StartLocation { get; set; }

        public Rect Rectangle
        {
            // Reads skip `OnRectangleUpdate`; only assignment passes through it.
            get => _rectangle;
            set
            {
                // The value is passed by reference so an override can clamp or snap it, and the
                // adjusted value is what gets stored.
                OnRectangleUpdate(ref value);
                _rectangle = value;
            }
        }

        public Point Location
        {
            get => _rectangle.Location;
            set
            {
                // `UpdateLocation` runs before the rectangle changes, so an override still sees
                // the old rectangle alongside the new location.
                UpdateLocation(value);
                // The size is kept and the assignment goes through `Rectangle`, so
                // `OnRectangleUpdate` applies to moves too.
                Rectangle = new Rect(value, _rectangle.Size);
            }
        }

        public virtual Size Size
        {
            get => _rectangle.Size;
            set => Rectangle = new Rect(_rectangle.Location, value);
        }

        public Point Center
        {
            get => _rectangle.Center();
            // Sets the top-left corner so that the given point becomes the middle. For example, a
            // 10×4 item centered at (5,5) gets its location set to (0,3).
            set => Location = new Point(value.X - _rectangle.Width / 2, value.Y - _rectangle.Height / 2);
        }

        public double Width => _rectangle.Width;

        public double Height => _rectangle.Height;

        #endregion public properties

        #region public methods

        public abstract object Clone();

        public abstract ISceneItem Compute(ISceneData sceneData, TimeSpan renderTime);

        /// <summary>
        /// Hidden or non-selectable items cannot be hit.
        /// </summary>
        public bool CanHit()
        {
            return IsVisible && IsSelectable;
        }

        public bool GetStatusFlag(ItemStatuses status)
        {
            // Every flag in the argument must be set. For example, asking for `Selected | Active`
            // is true only when both are set.
            return (Status & status) == status;
        }

        public virtual void BeginHandleMove(HandleType handleType)
        {
            // A null handle becomes `None`, so `ActiveHandle` is never set to null here.
            ActiveHandle = handleType ?? HandleType.None;
        }

        public virtual void EndHandleMove()
        {
            ActiveHandle = HandleType.None;
        }

        public virtual Point GetCenterPoint()
        {
            return Center;
        }

        public virtual Rect GetPlacementBounds(ISceneData sceneData)
        {
            return Rectangle;
        }

        public virtual Rect GetHitTestRect(ISceneData sceneData)
        {
            return Rectangle;
        }

        public virtual bool HitTest(ISceneData sceneData, Point point)
        {
            return GetHitTestRect(sceneData).Contains(point);
        }

        /// <summary>
        /// Проверка попадания в точку клиентской области (в пикселях).
        /// </summary>
        public virtual bool HitTestClient(ISceneData sceneData, Point point)
        {
            // The client point is mapped into scene coordinates by the scene data, then tested
            // with `HitTest`, so overriding `HitTest` or `GetHitTestRect` changes both paths.
            return HitTest(sceneData, sceneData.TransformClientPoint(point));
        }

        /// <summary>
        /// Пересчитывает положение и размер пропорционально изменению размеров сцены.
        /// </summary>
        public virtual void RecalculateBounds(Rect oldSceneBounds, Rect newSceneBounds)
        {
            // The result is assigned through `Rectangle`, so `OnRectangleUpdate` can still adjust
            // the rescaled bounds.
            Rectangle = _rectangle.ToRelative(oldSceneBounds.Size).ToAbosolute(newSceneBounds.Size);
        }

        #endregion public methods

        #region protected methods

        protected virtual Rect GetVisibleBounds(ISceneData sceneData)
        {
            return Rectangle;
        }

        /// <summary>
        /// No-op by default: the rectangle is stored unchanged.
        /// </summary>
        protected virtual void OnRectangleUpdate(ref Rect rect)
        {
        }

        /// <summary>
        /// No-op by default; an override is called only from the `Location` setter, and also
        /// through `Center`.
        /// </summary>
        protected virtual void UpdateLocation(Point location)
        {
        }

        #endregion protected methods
    }
}
