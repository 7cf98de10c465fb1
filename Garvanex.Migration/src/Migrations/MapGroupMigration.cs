/*
 * Migrates a map group, using as merge target the existing object found by its title.
 */
using CentralServer;

namespace Garvanex.Migration.Migrations
{
    public class MapGroupMigration : ResourceMigration<MapGroup>
    {
        public MapGroupMigration(MapGroup source) : base(source)
        {
        }

        protected override ICSObject GetMergeTarget()
        {
            return GetMergeTargetByTitle();
        }
    }
}
