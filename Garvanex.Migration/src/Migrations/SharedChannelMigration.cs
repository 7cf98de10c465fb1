/*
 * Migrates a shared channel through the plain Migration base, as a child of and dependent on the
 * resource in SourceId, and marks it visible. Its source and target labels join the owning
 * resource's migration text with the display name of the channel's Type.
 */
using Garvanex.Infrastructure.Utililities;
using Garvanex.Controls.UiGlobals;
using CentralServer;

namespace Garvanex.Migration.Migrations
{
  /// <inheritdoc/>
  public class SharedChannelMigration : Migration<SharedChannel>
  {
    /// <inheritdoc />
    static SharedChannelMigration()
    {
      RegisterParent(x => x.SourceId, typeof(IResource));

      RegisterDependency(x => x.SourceId, typeof(IResource));
    }

    /// <inheritdoc />
    public SharedChannelMigration(SharedChannel source) : base(source)
    {
      IsVisible = true;
    }

    /// <inheritdoc />
    public override string GetSourceText()
    {
      // If SourceId has no migration entry, the first part is empty and the label starts with a
      // space, e.g. " <type name>" instead of "Camera 1 <type name>".
      return $"{(Context.MigrationData.MigrationResourceMap.TryGetValue(Source.SourceId, out var source) ? source?.GetSourceText() : "")} {Source.Type.FormatWith(FormaterCollection.EnumDisplayNameFormatter)}";
    }

    /// <inheritdoc />
    public override string GetTargetText()
    {
      return $"{(Context.MigrationData.MigrationResourceMap.TryGetValue(Source.SourceId, out var source) ? source?.GetTargetText() : "")} {Source.Type.FormatWith(FormaterCollection.EnumDisplayNameFormatter)}";
    }
  }
}
