/*
 * Feeds migration sources from an in-memory EntitySet, which must be assigned before Fill runs.
 * Fill records the first Server as the source server. It then adds clones of every device-model
 * wrapper in the context's server data, and clones of every entity whose type has a migration
 * definition.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using CentralServer;
using Garvanex.Migration.Migrations;

namespace Garvanex.Migration.SourceDataProviders.Db
{
  /// <inheritdoc />
  public class StandaloneConfigurationDataProvider : ISourceDataProvider
  {
    private readonly MigrationContext _migrationContext;

    public StandaloneConfigurationDataProvider(MigrationContext migrationContext)
    {
      _migrationContext = migrationContext;
    }

    /// <inheritdoc />
    public Garvanex.Data.EntitySet EntitySet { get; set; }

    /// <inheritdoc />
    public void Fill()
    {
      var servers = GetSourceObjects<CentralServer.Server>().ToList();
      // With no servers in EntitySet, SourceServer becomes null.
      _migrationContext.MigrationData.SourceServer = servers.FirstOrDefault();

      // Device models come from the context's ServerData, not from EntitySet.
      foreach (var deviceModelWrapper in _migrationContext.ServerData[typeof(Garvanex.Data.DeviceModelWrapper)].Values)
        _migrationContext.AddSource((ICSObject)((ICloneable)deviceModelWrapper).Clone());

      // A type with no entry in EntitySet is not checked for here before indexing.
      foreach (var migrationDefinition in Migrations.Migration.MigrationDefinitions)
        foreach (var csObject in EntitySet[migrationDefinition.ObjectType].Values)
          _migrationContext.AddSource((ICSObject)((ICloneable)csObject).Clone());
    }

    private IEnumerable<T> GetSourceObjects<T>() where T : ICSObject
    {
      var entityMap = EntitySet.GetEntityMap<T>();
      // Returns a lazy sequence of clones; the ToList in Fill runs it once.
      return entityMap.Select(keyValuePair => (T)keyValuePair.Value.Clone());
    }
  }
}
