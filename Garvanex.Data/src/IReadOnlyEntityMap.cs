using System.Collections;
using System.Collections.Generic;
using CentralServer;

namespace Garvanex.Data
{
    /// <summary>
    /// Represent an immutable entity map.
    /// </summary>
    public interface IReadOnlyEntityMap
    {
        /// <summary>
        /// Gets a dictionary that contains the entities.
        /// </summary>
        IDictionary Dictionary { get; }

        /// <summary>
        /// Gets the entity version of the entity data in the entity map.
        /// </summary>
        int Version { get; }

        /// <summary>
        /// Gets the values in the entity map.
        /// </summary>
        IEnumerable Values { get; }

        /// <summary>
        /// Determines whether the entity is one of the elements within entity map.
        /// </summary>
        /// <param name="key">The key of the entity.</param>
        /// <returns>True if the element is found in the entity map; otherwise false.</returns>
        bool ContainsKey(object key);

        /// <summary>
        /// Gets the value of the entity which is associated to the specified key.
        /// </summary>
        /// <param name="id">The key of the entity.</param>
        /// <param name="value">The value associated to the specified key.</param>
        /// <returns>True if an entity associated to the indicated key exists; otherwise false.</returns>
        bool TryGetValue(object id, out object value);

        /// <summary>
        /// Takes a version, the changed objects, the removed ids and a force flag, and returns a
        /// map. This interface has no members that mutate, so an update comes back through the
        /// return value. Callers must use the returned map in place of the one they called Update
        /// on.
        /// </summary>
        IReadOnlyEntityMap Update(int version, IReadOnlyCollection<ICSObject> updatedObjects,
            IReadOnlyCollection<int> removedIds, bool force);
    }

    /// <summary>
    /// Represent an immutable entity map.
    /// </summary>
    /// <typeparam name="T">The type of the entities.</typeparam>
    public interface IReadOnlyEntityMap<T> : IReadOnlyEntityMap, IReadOnlyDictionary<int, T>
        where T : ICSObject
    {
        /// <summary>
        /// Gets the values in the entity map.
        /// </summary>
        new IEnumerable<T> Values { get; }
    }
}
