using System;

namespace Garvanex.Data
{
    /// <summary>
    /// Contains the information about an entity-index.
    /// </summary>
    public interface IIndexInfo
    {
        /// <summary>
        /// Gets the name of the index.
        /// </summary>
        string Name { get; }

        /// <summary>
        /// Creates an index object.
        /// </summary>
        /// <returns>The index object.</returns>
        IIndex CreateIndex();

        /// <summary>
        /// Gets the value of an entity associated to this index.
        /// </summary>
        /// <param name="object">The entity.</param>
        object GetValue(object @object);
    }

    /// <summary>
    /// Contains the information about an entity-index.
    /// </summary>
    public class IndexInfo<T, TValue> : IIndexInfo
    {
        /// <summary>
        /// Gets the name of the index.
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// Gets a method that provides the value of an entity.
        /// </summary>
        public Func<T, TValue> ValueGetter { get; set; }

        /// <summary>
        /// Gets a method that creates an index object.
        /// </summary>
        public Func<IIndex> CreateIndex { get; set; }

        /// <summary>
        /// Exposes the settable Name as read-only through the interface.
        /// </summary>
        string IIndexInfo.Name => Name;

        IIndex IIndexInfo.CreateIndex()
        {
            // Throws NullReferenceException if the CreateIndex delegate was never assigned.
            return CreateIndex.Invoke();
        }

        object IIndexInfo.GetValue(object @object)
        {
            // The cast throws InvalidCastException for an object that is not a T, and ValueGetter
            // must have been assigned.
            return ValueGetter.Invoke((T)@object);
        }
    }
}
