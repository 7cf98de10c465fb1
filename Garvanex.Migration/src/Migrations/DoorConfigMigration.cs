using CentralServer;

namespace Garvanex.Migration.Migrations
{
  /// <inheritdoc/>
  public class DoorConfigMigration : ResourceMigration<DoorConfig>
  {
    /// <inheritdoc />
    public DoorConfigMigration(DoorConfig source) : base(source)
    {
    }
  }
}
