/*
 * Migrates a layout group, using as merge target the existing object found by its title.
 */
using CentralServer;

namespace Garvanex.Migration.Migrations
{
    public class LayoutGroupMigration : ResourceMigration<LayoutGroup>
    {
        public LayoutGroupMigration(LayoutGroup source) : base(source)
        {
        }

        protected override ICSObject GetMergeTarget()
        {
            return GetMergeTargetByTitle();
        }
    }
}
