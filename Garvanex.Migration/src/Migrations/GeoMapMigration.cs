using CentralServer;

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
