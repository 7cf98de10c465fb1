/*
 * Migrates a map item as a non-selectable child of its resource, which is required and migrated
 * along only on add. The linked resource is optional and is not migrated along.
 */
using CentralServer;

namespace Garvanex.Migration.Migrations
{
    public class MapItemMigration : Migration<MapItem>
    {
        static MapItemMigration()
        {
            RegisterParent(x => x.ResourceId, typeof (IResource));
            RegisterDependency(x => x.ResourceId, typeof(IResource), cascadeMigrate: true, required: true, condition: m => m.MigrationAction == MigrationAction.Add);
            RegisterDependency(x => x.LinkedResourceId, typeof(IResource), false, required: false);
        }

        public MapItemMigration(MapItem source) : base(source)
        {
            IsSelectable = false;
        }
    }
}
