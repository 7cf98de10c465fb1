using System.Windows.Forms;
using Garvanex.D2D;

namespace Garvanex.Tests.Scenes
{
    /// <summary>
    /// A WinForms control whose own mouse and key events the tests raise, as the window would.
    /// </summary>
    internal class UiControl : SceneControl
    {
        /// <summary>
        /// One move from start to end, with the left button. With release false the drag stays
        /// open, so a test can look at it before Up.
        /// </summary>
        public void Drag(int x1, int y1, int x2, int y2, bool release = true)
        {
            OnMouseDown(Args(x1, y1));
            OnMouseMove(Args(x2, y2));
            if (release)
                Up(x2, y2);
        }

        public void Up(int x, int y) => OnMouseUp(Args(x, y));

        public void Key(Keys key) => OnKeyDown(new KeyEventArgs(key));

        private static MouseEventArgs Args(int x, int y) => new MouseEventArgs(MouseButtons.Left, 1, x, y, 0);
    }
}
