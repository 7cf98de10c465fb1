using System.Collections.Generic;

namespace Garvanex.Infrastructure.Utililities
{
	/// <summary>
	/// GetValueOrDefault of .NET Core (CollectionExtensions), which .NET Framework 4.8 lacks.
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
	}
}
