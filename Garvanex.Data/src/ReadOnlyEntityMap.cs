using CentralServer;
using Garvanex.Infrastructure.Utililities;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Immutable;
using System.Linq;

namespace Garvanex.Data
{
    /// <summary>
    /// An read-only entity map for the defined type.
    /// </summary>
    public class ReadOnlyEntityMap<T> : IReadOnlyEntityMap<T> where T : ICSObject
    {
        /// <summary>
        /// Never mutated; Update returns a new map, so an existing instance keeps the snapshot it
        /// was built with.
        /// </summary>
        readonly ImmutableDictionary<int, T> _dictionary;

        /// <summary>
        /// Gets the entity version of the entity data in the entity map.
        /// </summary>
        public int Version { get; }

        /// <summary>
        /// Used by Update to wrap the new dictionary together with the version it applied.
        /// </summary>
        ReadOnlyEntityMap(ImmutableDictionary<int, T> dictionary, int version = -1)
        {
            _dictionary = dictionary;
            Version = version;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ReadOnlyEntityMap{T}"/> class.
        /// </summary>
        public ReadOnlyEntityMap()
        {
            _dictionary = ImmutableDictionary.Create<int, T>();
            // Starting at -1 means any update with version 0 or higher is applied to a fresh map.
            Version = -1;
        }

        /// <summary>
        /// Determines whether the entity is one of the elements within entity map.  
        /// </summary>
        /// <param name="key">The key of the entity.</param>
        /// <returns>True if the element is found in the entity map; otherwise false.</returns>
        public bool ContainsKey(int key)
        {
            return _dictionary.ContainsKey(key);
        }

        /// <summary>
        /// Gets the value of the entity which is associated to the specified key.
        /// </summary>
        /// <param name="key">The key of the entity.</param>
        /// <param name="value">The value associated to the specified key.</param>
        /// <returns>True if an entity associated to the indicated key exists; otherwise false.</returns>
        public bool TryGetValue(int key, out T value)
        {
            return _dictionary.TryGetValue(key, out value);
        }

        /// <summary>
        /// Gets the value of the entity which is associated to the specified key.
        /// </summary>
        /// <param name="key">The key of the entity.</param>
        public T this[int key] => _dictionary[key];

        /// <summary>
        /// Gets the keys of the entities stored in the entity map.
        /// </summary>
        public IEnumerable<int> Keys => _dictionary.Keys;

        /// <summary>
        /// Gets the values of the entities stored in the entity map.
        /// </summary>
        public IEnumerable<T> Values => _dictionary.Values;

        bool IReadOnlyEntityMap.TryGetValue(object id, out object value)
        {
            // The unboxing cast throws InvalidCastException for an id that is not a boxed int, and
            // NullReferenceException for null.
            if (_dictionary.TryGetValue((int)id, out T entity))
            {
                value = entity;
                return true;
            }
            value = null;
            return false;
        }

        /// <summary>
        /// Creates a readonly entity map with updated entities and/or removed entities.
        /// </summary>
        /// <param name="version">The version of the current data in the entity map.</param>
        /// <param name="updatedObjects">The entities with a new/updated value that shall be updated in the entity map.</param>
        /// <param name="removedObjects">The entity ids of entities that shall be removed from the entity map.</param>
        /// <param name="force">If the replacement shall be done regardless of the version.</param>
        /// <returns>The new entity map.</returns>
        public IReadOnlyEntityMap Update(int version, IReadOnlyCollection<ICSObject> updatedObjects, IReadOnlyCollection<int> removedObjects, bool force)
        {
            // Equal or older versions are ignored unless forced. With Version 5, an update at 4 or
            // 5 returns this map unchanged, and an update at 6 returns a new map. A forced update
            // can also lower the Version.
            if (this.Version >= version && !force) return this;

            var dictionary = _dictionary;
            // Removals run before updates, so an id that is both removed and updated ends up
            // present with its new value.
            if (removedObjects != null) dictionary = dictionary.RemoveRange(removedObjects);
            // SetItems overwrites existing ids. The cast to T runs as the items are set and throws
            // InvalidCastException for an entity of another type.
            if (updatedObjects != null) dictionary = dictionary.SetItems(updatedObjects.Select(x => new KeyValuePair<int, T>(x.Id, (T)x)));
            return new ReadOnlyEntityMap<T>(dictionary, version);
        }

        /// <summary>
        /// Gets a dictionary that contains the entities.
        /// </summary>
        public IDictionary Dictionary => _dictionary;

        bool IReadOnlyEntityMap.ContainsKey(object key)
        {
            return _dictionary.ContainsKey((int)key);
        }

        /// <summary>
        /// Returns an enumerator that iterates through the <see cref="ReadOnlyEntityMap{T}"/>
        /// </summary>
        /// <returns>
        /// <see cref="IEnumerator{T}"/> that can be used to iterate through the collection.
        /// </returns>
        public IEnumerator<KeyValuePair<int, T>> GetEnumerator()
        {
            return _dictionary.GetEnumerator();
        }

        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }

        /// <summary>
        /// Gets the number of entities in the entity map. 
        /// </summary>
        public int Count => _dictionary.Count;

        IEnumerable IReadOnlyEntityMap.Values => _dictionary.Values;

        IEnumerable<T> IReadOnlyEntityMap<T>.Values => _dictionary.Values;

        /// <summary>
        /// Compares identity, not content. Maps built separately with equal entries give false. An
        /// Update with both collections null gives true despite the new Version. A null other
        /// throws.
        /// </summary>
        public bool IsSame(ReadOnlyEntityMap<T> other)
        {
            return ReferenceEquals(_dictionary, other._dictionary);
        }
    }
}
