using System.Threading.Tasks;

namespace Garvanex.Migration.Views
{
    /// <summary>
    /// The migration dialog: the list and the migration it starts.
    /// </summary>
    public class MigrationDialogViewModel
    {
        public MigrationDialogViewModel(MigrationViewModel migrationViewModel)
        {
            MigrationViewModel = migrationViewModel;
        }

        public MigrationViewModel MigrationViewModel { get; }

        public Task MigrateAsync()
        {
            // The migration runs in the context, and its exceptions reach the caller through the
            // returned task.
            return MigrationViewModel.Context.MigrateWithBinaryDataAsync();
        }
    }
}
