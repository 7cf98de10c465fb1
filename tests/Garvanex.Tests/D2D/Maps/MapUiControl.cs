using System.Reflection;
using System.Windows.Forms;
using Garvanex.Tests.Scenes;

namespace Garvanex.Tests.D2D.Maps
{
    /// <summary>
    /// The scene control with any button, click count and wheel, and the Ctrl key held as the keyboard reports it.
    /// </summary>
    internal class MapUiControl : UiControl
    {
        /// <summary>
        /// The collection of the editor tests that hold Ctrl, a key of the whole process.
        /// </summary>
        public const string CtrlKey = "Ctrl key";

        public void Down(int x, int y, MouseButtons button = MouseButtons.Left, int clicks = 1) => OnMouseDown(new MouseEventArgs(button, clicks, x, y, 0));

        public void MoveTo(int x, int y, MouseButtons button = MouseButtons.Left) => OnMouseMove(new MouseEventArgs(button, 0, x, y, 0));

        public void Up(int x, int y, MouseButtons button, int clicks = 1) => OnMouseUp(new MouseEventArgs(button, clicks, x, y, 0));

        public void Wheel(int x, int y, int delta) => OnMouseWheel(new MouseEventArgs(MouseButtons.None, 0, x, y, delta));

        /// <summary>
        /// Down and up at one spot with the same click count, and no move between.
        /// </summary>
        public void ClickAt(int x, int y, int clicks = 1)
        {
            Down(x, y, MouseButtons.Left, clicks);
            Up(x, y, MouseButtons.Left, clicks);
        }

        /// <summary>
        /// Holds Ctrl down in Mono's X11 keyboard state, which <see cref="Control.ModifierKeys"/> reads.
        /// </summary>
        public static void Ctrl(bool down)
        {
            // This type exists only in Mono's WinForms on X11; elsewhere GetType returns null.
            var x11 = typeof(Control).Assembly.GetType("System.Windows.Forms.XplatUIX11");
            var keyboard = x11.GetField("Keyboard", BindingFlags.Static | BindingFlags.NonPublic).GetValue(null);
            var keys = (byte[])keyboard.GetType().GetField("key_state_table", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(keyboard);
            // Index 0x11 is Keys.ControlKey. The high bit 0x80 marks a key as down, and 0 lets it
            // go.
            keys[0x11] = (byte)(down ? 0x80 : 0);
        }
    }
}
