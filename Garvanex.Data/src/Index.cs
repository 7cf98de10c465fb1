/*
 * Keeps a two-way map from keys to values and from each value to the set of keys holding it, so
 * counting or listing keys by value needs no scan. Every mutating method updates both maps
 * together and drops a value's key set once it empties. The IIndex members cast object arguments
 * to the type parameters and delegate.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using CentralServer;
using Garvanex.Infrastructure;
using Garvanex.Data;

namespace Garvanex.Data {
  public class Index<TKey, TValue> : IIndex {
    private readonly IDictionary<TKey, TValue>            _values;
    private readonly IDictionary<TValue, HashSet<TKey>>   _keys;

    public Index() {
      _values = new Dictionary<TKey, TValue>();
      _keys = new Dictionary<TValue, HashSet<TKey>>();
    }

    public void Remove(TKey key) {
      if (!_values.TryGetValue(key, out var value)) {
        return;
      }
      _values.Remove(key);
      // The entry exists because every key in _values is also in its value's key set.
      var keySet = _keys[value];
      keySet.Remove(key);
      if (keySet.Count == 0) {
        _keys.Remove(value);
      }
    }

    public void Add(TKey key, TValue value) {
      // Throws on a duplicate key before touching _keys, leaving both maps unchanged; AddOrUpdate
      // is the replacing variant.
      _values.Add(key, value);
      if (!_keys.TryGetValue(value, out var keySet)) {
        keySet = new HashSet<TKey>();
        _keys.Add(value, keySet);
      }
      keySet.Add(key);
    }

    public void AddOrUpdate(TKey key, TValue value) {
      // Example: key k moving from value A to B is taken out of A's set, A is removed if that
      // emptied it, then k joins B's set.
      if (_values.TryGetValue(key, out var oldValue)) {
        _values[key] =  value;
        var keySet = _keys[oldValue];
        keySet.Remove(key);
        if (keySet.Count == 0) {
          _keys.Remove(oldValue);
        }
      } else {
        _values[key] = value;
      }
      if (!_keys.TryGetValue(value, out var newKeySet)) {
        newKeySet = new HashSet<TKey>();
        _keys.Add(value, newKeySet);
      }
      newKeySet.Add(key);
    }

    public int CountByValue(TValue value) {
      if (_keys.TryGetValue(value, out var keySet)) {
        return keySet.Count;
      } else {
        return 0;
      }
    }

    void IIndex.Remove(object key) {
      Remove((TKey)key);
    }

    void IIndex.Add(object key, object value) {
      Add((TKey)key, (TValue)value);
    }

    void IIndex.AddOrUpdate(object key, object value) {
      AddOrUpdate((TKey)key, (TValue)value);
    }

    int IIndex.CountByValue(object value) {
      return CountByValue((TValue)value);
    }

    object[] IIndex.GetKeys(object value) {
      if (!_keys.TryGetValue((TValue)value, out var keys)) {
        // An unknown value yields an empty array rather than null.
        return Array.Empty<object>();
      }
      return keys?.Cast<object>().ToArray();
    }
  }
}
