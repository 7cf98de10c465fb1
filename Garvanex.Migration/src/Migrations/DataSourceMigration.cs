/*
 * Migrates a DataSource under the resource in ServerId, which is also a dependency. ProfileId is a
 * second dependency, registered with false as its third argument.
 */
using CentralServer;

namespace Garvanex.Migration.Migrations
{
  /// <inheritdoc/>
  public class DataSourceMigration : ResourceMigration<DataSource>
  {
    /// <inheritdoc />
    static DataSourceMigration()
    {
      RegisterParent(x => x.ServerId, typeof(IResource));

      RegisterDependency(x => x.ServerId, typeof(IResource));
      RegisterDependency(x => x.ProfileId, typeof(IResource), false);
    }

    /// <inheritdoc />
    public DataSourceMigration(DataSource source) : base(source)
    {
    }
  }
}
