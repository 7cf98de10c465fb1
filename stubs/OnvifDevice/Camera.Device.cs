// Stand-in for an ONVIF camera: the device, media, PTZ, DeviceIO and search operations and the state the driver sets.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;

using VMSManagedDevices.Wcf.MessageContracts.Onvif;
using VMSManagedDevices.Wcf.MessageContracts.Onvif.Ver10.Device;
using VMSManagedDevices.Wcf.MessageContracts.Onvif.Ver10.DeviceIO;
using VMSManagedDevices.Wcf.MessageContracts.Onvif.Ver10.Media;
using VMSManagedDevices.Wcf.MessageContracts.Onvif.Ver10.Search;
using VMSManagedDevices.Wcf.MessageContracts.Onvif.Ver20.PTZ;

namespace OnvifDevice
{
    public partial class Camera
    {
        private const string GenericSpace = "http://www.onvif.org/ver10/tptz/PanTiltSpaces/";
        private readonly Dictionary<string, string[]> _searches = new Dictionary<string, string[]>();
        private readonly DateTime _started = DateTime.UtcNow;
        private int _presetCount;
        private int _searchCount;

        /// <summary>How far the camera's clock is ahead of this machine's.</summary>
        public TimeSpan ClockOffset { get; set; }

        /// <summary>The media profiles: Profile_1 (main stream, with PTZ and analytics) and Profile_2 (sub stream), both on VideoSource_1.</summary>
        public List<Profile> Profiles { get; } = new List<Profile>
        {
            NewProfile("Profile_1", 1920, 1080, true),
            NewProfile("Profile_2", 640, 360, false)
        };

        public List<PTZPreset> Presets { get; } = new List<PTZPreset>();

        /// <summary>Where the camera points (generic spaces), moved by presets, home and relative and absolute moves.</summary>
        public PTZVector Position { get; private set; } = NewVector(0, 0, 0);

        /// <summary>The continuous move under way; null members are stopped.</summary>
        public PTZSpeed Velocity { get; private set; } = new PTZSpeed();

        public Dictionary<string, RelayOutputSettings> RelayOutputs { get; } = new Dictionary<string, RelayOutputSettings>
        {
            ["RelayOutput_1"] = new RelayOutputSettings { Mode = RelayMode.Monostable, DelayTime = "PT2S", IdleState = RelayIdleState.closed },
            ["RelayOutput_2"] = new RelayOutputSettings { Mode = RelayMode.Monostable, DelayTime = "PT2S", IdleState = RelayIdleState.closed }
        };

        public Dictionary<string, RelayLogicalState> RelayStates { get; } = new Dictionary<string, RelayLogicalState>();

        public NetworkInterface NetworkInterface { get; } = new NetworkInterface
        {
            token = "eth0",
            Enabled = true,
            IPv4 = new IPv4NetworkInterface
            {
                Enabled = true,
                Config = new IPv4Configuration { DHCP = false, Manual = new[] { new PrefixedIPv4Address { Address = "127.0.0.1", PrefixLength = 8 } } }
            }
        };

        public string[] DefaultGateway { get; private set; } = { "127.0.0.1" };

        public int Reboots { get; private set; }

        /// <summary>The one recording, of Profile_1, from two hours before the start until ten minutes before it (camera clock).</summary>
        public RecordingInformation Recording => new RecordingInformation
        {
            RecordingToken = "Recording_1",
            EarliestRecording = _started + ClockOffset - TimeSpan.FromHours(2),
            EarliestRecordingSpecified = true,
            LatestRecording = _started + ClockOffset - TimeSpan.FromMinutes(10),
            LatestRecordingSpecified = true,
            Content = "Profile_1"
        };

        private void AddDevice()
        {
            On<GetSystemDateAndTimeRequest>(Namespaces.Device, "GetSystemDateAndTime", (r, e) =>
            {
                var now = DateTime.UtcNow + ClockOffset;
                return new GetSystemDateAndTimeResponse
                {
                    SystemDateAndTime = new SystemDateTime
                    {
                        DateTimeType = "Manual",
                        UTCDateTime = new OnvifDateTime
                        {
                            Date = new Date { Year = now.Year, Month = now.Month, Day = now.Day },
                            Time = new Time { Hour = now.Hour, Minute = now.Minute, Second = now.Second }
                        }
                    }
                };
            });
            On<GetServicesRequest>(Namespaces.Device, "GetServices", (r, e) => new GetServicesResponse
            {
                Service = new[]
                {
                    (Namespaces.Device, "device_service", 2), (Namespaces.Media, "media", 2), (Namespaces.Ptz, "ptz", 2),
                    (Namespaces.Imaging, "imaging", 2), (Namespaces.Events, "events", 2), (Namespaces.DeviceIO, "deviceio", 2),
                    (Namespaces.Search, "search", 2), (Namespaces.Replay, "replay", 2), (Namespaces.Analytics, "analytics", 2)
                }.Select(x => new Service
                {
                    Namespace = x.Item1, XAddr = $"http://127.0.0.1:{Port}/onvif/{x.Item2}", Version = new OnvifVersion { Major = x.Item3 }
                }).ToArray()
            });
            On<GetDeviceInformationRequest>(Namespaces.Device, "GetDeviceInformation", (r, e) => new GetDeviceInformationResponse
            {
                Manufacturer = "Garvanex", Model = "OnvifDevice", FirmwareVersion = "1.0", SerialNumber = "0001", HardwareId = "1"
            });
            On<GetNetworkProtocolsRequest>(Namespaces.Device, "GetNetworkProtocols", (r, e) => new GetNetworkProtocolsResponse
            {
                NetworkProtocols = new[]
                {
                    new NetworkProtocol { Name = NetworkProtocolType.HTTP, Enabled = true, Port = new[] { Port } },
                    new NetworkProtocol { Name = NetworkProtocolType.RTSP, Enabled = true, Port = new[] { 554 } }
                }
            });
            On<GetRelayOutputsRequest>(Namespaces.Device, "GetRelayOutputs", (r, e) => new GetRelayOutputsResponse
            {
                RelayOutputs = RelayOutputs.Select(x => new RelayOutput { token = x.Key, Properties = x.Value }).ToArray()
            });
            On<SetRelayOutputSettingsRequest>(Namespaces.Device, "SetRelayOutputSettings", (r, e) =>
            {
                RelayOutputs[Relay(r.RelayOutputToken)] = r.Properties;
                return new SetRelayOutputSettingsResponse();
            });
            On<SetRelayOutputStateRequest>(Namespaces.Device, "SetRelayOutputState", (r, e) =>
            {
                // Only the logical state is stored: a monostable relay on an ONVIF device returns
                // to its idle state once DelayTime passes, but here the stored state stays until
                // the next call.
                RelayStates[Relay(r.RelayOutputToken)] = r.LogicalState;
                return new SetRelayOutputStateResponse();
            });
            On<GetNetworkInterfacesRequest>(Namespaces.Device, "GetNetworkInterfaces", (r, e) => new GetNetworkInterfacesResponse
            {
                NetworkInterfaces = new[] { NetworkInterface }
            });
            On<SetNetworkInterfacesRequest>(Namespaces.Device, "SetNetworkInterfaces", (r, e) =>
            {
                if (r.InterfaceToken != NetworkInterface.token)
                {
                    throw new FaultException("InvalidNetworkInterface", "Unknown interface " + r.InterfaceToken, null);
                }

                var config = NetworkInterface.IPv4.Config;
                config.DHCP = r.NetworkInterface?.IPv4?.DHCPSpecified == true ? r.NetworkInterface.IPv4.DHCP : config.DHCP;
                config.Manual = r.NetworkInterface?.IPv4?.Manual ?? config.Manual;
                return new SetNetworkInterfacesResponse { RebootNeeded = true };
            });
            On<GetNetworkDefaultGatewayRequest>(Namespaces.Device, "GetNetworkDefaultGateway", (r, e) => new GetNetworkDefaultGatewayResponse
            {
                NetworkGateway = new NetworkGateway { IPv4Address = DefaultGateway }
            });
            On<SetNetworkDefaultGatewayRequest>(Namespaces.Device, "SetNetworkDefaultGateway", (r, e) =>
            {
                DefaultGateway = r.IPv4Address ?? new string[0];
                return new SetNetworkDefaultGatewayResponse();
            });
            On<SystemRebootRequest>(Namespaces.Device, "SystemReboot", (r, e) =>
            {
                // SystemReboot here only counts in Reboots and answers at once, where an ONVIF
                // device would restart and be unreachable for a while.
                Reboots++;
                return new SystemRebootResponse { Message = "Rebooting" };
            });
            On<GetServiceCapabilitiesRequest>(Namespaces.DeviceIO, "GetServiceCapabilities", (r, e) => new GetServiceCapabilitiesResponse
            {
                Capabilities = new DeviceIOCapabilities { DigitalInputs = 2, RelayOutputs = RelayOutputs.Count }
            });
            On<GetDigitalInputsRequest>(Namespaces.DeviceIO, "GetDigitalInputs", (r, e) => new GetDigitalInputsResponse
            {
                DigitalInputs = new[] { new DigitalInput { token = "DigitalInput_1" }, new DigitalInput { token = "DigitalInput_2" } }
            });
        }

        private void AddMedia()
        {
            On<GetProfilesRequest>(Namespaces.Media, "GetProfiles", (r, e) => new GetProfilesResponse { Profiles = Profiles.ToArray() });
            On<GetProfileRequest>(Namespaces.Media, "GetProfile", (r, e) => new GetProfileResponse { Profile = FindProfile(r.ProfileToken) });
            On<GetVideoSourceConfigurationsRequest>(Namespaces.Media, "GetVideoSourceConfigurations", (r, e) => new GetVideoSourceConfigurationsResponse
            {
                Configurations = new[] { Profiles[0].VideoSourceConfiguration }
            });
            On<SetVideoEncoderConfigurationRequest>(Namespaces.Media, "SetVideoEncoderConfiguration", (r, e) =>
            {
                var profile = Profiles.FirstOrDefault(x => x.VideoEncoderConfiguration.token == r.Configuration?.token)
                              ?? throw new FaultException("NoConfig", "Unknown video encoder configuration", null);
                profile.VideoEncoderConfiguration = r.Configuration;
                return new SetVideoEncoderConfigurationResponse();
            });
            On<GetStreamUriRequest>(Namespaces.Media, "GetStreamUri", (r, e) => new GetStreamUriResponse
            {
                MediaUri = new MediaUri
                {
                    Uri = $"rtsp://127.0.0.1:554/Streaming/{FindProfile(r.ProfileToken).token}?transport={r.StreamSetup?.Transport?.Protocol}",
                    Timeout = "PT0S"
                }
            });
            On<GetAudioSourcesRequest>(Namespaces.Media, "GetAudioSources", (r, e) => new GetAudioSourcesResponse
            {
                AudioSources = new[] { new AudioSource { token = "AudioSource_1", Channels = 1 } }
            });
            On<GetAudioOutputsRequest>(Namespaces.Media, "GetAudioOutputs", (r, e) => new GetAudioOutputsResponse
            {
                AudioOutputs = new[] { new AudioOutput { token = "AudioOutput_1" } }
            });
            var encoder = new AudioEncoderConfiguration { token = "AudioEncoder_1", Name = "G711", Encoding = AudioEncoding.G711, Bitrate = 64, SampleRate = 8 };
            var output = new AudioOutputConfiguration { token = "AudioOutputConfig_1", Name = "Speaker", OutputToken = "AudioOutput_1" };
            var decoder = new AudioDecoderConfiguration { token = "AudioDecoderConfig_1", Name = "G711" };
            On<GetAudioDecoderConfigurationsRequest>(Namespaces.Media, "GetAudioDecoderConfigurations", (r, e) => new GetAudioDecoderConfigurationsResponse
            {
                Configurations = new[] { decoder }
            });
            On<GetCompatibleAudioEncoderConfigurationsRequest>(Namespaces.Media, "GetCompatibleAudioEncoderConfigurations", (r, e) =>
                new GetCompatibleAudioEncoderConfigurationsResponse { Configurations = new[] { encoder } });
            On<GetCompatibleAudioOutputConfigurationsRequest>(Namespaces.Media, "GetCompatibleAudioOutputConfigurations", (r, e) =>
                new GetCompatibleAudioOutputConfigurationsResponse { Configurations = new[] { output } });
            On<GetCompatibleAudioDecoderConfigurationsRequest>(Namespaces.Media, "GetCompatibleAudioDecoderConfigurations", (r, e) =>
                new GetCompatibleAudioDecoderConfigurationsResponse { Configurations = new[] { decoder } });
            On<AddAudioEncoderConfigurationRequest>(Namespaces.Media, "AddAudioEncoderConfiguration", (r, e) =>
            {
                FindProfile(r.ProfileToken).AudioEncoderConfiguration = encoder;
                return new AddAudioEncoderConfigurationResponse();
            });
            On<AddAudioOutputConfigurationRequest>(Namespaces.Media, "AddAudioOutputConfiguration", (r, e) =>
            {
                FindProfile(r.ProfileToken).AudioOutputConfiguration = output;
                return new AddAudioOutputConfigurationResponse();
            });
            On<AddAudioDecoderConfigurationRequest>(Namespaces.Media, "AddAudioDecoderConfiguration", (r, e) =>
            {
                FindProfile(r.ProfileToken).AudioDecoderConfiguration = decoder;
                return new AddAudioDecoderConfigurationResponse();
            });
        }

        private void AddPtz()
        {
            Space2DDescription Space2D(string uri) => new Space2DDescription { URI = GenericSpace + uri, XRange = Range(-1, 1), YRange = Range(-1, 1) };
            On<GetNodeRequest>(Namespaces.Ptz, "GetNode", (r, e) => new GetNodeResponse
            {
                PTZNode = new PTZNode
                {
                    token = r.NodeToken == "PTZNode_1" ? r.NodeToken : throw new FaultException("NoEntity", "Unknown PTZ node", null),
                    Name = "PTZ",
                    MaximumNumberOfPresets = 10,
                    HomeSupported = true,
                    SupportedPTZSpaces = new PTZSpaces
                    {
                        AbsolutePanTiltPositionSpace = new[] { Space2D("PositionGenericSpace") },
                        RelativePanTiltTranslationSpace = new[] { Space2D("TranslationGenericSpace"), Space2D("TranslationSpaceFov") },
                        ContinuousPanTiltVelocitySpace = new[] { Space2D("VelocityGenericSpace") },
                        ContinuousZoomVelocitySpace = new[] { new Space1DDescription { URI = "http://www.onvif.org/ver10/tptz/ZoomSpaces/VelocityGenericSpace", XRange = Range(-1, 1) } }
                    }
                }
            });
            On<GetPresetsRequest>(Namespaces.Ptz, "GetPresets", (r, e) =>
            {
                FindProfile(r.ProfileToken);
                lock (Presets)
                {
                    return new GetPresetsResponse { Preset = Presets.ToArray() };
                }
            });
            On<GotoPresetRequest>(Namespaces.Ptz, "GotoPreset", (r, e) =>
            {
                // Position jumps to the preset at once, where a camera would take time to get
                // there.
                Position = FindPreset(r.PresetToken).PTZPosition;
                return new GotoPresetResponse();
            });
            On<SetPresetRequest>(Namespaces.Ptz, "SetPreset", (r, e) =>
            {
                lock (Presets)
                {
                    // Nothing here holds the preset count to the node's MaximumNumberOfPresets of
                    // 10, which an ONVIF device enforces with a TooManyPresets fault.
                    var preset = r.PresetToken != null ? FindPreset(r.PresetToken) : new PTZPreset { token = "Preset_" + ++_presetCount };
                    preset.Name = r.PresetName ?? preset.Name ?? preset.token;
                    preset.PTZPosition = Position;
                    if (r.PresetToken == null)
                    {
                        Presets.Add(preset);
                    }

                    return new SetPresetResponse { PresetToken = preset.token };
                }
            });
            On<RemovePresetRequest>(Namespaces.Ptz, "RemovePreset", (r, e) =>
            {
                lock (Presets)
                {
                    Presets.Remove(FindPreset(r.PresetToken));
                }

                return new RemovePresetResponse();
            });
            On<GotoHomePositionRequest>(Namespaces.Ptz, "GotoHomePosition", (r, e) =>
            {
                Position = NewVector(0, 0, 0);
                return new GotoHomePositionResponse();
            });
            On<ContinuousMoveRequest>(Namespaces.Ptz, "ContinuousMove", (r, e) =>
            {
                // ContinuousMove only records Velocity, and Position never changes, while an ONVIF
                // camera keeps moving until Stop or the request's timeout.
                Velocity = new PTZSpeed { PanTilt = r.Velocity?.PanTilt ?? Velocity.PanTilt, Zoom = r.Velocity?.Zoom ?? Velocity.Zoom };
                return new ContinuousMoveResponse();
            });
            On<StopRequest>(Namespaces.Ptz, "Stop", (r, e) =>
            {
                Velocity = new PTZSpeed { PanTilt = r.PanTilt ? null : Velocity.PanTilt, Zoom = r.Zoom ? null : Velocity.Zoom };
                return new StopResponse();
            });
            On<RelativeMoveRequest>(Namespaces.Ptz, "RelativeMove", (r, e) =>
            {
                // A move in the field of view (-1..1 across the picture) turns by half the view, which here is 0.2 of the generic space.
                var scale = r.Translation?.PanTilt?.space == GenericSpace + "TranslationSpaceFov" ? 0.1f : 1;
                Position = NewVector(Position.PanTilt.x + scale * (r.Translation?.PanTilt?.x ?? 0), Position.PanTilt.y + scale * (r.Translation?.PanTilt?.y ?? 0),
                    Position.Zoom.x + (r.Translation?.Zoom?.x ?? 0));
                return new RelativeMoveResponse();
            });
            On<AbsoluteMoveRequest>(Namespaces.Ptz, "AbsoluteMove", (r, e) =>
            {
                if (r.Position?.PanTilt?.space != null && r.Position.PanTilt.space != GenericSpace + "PositionGenericSpace")
                {
                    throw new FaultException("SpaceNotSupported", "Unsupported position space " + r.Position.PanTilt.space, null);
                }

                Position = NewVector(r.Position?.PanTilt?.x ?? Position.PanTilt.x, r.Position?.PanTilt?.y ?? Position.PanTilt.y,
                    r.Position?.Zoom?.x ?? Position.Zoom.x);
                return new AbsoluteMoveResponse();
            });
        }

        private void AddSearch()
        {
            On<GetRecordingSummaryRequest>(Namespaces.Search, "GetRecordingSummary", (r, e) => new GetRecordingSummaryResponse
            {
                Summary = new RecordingSummary { DataFrom = Recording.EarliestRecording, DataUntil = Recording.LatestRecording, NumberRecordings = 1 }
            });
            On<FindRecordingsRequest>(Namespaces.Search, "FindRecordings", (r, e) =>
                new FindRecordingsResponse { SearchToken = NewSearch(r.Scope?.IncludedSources?.Select(x => x.Token).ToArray()) });
            On<GetRecordingSearchResultsRequest>(Namespaces.Search, "GetRecordingSearchResults", (r, e) => new GetRecordingSearchResultsResponse
            {
                ResultList = new FindRecordingResultList
                {
                    SearchState = SearchState.Completed,
                    RecordingInformation = Search(r.SearchToken)?.Contains(Recording.Content) != false ? new[] { Recording } : null
                }
            });
            On<FindEventsRequest>(Namespaces.Search, "FindEvents", (r, e) =>
                new FindEventsResponse { SearchToken = NewSearch(r.Scope?.IncludedRecordings) });
            On<GetEventSearchResultsRequest>(Namespaces.Search, "GetEventSearchResults", (r, e) => new GetEventSearchResultsResponse
            {
                ResultList = new FindEventResultList
                {
                    SearchState = SearchState.Completed,
                    Result = Search(r.SearchToken)?.Contains(Recording.RecordingToken) != false
                        ? new[] { new FindEventResult { RecordingToken = Recording.RecordingToken, TrackToken = "VideoTrack_1", Time = Recording.EarliestRecording.AddMinutes(30), Event = MotionAlarm(Recording.EarliestRecording.AddMinutes(30)) } }
                        : null
                }
            });
        }

        private string NewSearch(string[] scope)
        {
            var token = "Search_" + Interlocked.Increment(ref _searchCount);
            lock (_searches)
            {
                _searches[token] = scope;
            }

            return token;
        }

        private string[] Search(string token)
        {
            lock (_searches)
            {
                return _searches.TryGetValue(token ?? "", out var scope) ? scope : throw new FaultException("InvalidToken", "Unknown search " + token, null);
            }
        }

        private Profile FindProfile(string token)
        {
            return Profiles.FirstOrDefault(x => x.token == token) ?? throw new FaultException("NoProfile", "Unknown profile " + token, null);
        }

        private PTZPreset FindPreset(string token)
        {
            lock (Presets)
            {
                return Presets.FirstOrDefault(x => x.token == token) ?? throw new FaultException("NoToken", "Unknown preset " + token, null);
            }
        }

        private string Relay(string token)
        {
            return RelayOutputs.ContainsKey(token ?? "") ? token : throw new FaultException("RelayToken", "Unknown relay output " + token, null);
        }

        private static PTZVector NewVector(float pan, float tilt, float zoom)
        {
            return new PTZVector { PanTilt = new Vector2D { x = pan, y = tilt }, Zoom = new Vector1D { x = zoom } };
        }

        private static Profile NewProfile(string token, int width, int height, bool main)
        {
            return new Profile
            {
                token = token,
                Name = main ? "MainStream" : "SubStream",
                VideoSourceConfiguration = new VideoSourceConfiguration { token = "VideoSourceConfig_1", Name = "VideoSource", UseCount = 2, SourceToken = VideoSource },
                VideoEncoderConfiguration = new VideoEncoderConfiguration
                {
                    token = "VideoEncoder_" + token.Substring(8), Name = "H264", UseCount = 1, Encoding = VideoEncoding.H264, Quality = 5,
                    Resolution = new VideoResolution { Width = width, Height = height },
                    RateControl = new VideoRateControl { FrameRateLimit = 25, EncodingInterval = 1, BitrateLimit = main ? 4096 : 512 }
                },
                PTZConfiguration = main ? new PTZConfiguration { token = "PTZConfig_1", Name = "PTZ", UseCount = 1, NodeToken = "PTZNode_1" } : null,
                VideoAnalyticsConfiguration = main ? new VideoAnalyticsConfiguration { token = "VideoAnalytics_1", Name = "Analytics", UseCount = 1 } : null
            };
        }
    }
}
