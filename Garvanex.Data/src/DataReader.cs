using System;
using System.Collections.Generic;
using System.Linq;
using CentralServer;

namespace Garvanex.Data
{
	/// <summary>
	/// Keeps the objects read from the server, per database, as read-only entity maps that each read replaces.
	/// </summary>
	public class DataReader
	{
		private readonly Dictionary<DatabaseType, Dictionary<Type, IReadOnlyEntityMap>> _caches = new Dictionary<DatabaseType, Dictionary<Type, IReadOnlyEntityMap>>();

		/// <summary>
		/// The objects of the type read from the database; null when none were read.
		/// </summary>
		public IReadOnlyEntityMap<T> GetCache<T>(DatabaseType databaseType) where T : ICSObject
		{
			// Both dictionary levels are guarded by this lock. The method returns null until a
			// read has included the type for that database.
			lock (_caches)
			{
				return _caches.TryGetValue(databaseType, out var cache) && cache.TryGetValue(typeof(T), out var map) ? (IReadOnlyEntityMap<T>)map : null;
			}
		}

		/// <summary>
		/// Takes a server answer into the cache of the database: new and changed objects, removed ids, the version.
		/// </summary>
		public void Read(DatabaseType databaseType, ObjectResult result)
		{
			// Types that only had removals are included, so their maps still drop the removed ids.
			var changedObjectTypes = result.ListDictionary.Keys.Union(result.RemovedObjects.Select(x => x.Type)).ToList();
			lock (_caches)
			{
				if (!_caches.TryGetValue(databaseType, out var cache))
					_caches[databaseType] = cache = new Dictionary<Type, IReadOnlyEntityMap>();

				foreach (var objectType in changedObjectTypes)
				{
					// Maps are keyed by the CLR type of the object type, so GetCache<T> must be
					// asked with that same type.
					var type = objectType.GetObjectType();
					// On the first read of a type an empty map is made by the type's factory.
					// Later reads start from the existing map.
					if (!cache.TryGetValue(type, out var map))
						map = ServerDataExtensions.FactoryCollection.GetFactory(type).CreateReadOnlyEntityMap();

					// Update returns a map that replaces the stored one. Types absent from the
					// answer keep their previous map.
					cache[type] = map.Update(result.Version,
						result.GetCsObjects(objectType).ToList(),
						result.RemovedObjects.Where(x => x.Type == objectType).Select(x => x.Id).ToList(),
						false);
				}
			}
		}
	}
}
