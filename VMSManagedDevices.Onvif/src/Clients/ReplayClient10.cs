/*
 * Wraps the version 1.0 replay service. GetReplayUri builds a stream setup from the requested
 * transport and asks the device for a replay uri on every call, with no caching.
 * GetServiceCapabilities is cached in the Context under a single key that takes no parameters and
 * is passed with the device cache id.
 */
using System;

using VMSManagedDevices.Serialization.Data;
using VMSManagedDevices.Wcf.MessageContracts.Onvif;
using VMSManagedDevices.Wcf.MessageContracts.Onvif.Ver10.Replay;

namespace VMSManagedDevices.Onvif.Clients
{
    internal class ReplayClient10
        : Client<ReplayServiceClient10>
    {
        #region Public members

        /// <summary>
        /// Maps the stream type to a setup: RtspOverRtp gives unicast over RTSP, RtpOverUdp gives
        /// unicast over UDP, and RtspOverUdpMulticast gives multicast over UDP. Any other value
        /// throws before a request is sent. The token and context are checked for null first.
        /// </summary>
        public string GetReplayUri(string recordingToken, RtspStreamType rtspStreamType, Context context)
        {
            if (recordingToken == null)
            {
                throw new ArgumentNullException(nameof(recordingToken));
            }

            if (context == null)
            {
                throw new ArgumentNullException(nameof(context));
            }

            StreamSetup streamSetup;
            switch (rtspStreamType)
            {
                case RtspStreamType.RtspOverRtp:
                    streamSetup = new StreamSetup
                    {
                        Stream = StreamType.RTPUnicast,
                        Transport = new Transport { Protocol = TransportProtocol.RTSP }
                    };
                    break;
                case RtspStreamType.RtpOverUdp:
                    streamSetup = new StreamSetup
                    {
                        Stream = StreamType.RTPUnicast,
                        Transport = new Transport { Protocol = TransportProtocol.UDP }
                    };
                    break;
                case RtspStreamType.RtspOverUdpMulticast:
                    streamSetup = new StreamSetup
                    {
                        Stream = StreamType.RTPMulticast,
                        Transport = new Transport { Protocol = TransportProtocol.UDP }
                    };
                    break;
                default:
                    throw new ArgumentOutOfRangeException(nameof(rtspStreamType), rtspStreamType, null);
            }

            // Not cached, so each call makes a fresh request to the device.
            return Execute(c =>
                c.GetReplayUri(new GetReplayUriRequest(streamSetup, recordingToken), context.CancellationToken).Uri);
        }

        public Capabilities4 GetServiceCapabilities(Context context)
        {
            if (context == null)
            {
                throw new ArgumentNullException(nameof(context));
            }

            // The key has no parameters, so one capabilities entry is shared by all calls in a
            // context.
            var cacheKey = CacheId.GetServiceCapabilities();
            return context.GetOrCreate(cacheKey,
                () =>
                    Execute(channel =>
                        channel.GetServiceCapabilities(new GetServiceCapabilitiesRequest(), context.CancellationToken)
                            .Capabilities),
                DeviceOnvif.CacheId.Device());
        }

        #endregion

        #region Nested types

        public static class CacheId
        {
            /// <summary>
            /// Always returns ReplayClient10.GetServiceCapabilities(). The class name keeps it
            /// apart from keys made by other clients.
            /// </summary>
            public static readonly Func<string> GetServiceCapabilities = () => "ReplayClient10.GetServiceCapabilities()";
        }

        #endregion
    }
}
