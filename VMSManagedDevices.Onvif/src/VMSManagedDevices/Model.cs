using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;

namespace VMSManagedDevices
{
    /// <summary>The device model the host picked the driver by; its driver data are named strings (JSON values).</summary>
    public class Model
    {
        public Model(IDictionary<string, string> dataDict)
        {
            // Copied with the default comparer, so later changes to the caller's dictionary do not
            // show and key lookup is case-sensitive.
            DataDict = new Dictionary<string, string>(dataDict);
        }

        public IReadOnlyDictionary<string, string> DataDict { get; }
    }

    /// <summary>The keys of a model's driver data and of a channel's configuration JSON.</summary>
    public static class DeviceModelFeature
    {
        public const string DevicePlugins = "Device_Plugins";
        public const string DeviceOnvif = "Device_Onvif";
        public const string DeviceModelFilter = "Device_ModelFilter";
        public const string ChannelOnvif = "Channel_Onvif";
        public const string ChannelRtsp = "Channel_Rtsp";
        public const string ChannelEdge = "Channel_Edge";
        public const string ChannelEvents = "Channel_Events";

        /// <summary>Whether a camera's model name passes the filter: not excluded, and included when an include list is given.</summary>
        public static bool CheckDeviceModelFilter(string productName, DeviceModelFilter filter)
        {
            // Each wildcard pattern becomes a whole-name regex that ignores case: "P13*" gives
            // ^P13.*$ and "M1?" gives ^M1.$. A null name is matched as empty, and a null pattern
            // list matches nothing.
            bool Matches(IEnumerable<string> patterns) => patterns?.Any(p =>
                Regex.IsMatch(productName ?? "", "^" + Regex.Escape(p).Replace("\\*", ".*").Replace("\\?", ".") + "$",
                    RegexOptions.IgnoreCase)) == true;

            if (filter == null)
            {
                return true;
            }

            // Exclude wins over Include.
            if (Matches(filter.Exclude))
            {
                return false;
            }

            // A missing or empty include list admits every name that is not excluded.
            return filter.Include == null || filter.Include.Count == 0 || Matches(filter.Include);
        }
    }

    /// <summary>Which camera models a device model stands for (wildcards * and ?).</summary>
    public class DeviceModelFilter
    {
        public List<string> Include { get; set; }

        public List<string> Exclude { get; set; }
    }
}
