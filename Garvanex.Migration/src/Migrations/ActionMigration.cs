/*
 * Migrates an Action resource whose parent is the resource in TargetId. TargetId and
 * ResourceParameterId are registered as dependencies with false as the third argument.
 */
using CentralServer;

namespace Garvanex.Migration.Migrations
{
  /// <inheritdoc/>
  public class ActionMigration : ResourceMigration<Action>
  {
    /// <inheritdoc />
    static ActionMigration()
    {
      RegisterParent(x => x.TargetId, typeof(IResource));

      RegisterDependency(x => x.TargetId, typeof(IResource), false);
      RegisterDependency(x => x.ResourceParameterId, typeof(IResource), false);
    }

    /// <inheritdoc />
    public ActionMigration(Action source) : base(source)
    {
    }

    /// <inheritdoc />
    protected override ICSObject GetMergeTarget()
    {
      // User-defined actions get no merge target; only system objects are matched against an
      // existing server resource.
      if (!Source.IsSystemObject)
        return null;

      return GetServerResource();
    }
  }
}
