/*
 * Bundles a database type, a per-type map of read-only entity maps, and the lookup data that goes
 * with them.
 */
using System;
using System.Collections.Generic;
using System.Collections.Immutable;
using CentralServer;
using Garvanex.Infrastructure;
using Garvanex.Infrastructure.Utililities;

namespace Garvanex.Data;

public class DbCache {
  public DatabaseType DatabaseType { get; }

  public Dictionary<Type, IReadOnlyEntityMap> Cache { get; }

  public LookupData LookupData { get; }
}
