/*
 * Abstract base for placeholder CSObject instances: the constructor fixes the object type and Id
 * and gives each instance a new DatabaseType, subclasses supply serialization and the IsDefault
 * and ShowIcon flags, and AccessToData does nothing.
 */
using System;
using CentralServer;
using Garvanex.Data.Properties;

namespace Garvanex.Data
{
public abstract class MoqCsObject : ICSObject, ICloneable, ICsObjectSurrogate
{
    public abstract byte[] SerializeToByteArray();

    protected MoqCsObject(CSObjectTypes csObjectTypes, int id)
    {
        ObjectType = csObjectTypes;
        Id = id;
        DatabaseType = new();
    }

    /// <summary>
    /// MemberwiseClone makes a shallow copy, so reference-typed members are shared with the clone.
    /// </summary>
    public object Clone() => this.MemberwiseClone();

    public void AccessToData(IObjectDataAccessor dataAccessor)
    {
    }

    public bool IsSystemObject => Id <= Specification.LastSystemObjectId;
    public DatabaseType DatabaseType { get; set; }
    public ObjectId ObjectId => new(ObjectType, Id);
    public int Id { get; set; }
    public CSObjectTypes ObjectType { get; protected set; }
    public abstract bool IsDefault { get; }
    public abstract bool ShowIcon { get; }
}
}
