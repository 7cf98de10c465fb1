/*
 * The lookups return default(TValue) instead of throwing, so a missing key looks the same as a
 * stored default value.
 */
using System.Collections.Generic;

namespace Garvanex.Infrastructure.Utililities
{
	/// <summary>
	/// GetValueOrDefault of .NET Core (CollectionExtensions) and ToDictionary() of .NET 8, which .NET Framework 4.8 lacks.
	/// </summary>
	public static class DictionaryExtensions
	{
		public static TValue GetValueOrDefault<TKey, TValue>(this IReadOnlyDictionary<TKey, TValue> dictionary, TKey key)
		{
			return dictionary.TryGetValue(key, out var value) ? value : default(TValue);
		}

		public static TValue GetValueOrDefault<TKey, TValue>(this IDictionary<TKey, TValue> dictionary, TKey key)
		{
			return dictionary.TryGetValue(key, out var value) ? value : default(TValue);
		}

		public static Dictionary<TKey, TValue> ToDictionary<TKey, TValue>(this IEnumerable<KeyValuePair<TKey, TValue>> pairs)
		{
			var dictionary = new Dictionary<TKey, TValue>();
			// Add throws on a duplicate or null key, so one repeated key fails the whole
			// conversion instead of keeping either value.
			foreach (var pair in pairs)
				dictionary.Add(pair.Key, pair.Value);
			return dictionary;
		}
	}
}
