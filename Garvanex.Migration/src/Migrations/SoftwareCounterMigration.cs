/*
 * Migrates a software counter under the CentralServer.Server in ServerId. The same field is also
 * registered as a dependency, typed as IResource.
 */
using CentralServer;

namespace Garvanex.Migration.Migrations
{
  /// <inheritdoc/>
  public class SoftwareCounterMigration : ResourceMigration<SoftwareCounter>
  {
    /// <inheritdoc />
    static SoftwareCounterMigration()
    {
      RegisterParent(x => x.ServerId, typeof(CentralServer.Server));

      RegisterDependency(x => x.ServerId, typeof(IResource));
    }

    /// <inheritdoc />
    public SoftwareCounterMigration(SoftwareCounter source) : base(source)
    {
    }
  }
}
