/*
 * Migrates an ExternalServiceGroup with no registered parent or dependency, and matches an
 * existing target object by title.
 */
using CentralServer;

namespace Garvanex.Migration.Migrations
{
  /// <inheritdoc/>
  public class ExternalServiceGroupMigration : ResourceMigration<ExternalServiceGroup>
  {
    /// <inheritdoc />
    public ExternalServiceGroupMigration(ExternalServiceGroup source) : base(source)
    {
    }

    /// <inheritdoc />
    protected override ICSObject GetMergeTarget()
    {
      return GetMergeTargetByTitle();
    }
  }
}
