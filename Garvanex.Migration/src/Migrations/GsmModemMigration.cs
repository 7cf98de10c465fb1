/*
 * Migrates a GSM modem resource under the resource in ServerId, which is also registered as a
 * dependency. The existing object to merge into is found by title.
 */
using CentralServer;

namespace Garvanex.Migration.Migrations
{
  /// <inheritdoc/>
  public class GsmModemMigration : ResourceMigration<GsmModem>
  {
    /// <inheritdoc />
    static GsmModemMigration()
    {
      RegisterParent(x => x.ServerId, typeof(IResource));

      RegisterDependency(x => x.ServerId, typeof(IResource));
    }

    /// <inheritdoc />
    public GsmModemMigration(GsmModem source) : base(source)
    {
    }

    /// <inheritdoc />
    protected override ICSObject GetMergeTarget()
    {
      return GetMergeTargetByTitle();
    }
  }
}
