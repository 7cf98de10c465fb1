/*
 * Migrates a DataSourceProfile with no registered parent. Its only registered link is a dependency
 * on the resource in DatabaseId, passed false as the third argument.
 */
using CentralServer;

namespace Garvanex.Migration.Migrations
{
  /// <inheritdoc/>
  public class DataSourceProfileMigration : ResourceMigration<DataSourceProfile>
  {
    /// <inheritdoc />
    static DataSourceProfileMigration()
    {
      RegisterDependency(x => x.DatabaseId, typeof(IResource), false);
    }

    /// <inheritdoc />
    public DataSourceProfileMigration(DataSourceProfile source) : base(source)
    {
    }
  }
}
