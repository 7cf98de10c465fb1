/*
 * A read-only view over a dictionary that maps entity types to read-only entity maps, with every
 * member forwarding directly to that dictionary. The constructor keeps the given reference without
 * copying it, so the set reflects whatever the source holds.
 */
using System;
using System.Collections.Generic;

namespace Garvanex.Data
{
    /// <summary>
    /// An immutable entity set.
    /// </summary>
    public class ReadOnlyEntitySet : IReadOnlyEntitySet
    {
        readonly IReadOnlyDictionary<Type, IReadOnlyEntityMap> _dictionary;

        public ReadOnlyEntitySet(IReadOnlyDictionary<Type, IReadOnlyEntityMap> source)
        {
            // There is no null check, so a null source makes every later member throw
            // NullReferenceException.
            _dictionary = source;
        }

        public IEnumerator<KeyValuePair<Type, IReadOnlyEntityMap>> GetEnumerator()
        {
            return _dictionary.GetEnumerator();
        }

        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
        {
            return _dictionary.GetEnumerator();
        }

        public int Count => _dictionary.Count;

        public bool ContainsKey(Type key)
        {
            return _dictionary.ContainsKey(key);
        }

        public bool TryGetValue(Type key, out IReadOnlyEntityMap value)
        {
            return _dictionary.TryGetValue(key, out value);
        }

        public IReadOnlyEntityMap this[Type key]
        {
            get
            {
                return _dictionary[key];
            }
        }

        public IEnumerable<Type> Keys
        {
            get { return _dictionary.Keys; }
        }

        public IEnumerable<IReadOnlyEntityMap> Values
        {
            get { return _dictionary.Values; }
        }
    }
}
