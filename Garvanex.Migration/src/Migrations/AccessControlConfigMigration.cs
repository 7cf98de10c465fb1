/*
 * Migrates an AccessControlConfig resource. Its ServerId is registered both as the link to a
 * parent CentralServer.Server and as a dependency. An existing target object to merge into is
 * found by title.
 */
using CentralServer;

namespace Garvanex.Migration.Migrations
{
  /// <inheritdoc/>
  public class AccessControlConfigMigration : ResourceMigration<AccessControlConfig>
  {
    /// <inheritdoc />
    static AccessControlConfigMigration()
    {
      // A static constructor runs once per type, before the type is first used, so these
      // registrations cover every instance.
      RegisterParent(x => x.ServerId, typeof(CentralServer.Server));
      RegisterDependency(x => x.ServerId, typeof(IResource));
    }

    /// <inheritdoc />
    public AccessControlConfigMigration(AccessControlConfig source) : base(source)
    {
    }

    /// <inheritdoc />
    protected override ICSObject GetMergeTarget()
    {
      return GetMergeTargetByTitle();
    }
  }
}
