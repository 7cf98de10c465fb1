namespace VMSManagedDevices.Serialization.Data
{
    /// <summary>How the RTSP stream is carried. DeviceOnvif and ReplayClient10 spell the members differently; both spellings stand, with equal values.</summary>
    public enum RtspStreamType
    {
        RtpUnicastOverUdp = 0,
        /// <summary>
        /// The aliases share a value, so ToString or the JSON may print either name.
        /// </summary>
        RtpOverUdp = RtpUnicastOverUdp,
        RtpUnicastOverRtsp = 1,
        RtspOverRtp = RtpUnicastOverRtsp,
        RtspOverUdpMulticast = 2,
        RtpUnicastOverHttp = 3
    }
}
