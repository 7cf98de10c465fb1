/*
 * Collects the index of a named property for one type from each entity set. It then either sums
 * how often a value occurs or searches for a value that no index holds. The search asks a
 * uniqueness strategy for numbered candidates 1, 2, 3 and so on. ResourceNamingStrategy builds
 * those candidates from a resource format string, and ResourceNamingHelper uses the pair to give a
 * resource a title that no other item in its set uses.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using CentralServer;
using Garvanex.Infrastructure.Utililities.CollectionHelpers;
using Garvanex.Data.Properties;

namespace Garvanex.Data
{
    public class ResourceUniqueStringsManager
    {
        /// <summary>
        /// The manager's own methods never read this property; callers pass it in as the
        /// uniquenessStrategy argument, as ResourceNamingHelper does.
        /// </summary>
        public IUniquenessStrategy<string> ResourceTitleUniquenssStrategy { get; set; }

        public int ValueCount<T>(IEnumerable<EntitySet> entitySets, string name, object value)
            where T : ICSObject
        {
            // Counts are summed across all sets, so a value found once in each of two sets gives
            // 2.
            return ValueCount(GetIndices(typeof(T), entitySets, name), value);
        }

        public TValue GetUniqueValue<T, TValue>(IEnumerable<EntitySet> entitySets, string name, TValue value, IUniquenessStrategy<TValue> uniquenessStrategy)
            where T : ICSObject
        {
            TValue nextValue;
            // If the original value is free it is returned unchanged; otherwise the first free
            // candidate comes back through nextValue.
            if (NotIndexed(GetIndices(typeof(T), entitySets, name), value, uniquenessStrategy, out nextValue))
            {
                return value;
            }

            return nextValue;
        }

        public TValue GetUniqueValue<TValue>(Type type, IEnumerable<EntitySet> entitySets, string name, TValue value, IUniquenessStrategy<TValue> uniquenessStrategy)
        {
            TValue nextValue;
            if (NotIndexed(GetIndices(type, entitySets, name), value, uniquenessStrategy, out nextValue))
            {
                return value;
            }

            return nextValue;
        }

        private IList<IIndex> GetIndices(Type type, IEnumerable<EntitySet> entitySets, string name)
        {
            var indices = new List<IIndex>();

            foreach (var set in entitySets)
            {
                // A set with no index by this name is skipped and does not block any value.
                var index = set[type].GetIndex(name);
                if (index != null)
                {
                    indices.Add(index);
                }
            }

            return indices;
        }

        private static bool NotIndexed<TValue>(ICollection<IIndex> indices, TValue value, IUniquenessStrategy<TValue> uniquenessStrategy, out TValue nextValue)
        {
            TValue currentValue;
            if (indices == null)
            {
                nextValue = value;
                return true;
            }

            // An empty index list passes this test, so the original value is kept.
            if (indices.All(x => x.CountByValue(value) == 0))
            {
                nextValue = value;
                return true;
            }

            // For example, if "Camera" is taken, the strategy is asked for candidate 1; if that is
            // also taken it is asked for candidate 2, and so on until no index holds the
            // candidate.
            var i = 0;
            do
            {
                // Each call gets the original value plus the counter, not the previous candidate,
                // so suffixes do not pile up.
                currentValue = uniquenessStrategy.GetNextItem(value, ++i);
            }
            while (indices.Any(x => x.CountByValue(currentValue) > 0));

            nextValue = currentValue;
            return false;
        }

        private static int ValueCount<TValue>(ICollection<IIndex> indices, TValue value)
        {
            if (indices == null)
            {
                return 0;
            }

            return indices.Sum(x => x.CountByValue(value));
        }
    }

    public class ResourceNamingStrategy : IUniquenessStrategy<string>
    {
        public string GetNextItem(string name, int index)
        {
            // The resource format string receives the name as argument 0 and the index as argument
            // 1.
            return string.Format(Resources.ResourceNamingStrategy_GetNextItem_Format, name, index);
        }
    }

    public class ResourceNamingHelper
    {
        private readonly EntitySet _entitySet;

        public ResourceNamingHelper(EntitySet entitySet)
        {
            _entitySet = entitySet;
        }

        public void UpdateTitle<T>(T resource)
            where T : IResource
        {
            var uniquer = new ResourceUniqueStringsManager
            {
                ResourceTitleUniquenssStrategy = new ResourceNamingStrategy()
            };

            // The resource is removed first so that its own current title does not count as a
            // clash. It is then added back after the rename so the index holds the new title.
            _entitySet.RemoveItem(resource);
            // The lookup uses the index named "Title" for type T.
            var title = uniquer.GetUniqueValue<T, string>(new[] {_entitySet}, "Title", resource.Title, uniquer.ResourceTitleUniquenssStrategy);
            resource.Title = title;
            _entitySet.AddItem(resource);
        }
    }
}
