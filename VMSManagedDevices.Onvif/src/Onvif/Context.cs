/*
 * Memoizes device responses in a MemoryCache that every Context of a device shares, tracking
 * dependencies by object identity. Each dependency key holds a placeholder Entry. A cached entry
 * records the exact placeholder objects it saw and stays valid only while those same objects are
 * still stored under their keys.
 */
using System;
using System.Linq;
using System.Runtime.Caching;
using System.Threading;

namespace VMSManagedDevices.Onvif
{
    /// <summary>
    /// One piece of work on a device: its cancellation and the device's response cache. A cached entry depends on other keys
    /// (e.g. "Device"); updating or removing one of those makes the entry stale.
    /// </summary>
    public class Context
    {
        private readonly MemoryCache _cache;

        public Context(MemoryCache cache, CancellationToken cancellationToken)
        {
            _cache = cache;
            CancellationToken = cancellationToken;
        }

        public CancellationToken CancellationToken { get; }

        public T GetOrCreate<T>(string key, Func<T> factory, params string[] dependencies)
        {
            return GetOrCreate(key, () => (CacheableResponse<T>)factory(), dependencies);
        }

        public T GetOrCreate<T>(string key, Func<CacheableResponse<T>> factory, params string[] dependencies)
        {
            // Removing a dependency key, or storing any new object under it, fails ReferenceEquals
            // and sends the call to the factory. An entry with no dependencies stays valid until
            // it is removed or expires.
            if (_cache.Get(key) is Entry entry && entry.Dependencies.All(d => ReferenceEquals(_cache.Get(d.Key), d.Value)))
            {
                return (T)entry.Value;
            }

            // Stamps are taken before the factory runs, so a reset made while the device is being
            // queried leaves the new entry already stale.
            var versions = dependencies.Select(d => (d, Stamp(d))).ToArray();
            var response = factory();
            _cache.Set(key, new Entry(response.Value, versions), response.AbsoluteExpiration ?? ObjectCache.InfiniteAbsoluteExpiration);
            return response.Value;
        }

        public void UpdateCache(string key, object value, DateTimeOffset absoluteExpiration, params string[] dependencies)
        {
            _cache.Set(key, new Entry(value, dependencies.Select(d => (d, Stamp(d))).ToArray()), absoluteExpiration);
        }

        public void RemoveFromCache(string key)
        {
            _cache.Remove(key);
        }

        private object Stamp(string key)
        {
            // AddOrGetExisting returns null when it stored the new placeholder, so Get then
            // fetches that placeholder; otherwise the existing object becomes the stamp.
            return _cache.AddOrGetExisting(key, new Entry(null, new (string, object)[0]),
                       ObjectCache.InfiniteAbsoluteExpiration) ?? _cache.Get(key);
        }

        private class Entry
        {
            public Entry(object value, (string Key, object Value)[] dependencies)
            {
                Value = value;
                Dependencies = dependencies;
            }

            public object Value { get; }

            public (string Key, object Value)[] Dependencies { get; }
        }
    }
}
