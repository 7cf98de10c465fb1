/*
 * Migrates a UserGroupLdap record, using as merge target the existing object found by its title.
 */
using CentralServer;

namespace Garvanex.Migration.Migrations
{
    public class UserGroupLdapMigration : ResourceMigration<UserGroupLdap>
    {
        public UserGroupLdapMigration(UserGroupLdap source) : base(source)
        {
        }

        protected override ICSObject GetMergeTarget()
        {
            return GetMergeTargetByTitle();
        }
    }
}
