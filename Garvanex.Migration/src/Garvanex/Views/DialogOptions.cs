/*
 * Immutable window settings that ShowDialogView copies onto the form it builds before showing a
 * view modally.
 */
using System.Windows.Forms;

namespace Garvanex.Views
{
    /// <summary>
    /// How <see cref="DialogUtils.ShowDialogView"/> opens a view.
    /// </summary>
    public class DialogOptions
    {
        public DialogOptions(bool showInTaskbar, FormStartPosition startPosition, FormWindowState windowState, IWin32Window owner)
        {
            ShowInTaskbar = showInTaskbar;
            StartPosition = startPosition;
            WindowState = windowState;
            Owner = owner;
        }

        public bool ShowInTaskbar { get; }

        public FormStartPosition StartPosition { get; }

        public FormWindowState WindowState { get; }

        /// <summary>
        /// Passed to ShowDialog as the owner of the modal form.
        /// </summary>
        public IWin32Window Owner { get; }
    }
}
