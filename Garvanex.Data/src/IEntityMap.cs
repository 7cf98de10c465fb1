/*
 * Contract for a keyed object store with named secondary indices (IIndex) that can be created,
 * cleared and rebuilt, plus a settable Version and both shallow and deep copies.
 */
using System.Collections;
using CentralServer;

namespace Garvanex.Data
{
	/// <summary>
	/// A keyed map for entity objects.
	/// </summary>
	public interface IEntityMap
	{
		object this[object key] { get; }
		ICollection Values { get; }
		int Version { get; set; }
		IEntityMap Copy();
		IEntityMap DeepCopy();
		void AddObject(object key, object value);
		void AddOrUpdateObject(object key, object value);
		void Clear();
		void ClearIndices();
		bool ContainsKey(object key);
		void CreateIndices();
		IIndex GetIndex(string name);
		void RecreateIndices();
		bool RemoveObject(object key);
		bool TryGetValue(object key, out object value);
	}
}
