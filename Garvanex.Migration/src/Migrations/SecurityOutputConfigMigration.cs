using CentralServer;

namespace Garvanex.Migration.Migrations
{
  /// <inheritdoc/>
  public class SecurityOutputConfigMigration : ResourceMigration<SecurityOutputConfig>
  {
    /// <inheritdoc />
    public SecurityOutputConfigMigration(SecurityOutputConfig source) : base(source)
    {
    }
  }
}
