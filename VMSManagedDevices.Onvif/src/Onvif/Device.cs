/*
 * Holds one camera's connection settings, its OnvifClient and a MemoryCache named by device id.
 * Every Context from GetContext wraps that same cache, so cached responses outlive a single piece
 * of work while each context carries its own cancellation token. DeviceVideoSource pairs a video
 * source configuration with the profiles that use it and maps them to the admin UI model.
 */
using System;
using System.Linq;
using System.Runtime.Caching;
using System.Threading;

using Tt = VMSManagedDevices.Wcf.MessageContracts.Onvif;

namespace VMSManagedDevices.Onvif
{
    /// <summary>One camera as the host set it up: its address, relay output set-up, ONVIF client and response cache.</summary>
    internal class Device
        : IDisposable
    {
        private readonly MemoryCache _cache;

        public Device(NetworkConfig networkConfig, DigitalOutputConfig[] digitalOutputConfigs, int deviceId,
            OnvifClientOptions onvifClientOptions, CancellationToken cancellationToken)
        {
            NetworkConfig = networkConfig;
            DigitalOutputConfigs = digitalOutputConfigs;
            DeviceId = deviceId;
            CancellationToken = cancellationToken;
            _cache = new MemoryCache($"Device{deviceId}");
            Client = new OnvifClient(networkConfig, onvifClientOptions);
        }

        public OnvifClient Client { get; }

        public NetworkConfig NetworkConfig { get; }

        public DigitalOutputConfig[] DigitalOutputConfigs { get; }

        public int DeviceId { get; }

        public CancellationToken CancellationToken { get; }

        public Context GetContext()
        {
            // Uses the token given at construction.
            return GetContext(CancellationToken);
        }

        public Context GetContext(CancellationToken cancellationToken)
        {
            return new Context(_cache, cancellationToken);
        }

        /// <summary>The device clock less this machine's, read now when the device tells it.</summary>
        public TimeSpan GetTimeDifference(CancellationToken cancellationToken)
        {
            // Falls back to the client's GetTimeOffset when the device gives no offset.
            return Client.GetDeviceTimeOffset(cancellationToken) ?? Client.GetTimeOffset();
        }

        /// <summary>The video source configuration of channel <paramref name="channelId"/> (the n-th one), with the profiles that use it.</summary>
        public DeviceVideoSource GetVideoSourceConfiguration(int channelId, Context context)
        {
            // channelId is a zero-based index: 0 takes the first configuration, and a negative or
            // too large value gives null.
            var configuration = Client.GetVideoSourceConfigurations(context).ElementAtOrDefault(channelId);
            if (configuration == null)
            {
                return null;
            }

            // Profiles are matched by video source token; a null profile list becomes an empty
            // array.
            var profiles = Client.GetMediaClient(context).GetProfiles(context)
                ?.Where(x => x.VideoSourceConfiguration?.token == configuration.token).ToArray();
            return new DeviceVideoSource(configuration, profiles ?? new Tt.Profile[0]);
        }

        /// <summary>Forgets all that was read from the device.</summary>
        public void Reset()
        {
            // Uses a context carrying the device's own cancellation token.
            DeviceOnvif.CacheId.ResetDevice(GetContext());
        }

        public void Dispose()
        {
            _cache.Dispose();
        }
    }

    internal class DeviceVideoSource
    {
        public DeviceVideoSource(Tt.VideoSourceConfiguration configuration, Tt.Profile[] profiles)
        {
            Configuration = configuration;
            Profiles = profiles;
        }

        public Tt.VideoSourceConfiguration Configuration { get; }

        public Tt.Profile[] Profiles { get; }

        public VideoSourceConfiguration GetVideoSourceConfiguration()
        {
            // Only tokens are passed on to the admin UI model.
            return new VideoSourceConfiguration
            {
                Token = Configuration.token,
                ProfileConfigurations = Profiles.Select(x => new ProfileConfiguration { Token = x.token }).ToArray()
            };
        }
    }
}
