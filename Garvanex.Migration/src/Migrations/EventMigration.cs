/*
 * Migrates an event whose parent is its source resource. Both the source and the resource
 * parameter are required dependencies, but neither is migrated along with the event.
 */
using System.Linq.Expressions;
using CentralServer;

namespace Garvanex.Migration.Migrations
{
    public class EventMigration : ResourceMigration<Event>
    {
        static EventMigration()
        {
            RegisterParent(x => x.SourceId, typeof (IResource));
            RegisterDependency(x => x.SourceId, typeof(IResource), cascadeMigrate: false, required: true);
            RegisterDependency(x => x.ResourceParameterId, typeof(IResource), cascadeMigrate: false, required: true);
        }

        public EventMigration(Event source) : base(source)
        {
        }

        protected override ICSObject GetMergeTarget()
        {
            // Only system objects merge into an existing server resource, and every other event
            // gets no merge target.
            if (!Source.IsSystemObject) return null;

            return GetServerResource();
        }
    }
}
