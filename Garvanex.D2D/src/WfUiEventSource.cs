/*
 * Adapts a Windows Forms control to IUiEventSource. Each interface event is implemented explicitly
 * over a private event. The adapter subscribes to the control event only when the first handler is
 * added and unsubscribes once the last is removed, so with no subscribers it leaves no handlers on
 * the control. Mouse events are copied into new HandledMouseEventArgs, while key events pass the
 * control's own arguments through. Every event is raised with the adapter as sender.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using DpiChangedEventArgs = Garvanex.Infrastructure.Ui.DpiChangedEventArgs;

namespace Garvanex.D2D
{
    /// <summary>
    /// Адаптер Windows Forms компонента к интерфейсу отслеживания событий в визуальном компоненте
    /// </summary>
    public class WfUiEventSource : IUiEventSource
    {
        /// <summary>
        /// The wrapped control; this class never disposes it.
        /// </summary>
        private readonly Control _control;
        /// <summary>
        /// A bit mask of the buttons held down: Control_MouseDown sets the button's bit and
        /// Control_MouseUp clears it. Example: left down, then right down, gives Left|Right;
        /// releasing left leaves Right.
        /// </summary>
        private MouseButtons _mouseButtons;
        public WfUiEventSource(Control control)
        {
            _control = control;
        }

        protected virtual void OnDpiChanged(DpiChangedEventArgs e)
        {
            DpiChanged?.Invoke(this, e);
        }

        private void _control_MouseCaptureChanged(object sender, EventArgs e)
        {
            if (_mouseButtons != MouseButtons.None)
                _control.Capture = true;
        }

        /// <summary>
        /// An explicit implementation, reachable only through the interface; it reports the
        /// control's current client size.
        /// </summary>
        Size IUiEventSource.ClientSize => _control.ClientSize;

        /// <summary>
        /// Always reports the default scale, whatever the control's actual DPI.
        /// </summary>
        public DpiScale DpiScale => DpiScale.Default;

        private event EventHandler<HandledMouseEventArgs> UiEventSourceMouseMove;
        event EventHandler<HandledMouseEventArgs> IUiEventSource.MouseMove
        {
            add
            {
                // The null check comes before the add, so the control hook is attached only when
                // the first subscriber arrives.
                if (UiEventSourceMouseMove == null)
                    _control.MouseMove += Control_MouseMove;
                UiEventSourceMouseMove += value;
            }

            remove
            {
                // Removing first and then checking for null detaches the control hook only after
                // the last subscriber has gone. Removing a handler that was never added leaves the
                // list unchanged.
                UiEventSourceMouseMove -= value;
                if (UiEventSourceMouseMove == null)
                    _control.MouseMove -= Control_MouseMove;
            }
        }

        private void Control_MouseMove(object sender, MouseEventArgs e)
        {
            // Builds new arguments for each event, copying button, clicks, position and wheel
            // delta. Handled starts false, and setting it does not reach the control's own
            // arguments.
            var args = new HandledMouseEventArgs(e.Button, e.Clicks, e.X, e.Y, e.Delta);
            OnMouseMove(args);
        }

        protected virtual void OnMouseMove(HandledMouseEventArgs args)
        {
            UiEventSourceMouseMove?.Invoke(this, args);
        }
        private event EventHandler<HandledMouseEventArgs> UiEventSourceMouseWheel;
        event EventHandler<HandledMouseEventArgs> IUiEventSource.MouseWheel
        {
            add
            {
                // Follows the same attach-on-first, detach-on-last pattern as MouseMove;
                // MouseDown, MouseUp, KeyDown, MouseLeave and Resize do too.
                if (UiEventSourceMouseWheel == null)
                    _control.MouseWheel += Control_MouseWheel;
                UiEventSourceMouseWheel += value;
            }

            remove
            {
                UiEventSourceMouseWheel -= value;
                if (UiEventSourceMouseWheel == null)
                    _control.MouseWheel -= Control_MouseWheel;
            }
        }

        private void Control_MouseWheel(object sender, MouseEventArgs e)
        {
            var args = new HandledMouseEventArgs(e.Button, e.Clicks, e.X, e.Y, e.Delta);
            OnMouseWheel(args);
        }

        protected virtual void OnMouseWheel(HandledMouseEventArgs args)
        {
            UiEventSourceMouseWheel?.Invoke(this, args);
        }
        private event EventHandler<HandledMouseEventArgs> UiEventSourceMouseDown;
        event EventHandler<HandledMouseEventArgs> IUiEventSource.MouseDown
        {
            add
            {
                if (UiEventSourceMouseDown == null)
                    _control.MouseDown += Control_MouseDown;
                UiEventSourceMouseDown += value;
            }

            remove
            {
                UiEventSourceMouseDown -= value;
                if (UiEventSourceMouseDown == null)
                    _control.MouseDown -= Control_MouseDown;
            }
        }

        private void Control_MouseDown(object sender, MouseEventArgs e)
        {
            // Sets the pressed button's bit before the event is forwarded.
            _mouseButtons |= e.Button;
            var args = new HandledMouseEventArgs(e.Button, e.Clicks, e.X, e.Y, e.Delta);
            OnMouseDown(args);
        }

        protected virtual void OnMouseDown(HandledMouseEventArgs args)
        {
            UiEventSourceMouseDown?.Invoke(this, args);
        }
        private event EventHandler<HandledMouseEventArgs> UiEventSourceMouseUp;
        event EventHandler<HandledMouseEventArgs> IUiEventSource.MouseUp
        {
            add
            {
                if (UiEventSourceMouseUp == null)
                    _control.MouseUp += Control_MouseUp;
                UiEventSourceMouseUp += value;
            }

            remove
            {
                UiEventSourceMouseUp -= value;
                if (UiEventSourceMouseUp == null)
                   _control.MouseUp -= Control_MouseUp;
            }
        }

        private void Control_MouseUp(object sender, MouseEventArgs e)
        {
            // Clears only the released button's bit, so other buttons still held stay set.
            _mouseButtons &= ~(e.Button);
            var args = new HandledMouseEventArgs(e.Button, e.Clicks, e.X, e.Y, e.Delta);
            OnMouseUp(args);
        }

        protected virtual void OnMouseUp(HandledMouseEventArgs args)
        {
            UiEventSourceMouseUp?.Invoke(this, args);
        }
        private event EventHandler<KeyEventArgs> UiEventSourceKeyDown;
        event EventHandler<KeyEventArgs> IUiEventSource.KeyDown
        {
            add
            {
                if (UiEventSourceKeyDown == null)
                    _control.KeyDown += Control_KeyDown;
                UiEventSourceKeyDown += value;
            }

            remove
            {
                UiEventSourceKeyDown -= value;
                if (UiEventSourceKeyDown == null)
                    _control.KeyDown -= Control_KeyDown;
            }
        }

        private void Control_KeyDown(object sender, KeyEventArgs e)
        {
            // Key arguments are forwarded unchanged, so a subscriber that sets Handled or
            // SuppressKeyPress affects the control itself.
            OnControlHostKeyDown(e);
        }

        protected virtual void OnControlHostKeyDown(KeyEventArgs args)
        {
            UiEventSourceKeyDown?.Invoke(this, args);
        }
        private event EventHandler UiEventSourceMouseLeave;
        event EventHandler IUiEventSource.MouseLeave
        {
            add
            {
                if (UiEventSourceMouseLeave == null)
                    _control.MouseLeave += Control_MouseLeave;
                UiEventSourceMouseLeave += value;
            }

            remove
            {
                UiEventSourceMouseLeave -= value;
                if (UiEventSourceMouseLeave == null)
                    _control.MouseLeave -= Control_MouseLeave;
            }
        }

        private void Control_MouseLeave(object sender, EventArgs e)
        {
            OnControlMouseLeave();
        }


        protected virtual void OnControlMouseLeave()
        {
            // Leave and resize carry no data, so EventArgs.Empty is sent with the adapter as
            // sender.
            UiEventSourceMouseLeave?.Invoke(this, EventArgs.Empty);
        }

        private event EventHandler UiEventSourceResize;
        event EventHandler IUiEventSource.Resize
        {
            add
            {
                if (UiEventSourceResize == null)
                    _control.Resize += Control_Resize;
                UiEventSourceResize += value;
            }

            remove
            {
                UiEventSourceResize -= value;
                if (UiEventSourceResize == null)
                    _control.Resize -= Control_Resize;
            }
        }

        public bool CaptureMouse()
        {
            return false;
        }

        public void ReleaseCapture()
        {

        }

        public event EventHandler<DpiChangedEventArgs> DpiChanged;

        private void Control_Resize(object sender, EventArgs e)
        {
            OnControlResize();
        }

        protected virtual void OnControlResize()
        {
            UiEventSourceResize?.Invoke(this, EventArgs.Empty);
        }
    }

}
