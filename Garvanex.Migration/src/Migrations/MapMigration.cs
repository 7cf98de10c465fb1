/*
 * Migrates a map with the default resource migration behavior unchanged.
 */
using CentralServer;

namespace Garvanex.Migration.Migrations
{
    public class MapMigration : ResourceMigration<Map>
    {
        public MapMigration(Map source) : base(source)
        {
        }
    }
}
