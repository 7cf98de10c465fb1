/*
 * Keeps an ordered list of selected items whose first entry is the primary item. Every change
 * rewrites the `Selected` and `Active` flags of the listed items and marks the selection as
 * changed. Outside a scope, `SelectionChanged` is raised at once. Inside a scope, it is raised
 * once, when the outermost scope is disposed and only if something changed.
 */
using System;
using System.Collections.Generic;

namespace Garvanex.D2D
{
    /// <summary>
    /// Выделение элементов редактора. Первый выделенный элемент — основной (активный).
    /// Статусы <see cref="ItemStatuses.Selected"/> и <see cref="ItemStatuses.Active"/> элементов обновляются сразу;
    /// об изменении сообщается один раз при выходе из самой внешней <see cref="SelectionScope"/>.
    /// </summary>
    public class SelectionManager<TItem>
        where TItem : SceneItem
    {
        private readonly List<TItem> _selectedItems = new List<TItem>();
        /// <summary>
        /// Depth of nested `SelectionScope` calls; zero means changes are reported immediately.
        /// </summary>
        private int _scopeCount;
        /// <summary>
        /// Records a change made while inside a scope, so the event can fire when the scope ends.
        /// </summary>
        private bool _changed;

        public IReadOnlyList<TItem> SelectedItems => _selectedItems;

        public TItem PrimaryItem => _selectedItems.Count > 0 ? _selectedItems[0] : null;

        public event EventHandler SelectionChanged;

        /// <summary>
        /// Batches changes: for example, `Clear` followed by two `Select` calls inside one scope
        /// produces a single `SelectionChanged`.
        /// </summary>
        public IDisposable SelectionScope()
        {
            _scopeCount++;
            // Disposing the returned object lowers the depth and then attempts to raise the
            // pending event.
            return new HelpersD2D.Disposer(() =>
            {
                _scopeCount--;
                EndScope();
            });
        }

        public bool Contains(TItem item)
        {
            return _selectedItems.Contains(item);
        }

        /// <summary>
        /// Добавляет элемент в конец выделения.
        /// </summary>
        public void Select(TItem item)
        {
            // Null and already-selected items are ignored, so order and primacy stay unchanged and
            // no event is raised.
            if (item == null || _selectedItems.Contains(item))
                return;

            _selectedItems.Add(item);
            UpdateStatuses();
        }

        /// <summary>
        /// Делает элемент основным, добавляя его в выделение при необходимости.
        /// </summary>
        public void SetPrimary(TItem item)
        {
            if (item == null)
                return;

            // `Remove` simply returns false for an item that is not selected, so this both moves
            // and adds. For example, [A,B,C] with C made primary becomes [C,A,B]: C gains `Active`
            // and A loses it.
            _selectedItems.Remove(item);
            _selectedItems.Insert(0, item);
            UpdateStatuses();
        }

        public void Deselect(TItem item)
        {
            if (!_selectedItems.Remove(item))
                return;

            // The item has left the list, so `UpdateStatuses` no longer sees it; its flags are
            // cleared here instead.
            item.Status &= ~(ItemStatuses.Selected | ItemStatuses.Active);
            // Marks a change even when the list is now empty, so removing the last item still
            // raises the event.
            UpdateStatuses();
        }

        public void Clear()
        {
            // The list is copied because `Deselect` removes from it during the loop. An empty
            // selection raises no event.
            foreach (var item in _selectedItems.ToArray())
                Deselect(item);
        }

        private void UpdateStatuses()
        {
            for (int i = 0; i < _selectedItems.Count; i++)
            {
                var item = _selectedItems[i];
                // Every listed item gets `Selected`; only index 0 keeps `Active`.
                item.Status |= ItemStatuses.Selected;
                if (i == 0)
                    item.Status |= ItemStatuses.Active;
                else
                    item.Status &= ~ItemStatuses.Active;
            }

            _changed = true;
            // Outside any scope, the event is raised right away.
            if (_scopeCount == 0)
                EndScope();
        }

        private void EndScope()
        {
            // Nothing is raised while a scope is open or when nothing changed since the last
            // event.
            if (_scopeCount > 0 || !_changed)
                return;

            _changed = false;
            SelectionChanged?.Invoke(this, EventArgs.Empty);
        }
    }
}
