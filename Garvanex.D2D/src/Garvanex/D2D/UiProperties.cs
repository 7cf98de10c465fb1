/*
 * Base for an owner's property-grid settings object. It keeps the owner, exposes it through the
 * interface and lets callers raise `Updated`. `UpdateOwner` is a no-op hook for subclasses.
 */
using System;
using System.ComponentModel;

namespace Garvanex.D2D
{
    /// <summary>
    /// Базовый класс Ui-параметров элемента для PropertyGrid.
    /// </summary>
    public abstract class UiProperties<T> : IUiProperties
        where T : IUiPropertiesProvider
    {
        protected UiProperties(T owner)
        {
            Owner = owner;
        }

        /// <summary>
        /// Hidden from `PropertyGrid` so the owner is not shown as an editable property.
        /// </summary>
        [Browsable(false)]
        public T Owner { get; }

        /// <summary>
        /// The explicit interface property returns the same owner, typed as the interface.
        /// </summary>
        IUiPropertiesProvider IUiProperties.Owner => Owner;

        public event EventHandler Updated;

        public void RaiseUpdated()
        {
            Updated?.Invoke(this, EventArgs.Empty);
        }

        /// <summary>
        /// No-op by default; subclasses override it.
        /// </summary>
        public virtual void UpdateOwner()
        {
        }
    }
}
