/*
 * Drives a DeviceOnvif driver through the same calls the video server makes, against a Camera that
 * answers ONVIF requests on a free loopback port. The constructor starts one Camera per test.
 * Connect builds a driver in the order device config, channel data, channel activation, and
 * records it so Dispose can terminate it. The Handler collects every callback the driver makes:
 * transports, saved states, errors and VCA events. Tests then check both sides: what the Handler
 * received, and what the Camera logged in Received or changed in its own state.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using Newtonsoft.Json.Linq;
using OnvifDevice;
using VMSManagedDevices;
using VMSManagedDevices.Wcf.MessageContracts.Onvif;
using Xunit;
using DeviceOnvif = VMSManagedDevices.Onvif.DeviceOnvif;
using NetworkConfig = VMSManagedDevices.NetworkConfig;
using ConfigurationFlags = VMSManagedDevices.ConfigurationFlags;

namespace Garvanex.Tests.Onvif
{
    /// <summary>The driver's jobs as the video server calls them, against the camera stand-in.</summary>
    public class DeviceOnvifTests : IDisposable
    {
        /// <summary>
        /// A JSON array of two XPath conditions, so an event fires only when the topic contains
        /// VideoSource/MotionAlarm and a SimpleItem named State has the value true.
        /// </summary>
        private const string Motion = "[ \"/NotificationMessage/Topic[contains(., 'VideoSource/MotionAlarm')]\", \"//Data/SimpleItem[@Name='State' and @Value='true']\" ]";
        /// <summary>
        /// Channel data for channel 0: the main stream on Profile_1 with a frame rate limit of 12,
        /// the substream on Profile_2, and two motion events that share the Motion conditions but
        /// differ in MessageSource: one is read from the ONVIF pull point, the other from RTSP
        /// metadata.
        /// </summary>
        private const string ChannelData = "{ \"Channel_Onvif\": { \"MainStreamConfiguration\": { \"ProfileToken\": \"Profile_1\", \"VideoEncoderConfiguration\": { \"FrameRateLimit\": 12 } }, " +
            "\"SubStreamConfiguration\": { \"ProfileToken\": \"Profile_2\" } }, \"Channel_Rtsp\": { \"RtspStreamType\": \"RtpUnicastOverRtsp\" }, \"Channel_Events\": { \"Events\": [ " +
            "{ \"Uid\": \"motion-onvif\", \"Name\": \"Motion\", \"Type\": \"Tns1MotionAlarm\", \"IsEnabled\": true, \"MessageSource\": \"Onvif\", \"Conditions\": " + Motion + " }, " +
            "{ \"Uid\": \"motion-rtsp\", \"Name\": \"Metadata motion\", \"Type\": \"Tns1MotionAlarm\", \"IsEnabled\": true, \"MessageSource\": \"Rtsp\", \"Conditions\": " + Motion + " } ] } }";

        private readonly Camera _camera;
        /// <summary>
        /// One Handler shared by Connect and ConnectAndWait; tests that need callbacks kept apart
        /// create their own.
        /// </summary>
        private readonly Handler _handler = new Handler();
        /// <summary>
        /// Every driver a test creates is added here, so Dispose can terminate it even when an
        /// assertion fails part way.
        /// </summary>
        private readonly List<DeviceOnvif> _devices = new List<DeviceOnvif>();

        public DeviceOnvifTests()
        {
            // Binding to port 0 lets the OS choose a free port; the listener is stopped at once so
            // the Camera can bind that port itself.
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            var port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            // The camera clock runs one hour ahead, which the edge recording test reads back as a
            // TimeOffset of about -3600 seconds.
            _camera = new Camera(port, "admin", "secret") { ClockOffset = TimeSpan.FromHours(1) };
            _camera.Start();
        }

        public void Dispose()
        {
            foreach (var device in _devices)
            {
                // An OnvifException from one driver is swallowed, so the remaining drivers are
                // still terminated and the Camera is still disposed.
                try
                {
                    device.Terminate();
                }
                catch (VMSManagedDevices.Onvif.OnvifException)
                {
                }
            }

            _camera.Dispose();
        }

        /// <summary>
        /// Makes the calls in the order device config, channel data, activation, and returns
        /// without waiting for the connection. RelayOutput_1 is configured as bistable and open
        /// when idle, which the connect test expects to find on the Camera. A non-null state is
        /// passed to SetConfigData as the channel's saved state.
        /// </summary>
        private DeviceOnvif Connect(string password = "secret", string state = null, Handler handler = null)
        {
            var device = new DeviceOnvif(new Model(new Dictionary<string, string>()), handler ?? _handler, 7);
            _devices.Add(device);
            device.SetDeviceConfig("camera", new NetworkConfig { Host = "127.0.0.1", Port = _camera.Port, User = "admin", Password = password },
                new List<DigitalOutputConfig> { new DigitalOutputConfig { Token = "RelayOutput_1", Mode = DigitalOutput.OutputMode.Bistable | DigitalOutput.OutputMode.OpenIdle } },
                "{ \"Device_Onvif\": { \"DisableCache\": false } }");
            device.SetConfigData(0, ChannelData, true, state);
            device.ActivateChannel(0, true);
            return device;
        }

        private DeviceOnvif ConnectAndWait()
        {
            var device = Connect();
            // A connection is done once the driver has reported a non-null transport; null entries
            // can also arrive, so they are filtered out.
            Assert.True(Wait(() => _handler.Transports.Any(x => x != null)), "transport");
            return device;
        }

        /// <summary>
        /// Polls every 50 ms until the condition holds or the time runs out; the default of 15
        /// seconds allows about 300 polls. The condition is evaluated once more at the end, so the
        /// result reflects the final state even if the deadline passed during the last sleep.
        /// </summary>
        private static bool Wait(Func<bool> condition, int seconds = 15)
        {
            var until = DateTime.UtcNow.AddSeconds(seconds);
            while (!condition() && DateTime.UtcNow < until)
            {
                Thread.Sleep(50);
            }

            return condition();
        }

        /// <summary>
        /// Serializes the anonymous request object to JSON for ExecuteDeviceCommand and fails the
        /// test, showing the driver's Message, if Success is false. It returns the whole response,
        /// so callers index ["Response"] themselves.
        /// </summary>
        private static JObject Command(DeviceOnvif device, object request)
        {
            var response = JObject.Parse(device.ExecuteDeviceCommand(0, JObject.FromObject(request).ToString()));
            Assert.True(response["Success"].Value<bool>(), response["Message"]?.ToString());
            return response;
        }

        [Fact]
        public void Connect_reads_the_clock_finds_the_services_and_sets_the_relay_outputs()
        {
            // The saved state is malformed JSON, and the driver must still connect and configure
            // the relays.
            Connect(state: "{ not a saved state");
            Assert.True(Wait(() => _camera.RelayOutputs["RelayOutput_1"].Mode == RelayMode.Bistable));
            Assert.Equal(RelayIdleState.open, _camera.RelayOutputs["RelayOutput_1"].IdleState);
            Assert.Equal("PT2S", _camera.RelayOutputs["RelayOutput_1"].DelayTime);
            // RelayOutput_2 is not in the driver's digital output config, so it keeps the Camera's
            // monostable mode.
            Assert.Equal(RelayMode.Monostable, _camera.RelayOutputs["RelayOutput_2"].Mode);
            Assert.True(Wait(() => _camera.Received.Contains("GetServices")));
            // Both IndexOf calls run under the list's lock, because the Camera can still be
            // appending requests.
            lock (_camera.Received)
            {
                // The clock is read before the relay outputs are set.
                Assert.True(_camera.Received.IndexOf("GetSystemDateAndTime") < _camera.Received.IndexOf("SetRelayOutputSettings"));
            }
        }

        [Fact]
        public void Channel_transport_carries_both_streams_and_audio_and_a_saved_state_starts_at_once()
        {
            ConnectAndWait();
            var transport = _handler.Transports.Last(x => x != null);
            // The Camera serves RTSP on 554 and the stream path comes from Profile_1, the main
            // stream token in ChannelData.
            Assert.Equal(("127.0.0.1", 554, "/Streaming/Profile_1?transport=RTSP", RtpMode.Rtsp), (transport.Host, transport.Port, transport.Path, transport.RtpMode));
            Assert.Equal("/Streaming/Profile_2?transport=RTSP", transport.SubstreamPath);
            Assert.True(transport.AudioEnabled);
            Assert.True(transport.AudioOutputEnabled);
            Assert.Equal("AudioEncoder_1", _camera.Profiles[0].AudioEncoderConfiguration.token);
            Assert.True(transport.RtspOptions.HasFlag(RtspOption.DigestAuthentication));
            // The frame rate limit of 12 comes from ChannelData; the width and bitrate are what
            // the Camera's profile holds after connecting.
            Assert.Equal((1920, 12, 4096), (_camera.Profiles[0].VideoEncoderConfiguration.Resolution.Width,
                _camera.Profiles[0].VideoEncoderConfiguration.RateControl.FrameRateLimit, _camera.Profiles[0].VideoEncoderConfiguration.RateControl.BitrateLimit));
            // Exactly one state is expected, and it is handed to a second driver below.
            var state = _handler.States.Single();

            var second = new Handler();
            var device = new DeviceOnvif(new Model(new Dictionary<string, string>()), second, 8);
            _devices.Add(device);
            device.SetDeviceConfig("camera", new NetworkConfig { Host = "127.0.0.1", Port = _camera.Port, User = "admin", Password = "secret" }, null, null);
            // This driver gets a saved state and is never activated, so it must report its
            // transport during SetConfigData itself; Single is therefore checked without Wait.
            device.SetConfigData(0, ChannelData, true, state);
            Assert.Equal(transport.Path, second.Transports.Single().Path);

            // The video server may activate the channel before it hands over the channel's data.
            var third = new Handler();
            device = new DeviceOnvif(new Model(new Dictionary<string, string>()), third, 9);
            _devices.Add(device);
            device.SetDeviceConfig("camera", new NetworkConfig { Host = "127.0.0.1", Port = _camera.Port, User = "admin", Password = "secret" }, null, null);
            device.ActivateChannel(0, true);
            device.SetConfigData(0, ChannelData, true, null);
            Assert.True(Wait(() => third.Transports.Any(x => x != null)), "transport of a channel activated first");
        }

        [Fact]
        public void Wrong_password_reports_unauthorized_and_retries()
        {
            Connect("wrong");
            // At least two errors means the driver tried again after the first rejected login.
            Assert.True(Wait(() => _handler.Errors.Count >= 2));
            // Every error reports channel 0, the same error code, and the description
            // Unauthorized.
            Assert.All(_handler.Errors, x => Assert.Equal((0, unchecked((int)0x80070005), "Unauthorized"), x));
            Assert.Empty(_handler.Transports.Where(x => x != null));
        }

        [Fact]
        public void Configuration_data_lists_channels_profiles_inputs_outputs_audio_and_rules()
        {
            var device = ConnectAndWait();
            // The device reports one channel.
            Assert.Equal(1, device.GetConfigurationData(DeviceConfigurationFlags.ChannelCount).ChannelCount);
            var data = device.GetConfigurationData(0, ConfigurationFlags.Configuration | ConfigurationFlags.DigitalOutput | ConfigurationFlags.AudioInput | ConfigurationFlags.VcaRuleDef);
            Assert.Equal(new[] { "Profile_1", "Profile_2" },
                JObject.Parse(data.Configuration).SelectTokens("Channel_Onvif.VideoSourceConfiguration.ProfileConfigurations[*].Token").Select(x => (string)x));
            // DefaultPort reflects the Camera's RTSP port.
            Assert.Equal(554, JObject.Parse(data.Configuration)["Channel_Rtsp"]["DefaultPort"].Value<int>());
            Assert.Equal(DigitalOutput.OutputMode.Bistable | DigitalOutput.OutputMode.OpenIdle, data.DigitalOutputs.Single(x => x.Token == "RelayOutput_1").Mode);
            Assert.Equal(new[] { "DigitalInput_1", "DigitalInput_2" }, data.DigitalInputs.Select(x => x.Token));
            Assert.Equal("AudioSource_1", data.AudioInputs.Single().Id);
            // The Camera's own rule is followed by one rule definition for each event Uid in
            // ChannelData.
            Assert.Equal(new[] { "MyMotionDetectorRule", "motion-onvif", "motion-rtsp" }, data.VcaRuleDefs.Select(x => x.Id));
        }

        [Fact]
        public void Ptz_presets_moves_and_home()
        {
            var device = ConnectAndWait();
            Assert.Equal(PtzCapabilityFlag.PanTilt | PtzCapabilityFlag.Zoom | PtzCapabilityFlag.Presets | PtzCapabilityFlag.Home |
                         PtzCapabilityFlag.Focus | PtzCapabilityFlag.PanTiltTranslationFov, device.GetPtzCapabilityFlags(0));
            Assert.Equal(PtzViewPointCapabilityFlag.PanTilt, device.GetPtzViewPointCapabilityFlags(0));
            device.SavePtzPreset(0, 0, "Door", PtzPresetSaveFlags.Save);
            device.PanTiltTo(0, 0, 0.75, 0.25);
            // The exact position the Camera stores after PanTiltTo with these arguments.
            Assert.Equal((0.05f, 0.05f), (_camera.Position.PanTilt.x, _camera.Position.PanTilt.y));
            device.SavePtzPreset(0, 1, "Gate", PtzPresetSaveFlags.Save);
            // Saving to index 1 again renames that preset instead of adding one, so the count
            // stays at two.
            device.SavePtzPreset(0, 1, "Gate 2", PtzPresetSaveFlags.Save);
            Assert.Equal(new[] { "Door", "Gate 2" }, Enumerable.Range(0, device.GetPtzPresetCount(0)).Select(i => device.GetPtzPresetName(0, i)));
            device.ActivatePtzPreset(0, 0);
            // Activating preset 0 (Door, saved at the start) moves the pan back to 0.
            Assert.Equal(0f, _camera.Position.PanTilt.x);

            device.SetPtzProperty(0, PTZControlProperty.Pan, PtzPropertySetMode.ContinuousMoveStart, 0.5, 0);
            device.SetPtzProperty(0, PTZControlProperty.Zoom, PtzPropertySetMode.ContinuousMoveStart, -1, 0);
            Assert.Equal((0.5f, 0f, -1f), (_camera.Velocity.PanTilt.x, _camera.Velocity.PanTilt.y, _camera.Velocity.Zoom.x));
            // Stopping pan clears only the pan/tilt velocity; the zoom movement started above
            // keeps running.
            device.SetPtzProperty(0, PTZControlProperty.Pan, PtzPropertySetMode.ContinuousMoveStop, 0, 0);
            Assert.Null(_camera.Velocity.PanTilt);
            Assert.NotNull(_camera.Velocity.Zoom);

            // Removing index 0 shifts the remaining presets down, so Gate 2 becomes index 0.
            device.SavePtzPreset(0, 0, null, PtzPresetSaveFlags.Remove);
            Assert.Equal("Gate 2", device.GetPtzPresetName(0, 0));
            device.ActivatePtzPreset(0, 0);
            device.PtzReset(0);
            Assert.Equal(0f, _camera.Position.PanTilt.y);
            // A continuous focus move sets the focus speed and also switches the Camera's auto
            // focus to manual.
            device.SetPtzProperty(0, PTZControlProperty.Focus, PtzPropertySetMode.ContinuousMoveStart, 0.5, 0);
            Assert.Equal(0.5f, _camera.FocusSpeed);
            Assert.Equal(AutoFocusMode.MANUAL, _camera.ImagingSettings.Focus.AutoFocusMode);
            device.SetPtzProperty(0, PTZControlProperty.Focus, PtzPropertySetMode.ContinuousMoveStop, 0, 0);
            Assert.Equal(0f, _camera.FocusSpeed);
        }

        [Fact]
        public void Imaging_network_and_relay_commands()
        {
            var device = ConnectAndWait();
            // A request without DeviceCommand fails. It is sent directly, because Command would
            // fail the test on Success false.
            Assert.False(JObject.Parse(device.ExecuteDeviceCommand(0, "{ \"Index\": 7 }"))["Success"].Value<bool>());
            var imaging = Command(device, new { DeviceCommand = "GetImagingConfiguration" })["Response"];
            Assert.Equal(100, imaging["ImagingConfigurationOptions"]["Brightness"]["Max"].Value<int>());
            // The configuration is changed in the JSON the driver returned and sent back whole.
            imaging["ImagingConfiguration"]["Brightness"] = 70;
            var set = Command(device, new { DeviceCommand = "SetImagingConfiguration", ImagingConfiguration = imaging["ImagingConfiguration"] });
            Assert.Equal(70, set["Response"]["ImagingConfiguration"]["Brightness"].Value<int>());
            Assert.Equal(70f, _camera.ImagingSettings.Brightness);
            // MaxGain was not edited, so its value of 100 must still be there after the round
            // trip.
            Assert.Equal(100f, _camera.ImagingSettings.Exposure.MaxGain);

            var network = Command(device, new { DeviceCommand = "GetNetworkSettings" })["Response"];
            Assert.Equal("eth0", network["NetworkInterfaceSettings"][0]["Token"].ToString());
            Command(device, new
            {
                DeviceCommand = "SetNetworkSettings",
                NetworkInterfaceSettings = new { Token = "eth0", Dhcp = true, ManualAddress = new[] { new { Address = "127.0.0.2", Mask = 8 } } }
            });
            Assert.True(_camera.NetworkInterface.IPv4.Config.DHCP);
            Assert.Equal("127.0.0.2", _camera.NetworkInterface.IPv4.Config.Manual.Single().Address);
            // Changing network settings makes the Camera reboot once; Shutdown below raises the
            // count to 2.
            Assert.Equal(1, _camera.Reboots);
            Command(device, new { DeviceCommand = "SetNetworkDefaultGateway", DefaultGatewayAddress = new[] { "127.0.0.254" } });
            Assert.Equal(new[] { "127.0.0.254" }, _camera.DefaultGateway);
            Command(device, new { DeviceCommand = "Shutdown" });
            Assert.Equal(2, _camera.Reboots);

            // RelayOutput_1 is bistable: the driver sends the opposite state.
            device.SetDigitalOutputState("RelayOutput_1", true);
            Assert.Equal(RelayLogicalState.inactive, _camera.RelayStates["RelayOutput_1"]);
        }

        [Fact]
        public void Events_from_the_pull_point_and_the_metadata_stream_reach_the_host_and_messages_are_captured()
        {
            var device = ConnectAndWait();
            // Before monitoring starts, the captured message list is empty.
            Assert.Equal("[]", Command(device, new { DeviceCommand = "GetMessages", MaxCount = 10 })["Response"]["Messages"].ToString(Newtonsoft.Json.Formatting.None));
            // Turning monitoring on starts the pull point, so motion-onvif arrives, and enables
            // the metadata relay on the reported transport.
            device.UpdateMonitoringStatus(0, true);
            Assert.True(Wait(() => _handler.Events.Contains((0, "motion-onvif"))));
            Assert.True(_handler.Transports.Last().MetaStreamRelayEnabled);

            // The {0} placeholder is filled with the State value. Only "true" matches the second
            // XPath in Motion, so the "false" message must raise no event.
            var metadata = "<tt:MetadataStream xmlns:tt=\"http://www.onvif.org/ver10/schema\" xmlns:wsnt=\"http://docs.oasis-open.org/wsn/b-2\"><tt:Event>" +
                           "<wsnt:NotificationMessage><wsnt:Topic>tns1:VideoSource/MotionAlarm</wsnt:Topic><wsnt:Message><tt:Message><tt:Data>" +
                           "<tt:SimpleItem Name=\"State\" Value=\"{0}\"/></tt:Data></tt:Message></wsnt:Message></wsnt:NotificationMessage></tt:Event></tt:MetadataStream>";
            device.ProcessTransportCustomData(0, string.Format(metadata, "false"));
            Assert.DoesNotContain((0, "motion-rtsp"), _handler.Events);
            device.ProcessTransportCustomData(0, string.Format(metadata, "true"));
            Assert.Contains((0, "motion-rtsp"), _handler.Events);

            var messages = Command(device, new { DeviceCommand = "GetMessages", MaxCount = 10 })["Response"];
            Assert.Contains(messages["Messages"], x => x["Source"].ToString() == "Rtsp" && x["Xml"].ToString().Contains("Value=\"true\""));
            // Passing back the SessionId and Index from the first call returns only newer
            // messages, so the RTSP message captured earlier is not returned again.
            var next = Command(device, new { DeviceCommand = "GetMessages", MaxCount = 10, SessionId = messages["SessionId"], Index = messages["Index"] });
            Assert.Empty(next["Response"]["Messages"].Where(x => x["Source"].ToString() == "Rtsp"));
        }

        [Fact]
        public void Edge_recordings_come_with_replay_uris_and_the_camera_clock_offset()
        {
            var device = ConnectAndWait();
            // A one-day window reaches the Camera's recording; the five-minute window below finds
            // none.
            var data = device.GetEdgeRecordingData(0, DateTime.UtcNow.AddDays(-1), DateTime.UtcNow);
            var recording = data.Events.Single();
            Assert.Equal("rtsp://127.0.0.1:554/replay/Recording_1?stream=RTPUnicast&transport=UDP", recording.ReplayUri);
            Assert.Equal(_camera.Recording.EarliestRecording, recording.FromUtc);
            // The Camera clock is one hour ahead, giving an offset of about -3600 s with two
            // seconds of slack either way.
            Assert.InRange(data.TimeOffset.TotalSeconds, -3602, -3598);
            Assert.True(_camera.Received.Contains("GetEventSearchResults"));
            Assert.Empty(device.GetEdgeRecordingData(0, DateTime.UtcNow.AddMinutes(-5), DateTime.UtcNow).Events);
        }

        [Fact]
        public void Device_log_is_compressed_and_terminate_stops_the_driver()
        {
            var device = ConnectAndWait();
            device.UpdateMonitoringStatus(0, true);
            Assert.True(Wait(() => _camera.Received.Contains("PullMessages")));
            // The log comes back as base64 of gzip-compressed JSON, unpacked below.
            var compressed = device.GetDeviceLog("{ \"Level\": \"Information\" }", out var isCompressed);
            Assert.True(isCompressed);
            using (var reader = new StreamReader(new GZipStream(new MemoryStream(Convert.FromBase64String(compressed)), CompressionMode.Decompress)))
            {
                var log = JObject.Parse(reader.ReadToEnd());
                // DeviceId is the 7 that Connect passed to the constructor.
                Assert.Equal(7, log["DeviceId"].Value<int>());
                Assert.Contains(log["Lines"], x => x.ToString().Contains("TransportConfiguration changed"));
            }

            device.Terminate();
            // After Terminate the driver rejects further calls with an OnvifException.
            Assert.Throws<VMSManagedDevices.Onvif.OnvifException>(() => device.ActivateChannel(0, false));
            // The Camera counts one unsubscribe, so the pull point subscription started by
            // monitoring was ended.
            Assert.True(Wait(() => _camera.Unsubscribed == 1));
        }

        /// <summary>
        /// Records the driver's callbacks in lists that the tests read. Transports can hold null
        /// entries, so callers filter them.
        /// </summary>
        private class Handler
            : IDeviceEventHandler
        {
            public List<TransportConfigRtsp> Transports { get; } = new List<TransportConfigRtsp>();

            public List<string> States { get; } = new List<string>();

            public List<(int, int, string)> Errors { get; } = new List<(int, int, string)>();

            public List<(int, string)> Events { get; } = new List<(int, string)>();

            public void OnDeviceEvent(int channelId, DeviceEvents deviceEvents)
            {
                // Events is locked because tests read it with Wait and Contains while the driver
                // can be adding events.
                lock (Events)
                {
                    // Each VCA event is recorded as its channel id and its key, which matches an
                    // event Uid such as motion-onvif.
                    Events.AddRange(deviceEvents.VcaEvents.Select(x => (channelId, x.Key)));
                }
            }

            public void OnChannelError(int channelId, int errorCode, string description) => Errors.Add((channelId, errorCode, description));

            public void OnChannelStateUpdated(int channelId, string state) => States.Add(state);

            public void OnTransportConfigurationUpdated(int channelId, TransportConfigRtsp transportConfig) => Transports.Add(transportConfig);
        }
    }
}
