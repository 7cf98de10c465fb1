/*
 * Migrates a global event using the default resource migration behavior unchanged.
 */
using CentralServer;

namespace Garvanex.Migration.Migrations
{
    public class GlobalEventMigration : ResourceMigration<GlobalEvent>
    {
        public GlobalEventMigration(GlobalEvent source) : base(source)
        {
        }
    }
}
