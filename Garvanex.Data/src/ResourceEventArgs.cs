using System;
using CentralServer;

namespace Garvanex.Data
{
    /// <summary> Event args generated for resource events. </summary>
    public class ResourceEventArgs : EventArgs
    {
        /// <summary>
        /// Resource is set only here; the private setter keeps it fixed afterwards.
        /// </summary>
        public ResourceEventArgs(IResource resource)
        {
            Resource = resource;
        }

        /// <summary>
        /// Resource.
        /// </summary>
        public IResource Resource { get; private set; }
    }

    /// <summary>
    /// Generic counterpart for ICSObject payloads, also fixed at construction.
    /// </summary>
    public class CsObjectEventArgs<T> : EventArgs
        where T : ICSObject
    {
        public CsObjectEventArgs(T csObject)
        {
            CsObject = csObject;
        }

        /// <summary>
        /// Resource.
        /// </summary>
        public ICSObject CsObject { get; private set; }
    }
}
