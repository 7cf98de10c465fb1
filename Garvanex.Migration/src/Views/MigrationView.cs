/*
 * Shows the migrations in a grid with a message list and Select all, Clear all, Migrate and Close
 * buttons. Setting ViewModel builds one row per visible migration, tagged with it, and RefreshRows
 * writes every cell from the migrations. Changing an action or clicking a Selected cell updates
 * the migration and refills the grid, while _filling keeps those writes out of the change handler.
 * ViewModel must be set before any button or cell is used, since the handlers read it directly.
 */
using System;
using System.Linq;
using System.Windows.Forms;

namespace Garvanex.Migration.Views
{
    /// <summary>
    /// The migration dialog: a grid of the migrations, the messages per table, and the buttons.
    /// </summary>
    public class MigrationView : UserControl
    {
        private readonly DataGridView _grid = new DataGridView
        {
            Dock = DockStyle.Fill,
            AllowUserToAddRows = false,
            AllowUserToDeleteRows = false,
            AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.Fill
        };
        private readonly ListBox _messages = new ListBox { Dock = DockStyle.Bottom, Height = 100 };
        private readonly DataGridViewCheckBoxColumn _selectedColumn = new DataGridViewCheckBoxColumn { HeaderText = "Selected" };
        private readonly DataGridViewComboBoxColumn _actionColumn = new DataGridViewComboBoxColumn { HeaderText = "Action" };
        private MigrationDialogViewModel _viewModel;
        /// <summary>
        /// True while RefreshRows writes cells, so OnCellValueChanged ignores those writes.
        /// </summary>
        private bool _filling;

        public MigrationView()
        {
            Text = "Migration";
            Size = new System.Drawing.Size(900, 600);
            // RefreshRows writes Type, Source, Target and Message at the fixed indexes 0, 1, 4 and
            // 5, so this order must stay.
            _grid.Columns.Add("Type", "Type");
            _grid.Columns.Add("Source", "Source");
            _grid.Columns.Add(_selectedColumn);
            _grid.Columns.Add(_actionColumn);
            _grid.Columns.Add("Target", "Target");
            _grid.Columns.Add("Message", "Message");
            // Only the action column is editable; the Selected check box is toggled in
            // OnCellClick, where IsSelectable can refuse.
            foreach (DataGridViewColumn column in _grid.Columns)
                column.ReadOnly = column != _actionColumn;
            _grid.CellClick += OnCellClick;
            // Commits a combo edit as soon as an item is picked, so CellValueChanged fires at once
            // instead of when the cell loses focus.
            _grid.CurrentCellDirtyStateChanged += (s, e) => _grid.CommitEdit(DataGridViewDataErrorContexts.Commit);
            _grid.CellValueChanged += OnCellValueChanged;

            var buttons = new FlowLayoutPanel { Dock = DockStyle.Bottom, Height = 35, FlowDirection = FlowDirection.RightToLeft, WrapContents = false };
            buttons.Controls.Add(CreateButton("Close", (s, e) => FindForm()?.Close()));
            buttons.Controls.Add(CreateButton("Migrate", OnMigrate));
            buttons.Controls.Add(CreateButton("Clear all", (s, e) => { _viewModel.MigrationViewModel.ClearAll(); RefreshRows(); }));
            buttons.Controls.Add(CreateButton("Select all", (s, e) => { _viewModel.MigrationViewModel.SelectAll(); RefreshRows(); }));
            // The Fill grid is added first so the message list and button panel take the bottom
            // edge before it.
            Controls.AddRange(new Control[] { _grid, _messages, buttons });
        }

        public MigrationDialogViewModel ViewModel
        {
            get { return _viewModel; }
            set
            {
                _viewModel = value;
                _grid.Rows.Clear();
                foreach (var migration in _viewModel.MigrationViewModel.Items)
                {
                    var row = _grid.Rows[_grid.Rows.Add()];
                    row.Tag = migration;
                    var action = (DataGridViewComboBoxCell)row.Cells[_actionColumn.Index];
                    action.Items.AddRange(migration.MigrationActions.Cast<object>().ToArray());
                }
                RefreshRows();
            }
        }

        private static Button CreateButton(string text, EventHandler click)
        {
            var button = new Button { Text = text, AutoSize = true };
            button.Click += click;
            return button;
        }

        /// <summary>
        /// Every row and the message list are rewritten, since one change can affect other rows.
        /// </summary>
        private void RefreshRows()
        {
            _filling = true;
            foreach (DataGridViewRow row in _grid.Rows)
            {
                var migration = (Migrations.Migration)row.Tag;
                row.Cells[0].Value = migration.ObjectType;
                row.Cells[1].Value = migration.GetSourceText();
                row.Cells[_selectedColumn.Index].Value = migration.IsSelected;
                row.Cells[_actionColumn.Index].Value = migration.MigrationAction;
                // Rows without a target show an empty cell; GetTargetText runs only when there is
                // one.
                row.Cells[4].Value = migration.Target == null ? null : migration.GetTargetText();
                // E.g. messages "A" and "B" show as "A; B"; no messages give an empty string.
                row.Cells[5].Value = string.Join("; ", migration.ValidationMessages.Select(x => x.Text));
            }
            _messages.Items.Clear();
            _messages.Items.AddRange(_viewModel.MigrationViewModel.Messages.Cast<object>().ToArray());
            _filling = false;
        }

        private void OnCellValueChanged(object sender, DataGridViewCellEventArgs e)
        {
            // Skips the grid's own fills and header cells, whose row index is -1.
            if (_filling || e.RowIndex < 0)
                return;
            var migration = (Migrations.Migration)_grid.Rows[e.RowIndex].Tag;
            if (e.ColumnIndex == _actionColumn.Index && _grid.Rows[e.RowIndex].Cells[e.ColumnIndex].Value is MigrationAction action)
            {
                migration.MigrationAction = action;
                // The new action is stored first, then the context is refreshed and updated before
                // the grid is refilled from it.
                _viewModel.MigrationViewModel.Context.Refresh();
                _viewModel.MigrationViewModel.Context.Update();
                RefreshRows();
            }
        }

        private void OnCellClick(object sender, DataGridViewCellEventArgs e)
        {
            if (e.RowIndex < 0 || e.ColumnIndex != _selectedColumn.Index)
                return;
            var migration = (Migrations.Migration)_grid.Rows[e.RowIndex].Tag;
            if (!migration.IsSelectable)
                return;
            // selecting takes along what the row needs, clearing takes along what needs the row
            var selected = !migration.IsSelected;
            // For an unselected row this is Select(true, true, false), for a selected one
            // Select(false, false, true).
            migration.Select(selected, selected, !selected);
            RefreshRows();
        }

        /// <summary>
        /// Disables the whole control while migrating, so no cell or button, Migrate included, can
        /// be used meanwhile.
        /// </summary>
        private async void OnMigrate(object sender, EventArgs e)
        {
            Enabled = false;
            try
            {
                await _viewModel.MigrateAsync();
            }
            catch (Exception ex)
            {
                // On failure the control is enabled again and the dialog stays open with the error
                // shown.
                Enabled = true;
                MessageBox.Show(this, ex.Message, Text, MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }
            // On success, setting DialogResult closes the modal form and makes ShowDialog return
            // OK; the control stays disabled.
            var form = FindForm();
            if (form != null)
                form.DialogResult = DialogResult.OK;
        }
    }
}
