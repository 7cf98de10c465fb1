/*
 * Treats resources as equal when the Ids of their ICSObject views match, so two separate instances
 * with the same Id compare equal. Default lazily creates one shared instance, and the non-generic
 * interface casts its arguments and forwards them to the typed methods.
 */
using System.Collections;
using System.Collections.Generic;
using CentralServer;

namespace Garvanex.Data
{
    public class ResourceEqualityComparer : IEqualityComparer<IResource>, IEqualityComparer
    {
        private static ResourceEqualityComparer _default;

        public static ResourceEqualityComparer Default
        {
            get { return _default ?? (_default = new ResourceEqualityComparer()); }
        }

        public bool Equals(IResource x, IResource y)
        {
            if (x == null && y == null)
            {
                return true;
            }
            if (x == null || y == null)
            {
                return false;
            }
            // Both arguments must also implement ICSObject, otherwise the cast throws
            // InvalidCastException.
            return ((ICSObject)x).Id == ((ICSObject)y).Id;
        }

        public int GetHashCode(IResource obj)
        {
            // This hashes the same Id that Equals compares, so equal resources share a hash.
            return ((ICSObject)obj).Id.GetHashCode();
        }
        bool IEqualityComparer.Equals(object x, object y)
        {
            // An argument that is not an IResource throws on the cast, while nulls reach the typed
            // null checks.
            return Equals((IResource)x, (IResource)y);
        }

        public int GetHashCode(object obj)
        {
            return GetHashCode((IResource)obj);
        }
    }
}
