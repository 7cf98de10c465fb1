using CentralServer;

namespace Garvanex.Migration.Migrations
{
  /// <inheritdoc/>
  public class BolidOrionConfigMigration : ResourceMigration<BolidOrionConfig>
  {
    /// <inheritdoc />
    public BolidOrionConfigMigration(BolidOrionConfig source) : base(source)
    {
    }
  }
}
