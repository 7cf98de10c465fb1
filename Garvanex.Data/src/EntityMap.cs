/*
 * An integer-keyed map of entities backed by a Dictionary, with optional named secondary indices
 * built from IIndexInfo descriptors. Indices are built lazily: _indices stays null until
 * CreateIndices runs, either directly or on the first GetIndex call, and while it is null the add,
 * update and remove paths skip index maintenance. Once indices are built, AddObject,
 * AddOrUpdateObject and RemoveObject keep each index in step with the dictionary. Clear and
 * ClearIndices discard the indices, so the next lookup rebuilds them from every current entry.
 * Copy and DeepCopy produce new maps that carry the same descriptors and Version.
 */
using Garvanex.Infrastructure.Utililities;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Immutable;
using System.Linq;

namespace Garvanex.Data
{
    /// <summary>
    /// An in-memory entity map in which duplicate entity ids are not allowed.
    /// </summary>
    public class EntityMap<T> : IDictionary<int, T>, IEntityMap
        where T : CentralServer.ICSObject
    {
        /// <summary>
        /// Holds the entities and is the only source that indices are rebuilt from.
        /// </summary>
        readonly Dictionary<int, T> _dictionary;
        /// <summary>
        /// Index descriptors, or null when the map was created without any, in which case GetIndex
        /// always yields null.
        /// </summary>
        readonly IIndexInfo[] _indexInfos;
        /// <summary>
        /// Built indices keyed by descriptor name; null means they are not built yet or were
        /// discarded.
        /// </summary>
        IDictionary<string, IIndex> _indices;

        /// <summary>
        /// Passes null descriptors, so a map made this way never builds indices.
        /// </summary>
        private EntityMap() : this(0, null)
        {

        }

        /// <summary>
        /// Starts at -1 and is copied unchanged by Copy and DeepCopy.
        /// </summary>
        public int Version { get; set; } = -1;

        /// <summary>
        /// Presizes the dictionary to count so Copy and DeepCopy can refill it without regrowth;
        /// indexInfos may be null here.
        /// </summary>
        EntityMap(int count, IEnumerable<IIndexInfo> indexInfos)
        {
            _dictionary = new Dictionary<int, T>(count);
            _indexInfos = indexInfos?.ToArray();
        }

        /// <summary>
        /// Initialized a new entity-map with specified index supports.
        /// </summary>
        /// <param name="indexInfos">The indices in this entity-map.</param>
        public EntityMap(IEnumerable<IIndexInfo> indexInfos)
        {
            _dictionary = new Dictionary<int, T>(0);
            // Snapshots the descriptors into an array, so later changes to the source sequence do
            // not reach the map; a null argument makes ToArray throw ArgumentNullException.
            _indexInfos = indexInfos.ToArray();
        }

        /// <summary>
        /// Gets the indices in the entity-map.
        /// </summary>
        private IDictionary<string, IIndex> Indices
        {
            get
            {
                // Example: after ClearIndices, the first GetIndex call arrives here with _indices
                // null and rebuilds every index from the current entries.
                if (_indices != null) return _indices;
                // With no descriptors, _indices stays null and the getter returns null.
                if (_indexInfos != null) ((IEntityMap)this).CreateIndices();
                return _indices;
            }
        }

        /// <summary>
        /// Clears all indices.
        /// </summary>
        public void ClearIndices()
        {
            // Until a rebuild, adds and removes are not indexed, because the index helpers return
            // early on null.
            _indices = null;
        }

        /// <summary>
        /// Reconstructs index with data.
        /// </summary>
        /// <remarks>
        /// It's a method that recreates indices in <see cref="EntityMap{T}"/> and fills it with data. It is primary meant to be used for
        /// indexing data after a bulk update of data.
        /// </remarks>
        public void CreateIndices()
        {
            // Descriptor names become keys, so two descriptors with the same name make
            // ToDictionary throw ArgumentException.
            _indices = _indexInfos?.ToDictionary(x => x.Name, x => x.CreateIndex());
            if (_indices == null) return;
            foreach (var item in this)
            {
                // AddToIndex now sees a non-null _indices and indexes each existing entry.
                AddToIndex(item.Key, item.Value);
            }
        }

        IEntityMap IEntityMap.DeepCopy()
        {
            return this.DeepCopy();
        }

        IEntityMap IEntityMap.Copy()
        {
            return this.Copy();
        }

        /// <summary>
        /// Unboxes key to int, so a key boxed as another type, such as long, throws
        /// InvalidCastException.
        /// </summary>
        object IEntityMap.this[object key] => _dictionary[(int)key];

        bool IEntityMap.TryGetValue(object key, out object value)
        {
            if (_dictionary.TryGetValue((int)key, out var x))
            {
                value = x;
                return true;
            }
            // For a reference-type T this yields null.
            value = default(T);
            return false;
        }

        void IEntityMap.AddObject(object key, object value)
        {
            this.AddObject((int)key, (T)value);
        }

        public void Clear()
        {
            _dictionary.Clear();
            // Indices are dropped rather than emptied, so they are rebuilt lazily once entities
            // are added again.
            _indices = null;
        }

        bool IEntityMap.RemoveObject(object key)
        {
            return RemoveObject((int)key);
        }

        void IEntityMap.AddOrUpdateObject(object key, object value)
        {
            AddOrUpdateObject((int)key, (T)value);
        }

        ICollection IEntityMap.Values => _dictionary.Values;

        bool IEntityMap.ContainsKey(object key)
        {
            return _dictionary.ContainsKey((int)key);
        }

        public IIndex GetIndex(string name)
        {
            // Reading Indices may build every index first; the result is null when the map has no
            // descriptors.
            return Indices?.GetValueOrDefault(name);
        }

        public bool ContainsKey(int key)
        {
            return _dictionary.ContainsKey(key);
        }

        public bool TryGetValue(int key, out T value)
        {
            return _dictionary.TryGetValue(key, out value);
        }

        public T this[int key] => _dictionary[key];

        public IEnumerable<int> Keys => _dictionary.Keys;

        public IEnumerable<T> Values => _dictionary.Values;

        public IEnumerator<KeyValuePair<int, T>> GetEnumerator()
        {
            return _dictionary.GetEnumerator();
        }

        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }

        public int Count => _dictionary.Count;

        ICollection<int> IDictionary<int, T>.Keys => ((IDictionary<int, T>)_dictionary).Keys;

        ICollection<T> IDictionary<int, T>.Values => ((IDictionary<int, T>)_dictionary).Values;

        public bool IsReadOnly => ((IDictionary<int, T>)_dictionary).IsReadOnly;

        T IDictionary<int, T>.this[int key]
        {
            get => _dictionary[key];
            // Writes only the dictionary; built indices keep their previous values.
            set => _dictionary[key] = value;
        }

        public void AddObject(int key, T value)
        {
            // Dictionary.Add throws ArgumentException on a duplicate id before the indices are
            // touched, so a failed add leaves them unchanged.
            _dictionary.Add(key, value);
            this.AddToIndex(key, value);
        }

        public void AddOrUpdateObject(int key, T value)
        {
            // Overwrites any existing entry, then each index replaces the old indexed value for
            // key through AddOrUpdate.
            _dictionary[key] = value;
            this.AddOrUpdateToIndex(key, value);
        }

        public void RecreateIndices()
        {
            // Rebuilds immediately instead of waiting for the next GetIndex call.
            ClearIndices();
            CreateIndices();
        }

        public bool RemoveObject(int key)
        {
            var removed = _dictionary.Remove(key);
            // Runs even when the key was absent, so each index receives Remove for ids it may not
            // hold.
            RemoveFromIndex(key);
            return removed;
        }

        private void AddOrUpdateToIndex(int key, T value)
        {
            if (_indices == null) return;
            foreach (var indexInfo in _indexInfos)
            {
                // Each descriptor computes its value from the entity, and the index that has the
                // same name stores that value against key.
                _indices[indexInfo.Name].AddOrUpdate(key, indexInfo.GetValue(value));
            }
        }

        private void AddToIndex(int key, T value)
        {
            if (_indices == null) return;
            foreach (var indexInfo in _indexInfos)
            {
                _indices[indexInfo.Name].Add(key, indexInfo.GetValue(value));
            }
        }

        /// <summary>
        /// Makes a shallow copy.
        /// </summary>
        /// <returns>A shallow copy.</returns>
        private EntityMap<T> Copy()
        {
            // The copy's indices start unbuilt, so AddObject fills only its dictionary and the
            // indices are built from the copied entries on first use. The entity instances are
            // shared with this map.
            var copy = new EntityMap<T>(Count, _indexInfos);
            foreach (var pair in this)
            {
                copy.AddObject(pair.Key, pair.Value);
            }
            copy.Version = Version;
            return copy;
        }

        /// <summary>
        /// Makes a deep copy.
        /// </summary>
        /// <returns>A deep copy.</returns>
        private EntityMap<T> DeepCopy()
        {
            var copy = new EntityMap<T>(Count, _indexInfos);
            foreach (var pair in this)
            {
                // Stores the result of Clone cast to T in place of the original instance.
                copy.AddObject(pair.Key, (T)pair.Value.Clone());
            }
            copy.Version = Version;
            return copy;
        }

        private void RemoveFromIndex(int key)
        {
            // While indices are unbuilt nothing is recorded; a later CreateIndices works from the
            // dictionary instead.
            if (_indices == null) return;
            foreach (var indexInfo in _indexInfos)
            {
                _indices[indexInfo.Name].Remove(key);
            }
        }

        public void Add(int key, T value)
        {
            // Unlike AddObject, this writes only the dictionary and leaves built indices
            // untouched.
            _dictionary.Add(key, value);
        }

        public bool Remove(int key)
        {
            // Unlike RemoveObject, this leaves built indices untouched.
            return _dictionary.Remove(key);
        }

        public void Add(KeyValuePair<int, T> item)
        {
            ((IDictionary<int, T>)this._dictionary).Add(item);
        }

        public bool Contains(KeyValuePair<int, T> item)
        {
            return ((IDictionary<int, T>)this._dictionary).Contains(item);
        }

        public void CopyTo(KeyValuePair<int, T>[] array, int arrayIndex)
        {
            ((IDictionary<int, T>)this._dictionary).CopyTo(array, arrayIndex);
        }

        public bool Remove(KeyValuePair<int, T> item)
        {
            return ((IDictionary<int, T>)this._dictionary).Remove(item);
        }
    }
}
