/*
 * Migrates a schedule item as a non-selectable child of its resource. That resource is required,
 * and it is migrated along only when the item is being added.
 */
using CentralServer;

namespace Garvanex.Migration.Migrations
{
    public class EventScheduleItemMigration : Migration<EventScheduleItem>
    {
        static EventScheduleItemMigration()
        {
            RegisterParent(x => x.ResourceId, typeof (IResource));
            RegisterDependency(x => x.ResourceId, typeof(IResource), cascadeMigrate: true, required: true, condition: m => m.MigrationAction == MigrationAction.Add);
        }

        public EventScheduleItemMigration(EventScheduleItem source) : base(source)
        {
            IsSelectable = false;
        }
    }
}
