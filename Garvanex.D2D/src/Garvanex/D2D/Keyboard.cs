/*
 * Answers whether a modifier key is held by reading the current `Control.ModifierKeys` state
 * rather than tracking key events.
 */
using System.Windows.Forms;

namespace Garvanex.D2D
{
    public static class Keyboard
    {
        /// <summary>
        /// Нажата ли клавиша-модификатор (Ctrl, Shift, Alt).
        /// </summary>
        public static bool IsKeyDown(Keys key)
        {
            // Left, right and generic variants map to the same combined flag, so `LControlKey`
            // reports true while only the right Ctrl is held.
            switch (key)
            {
                case Keys.ControlKey:
                case Keys.LControlKey:
                case Keys.RControlKey:
                    return (Control.ModifierKeys & Keys.Control) != 0;
                case Keys.ShiftKey:
                case Keys.LShiftKey:
                case Keys.RShiftKey:
                    return (Control.ModifierKeys & Keys.Shift) != 0;
                case Keys.Menu:
                case Keys.LMenu:
                case Keys.RMenu:
                    return (Control.ModifierKeys & Keys.Alt) != 0;
                // Any non-modifier key, such as `Keys.A`, always reports false.
                default:
                    return false;
            }
        }
    }
}
