/*
 * Migrates a mail server, using as merge target the existing object found by its title.
 */
using CentralServer;

namespace Garvanex.Migration.Migrations
{
    public class MailServerMigration : ResourceMigration<MailServer>
    {
        public MailServerMigration(MailServer source) : base(source)
        {
        }

        protected override ICSObject GetMergeTarget()
        {
            return GetMergeTargetByTitle();
        }
    }
}
