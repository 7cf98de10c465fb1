/*
 * Migrates a ReportConfig with no registered parent or dependency, and finds the existing object
 * to merge into by title.
 */
using CentralServer;

namespace Garvanex.Migration.Migrations
{
  /// <inheritdoc/>
  public class ReportConfigMigration : ResourceMigration<ReportConfig>
  {
    /// <inheritdoc />
    public ReportConfigMigration(ReportConfig source) : base(source)
    {
    }

    /// <inheritdoc />
    protected override ICSObject GetMergeTarget()
    {
      return GetMergeTargetByTitle();
    }
  }
}
