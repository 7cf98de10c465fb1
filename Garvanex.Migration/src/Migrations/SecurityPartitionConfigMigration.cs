using CentralServer;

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
