/*
 * Migrates an event condition with its server registered as parent, and that server is a required
 * dependency that is always migrated along with it.
 */
using CentralServer;

namespace Garvanex.Migration.Migrations
{
    public class EventConditionMigration : ResourceMigration<EventCondition>
    {
        static EventConditionMigration()
        {
            RegisterParent(x => x.ServerId, typeof (Server));
            RegisterDependency(x => x.ServerId, typeof (IResource), cascadeMigrate: true, required: true);
        }

        public EventConditionMigration(EventCondition source) : base(source)
        {
        }
    }
}
