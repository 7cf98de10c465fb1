using System;
using System.Windows;
using System.Windows.Forms;
using Garvanex.Infrastructure.Ui;
using DpiChangedEventArgs = Garvanex.Infrastructure.Ui.DpiChangedEventArgs;

namespace Garvanex.D2D
{
    /// <summary>
    /// ClientSize is System.Drawing.Size in integer pixels, unlike the WPF Size used elsewhere.
    /// Mouse events carry HandledMouseEventArgs, so a handler can set Handled to mark the event as
    /// processed.
    /// </summary>
    public interface IUiEventSource
    {
        /// <summary>
        ///     Размер канвы.
        /// </summary>
        System.Drawing.Size ClientSize { get; }

        /// <summary>
        /// Получить скейл для чекущего монитора.
        /// </summary>
        DpiScale DpiScale { get; }

        /// <summary>
        /// Пробует захватить мышь.
        /// </summary>
        /// <returns>Если мышь была захвачена успешно то возвращает <c>true</c>.</returns>
        bool CaptureMouse();

        /// <summary>
        /// DpiChangedEventArgs is aliased to the Garvanex type, not the WPF one from
        /// System.Windows.
        /// </summary>
        event EventHandler<DpiChangedEventArgs> DpiChanged;
        /// <summary>
        /// KeyEventArgs here is the Windows Forms type.
        /// </summary>
        event EventHandler<KeyEventArgs> KeyDown;
        event EventHandler<HandledMouseEventArgs> MouseDown;

        /// <summary>
        ///     Событие вызывается когда мышь уходит с канвы.
        /// </summary>
        event EventHandler MouseLeave;

        event EventHandler<HandledMouseEventArgs> MouseMove;

        event EventHandler<HandledMouseEventArgs> MouseUp;
        event EventHandler<HandledMouseEventArgs> MouseWheel;

        /// <summary>
        /// Отменоить захват мыши
        /// </summary>
        void ReleaseCapture();

        /// <summary>
        ///     Событие вызывается когда размер канвы изменяется.
        /// </summary>
        event EventHandler Resize;
    }
}
