using CentralServer;
using Garvanex.Infrastructure.Utililities;
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.Linq;

namespace Garvanex.Data
{
    /// <summary>
    /// An entity set with index capabilities.
    /// </summary>
    public class EntitySet : Dictionary<Type, IEntityMap>
    {
        public EntitySet()
        {

        }

        /// <summary>
        /// Copies every map shallowly; the new set has its own maps but shares the entity
        /// instances.
        /// </summary>
        public EntitySet(EntitySet other)
        {
            foreach (var entityType in other.Keys)
            {
                Add(entityType, other[entityType].Copy());
            }
        }

        public void AddItem(ICSObject item)
        {
            // The lookup uses the exact runtime type, so a map registered for a base type does not
            // match. An unregistered type throws.
            if (!this.TryGetValue(item.GetType(), out var map))
            {
                throw new InvalidOperationException();
            }
            map.AddObject(item.Id, item);
        }

        public void AddOrUpdateItem(ICSObject item)
        {
            if (!this.TryGetValue(item.GetType(), out var map))
            {
                throw new InvalidOperationException();
            }
            map.AddOrUpdateObject(item.Id, item);
        }

        public void ClearItems()
        {
            foreach (var map in Values)
            {
                // Empties each map but keeps the type registrations, so items can be added again
                // without re-registering types.
                map.Clear();
            }
        }

        /// <summary>
        /// Determines if the input entity-set contains a specific item.
        /// </summary>
        /// <typeparam name="T">The type of the item.</typeparam>
        /// <param name="id">The id of the item.</param>
        /// <returns>True if the specified item was found; otherwise false.</returns>
        public bool ContainsItem<T>(object id)
        {
            if (!this.TryGetValue(typeof(T), out var entityMap)) return false;
            // The id must be a boxed int, because EntityMap casts it.
            return entityMap.ContainsKey(id);
        }

        public void DeepCopyFrom(EntitySet other)
        {
            // Existing maps are dropped before the deep copies are added, so types missing from
            // other do not survive.
            Clear();
            foreach (var entityType in other.Keys)
            {
                Add(entityType, other[entityType].DeepCopy());
            }
        }

        /// <summary>
        /// Gets the entity-map for the specified type.
        /// </summary>
        /// <typeparam name="T">The type of entity.</typeparam>
        public EntityMap<T> GetEntityMap<T>() where T : ICSObject
        {
            // Throws KeyNotFoundException if no map is registered for T, and InvalidCastException
            // if the registered map is not an EntityMap<T>.
            return (EntityMap<T>)this[typeof(T)];
        }

        /// <summary>
        /// Clears and then recreates all indices in the entity-set.
        /// </summary>
        public void Reindex()
        {
            foreach (var map in Values)
            {
                map.ClearIndices();
                map.CreateIndices();
            }
        }

        public bool RemoveItem(ICSObject item)
        {
            if (!this.TryGetValue(item.GetType(), out var map))
            {
                throw new InvalidOperationException();
            }
            return map.RemoveObject(item.Id);
        }

        public bool RemoveItem<T>(int id)
        {
            if (!this.TryGetValue(typeof(T), out var map))
            {
                throw new InvalidOperationException();
            }
            return map.RemoveObject(id);
        }

        /// <summary>
        /// Tries to get an item from the entity set.
        /// </summary>
        /// <param name="type">The type of the item.</param>
        /// <param name="id">The id of the item.</param>
        /// <param name="item">The item.</param>
        /// <returns>True if the item exists; otherwise false.</returns>
        public bool TryGetItem(System.Type type, object id, out object item)
        {
            if (this.TryGetValue(type, out var entityMap))
            {
                return entityMap.TryGetValue(id, out item);
            }
            item = null;
            return false;
        }

        /// <summary>
        /// Tries to get an item from the entity set.
        /// </summary>
        /// <typeparam name="T">The type of the item.</typeparam>
        /// <param name="id">The id of the item.</param>
        /// <param name="item">The item.</param>
        /// <returns>True if the item exists; otherwise false.</returns>
        public bool TryGetItem<T>(object id, out T item)
        {
            if (this.TryGetValue(typeof(T), out var entityMap))
            {
                var result = entityMap.TryGetValue(id, out var x);
                item = (T)x;
                return result;
            }
            item = default;
            return false;
        }

        /// <summary>
        /// True only when both sets register exactly the same types and each pair of maps reports
        /// the same Version.
        /// </summary>
        public static bool VersionEquals(EntitySet set1, EntitySet set2)
        {
            var types1 = new HashSet<Type>(set1.Keys);
            var types2 = new HashSet<Type>(set2.Keys);
            if (!types1.SetEquals(types2)) return false;
            foreach (var type in types1)
            {
                set1.TryGetValue(type, out var entityMap1);
                set2.TryGetValue(type, out var entityMap2);
                // The null-conditional reads compare as int?, so a null map on both sides counts
                // as equal.
                if (entityMap1?.Version != entityMap2?.Version) return false;
            }
            return true;
        }
    }
}
