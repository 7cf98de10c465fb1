using System.Collections.Generic;
using System.Linq;

namespace Garvanex.Migration.Views
{
    /// <summary>
    /// The migration list as the view shows it.
    /// </summary>
    public class MigrationViewModel
    {
        /// <summary>
        /// Wraps the context; the list, messages and selection commands all go through it.
        /// </summary>
        public MigrationViewModel(MigrationContext context)
        {
            Context = context;
        }

        public MigrationContext Context { get; }

        /// <summary>
        /// The rows of the list: the migrations that are shown.
        /// </summary>
        public IList<Migrations.Migration> Items
        {
            // Builds a new list on every read, holding only the visible migrations, so changes to
            // the returned list never reach the migration data.
            get { return Context.MigrationData.GetMigrations().Where(x => x.IsVisible).ToList(); }
        }

        /// <summary>
        /// One line per table: how many objects are added and merged.
        /// </summary>
        public IEnumerable<string> Messages
        {
            get { return Context.GetMessages(); }
        }

        public void SelectAll()
        {
            Context.SelectAll();
        }

        public void ClearAll()
        {
            Context.ClearAll();
        }
    }
}
