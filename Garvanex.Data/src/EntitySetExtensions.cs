using CentralServer;
using Garvanex.Infrastructure.Utililities;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Garvanex.Data
{
    /// <summary>
    /// Extends the IReadOnlyEntitySet with extra functionality.
    /// </summary>
    public static class EntitySetExtensions
    {
        /// <summary>
        /// Determines if the input entity-set contains a specific item.
        /// </summary>
        /// <typeparam name="T">The type of the item.</typeparam>
        /// <param name="entitySet">The entity-set.</param>
        /// <param name="id">The id of the item.</param>
        /// <returns>True if the specified item was found; otherwise false.</returns>
        public static bool ContainsItem<T>(this IReadOnlyEntitySet entitySet, object id) where T : ICSObject
        {
            if (!entitySet.TryGetValue(typeof(T), out var entityMap)) return false;
            // The id must be a boxed int, and the registered map must implement
            // IReadOnlyEntityMap<T>, or the casts throw.
            return ((IReadOnlyEntityMap<T>)entityMap).ContainsKey((int)id);
        }

        /// <summary>
        /// Gets the item with specific id, or default value (null) if the item could not be found.
        /// </summary>
        /// <typeparam name="T">The type of the item.</typeparam>
        /// <param name="entitySet">The entity-set.</param>
        /// <param name="id">The id of the item.</param>
        /// <returns>The item; or null if it could not be found.</returns>
        public static T GetItemOrDefault<T>(this IReadOnlyEntitySet entitySet, object id) where T : ICSObject
        {
            // For a reference type T, a miss returns null.
            if (!entitySet.TryGetItem<T>(id, out var item)) return default;
            return item;
        }

        /// <summary>
        /// Gets the entity-map for the specified type.
        /// </summary>
        /// <typeparam name="T">The type of entity.</typeparam>
        /// <param name="entitySet">The entity-set.</param>
        public static IReadOnlyEntityMap<T> GetReadOnlyEntityMap<T>(this IReadOnlyEntitySet entitySet) where T : ICSObject
        {
            // Throws if no map is registered for T.
            return (IReadOnlyEntityMap<T>)entitySet[typeof(T)];
        }

        /// <summary>
        /// Tries to get an item from the entity set.
        /// </summary>
        /// <typeparam name="T">The type of the item.</typeparam>
        /// <param name="entitySet">The entity set.</param>
        /// <param name="id">The id of the item.</param>
        /// <param name="item">The item.</param>
        /// <returns>True if the item exists; otherwise false.</returns>
        public static bool TryGetItem<T>(this IReadOnlyEntitySet entitySet, object id, out T item) where T : ICSObject
        {
            // Searches only the map registered for exactly T; items stored under a derived type's
            // map are not found.
            if (entitySet.TryGetValue(typeof(T), out var entityMap)) return ((IReadOnlyEntityMap<T>)entityMap).TryGetValue((int)id, out item);
            item = default;
            return false;
        }

        /// <summary>
        /// Tries to get an item from the entity set.
        /// </summary>
        /// <param name="entitySet">The entity set.</param>
        /// <param name="type">The type of the item.</param>
        /// <param name="id">The id of the item.</param>
        /// <param name="item">The item.</param>
        /// <returns>True if the item exists; otherwise false.</returns>
        public static bool TryGetItem(this IReadOnlyEntitySet entitySet, System.Type type, object id, out object item)
        {
            if (entitySet.TryGetValue(type, out var entityMap))
            {
                if (entityMap.TryGetValue(id, out var entry))
                {
                    item = entry;
                    return true;
                }
            }
            item = null;
            return false;
        }

        public static IDictionary<Type, int> GetVersions(this IReadOnlyEntitySet entitySet)
        {
            // Snapshot of every map's Version keyed by type, suitable for a later MatchVersions
            // check. An EntityMap that was never assigned a version reports -1.
            return entitySet.ToDictionary(x => x.Key, x => x.Value.Version);
        }

        public static IDictionary<Type, int> GetVersions(this IReadOnlyEntitySet entitySet, IEnumerable<Type> types)
        {
            // A HashSet passed in is used as is, keeping its own comparer; any other sequence is
            // copied once so the lookups below are constant time.
            var set = types is HashSet<Type> ? types : new HashSet<Type>(types);
            return entitySet.Where(x => set.Contains(x.Key)).ToDictionary(x => x.Key, x => x.Value.Version);
        }

        /// <summary>
        /// Checks if each item in versions has the same value in set.
        /// </summary>
        /// <param name="set">The set to match.</param>
        /// <param name="versions">The lookup.</param>
        /// <returns>True if all items matched; otherwise false.</returns>
        public static bool MatchVersions(this IReadOnlyEntitySet set, IDictionary<Type, int> versions)
        {
            // The check is one-directional: only types listed in versions are checked and extra
            // types in set are ignored, so an empty versions always matches.
            foreach (var item in versions)
            {
                if (!set.TryGetValue(item.Key, out var map)) return false;
                // A type listed in versions but missing from set fails the match, even though the
                // version is never compared.
                if (map.Version != item.Value) return false;
            }
            return true;
        }

        /// <summary>
        /// Checks if each item in versions has the same value in set.
        /// </summary>
        /// <param name="set">The set to match.</param>
        /// <param name="versions">The lookup.</param>
        /// <returns>True if all items matched; otherwise false.</returns>
        public static bool MatchVersions(this IDictionary<Type, int> set, IDictionary<Type, int> versions)
        {
            foreach (var item in versions)
            {
                if (!set.TryGetValue(item.Key, out var version)) return false;
                if (version != item.Value)
                    return false;
            }
            return true;
        }

        /// <summary>
        /// Checks if the versions are the same in the sets.
        /// </summary>
        /// <param name="set"></param>
        /// <param name="other"></param>
        /// <returns>True if the versions are the same.</returns>
        public static bool MatchVersions(this IReadOnlyEntitySet set, IReadOnlyEntitySet other)
        {
            // Uses the union of both sets' types, so a type registered in only one set compares a
            // version against null and fails the match.
            var types = new HashSet<Type>(set.Keys.Concat(other.Keys));
            return MatchVersions(set, other, types);
        }

        /// <summary>
        /// Checks if the versions are the same in the sets for specified types.
        /// </summary>
        /// <param name="set1"></param>
        /// <param name="set2"></param>
        /// <param name="types"></param>
        /// <returns>True if the versions are the same.</returns>
        public static bool MatchVersions(this IReadOnlyEntitySet set1, IReadOnlyEntitySet set2, IEnumerable<Type> types)
        {
            foreach (var type in types)
            {
                set1.TryGetValue(type, out var entityMap1);
                set2.TryGetValue(type, out var entityMap2);
                // Lifted comparison: a type absent from both sets compares null with null and
                // matches; one missing side does not match.
                if (entityMap1?.Version != entityMap2?.Version) return false;
            }
            return true;
        }
    }
}
