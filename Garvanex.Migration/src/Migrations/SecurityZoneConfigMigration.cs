using CentralServer;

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
