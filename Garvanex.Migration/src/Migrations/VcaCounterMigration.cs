/*
 * Migrates a VcaCounter as a child of the resource in ParentId, which is also registered as a
 * dependency.
 */
using CentralServer;

namespace Garvanex.Migration.Migrations
{
  /// <inheritdoc/>
  public class VcaCounterMigration : ResourceMigration<VcaCounter>
  {
    /// <inheritdoc />
    static VcaCounterMigration()
    {
      RegisterParent(x => x.ParentId, typeof(IResource));

      RegisterDependency(x => x.ParentId, typeof(IResource));
    }

    /// <inheritdoc />
    public VcaCounterMigration(VcaCounter source) : base(source)
    {
    }
  }
}
