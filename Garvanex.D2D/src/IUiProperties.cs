using System;

namespace Garvanex.D2D
{
    /// <summary>
    /// Linked to IUiPropertiesProvider through the Owner property.
    /// </summary>
    public interface IUiProperties
    {
        IUiPropertiesProvider Owner { get; }

        void RaiseUpdated();

        /// <summary>
        /// Сигнализирует о том что Ui-параметр был обновлен.
        /// </summary>
        event EventHandler Updated;

        void UpdateOwner();
    }
}
