namespace VMSManagedDevices.Serialization.Data
{
    /// <summary>How the RTSP stream is carried. DeviceOnvif and ReplayClient10 spell the members differently; both spellings stand, with equal values.</summary>
    public enum RtspStreamType
    {
        RtpOverUdp = 0,
        RtspOverRtp = 1,
        RtspOverUdpMulticast = 2,
    }
}
