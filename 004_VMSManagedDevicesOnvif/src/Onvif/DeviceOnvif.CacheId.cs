using System;

namespace VMSManagedDevices.Onvif
{
    // Until DeviceOnvif.cs joins the build (issue 12, which deletes this file): the cache key its clients depend on,
    // as DeviceOnvif.CacheId declares it.
    public class DeviceOnvif
    {
        internal static class CacheId
        {
            public static readonly Func<string> Device = () => "Device";
        }
    }
}
