using System;
using System.Collections.Generic;
using CentralServer;
using Garvanex.Data.Local;

namespace Garvanex.Data
{
    /// <summary>
    /// Plain settable bag with no validation or defaults: reference members start null, the int?
    /// ids start without a value, and the bools start false.
    /// </summary>
    public class ResourceContext
    {
        /// <summary>
        /// parent resource group
        /// </summary>
        public IResource ParentGroup { get; set; }
        /// <summary>
        /// media server
        /// </summary>
        public IResource Server { get; set; }
        /// <summary>
        /// resource to apply to
        /// </summary>
        public IResource ApplyTo { get; set; }

        /// <summary>
        /// resource to copy from
        /// </summary>
        public IResource CopyFrom { get; set; }
        public ICSObject Source { get; set; }
        /// <summary>
        /// Null means no channel id was given, which is distinct from an id of zero.
        /// </summary>
        public int? DeviceChannelId { get; set; }
        public int? FolderId { get; set; }

        /// <summary>
        /// For counter creation from a video channel's properties window
        /// </summary>
        public bool IsZoneCounter { get; set; }

        /// <summary>
        /// For counter creation from a video channel's properties window
        /// </summary>
        public List<ChannelVcaCounter> ChannelVcaCounters { get; set; }

        public CsObjectDataSet DataSet { get; set; }

        public bool IsActionTypeFixed { get; set; }

        /// <summary>
        /// Called with the created object; stays null unless a caller assigns it.
        /// </summary>
        public Action<ICSObject> AfterCreate { get; set; }
    }
}
