/*
 * Migrates an event schedule, merging it into an existing object found by title. The user calendar
 * it references is required but is not migrated along.
 */
using CentralServer;

namespace Garvanex.Migration.Migrations
{
    public class EventScheduleMigration : ResourceMigration<EventSchedule>
    {
        static EventScheduleMigration()
        {
            RegisterDependency(x => x.UserCalendarId, typeof (IResource), cascadeMigrate: false, required: true);
        }

        public EventScheduleMigration(EventSchedule source) : base(source)
        {
        }

        protected override ICSObject GetMergeTarget()
        {
            return GetMergeTargetByTitle();
        }
    }
}
