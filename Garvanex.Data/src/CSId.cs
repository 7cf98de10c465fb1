/*
 * Value-type key that identifies a central-server object by its object type and integer id, and
 * compares, orders and hashes on both fields together.
 */
using CentralServer;
using Garvanex.Infrastructure.Utililities;

namespace Garvanex.Data;

public struct CsId : IComparable, IComparable<CsId>, IEquatable<CsId>
{
    private readonly int _id;
    private readonly CSObjectTypes _csObjectType;

    public CSObjectTypes ObjectType
    {
        get { return _csObjectType; }
    }

    public int Id
    {
        get { return _id; }
    }

    /// <summary>
    /// Copies type and id from the object; a null object throws NullReferenceException at the
    /// member access.
    /// </summary>
    public CsId(ICSObject csObject) : this(csObject.ObjectType, csObject.Id)
    {
    }

    public CsId(CSObjectTypes csObjectType, int id)
    {
        _csObjectType = csObjectType;
        _id = id;
    }

    public CsId(CsId csId)
    {
        _csObjectType = csId._csObjectType;
        _id = csId._id;
    }

    public int CompareTo(object obj)
    {
        // Null sorts before any CsId, and any non-null argument that is not a CsId throws
        // InvalidCastException at the unboxing cast.
        if (obj == null) return 1;

        CsId other = (CsId)obj;
        return CompareTo(other);
    }

    /// <summary>
    /// Orders by object type first, then id, so (type A, id 9) comes before (type B, id 1) whenever
    /// A sorts before B.
    /// </summary>
    public int CompareTo(CsId other)
    {
        var csObjectCompare = _csObjectType.CompareTo(other._csObjectType);
        if (csObjectCompare != 0)
        {
            return csObjectCompare;
        }

        return _id.CompareTo(other._id);
    }

    public bool Equals(CsId other)
    {
        return _csObjectType == other._csObjectType && _id == other._id;
    }

    public override bool Equals(object obj)
    {
        if (obj is CsId)
            return Equals((CsId)obj);
        else
            return false;
    }

    public override int GetHashCode()
    {
        return HashHelper.GetHashCode(_csObjectType, _id);
    }
}
