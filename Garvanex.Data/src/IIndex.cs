/*
 * Index from keys to values that can also be searched in reverse, counting a value or listing its
 * keys.
 */
using Garvanex.Infrastructure.Utililities;

namespace Garvanex.Data
{
	public interface IIndex
	{
		void Add(object key, object value);
		void AddOrUpdate(object key, object value);
		int CountByValue(object value);
		object[] GetKeys(object value);
		void Remove(object key);
	}
}
