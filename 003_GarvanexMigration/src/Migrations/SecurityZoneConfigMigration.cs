using CentralServer;
using Garvanex.Migration.MigrationData.DataTarget;

namespace Garvanex.Migration.Migrations
{
  /// <inheritdoc/>
  public class SecurityZoneConfigMigration : ResourceMigration<SecurityZoneConfig>
  {
    /// <inheritdoc />
    public SecurityZoneConfigMigration(SecurityZoneConfig source) : base(source)
    {
    }
  }
}
