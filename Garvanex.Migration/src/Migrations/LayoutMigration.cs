/*
 * Migrates a layout with the default resource migration behavior unchanged.
 */
using CentralServer;

namespace Garvanex.Migration.Migrations
{
    public class LayoutMigration : ResourceMigration<Layout>
    {
        public LayoutMigration(Layout source) : base(source)
        {
        }
    }
}
