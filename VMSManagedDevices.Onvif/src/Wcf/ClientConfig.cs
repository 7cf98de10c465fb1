using System;

namespace VMSManagedDevices.Wcf
{
    /// <summary>
    /// What every service client of one device shares: the offset of the device clock from this machine's clock.
    /// </summary>
    public class ClientConfig
    {
        /// <summary>
        /// Device clock minus server clock, so a device running 5 s ahead gives +5 s.
        /// </summary>
        public TimeSpan TimeOffset { get; set; }

        /// <summary>This machine's time of a device time.</summary>
        public DateTime ToServerTime(DateTime deviceTime)
        {
            // At +5 s, device time 12:00:05 maps to server time 12:00:00.
            return deviceTime - TimeOffset;
        }

        /// <summary>The device's time of this machine's time.</summary>
        public DateTime ToDeviceTime(DateTime serverTime)
        {
            return serverTime + TimeOffset;
        }
    }
}
