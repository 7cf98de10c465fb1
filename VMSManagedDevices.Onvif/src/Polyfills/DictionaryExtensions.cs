/*
 * Returns the stored value for a key, or the type's default (null, zero or false) when the key is
 * absent.
 */
using System.Collections.Generic;

namespace VMSManagedDevices.Onvif
{
    // net48 lacks CollectionExtensions.GetValueOrDefault (netcoreapp2.0+).
    internal static class DictionaryExtensions
    {
        public static TValue GetValueOrDefault<TKey, TValue>(this IDictionary<TKey, TValue> dictionary, TKey key)
        {
            return dictionary.TryGetValue(key, out var value) ? value : default;
        }
    }
}
