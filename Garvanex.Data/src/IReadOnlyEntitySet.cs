using System;
using System.Collections.Generic;

namespace Garvanex.Data
{
    /// <summary>
    /// A readonly entity set that contains multiple entity types and their entities.
    /// </summary>
    public interface IReadOnlyEntitySet : IReadOnlyDictionary<Type, IReadOnlyEntityMap>
    {
    }
}
