/*
 * Migrates a VisualGroup, passing an optional validator to the base. The existing object to merge
 * into is found by title; no parent or dependency is registered.
 */
using CentralServer;
using Garvanex.Infrastructure.Validation;

namespace Garvanex.Migration.Migrations
{
  /// <inheritdoc/>
  public class VisualGroupMigration : ResourceMigration<VisualGroup>
  {
    /// <inheritdoc />
    public VisualGroupMigration(VisualGroup source, IValidator validator = null) : base(source, validator)
    {
    }

    /// <inheritdoc />
    protected override ICSObject GetMergeTarget()
    {
      return GetMergeTargetByTitle();
    }
  }
}
