/*
 * Compares ICSObject instances first by reference, then by object type and Id, and finally by the
 * bytes each one serializes to. Two separately built objects with equal content therefore count as
 * equal. GetHashCode hashes those same serialized bytes, so equal objects always get equal hashes,
 * as dictionaries and sets require.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using CentralServer;
using Garvanex.Infrastructure.Utililities;

namespace Garvanex.Data;

public class CsObjectEqualityComparer : IEqualityComparer<ICSObject>
{
    public static readonly CsObjectEqualityComparer Default = new();

    public bool Equals(ICSObject? x, ICSObject? y)
    {
        if (ReferenceEquals(x, y))
        {
            return true;
        }

        if (x == null || y == null)
        {
            return false;
        }

        if (x.ObjectType != y.ObjectType)
        {
            return false;
        }

        if (x.Id != y.Id)
        {
            return false;
        }

        // Both objects are serialized on every call, so the cost grows with object size.
        var dataX = x.SerializeToByteArray();
        var dataY = y.SerializeToByteArray();

        if (dataX.Length != dataY.Length)
        {
            return false;
        }

        if (dataX.Length < 8192)
        {
            return !dataX.Where((t, i) => t != dataY[i]).Any();
        }

        var spanX = new ReadOnlySpan<byte>(dataX);
        var spanY = new ReadOnlySpan<byte>(dataY);

        return spanX.SequenceEqual(spanY);
    }

    public int GetHashCode(ICSObject obj)
    {
        return HashHelper.GetByteArrayHashCode(obj.SerializeToByteArray());
    }
}
