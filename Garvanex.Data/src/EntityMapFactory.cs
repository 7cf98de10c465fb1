using CentralServer;
using System.Collections.Immutable;

namespace Garvanex.Data
{
    /// <summary>
    /// Creates entity maps.
    /// </summary>
    public interface IEntityMapFactory
    {
        IReadOnlyEntityMap CreateReadOnlyEntityMap();

        IEntityMap CreateEntityMap();
    }

    /// <summary>
    /// Creates entity maps for the defined type.
    /// </summary>
    public class EntityMapFactory<T> : IEntityMapFactory where T : ICSObject
    {
        public IReadOnlyEntityMap CreateReadOnlyEntityMap()
        {
            return new ReadOnlyEntityMap<T>();
        }

        public IEntityMap CreateEntityMap()
        {
            // Unlike the read-only map, this depends on typeof(T) having an entry in
            // CsObjectInfoMapByType.
            return ServerDataExtensions.CsObjectInfoMapByType[typeof(T)].CreateEntityMap();
        }
    }
}
