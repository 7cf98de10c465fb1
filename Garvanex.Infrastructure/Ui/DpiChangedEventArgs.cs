using System;

namespace Garvanex.Infrastructure.Ui
{
    /// <summary>
    /// Аргументы события изменения DPI визуального компонента.
    /// </summary>
    public class DpiChangedEventArgs : EventArgs
    {
    }
}
