/*
 * Migrates servers by merging each source server into the server that Context.TargetServerMap
 * pairs with its id. A static validator adds an information-level rule whose condition is that the
 * chosen action is Merge.
 */
using CentralServer;
using Garvanex.Migration.Properties;
using Garvanex.Infrastructure.Validation;
using Garvanex.Infrastructure.Validation.Generic;
using Garvanex.Infrastructure.Utililities;
using Garvanex.Data;

namespace Garvanex.Migration.Migrations
{
    public class ServerMigration : ResourceMigration<Server>
    {
        private static readonly Validator<ServerMigration> ServerMigrationValidator;

        static ServerMigration()
        {
            ServerMigrationValidator = new Validator<ServerMigration>();
            ServerMigrationValidator.AddRule(x => x.MigrationAction, x => x.MigrationAction == MigrationAction.Merge, x => Properties.Resources.MigrationObjectServer_NoMergeTarget, ValidationSeverity.Information);
        }

        public ServerMigration(Server source) :
            base(source, ServerMigrationValidator)
        { }

        #region Overrides of ResourceMigration<Server>

        protected override ICSObject GetMergeTarget()
        {
            int targetId;
            // TryGetValue leaves targetId at 0 for an unmapped id, so both a missing entry and a
            // mapping to 0 give null.
            Context.TargetServerMap.TryGetValue(Source.Id, out targetId);
            return targetId == 0 ? null : (Server)Context.ServerData[typeof(Server)][targetId];
        }

        #endregion
    }
}
