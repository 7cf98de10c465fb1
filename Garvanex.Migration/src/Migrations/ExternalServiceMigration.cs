/*
 * Migrates an ExternalService under the resource in ParentId. ParentId is also registered as a
 * dependency, with false as the third argument, and an existing target object is matched by title.
 */
using CentralServer;

namespace Garvanex.Migration.Migrations
{
  /// <inheritdoc/>
  public class ExternalServiceMigration : ResourceMigration<ExternalService>
  {
    /// <inheritdoc />
    static ExternalServiceMigration()
    {
      RegisterParent(x => x.ParentId, typeof(IResource));
      RegisterDependency(x => x.ParentId, typeof(IResource), false);
    }

    /// <inheritdoc />
    public ExternalServiceMigration(ExternalService source) : base(source)
    {
    }

    /// <inheritdoc />
    protected override ICSObject GetMergeTarget()
    {
      return GetMergeTargetByTitle();
    }
  }
}
