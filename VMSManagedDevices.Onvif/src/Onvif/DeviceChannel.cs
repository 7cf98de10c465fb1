/*
 * Holds the state the driver keeps for one device channel. The configuration, data hash and
 * cancellation token are fixed when the object is built; the flags, audio output profile token and
 * RTSP transport are set later. It also looks up the main and sub stream profile tokens from the
 * ONVIF part of the configuration.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading;

using VMSManagedDevices.Serialization.Data;

namespace VMSManagedDevices.Onvif
{
    /// <summary>A channel as the driver set it up on the device: its effective configuration, profiles and transport.</summary>
    internal class DeviceChannel
    {
        public DeviceChannel(int id, ChannelConfiguration configuration, string dataHash, CancellationToken cancellationToken)
        {
            Id = id;
            Configuration = configuration;
            DataHash = dataHash;
            CancellationToken = cancellationToken;
            // Built once here: disabled handlers are dropped and the rest are grouped by
            // MessageSource. Each group is copied to an array so later reads do not re-run the
            // query. A null configuration or event list gives an empty dictionary.
            ActiveMessageHandlers = (configuration?.EventsConfiguration?.Events ?? new List<MessageHandler>())
                .Where(x => x.IsEnabled)
                .GroupBy(x => x.MessageSource)
                .ToDictionary(x => x.Key, x => (IEnumerable<MessageHandler>)x.ToArray());
        }

        public int Id { get; }

        public ChannelConfiguration Configuration { get; }

        public string DataHash { get; }

        public CancellationToken CancellationToken { get; }

        public ConfigurationFlags ConfigurationFlags { get; private set; }

        public string AudioOutputProfileToken { get; set; }

        public TransportConfigRtsp TransportConfigRtsp { get; set; }

        /// <summary>The enabled message handlers by where their messages come from.</summary>
        public IDictionary<MessageSource, IEnumerable<MessageHandler>> ActiveMessageHandlers { get; }

        public void SetConfigurationFlag(ConfigurationFlags flags, bool value)
        {
            // Sets or clears only the given bits. For example, starting from A|B, (C, true) gives
            // A|B|C, and (B, false) then gives A|C.
            ConfigurationFlags = value ? ConfigurationFlags | flags : ConfigurationFlags & ~flags;
        }

        public VideoStreamConfiguration GetVideoStreamConfiguration(StreamKind streamKind)
        {
            var onvifConfiguration = Configuration?.OnvifConfiguration;
            // Any kind other than MainStream reads the sub stream. The result is null when the
            // configuration or its ONVIF part is missing.
            return streamKind == StreamKind.MainStream
                ? onvifConfiguration?.MainStreamConfiguration
                : onvifConfiguration?.SubStreamConfiguration;
        }

        public string GetProfileToken(StreamKind streamKind)
        {
            return GetVideoStreamConfiguration(streamKind)?.ProfileToken;
        }

        public IEnumerable<string> GetProfileTokens()
        {
            // Yields zero to two tokens: missing ones are dropped, and a profile shared by both
            // streams appears once. The query is deferred, so it reads the configuration again
            // each time it is enumerated.
            return new[] { GetProfileToken(StreamKind.MainStream), GetProfileToken(StreamKind.SubStream) }
                .Where(x => x != null)
                .Distinct();
        }
    }
}
