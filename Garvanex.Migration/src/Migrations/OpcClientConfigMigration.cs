/*
 * Migrates an OPC client configuration under the resource in ServerId, which is also registered as
 * a dependency. The existing object to merge into is found by matching titles.
 */
using CentralServer;

namespace Garvanex.Migration.Migrations
{
  /// <inheritdoc/>
  public class OpcClientConfigMigration : ResourceMigration<OpcClientConfig>
  {
    /// <inheritdoc />
    static OpcClientConfigMigration()
    {
      RegisterParent(x => x.ServerId, typeof(IResource));

      RegisterDependency(x => x.ServerId, typeof(IResource));
    }

    /// <inheritdoc />
    public OpcClientConfigMigration(OpcClientConfig source) : base(source)
    {
    }

    /// <inheritdoc />
    protected override ICSObject GetMergeTarget()
    {
      return GetMergeTargetByTitle();
    }
  }
}
