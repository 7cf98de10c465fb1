/*
 * Types that describe how video reaches the server: the transport kind, how RTP is carried, flags
 * for RTSP client behaviour, and a per-channel RTSP configuration whose main stream, substream and
 * audio back channel each have their own endpoint. It also holds the data of recordings kept on
 * the device.
 */
using System;
using System.Collections.Generic;

namespace VMSManagedDevices
{
    public enum TransportType
    {
        Plugin,
        Edge
    }

    public enum StreamKind
    {
        MainStream = 0,
        SubStream = 1
    }

    public enum RtpMode
    {
        Udp,
        Http,
        Rtsp
    }

    /// <summary>
    /// The options combine as bits; for example, DigestAuthentication | AddAcceptHeaderForDescribe
    /// is 1 + 4 = 5.
    /// </summary>
    [Flags]
    public enum RtspOption
    {
        None = 0,
        DigestAuthentication = 1,
        UseDescribePortForSubstream = 2,
        AddAcceptHeaderForDescribe = 4,
        JpegDimensionOverflow = 8,
        ProcessRtpExtensionData = 16
    }

    /// <summary>Where and how the host's RTSP client takes a channel's streams (main, sub, audio back channel, metadata).</summary>
    public class TransportConfigRtsp
    {
        public string Username { get; set; }

        public string Password { get; set; }

        public RtpMode RtpMode { get; set; }

        public RtspOption RtspOptions { get; set; }

        public string Host { get; set; }

        public int Port { get; set; }

        public string Path { get; set; }

        public bool AudioEnabled { get; set; }

        /// <summary>
        /// The substream has its own host, port and path, so it can be taken from another endpoint
        /// than the main stream.
        /// </summary>
        public string SubstreamHost { get; set; }

        public int SubstreamPort { get; set; }

        public string SubstreamPath { get; set; }

        /// <summary>
        /// The audio output keeps its own RTP mode, which is independent of RtpMode above.
        /// </summary>
        public RtpMode AudioOutputRtpMode { get; set; }

        public string AudioOutputHost { get; set; }

        public int AudioOutputPort { get; set; }

        public string AudioOutputPath { get; set; }

        public bool AudioOutputEnabled { get; set; }

        /// <summary>
        /// Holds the replay settings that go with this transport configuration.
        /// </summary>
        public EdgeReplayConfig EdgeReplayConfig { get; set; }

        public bool MetaStreamEnabled { get; set; }

        public bool MetaStreamRelayEnabled { get; set; }
    }

    public class EdgeReplayConfig
    {
        public bool AdjustTime { get; set; }

        public bool RateControl { get; set; }

        public bool TrustTimestamp { get; set; }
    }

    /// <summary>Recordings kept on the device in a span of time; <see cref="TimeOffset"/> is the device clock's offset.</summary>
    public class EdgeRecordingData
    {
        public DateTime FromUtc { get; set; }

        public DateTime UntilUtc { get; set; }

        /// <summary>
        /// Each event is one recording inside the span given by FromUtc and UntilUtc.
        /// </summary>
        public List<EdgeRecordingEvent> Events { get; set; }

        public TimeSpan TimeOffset { get; set; }
    }

    public class EdgeRecordingEvent
    {
        public DateTime FromUtc { get; set; }

        public DateTime UntilUtc { get; set; }

        /// <summary>
        /// Each recording carries its own URI to replay it.
        /// </summary>
        public string ReplayUri { get; set; }
    }
}
