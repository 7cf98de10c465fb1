/*
 * Shows messages and views in modal windows. ShowMessageBox2 either uses the system message box or
 * builds a form with the text, an optional icon, an OK button and a Details button that toggles a
 * read-only details pane, and ShowWarning goes through the built form. ShowDialogView hosts any
 * control in a new form. Each built form sits in a using block, so it and its child controls are
 * disposed once ShowDialog returns.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace Garvanex.Views
{
    /// <summary>
    /// Message boxes and modal views.
    /// </summary>
    public static class DialogUtils
    {
        /// <summary>
        /// Shows <paramref name="text"/> with <paramref name="details"/> below it: in the system box they follow the text,
        /// in the custom box they sit in a pane that the Details button opens (open at once when <paramref name="detailsExpanded"/>).
        /// </summary>
        public static DialogResult ShowMessageBox2(string caption, string text, string details, MessageBoxButtons buttons,
            MessageBoxIcon icon, GarvanexMessageBoxViewModel.MessageBoxMode mode, IWin32Window owner, bool detailsExpanded)
        {
            // In Standard mode the details follow the text after an empty line, e.g. "Failed" and
            // "Disk full" show as "Failed", a blank line, "Disk full"; null details leave only the
            // text.
            if (mode == GarvanexMessageBoxViewModel.MessageBoxMode.Standard)
                return MessageBox.Show(owner, text + Environment.NewLine + Environment.NewLine + details, caption, buttons, icon);

            using (var form = new Form { Text = caption, Width = 600, Height = 400, StartPosition = FormStartPosition.CenterParent })
            {
                // Starts hidden unless detailsExpanded; once shown it fills the space the label,
                // icon and button panel leave.
                var detailsBox = new TextBox { Text = details, Multiline = true, ReadOnly = true, ScrollBars = ScrollBars.Both, Dock = DockStyle.Fill, Visible = detailsExpanded };
                var label = new Label { Text = text, Dock = DockStyle.Top, Height = 40 };
                var iconImage = GetIcon(icon);
                // GetIcon gives null for None, so the picture box is hidden and ToBitmap is
                // skipped.
                var iconBox = new PictureBox { Image = iconImage?.ToBitmap(), Dock = DockStyle.Left, Width = 40, Visible = iconImage != null };
                var panel = new FlowLayoutPanel { Dock = DockStyle.Bottom, Height = 35, FlowDirection = FlowDirection.RightToLeft };
                var ok = new Button { Text = "OK", DialogResult = DialogResult.OK };
                var toggle = new Button { Text = "Details", Visible = !string.IsNullOrEmpty(details) };
                // The toggle has no DialogResult, so clicking it shows or hides the pane without
                // closing the form.
                toggle.Click += (s, e) => detailsBox.Visible = !detailsBox.Visible;
                panel.Controls.AddRange(new Control[] { ok, toggle });
                // The Fill box comes first because docking lays out controls from the end of the
                // collection backwards, so the panel, icon and label claim their edges before it
                // takes the rest.
                form.Controls.AddRange(new Control[] { detailsBox, label, iconBox, panel });
                form.AcceptButton = ok;
                return form.ShowDialog(owner);
            }
        }

        /// <summary>
        /// Aliases such as Hand, Stop, Exclamation and Asterisk share these enum values, so they
        /// map too; None gives null.
        /// </summary>
        private static Icon GetIcon(MessageBoxIcon icon)
        {
            switch (icon)
            {
                case MessageBoxIcon.Error: return SystemIcons.Error;
                case MessageBoxIcon.Question: return SystemIcons.Question;
                case MessageBoxIcon.Warning: return SystemIcons.Warning;
                case MessageBoxIcon.Information: return SystemIcons.Information;
                default: return null;
            }
        }

        public static DialogResult ShowWarning(string text)
        {
            return ShowMessageBox2("Warning", text, null, MessageBoxButtons.OK, MessageBoxIcon.Warning,
                GarvanexMessageBoxViewModel.MessageBoxMode.Custom, null, false);
        }

        /// <summary>
        /// Shows the <paramref name="view"/> in a modal window of its own.
        /// </summary>
        public static DialogResult ShowDialogView(Control view, DialogOptions options)
        {
            // The client area takes the view's current size; disposing the form at the end also
            // disposes the hosted view.
            using (var form = new Form
                {
                    Text = view.Text,
                    ClientSize = view.Size,
                    ShowInTaskbar = options.ShowInTaskbar,
                    StartPosition = options.StartPosition,
                    WindowState = options.WindowState
                })
            {
                view.Dock = DockStyle.Fill;
                form.Controls.Add(view);
                return form.ShowDialog(options.Owner);
            }
        }
    }
}
