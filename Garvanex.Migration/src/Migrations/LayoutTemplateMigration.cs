/*
 * Migrates a layout template with no overrides of the default resource migration.
 */
using CentralServer;

namespace Garvanex.Migration.Migrations
{
    public class LayoutTemplateMigration : ResourceMigration<LayoutTemplate>
    {
        public LayoutTemplateMigration(LayoutTemplate source) : base(source)
        {
        }
    }
}
