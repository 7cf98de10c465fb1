using CentralServer;
using Garvanex.Migration.MigrationData.DataTarget;

namespace Garvanex.Migration.Migrations
{
  /// <inheritdoc/>
  public class SecurityPartitionConfigMigration : ResourceMigration<SecurityPartitionConfig>
  {
    /// <inheritdoc />
    public SecurityPartitionConfigMigration(SecurityPartitionConfig source) : base(source)
    {
    }
  }
}
