/*
 * Wraps the device, media, PTZ, imaging, device IO, analytics, search and replay services of one
 * ONVIF device behind calls that take a Context. Each call goes through GetDeviceClient, which
 * caches the device clock offset in the Context and stores it in the shared ClientConfig.
 * GetServices then locates the wanted service by namespace, and GetClient builds and caches a
 * client at that service's path on the configured host. The media, PTZ and source-token imaging
 * calls throw OnvifException when their service is absent. The other lookups return null, zero or
 * an empty result instead, and the focus helpers then do nothing.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;

using Logging;
using VMSManagedDevices.Onvif.Clients;
using VMSManagedDevices.Serialization.Data;
using VMSManagedDevices.Wcf;
using VMSManagedDevices.Wcf.MessageContracts.Onvif;
using VMSManagedDevices.Wcf.MessageContracts.Onvif.Ver10.Device;
using Tt = VMSManagedDevices.Wcf.MessageContracts.Onvif;

namespace VMSManagedDevices.Onvif
{
    /// <summary>The answer of <see cref="OnvifClient.GetRtspUrl"/>.</summary>
    public class RtspUrl
    {
        public string StreamUri { get; set; }
    }

    /// <summary>
    /// The ONVIF operations the driver runs on one device. The device service is at the usual path; the other services are found
    /// with GetServices (their XAddr paths on the configured host and port). The device clock's offset is read before the first
    /// authenticated call, as WS-Security needs it.
    /// </summary>
    internal class OnvifClient
    {
        private const string DeviceServicePath = "/onvif/device_service";
        /// <summary>
        /// Relative pan/tilt in this space is what GetPtzCapabilities reports as
        /// PanTiltTranslationFov.
        /// </summary>
        private const string FovTranslationSpace = "http://www.onvif.org/ver10/tptz/PanTiltSpaces/TranslationSpaceFov";
        /// <summary>
        /// The single ClientConfig handed to the device client and to every service client's
        /// Initialize; the device time offset is stored in it.
        /// </summary>
        private readonly ClientConfig _clientConfig = new ClientConfig();
        private readonly DeviceClient10 _deviceClient = new DeviceClient10();
        /// <summary>
        /// The configured host, port and credentials. Service clients are built on these, not on
        /// the host given in the device's XAddrs.
        /// </summary>
        private readonly NetworkConfig _networkConfig;

        public OnvifClient(NetworkConfig networkConfig, OnvifClientOptions onvifClientOptions)
        {
            _networkConfig = networkConfig;
            OnvifClientOptions = onvifClientOptions;
            // The device service sits at the fixed path from the start, because GetServices itself
            // is asked through it.
            _deviceClient.Initialize(DeviceServicePath, networkConfig, _clientConfig);
        }

        public OnvifClientOptions OnvifClientOptions { get; }

        public ClientConfig ClientConfig => _clientConfig;

        #region Device

        /// <summary>The device service client, once the device clock's offset has been read.</summary>
        public DeviceClient10 GetDeviceClient(Context context)
        {
            // The offset is read through the raw device client and cached in the context, so later
            // calls with the same context skip GetSystemDateAndTime. When the device gives no
            // time, the offset already in ClientConfig is left as it is.
            context.GetOrCreate(CacheId.TimeOffset(), () =>
            {
                var timeOffset = GetDeviceTimeOffset(context.CancellationToken);
                if (timeOffset != null)
                {
                    SetTimeOffset(timeOffset.Value);
                }

                return timeOffset;
            }, DeviceOnvif.CacheId.Device());
            return _deviceClient;
        }

        /// <summary>The device clock less this machine's, or null when the device does not tell.</summary>
        public TimeSpan? GetDeviceTimeOffset(CancellationToken cancellationToken)
        {
            try
            {
                // Uses _deviceClient directly rather than GetDeviceClient, which calls this
                // method.
                var utc = _deviceClient.GetSystemDateAndTime(cancellationToken)?.UTCDateTime;
                if (utc?.Date == null || utc.Time == null)
                {
                    return null;
                }

                // Only whole seconds are used. For example, device time 12:00:30 UTC while this
                // machine reads 12:00:00.400 gives about +29.6 s.
                var deviceTime = new DateTime(utc.Date.Year, utc.Date.Month, utc.Date.Day, utc.Time.Hour, utc.Time.Minute, utc.Time.Second,
                    DateTimeKind.Utc);
                return deviceTime - DateTime.UtcNow;
            }
            catch (OperationCanceledException)
            {
                // Cancellation reaches the caller. Any other failure is logged at debug level and
                // treated as an unknown offset.
                throw;
            }
            catch (Exception e)
            {
                Logger.Default.LogDebug(e);
                return null;
            }
        }

        public TimeSpan GetTimeOffset()
        {
            return _clientConfig.TimeOffset;
        }

        public void SetTimeOffset(TimeSpan timeOffset)
        {
            _clientConfig.TimeOffset = timeOffset;
        }

        /// <summary>The path of the service of <paramref name="serviceNamespace"/>, or null when the device has none.</summary>
        public string GetServicePath(string serviceNamespace, Context context)
        {
            // Only the path and query of the XAddr are kept; the XAddr's host and port are
            // dropped, and the path is later joined to the configured host and port.
            return GetService(serviceNamespace, context)?.XAddr?.Get(x => new Uri(x).PathAndQuery);
        }

        public GetDeviceInformationResponse GetDeviceInformation(Context context)
        {
            return GetDeviceClient(context).GetDeviceInformation(context);
        }

        public IEnumerable<NetworkProtocol> GetNetworkProtocols(Context context)
        {
            return GetDeviceClient(context).GetNetworkProtocols(context);
        }

        public List<DigitalOutput> GetDigitalOutputs(Context context)
        {
            // A device that returns no relay list gives an empty list.
            return GetDeviceClient(context).GetRelayOutputs(context)?.Select(x => new DigitalOutput
            {
                Token = x.token,
                Mode = (x.Properties?.Mode == RelayMode.Bistable ? DigitalOutput.OutputMode.Bistable : DigitalOutput.OutputMode.Monostable)
                       | (x.Properties?.IdleState == RelayIdleState.open ? DigitalOutput.OutputMode.OpenIdle : DigitalOutput.OutputMode.Monostable)
            }).ToList() ?? new List<DigitalOutput>();
        }

        /// <summary>Sets each relay output's mode and idle state as configured; its delay time stays.</summary>
        public void SetDigitalOutputs(DigitalOutputConfig[] digitalOutputConfigs, Context context)
        {
            // Read once. Each configured token is matched against this list, and tokens the device
            // lacks are logged and skipped.
            var relayOutputs = GetDeviceClient(context).GetRelayOutputs(context) ?? new RelayOutput[0];
            foreach (var config in digitalOutputConfigs)
            {
                var relayOutput = relayOutputs.FirstOrDefault(x => x.token == config.Token);
                if (relayOutput == null)
                {
                    Logger.Default.LogWarning("Relay output {0} is not found", config.Token);
                    continue;
                }

                // The delay time comes from the relay's current properties, or PT1S when it has
                // none, so only the mode and idle state change.
                GetDeviceClient(context).SetRelayOutputSettings(config.Token, new RelayOutputSettings
                {
                    Mode = config.Mode.HasFlag(DigitalOutput.OutputMode.Bistable) ? RelayMode.Bistable : RelayMode.Monostable,
                    IdleState = config.Mode.HasFlag(DigitalOutput.OutputMode.OpenIdle) ? RelayIdleState.open : RelayIdleState.closed,
                    DelayTime = relayOutput.Properties?.DelayTime ?? "PT1S"
                }, context);
            }
        }

        public void SetRelayOutputState(string token, bool active, Context context)
        {
            GetDeviceClient(context).SetRelayOutputState(token, active ? RelayLogicalState.active : RelayLogicalState.inactive, context);
        }

        public int GetDigitalInputCount(Context context)
        {
            // Zero when the device has no DeviceIO service or its capabilities give no count.
            return GetClient<DeviceIOClient10>(Namespaces.DeviceIO, context)?.GetServiceCapabilities(context)?.DigitalInputs ?? 0;
        }

        public IEnumerable<Tt.DigitalInput> GetDigitalInputs(Context context)
        {
            // Null, not empty, when there is no DeviceIO service.
            return GetClient<DeviceIOClient10>(Namespaces.DeviceIO, context)?.GetDigitalInputs(context);
        }

        #endregion

        #region Media

        public MediaClient10 GetMediaClient(Context context)
        {
            // Unlike GetClient, a missing media service is an error here.
            return GetClient<MediaClient10>(Namespaces.Media, context) ?? throw new OnvifException("Media service is not available");
        }

        public Profile GetProfileConfiguration(string profileToken, Context context)
        {
            return GetMediaClient(context).GetProfile(profileToken, context);
        }

        public ICollection<Tt.VideoSourceConfiguration> GetVideoSourceConfigurations(Context context)
        {
            // An empty array when the device returns no list.
            return GetMediaClient(context).GetVideoSourceConfigurations(context) ?? new Tt.VideoSourceConfiguration[0];
        }

        public RtspUrl GetRtspUrl(string profileToken, RtspStreamType streamType, Context context)
        {
            // Multicast asks for RTPMulticast over UDP. RtpUnicastOverRtsp and RtpUnicastOverHttp
            // ask for RTP unicast over RTSP or HTTP. Any other type asks for RTP unicast over UDP.
            var streamSetup = new StreamSetup
            {
                Stream = streamType == RtspStreamType.RtspOverUdpMulticast ? StreamType.RTPMulticast : StreamType.RTPUnicast,
                Transport = new Transport
                {
                    Protocol = streamType == RtspStreamType.RtpUnicastOverRtsp ? TransportProtocol.RTSP
                        : streamType == RtspStreamType.RtpUnicastOverHttp ? TransportProtocol.HTTP : TransportProtocol.UDP
                }
            };
            return new RtspUrl { StreamUri = GetMediaClient(context).GetStreamUri(profileToken, streamSetup, context) };
        }

        /// <summary>Only the members of <paramref name="configuration"/> that are set are changed on the profile's encoder.</summary>
        public void SetVideoEncoderConfiguration(string profileToken, VideoEncoderConfiguration configuration, Context context)
        {
            // With nothing to change, no request is made at all.
            if (configuration.Width == null && configuration.Height == null && configuration.FrameRateLimit == null &&
                configuration.BitrateLimit == null)
            {
                return;
            }

            var media = GetMediaClient(context);
            var current = media.GetProfile(profileToken, context)?.VideoEncoderConfiguration
                          ?? throw new OnvifException($"Profile {profileToken} has no video encoder");
            // A separate copy of the current encoder, so current stays untouched for the
            // comparison below.
            var update = Helpers.ConvertBySerialization<Tt.VideoEncoderConfiguration>(current);
            // Each value not given falls back to the device's current one, then to 0. For example,
            // current 1920x1080 with only Width 1280 given gives 1280x1080.
            update.Resolution = new VideoResolution
            {
                Width = configuration.Width ?? current.Resolution?.Width ?? 0,
                Height = configuration.Height ?? current.Resolution?.Height ?? 0
            };
            // EncodingInterval is never taken from the configuration; it keeps the device value,
            // or 1 when that is absent.
            update.RateControl = new VideoRateControl
            {
                FrameRateLimit = configuration.FrameRateLimit ?? current.RateControl?.FrameRateLimit ?? 0,
                BitrateLimit = configuration.BitrateLimit ?? current.RateControl?.BitrateLimit ?? 0,
                EncodingInterval = current.RateControl?.EncodingInterval ?? 1
            };
            // Compared as JSON, so the set request is sent only when some member actually differs.
            if (!Helpers.EqualsBySerialization(update, current))
            {
                media.SetVideoEncoderConfiguration(update, context);
            }
        }

        public bool GetIsAudioEncoderConfigurationCompatible(string profileToken, Context context)
        {
            // True only when the profile already has an audio encoder; nothing is added.
            return GetProfileConfiguration(profileToken, context)?.AudioEncoderConfiguration != null;
        }

        /// <summary>Adds the first compatible audio encoder to a profile that has none.</summary>
        public void SetCompatibleAudioEncoderConfiguration(string profileToken, Context context)
        {
            // The result of AddFirstCompatible is dropped, so a profile left without an encoder is
            // not reported here.
            AddFirstCompatible(profileToken, x => x?.AudioEncoderConfiguration,
                x => x.GetCompatibleAudioEncoderConfigurations(profileToken, context),
                (x, token) => x.AddAudioEncoderConfiguration(profileToken, token, context), context);
        }

        public AudioOutput[] GetAudioOutputs(Context context)
        {
            return GetMediaClient(context).GetAudioOutputs(context);
        }

        public IEnumerable<AudioDecoderConfiguration> GetAudioDecoderConfigurations(Context context)
        {
            return GetMediaClient(context).GetAudioDecoderConfigurations(context);
        }

        /// <summary>Whether the profile has, or now has, an audio output configuration.</summary>
        public bool SetupAudioOutput(string profileToken, Context context)
        {
            return AddFirstCompatible(profileToken, x => x?.AudioOutputConfiguration,
                x => x.GetCompatibleAudioOutputConfigurations(profileToken, context),
                (x, token) => x.AddAudioOutputConfiguration(profileToken, token, context), context);
        }

        /// <summary>Whether the profile has, or now has, an audio decoder configuration.</summary>
        public bool SetupAudioDecoder(string profileToken, Context context)
        {
            return AddFirstCompatible(profileToken, x => x?.AudioDecoderConfiguration,
                x => x.GetCompatibleAudioDecoderConfigurations(profileToken, context),
                (x, token) => x.AddAudioDecoderConfiguration(profileToken, token, context), context);
        }

        public IEnumerable<string> GetAudioSources(Context context)
        {
            // Null when the device returns no list.
            return GetMediaClient(context).GetAudioSources(context)?.Select(x => x.token);
        }

        /// <summary>
        /// Whether the profile has, or now has, the configuration that <paramref name="current"/> reads from it: when it has none, the
        /// first of the <paramref name="compatible"/> ones is added.
        /// </summary>
        private bool AddFirstCompatible(string profileToken, Func<Profile, ConfigurationEntity> current,
            Func<MediaClient10, ConfigurationEntity[]> compatible, Action<MediaClient10, string> add, Context context)
        {
            var media = GetMediaClient(context);
            // The lambdas read with ?., so a profile the device does not return counts as having
            // no configuration.
            if (current(media.GetProfile(profileToken, context)) != null)
            {
                return true;
            }

            // Only the first compatible configuration is tried. If there is none, the method
            // returns false and nothing changes.
            var configuration = compatible(media)?.FirstOrDefault();
            if (configuration == null)
            {
                return false;
            }

            // Added by token. After this the method answers true without reading the profile
            // again.
            add(media, configuration.token);
            return true;
        }

        #endregion

        #region PTZ

        public PtzClient20 GetPtzClient(Context context)
        {
            return GetClient<PtzClient20>(Namespaces.Ptz, context) ?? throw new OnvifException("PTZ service is not available");
        }

        public PtzCapabilityFlag GetPtzCapabilities(string profileToken, Context context)
        {
            var flags = PtzCapabilityFlag.None;
            // Without a PTZ configuration or a PTZ service the node is null, and none of the node
            // flags below are set.
            var node = GetPtzNode(profileToken, context);
            var spaces = node?.SupportedPTZSpaces;
            // Each flag is set independently from the node: velocity spaces for continuous
            // pan/tilt and zoom, the FOV translation space, a preset count above zero, and home
            // support.
            if (spaces?.ContinuousPanTiltVelocitySpace?.Any() == true)
            {
                flags |= PtzCapabilityFlag.PanTilt;
            }

            if (spaces?.ContinuousZoomVelocitySpace?.Any() == true)
            {
                flags |= PtzCapabilityFlag.Zoom;
            }

            if (spaces?.RelativePanTiltTranslationSpace?.Any(x => x.URI == FovTranslationSpace) == true)
            {
                flags |= PtzCapabilityFlag.PanTiltTranslationFov;
            }

            if (node?.MaximumNumberOfPresets > 0)
            {
                flags |= PtzCapabilityFlag.Presets;
            }

            if (node?.HomeSupported == true)
            {
                flags |= PtzCapabilityFlag.Home;
            }

            // Focus comes from the imaging service, not the PTZ node. It is set when the profile's
            // video source reports continuous focus move options.
            try
            {
                if (GetImagingClient(profileToken, context, out var videoSourceToken)?.GetMoveOptions(videoSourceToken, context)?.Continuous != null)
                {
                    flags |= PtzCapabilityFlag.Focus;
                }
            }
            catch (OnvifFaultException e)
            {
                // A device fault while probing focus is only logged, so the other flags are still
                // returned; other exceptions propagate.
                Logger.Default.LogDebug(e);
            }

            return flags;
        }

        public IList<PTZPreset> GetPresets(string profileToken, Context context)
        {
            return GetPtzClient(context).GetPresets(profileToken, context);
        }

        public void GotoHomePosition(string profileToken, Context context)
        {
            GetPtzClient(context).GotoHomePosition(profileToken, context);
        }

        public void GotoPreset(string profileToken, string presetToken, Context context)
        {
            GetPtzClient(context).GotoPreset(profileToken, presetToken, context);
        }

        /// <summary>Saves the position as preset number <paramref name="index"/>: over the preset there, or as a new one.</summary>
        public void SavePreset(string profileToken, int index, string name, Context context)
        {
            var presets = GetPresets(profileToken, context);
            // index counts presets in the order the device returns them. For example, with 3
            // presets, index 1 overwrites the second one, while index 5 passes no token, so the
            // device creates a new preset.
            GetPtzClient(context).SetPreset(profileToken, name, index < presets.Count ? presets[index].token : null, context);
        }

        public void RemovePreset(string profileToken, int index, string name, Context context)
        {
            var presets = GetPresets(profileToken, context);
            // An index past the end of the list removes nothing.
            if (index < presets.Count)
            {
                GetPtzClient(context).RemovePreset(profileToken, presets[index].token, context);
            }
        }

        /// <summary>The largest continuous velocities of the profile's PTZ node.</summary>
        public PtzSpeed GetContinousPtzSpeed(string profileToken, Context context)
        {
            var spaces = GetPtzNode(profileToken, context)?.SupportedPTZSpaces;
            // Only the first space of each kind is read; a missing space or range gives 0 for that
            // axis.
            var panTilt = spaces?.ContinuousPanTiltVelocitySpace?.FirstOrDefault();
            var zoom = spaces?.ContinuousZoomVelocitySpace?.FirstOrDefault();
            return new PtzSpeed
            {
                Pan = panTilt?.XRange?.Max ?? 0,
                Tilt = panTilt?.YRange?.Max ?? 0,
                Zoom = zoom?.XRange?.Max ?? 0
            };
        }

        public void ContinuousMove(string profileToken, PtzSpeed speed, Context context)
        {
            GetPtzClient(context).ContinuousMove(profileToken, new PTZSpeed
            {
                PanTilt = speed.Pan != 0 || speed.Tilt != 0 ? new Vector2D { x = (float)speed.Pan, y = (float)speed.Tilt } : null,
                Zoom = speed.Zoom != 0 ? new Vector1D { x = (float)speed.Zoom } : null
            }, context);
        }

        public void StopMove(string profileToken, bool panTilt, bool zoom, Context context)
        {
            // panTilt and zoom are passed through to choose which motions stop.
            GetPtzClient(context).Stop(profileToken, panTilt, zoom, context);
        }

        private PTZNode GetPtzNode(string profileToken, Context context)
        {
            // Goes from the profile to its PTZ configuration to the node token; a gap at any step
            // gives null rather than an error.
            var nodeToken = GetProfileConfiguration(profileToken, context)?.PTZConfiguration?.NodeToken;
            // Uses GetClient, not GetPtzClient, so a device without PTZ yields null instead of
            // throwing.
            return nodeToken == null ? null : GetClient<PtzClient20>(Namespaces.Ptz, context)?.GetNode(nodeToken, context);
        }

        #endregion

        #region Imaging

        public void SetAutoFocus(string profileToken, bool auto, Context context)
        {
            // Does nothing when the profile has no video source or the device has no imaging
            // service.
            GetImagingClient(profileToken, context, out var videoSourceToken)
                ?.SetAutoFocusMode(videoSourceToken, auto ? Tt.AutoFocusMode.AUTO : Tt.AutoFocusMode.MANUAL, context);
        }

        /// <summary>Moves the focus at <paramref name="speed"/> (-1..1) of the device's fastest continuous focus.</summary>
        public void ContinousFocus(string profileToken, double speed, Context context)
        {
            // Throws both when the profile has no video source and when the imaging service is
            // missing.
            var imaging = GetImagingClient(profileToken, context, out var videoSourceToken)
                          ?? throw new OnvifException("Imaging service is not available");
            // speed is scaled by the device's largest continuous focus speed. For example, speed
            // 0.5 with a range max of 8 sends 4; with no range, the speed is sent unchanged.
            var range = imaging.GetMoveOptions(videoSourceToken, context)?.Continuous?.Speed;
            imaging.Move(videoSourceToken, new FocusMove { Continuous = new ContinuousFocus { Speed = (float)speed * (range?.Max ?? 1) } },
                context);
        }

        public void StopFocus(string profileToken, Context context)
        {
            // Does nothing in the same cases as SetAutoFocus.
            GetImagingClient(profileToken, context, out var videoSourceToken)?.Stop(videoSourceToken, context);
        }

        public ImagingConfiguration GetImagingSettings(string videoSourceToken, Context context)
        {
            // These three calls take a video source token directly and throw when the imaging
            // service is missing.
            return GetImagingClient(context).GetImagingSettings(videoSourceToken, context).ToImagingSettings();
        }

        public ImagingConfigurationOptions GetImagingOptions(string videoSourceToken, Context context)
        {
            return GetImagingClient(context).GetOptions(videoSourceToken, context).ToImagingOptions();
        }

        public void SetImagingSettings(string videoSourceToken, ImagingConfiguration configuration, bool forcePersistence, Context context)
        {
            GetImagingClient(context).SetImagingSettings(videoSourceToken, configuration.ToImagingSettings20(), forcePersistence, context);
        }

        private IImagingClient GetImagingClient(Context context)
        {
            return GetClient<ImagingClient10>(Namespaces.Imaging, context) ?? throw new OnvifException("Imaging service is not available");
        }

        private IImagingClient GetImagingClient(string profileToken, Context context, out string videoSourceToken)
        {
            // The video source token comes from the profile's video source configuration. When it
            // is null, null is returned without looking up the service.
            videoSourceToken = GetProfileConfiguration(profileToken, context)?.VideoSourceConfiguration?.SourceToken;
            return videoSourceToken == null ? null : GetClient<ImagingClient10>(Namespaces.Imaging, context);
        }

        #endregion

        #region Analytics, search and replay

        /// <summary>The analytics rules configured on the device's profiles.</summary>
        public IEnumerable<VcaRuleDef> GetVcaRuleDefs(Context context)
        {
            // Null means no analytics service; an empty list means the service exists but no rules
            // were found.
            var service = GetService(Namespaces.Analytics, context);
            if (service == null)
            {
                return null;
            }

            // A major version of 2 or above picks the 2.0 rule engine; a lower or unknown version
            // picks 1.0.
            var ruleEngine = service.Version?.Major >= 2
                ? (IRuleEngineClient)GetClient<RuleEngineClient20>(Namespaces.Analytics, context)
                : GetClient<RuleEngineClient10>(Namespaces.Analytics, context);
            // Analytics configurations shared by several profiles are queried once. Each rule's
            // Name serves as both Id and Title, and ToList runs all the calls immediately.
            return GetMediaClient(context).GetProfiles(context)
                .Select(x => x.VideoAnalyticsConfiguration?.token)
                .Where(x => x != null)
                .Distinct()
                .SelectMany(x => ruleEngine.GetRules(x, context) ?? new Config[0])
                .Select(x => new VcaRuleDef { Id = x.Name, Title = x.Name })
                .ToList();
        }

        public SearchClient10 GetSearchClient10(Context context)
        {
            // Null when the device has no search service; the replay lookup below behaves the same
            // way.
            return GetClient<SearchClient10>(Namespaces.Search, context);
        }

        public ReplayClient10 GetReplayClient10(Context context)
        {
            return GetClient<ReplayClient10>(Namespaces.Replay, context);
        }

        #endregion

        #region Services

        private Service GetService(string serviceNamespace, Context context)
        {
            // Takes the first service whose namespace matches exactly.
            return GetDeviceClient(context).GetServices(context)?.FirstOrDefault(x => x.Namespace == serviceNamespace);
        }

        /// <summary>The client of a service, made once per device state, or null when the device lacks the service.</summary>
        private TClient GetClient<TClient>(string serviceNamespace, Context context)
            where TClient : class, IClient, new()
        {
            // The path is resolved before the cache is consulted, so a device without the service
            // gets null and no client is cached.
            var path = GetServicePath(serviceNamespace, context);
            if (path == null)
            {
                return null;
            }

            // Cached by the client type's name only, so each client type is built once per cache
            // entry, with the path found the first time.
            return context.GetOrCreate(CacheId.Client(typeof(TClient).Name), () =>
            {
                var client = new TClient();
                client.Initialize(path, _networkConfig, _clientConfig);
                return client;
            }, DeviceOnvif.CacheId.Device());
        }

        private static class CacheId
        {
            /// <summary>
            /// Cache keys in the Context for the time offset and for each client type.
            /// </summary>
            public static readonly Func<string> TimeOffset = () => "OnvifClient.TimeOffset()";

            public static readonly Func<string, string> Client = name => $"OnvifClient.Client({name})";
        }

        #endregion
    }
}
