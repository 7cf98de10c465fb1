using System.Collections;
using System.Collections.Generic;
using Garvanex.Infrastructure.Utililities;
using CentralServer;

namespace Garvanex.Data
{
	/// <summary>
	/// A keyed map for entity objects.
	/// </summary>
	public interface IReadOnlyEntityMap
	{
		int Version { get; }

		IEnumerable Values { get; }
		bool ContainsKey(object key);

		bool TryGetValue(object id, out object value);

		IReadOnlyEntityMap Update(int version, IReadOnlyCollection<ICSObject> updatedObjects,
			IReadOnlyCollection<int> removedIds, bool force);

		IDictionary Dictionary { get; }
	}

	/// <summary>
	/// A keyed map for entity objects.
	/// </summary>
	public interface IReadOnlyEntityMap<T> : IReadOnlyDictionary<int, T>, IReadOnlyEntityMap
		where T : ICSObject
	{

		new IEnumerable<T> Values { get; }
	}
}
