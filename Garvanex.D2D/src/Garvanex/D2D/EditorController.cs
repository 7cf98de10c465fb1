/*
 * Builds on the locked controller to let a user edit the items of a scene. Public methods take a
 * control point, pass it through AdjustClientPoint and the data's TransformClientPoint to reach
 * scene coordinates, then hit-test, add, move or remove items or run commands on them. Selection
 * lives in a SelectionManager whose changes only request an update, so the scene is redrawn once
 * when the outermost lock is released. Changes made by the user also raise Touched, which
 * RequestUpdate alone does not. Derived classes supply the commands and may override the point
 * adjustment, the hit lists and the initial placement.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;

namespace Garvanex.D2D
{
    /// <summary>
    /// Базовый контроллер редактора сцены: выделение, наведение, перемещение элементов, редактирование маркерами и команды.
    /// </summary>
    public abstract class EditorController<TData, TItem> : Controller<TData>
        where TData : SceneData<TItem>
        where TItem : SceneItem
    {
        /// <summary>
        /// The item whose handle is being moved between BeginEdit and EndEdit; it is null when no
        /// handle edit is under way.
        /// </summary>
        private TItem _editItem;
        /// <summary>
        /// The item that currently carries ItemStatuses.MouseOver. SetMouseOverItem keeps that flag
        /// on this one item only.
        /// </summary>
        private TItem _mouseOverItem;

        protected EditorController()
        {
            SelectionManager = new SelectionManager<TItem>();
            // RequestUpdate reenters the controller's lock, so a selection change made under an
            // outer lock is drawn only when that lock is released.
            SelectionManager.SelectionChanged += (s, e) => RequestUpdate();
        }

        protected SelectionManager<TItem> SelectionManager { get; }

        public IReadOnlyList<TItem> SelectedItems
        {
            get
            {
                using (Lock())
                    return SelectionManager.SelectedItems.ToList();
            }
        }

        /// <summary>
        /// Сигнализирует о том, что данные изменены пользователем.
        /// </summary>
        public event EventHandler Touched;

        #region public methods

        public void AddItem(TItem item, System.Drawing.Point point)
        {
            using (Lock())
            {
                Point clientPoint = point.ToPoint();
                AdjustClientPoint(ref clientPoint);
                // The item is placed at the scene point before it is added, so it is already
                // positioned when it is selected and drawn.
                InitItemPoint(item, _data.TransformClientPoint(clientPoint));
                AddItem(item);
            }
        }

        public void AddItem(TItem item)
        {
            using (Lock())
            using (SelectionManager.SelectionScope())
            {
                _data.Items.Add(item);
                // Select clears the earlier selection first, so the new item becomes the only
                // selected one.
                Select(item);
                OnTouched();
                RequestUpdate();
            }
        }

        public bool HitTest(System.Drawing.Point point)
        {
            using (Lock())
            {
                Point clientPoint = point.ToPoint();
                AdjustClientPoint(ref clientPoint);
                // The result is true when any item under the point accepts hits. Items that refuse
                // hits don't count, even when their shape covers the point.
                return GetItemsByClientPoint(clientPoint).Any(x => x.CanHit());
            }
        }

        public void Select(TItem item)
        {
            using (Lock())
            using (SelectionManager.SelectionScope())
            {
                SelectionManager.Clear();
                SelectionManager.Select(item);
            }
        }

        public void ClearSelection()
        {
            using (Lock())
                SelectionManager.Clear();
        }

        public void RemoveSelectedItems()
        {
            using (Lock())
            using (SelectionManager.SelectionScope())
            {
                // A copy is taken because the selection is cleared before the loop. An empty
                // selection returns without raising Touched.
                var items = SelectionManager.SelectedItems.ToList();
                if (items.Count == 0)
                    return;

                // Any running handle edit is closed first, so EndHandleMove is called before its
                // item may leave the scene.
                EndEdit();
                SelectionManager.Clear();
                foreach (var item in items)
                    _data.Items.Remove(item);

                OnTouched();
                RequestUpdate();
            }
        }

        public void Touch()
        {
            OnTouched();
        }

        /// <summary>
        /// Ограничивает смещение элемента так, чтобы он остался в пределах сцены.
        /// </summary>
        public Vector CalculateMove(TItem item, Vector delta)
        {
            using (Lock())
            {
                // This method only computes the delta and does not move the item, which lets
                // MoveItem call it before applying the result.
                HelpersD2D.ConstrainDelta(ref delta, item.GetPlacementBounds(_data), _data.Bounds);
                return delta;
            }
        }

        public Vector MoveItem(TItem item, Vector delta)
        {
            using (Lock())
            {
                // The constrained delta is both applied and returned, so a caller that drags the
                // item can tell how far it really moved.
                delta = CalculateMove(item, delta);
                item.Location += delta;
                RequestUpdate();
                return delta;
            }
        }

        public Command[] GetCommands(System.Drawing.Point point)
        {
            using (Lock())
            {
                // The result is empty when a derived class rejects the point or no item is active.
                // The point only gives the scene position; the target is the active item.
                if (!CanGetCommands(point) || !TryGetCommandTarget(point, out var item, out var scenePoint))
                    return new Command[0];

                return GetCommands(item, scenePoint);
            }
        }

        public void ExecuteCommand(Command command, System.Drawing.Point point)
        {
            using (Lock())
            {
                // When there is no active item, the command is dropped without raising Touched.
                if (!TryGetCommandTarget(point, out var item, out var scenePoint))
                    return;

                ExecuteCommand(item, command, scenePoint);
                OnTouched();
                RequestUpdate();
            }
        }

        #endregion public methods

        #region protected methods

        protected abstract void ExecuteCommand(TItem item, Command command, Point point);

        protected abstract Command[] GetCommands(TItem item, Point point);

        protected virtual bool CanGetCommands(System.Drawing.Point point)
        {
            return true;
        }

        /// <summary>
        /// Переводит точку элемента управления в точку клиентской области сцены.
        /// </summary>
        protected virtual void AdjustClientPoint(ref Point point)
        {
        }

        protected virtual IEnumerable<TItem> GetItemsByClientPoint(Point point)
        {
            // The list is reversed so the last items of GetAllItems are tested first.
            // GetItemsByHitPoint differs only in calling the item's HitTest instead of
            // HitTestClient.
            return _data.GetAllItems().Reverse().Where(item => item.HitTestClient(_data, point));
        }

        protected virtual IEnumerable<TItem> GetItemsByHitPoint(Point point)
        {
            return _data.GetAllItems().Reverse().Where(item => item.HitTest(_data, point));
        }

        protected virtual void InitItemPoint(TItem item, Point point)
        {
            item.Center = point;
        }

        /// <summary>
        /// Сдвигает выделенные элементы на <paramref name="delta"/> в пределах сцены.
        /// </summary>
        protected virtual void MoveSelection(Vector delta, bool finalize)
        {
            using (Lock())
            {
                var items = SelectionManager.SelectedItems;
                if (items.Count > 0)
                {
                    // The union of the bounds of all selected items is constrained as one box, so
                    // every item moves by the same delta and the group keeps its layout.
                    HelpersD2D.ConstrainDelta(ref delta, items.Select(x => x.GetPlacementBounds(_data)).Union(), _data.Bounds);
                    foreach (var item in items)
                        item.Location += delta;
                }

                RequestUpdate();
            }
        }

        protected TItem GetActiveItem()
        {
            return SelectionManager.PrimaryItem;
        }

        /// <summary>
        /// Делает элемент активным (основным в выделении).
        /// </summary>
        protected void SelectItem(TItem item)
        {
            SelectionManager.SetPrimary(item);
        }

        /// <summary>
        /// Toggles membership: a selected item is removed and any other item is added.
        /// </summary>
        protected void AddRemoveSelection(TItem item)
        {
            if (SelectionManager.Contains(item))
                SelectionManager.Deselect(item);
            else
                SelectionManager.Select(item);
        }

        /// <summary>
        /// Only items that accept hits are added, and the current selection is kept rather than
        /// cleared.
        /// </summary>
        protected void SelectAll()
        {
            using (SelectionManager.SelectionScope())
            {
                foreach (var item in _data.Items.Where(x => x.CanHit()))
                    SelectionManager.Select(item);
            }
        }

        /// <summary>
        /// The MouseOver bit moves from the old item to the new one. Passing the same item does
        /// nothing, and passing null only clears the bit.
        /// </summary>
        protected void SetMouseOverItem(TItem item)
        {
            if (ReferenceEquals(_mouseOverItem, item))
                return;

            if (_mouseOverItem != null)
                _mouseOverItem.Status &= ~ItemStatuses.MouseOver;

            _mouseOverItem = item;

            if (_mouseOverItem != null)
                _mouseOverItem.Status |= ItemStatuses.MouseOver;

            RequestUpdate();
        }

        /// <summary>
        /// Only one item is edited at a time, so any earlier edit is ended before the new item's
        /// handle move begins.
        /// </summary>
        protected void BeginEdit(TItem item, HandleType handleType)
        {
            EndEdit();
            _editItem = item;
            _editItem.BeginHandleMove(handleType);
            RequestUpdate();
        }

        protected void EndEdit()
        {
            if (_editItem == null)
                return;

            _editItem.EndHandleMove();
            _editItem = null;
            RequestUpdate();
        }

        protected virtual void OnTouched()
        {
            Touched?.Invoke(this, EventArgs.Empty);
        }

        #endregion protected methods

        /// <summary>
        /// The target is always the active (primary) item, never the item under the point. The
        /// method returns false only when no item is active.
        /// </summary>
        private bool TryGetCommandTarget(System.Drawing.Point point, out TItem item, out Point scenePoint)
        {
            Point clientPoint = point.ToPoint();
            AdjustClientPoint(ref clientPoint);
            scenePoint = _data.TransformClientPoint(clientPoint);
            item = GetActiveItem();

            return item != null;
        }
    }
}
