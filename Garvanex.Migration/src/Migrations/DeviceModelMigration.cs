/*
 * Migrates device-model wrappers through the plain Migration base, with an optional validator, and
 * offers only the Merge action. When the wrapper has a DeviceModel, a new wrapper around that
 * model is the target. Otherwise the server's existing wrappers are searched by driver data, then
 * by vendor and title, then by Id.
 */
using System.Collections.Generic;
using System.Linq;
using Garvanex.Infrastructure.Validation;
using CentralServer;

using Garvanex.Data;

namespace Garvanex.Migration.Migrations
{
  /// <inheritdoc/>
  public class DeviceModelMigration : Migration<DeviceModelWrapper>
  {
    /// <inheritdoc />
    public DeviceModelMigration(DeviceModelWrapper source, IValidator validator = null) : base(source, validator)
    {
    }

    /// <inheritdoc />
    protected override ICSObject GetMergeTarget()
    {
      // Standalone driver will have their DeviceModel set to null.
      if (Source.DeviceModel == null)
      {
        // Driver data takes priority: when it is present and nothing matches, the result is null
        // and the vendor/title and Id checks are never tried.
        if(!string.IsNullOrWhiteSpace(Source.DriverData))
          return Context.ServerData.GetEntityMap<DeviceModelWrapper>().Values.FirstOrDefault(x => x.DriverData == Source.DriverData);
        if (!string.IsNullOrWhiteSpace(Source.Vendor) && !string.IsNullOrWhiteSpace(Source.Title))
          return Context.ServerData.GetEntityMap<DeviceModelWrapper>().Values.FirstOrDefault(x => x.Vendor == Source.Vendor && x.Title == Source.Title);
        // Ids of zero or below are never looked up.
        if (Source.Id > 0 && Context.ServerData.GetEntityMap<DeviceModelWrapper>().TryGetValue(Source.Id, out var target))
          return target;
        return null;
      }
      return new DeviceModelWrapper(Source.DeviceModel);
    }

    /// <inheritdoc />
    protected override IList<MigrationAction> GetMigrationActions(ICSObject mergeTarget)
    {
      return new[] { MigrationAction.Merge };
    }
  }
}
