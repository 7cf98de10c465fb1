using CentralServer;
using Garvanex.Migration.MigrationData.DataTarget;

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
