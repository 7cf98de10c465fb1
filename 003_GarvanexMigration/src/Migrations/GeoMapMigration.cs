using CentralServer;
using Garvanex.Migration.MigrationData.DataTarget;

namespace Garvanex.Migration.Migrations
{
  /// <inheritdoc/>
  public class GeoMapMigration : ResourceMigration<GeoMap>
  {
    /// <inheritdoc />
    public GeoMapMigration(GeoMap source) : base(source)
    {
    }
  }
}
