using System.Collections;
using CentralServer;
using Garvanex.Infrastructure.Utililities;

namespace Garvanex.Data;

/// <summary>
/// Orders objects and tests them for equality by ObjectType first, then by Id. Two separate
/// instances with the same type and id count as equal.
/// </summary>
public class CSObjectComparer : IComparer<ICSObject>, IComparer, IEqualityComparer<ICSObject>, IEqualityComparer
{
    /// <summary>
    /// The comparer holds no state, so one shared instance serves every caller.
    /// </summary>
    public static readonly CSObjectComparer Default = new();

    public int Compare(object x, object y)
    {
        // An argument that is not an ICSObject becomes null and so sorts before every object.
        return Compare(x as ICSObject, y as ICSObject);
    }

    public int Compare(ICSObject x, ICSObject y)
    {
        //Compare x and y, and return a value such that returned value will be:
        //* less than zero if x is less than y 
        //* zero if x is equal to y 
        //* greater than zero if x is greater than y

        //Cases where x or y is null

        if (x == null && y == null) return 0;
        // null sorts before any object.
        if (x == null) return -1;
        if (y == null) return 1;

        var objectTypeCompare = Comparer<CSObjectTypes>.Default.Compare(x.ObjectType, y.ObjectType);
        if (objectTypeCompare != 0) return objectTypeCompare;

        return Comparer<int>.Default.Compare(x.Id, y.Id);
    }

    public bool Equals(ICSObject x, ICSObject y)
    {
        if (x is null) return y is null;
        return y is not null && x.ObjectType == y.ObjectType && x.Id == y.Id;
    }

    public int GetHashCode(ICSObject obj)
    {
        // obj must not be null. The hash combines the same two values that Equals compares, so
        // equal objects hash alike.
        return HashHelper.GetHashCode(obj.ObjectType, obj.Id);
    }

    bool IEqualityComparer.Equals(object x, object y)
    {
        // Throws InvalidCastException for an argument that is not an ICSObject, unlike
        // Compare(object, object), which treats it as null.
        return Equals((ICSObject)x, (ICSObject)y);
    }

    public int GetHashCode(object obj)
    {
        return GetHashCode((ICSObject)obj);
    }
}

/// <summary>
/// Looks only at Id, so objects of different types with the same id compare equal. A null object
/// compares like one with Id 0. For example, null versus Id 5 gives a negative result, and null
/// versus Id 0 gives 0.
/// </summary>
public class CSObjectComparerById<T> : IComparer<T>, IComparer, IEqualityComparer<T> where T : ICSObject
{
    public int Compare(T x, T y)
    {
        if (x is not null)
        {
            return y is not null ? x.Id.CompareTo(y.Id) : x.Id.CompareTo(0);
        }

        return y is not null ? 0.CompareTo(y.Id) : 0;
    }

    public int Compare(object x, object y)
    {
        // An argument that is not a T becomes default(T), which is then treated as Id 0.
        var typedX = x is T tx ? tx : default(T);
        var typedY = y is T ty ? ty : default(T);
        return Compare(typedX, typedY);
    }

    public bool Equals(T x, T y)
    {
        if (x is null) return y is null;
        return y is not null && x.Id == y.Id;
    }

    /// <summary>
    /// obj must not be null.
    /// </summary>
    public int GetHashCode(T obj)
    {
        return obj.Id.GetHashCode();
    }
}
