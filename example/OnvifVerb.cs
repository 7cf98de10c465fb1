/*
 * Acts as the host of the ONVIF device driver for one camera: builds the driver with a model
 * filter and a printing event handler, sets device and channel configuration, activates channel 0
 * and waits up to 15 seconds for the handler to report a transport or an error. It then runs a
 * fixed sequence of steps, each printed as a result or as a failure without stopping the run, and
 * terminates the driver. The exit code is 2 for bad arguments, 1 if the handler saw any channel
 * error, else 0.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Threading;
using Newtonsoft.Json.Linq;
using VMSManagedDevices;
using DeviceOnvif = VMSManagedDevices.Onvif.DeviceOnvif;

namespace Garvanex.Example
{
    /// <summary>
    /// onvif HOST:PORT USER PASSWORD: plays the video server's part for the ONVIF driver against a camera (the stand-in
    /// stubs/OnvifDevice): connects, configures channel 0 and prints what the driver reports and answers.
    /// </summary>
    internal static class OnvifVerb
    {
        /// <summary>
        /// Every channel-scoped call below uses this channel index.
        /// </summary>
        private const int Channel = 0;

        // Channel 0: main and sub stream as the driver picks them, RTP over RTSP, and a motion handler on the pull-point messages.
        private const string ChannelData = @"{
  ""Channel_Rtsp"": { ""RtspStreamType"": ""RtpUnicastOverRtsp"" },
  ""Channel_Events"": { ""Events"": [ {
    ""Uid"": ""motion-1"", ""Name"": ""Motion"", ""Type"": ""Tns1MotionAlarm"", ""IsEnabled"": true, ""MessageSource"": ""Onvif"",
    ""Conditions"": [ ""/NotificationMessage/Topic[contains(., 'VideoSource/MotionAlarm')]"", ""//Data/SimpleItem[@Name='State' and @Value='true']"" ] } ] }
}";

        public static int Run(string[] args)
        {
            // Needing more than three arguments keeps args[2] and args[3] in range; the address
            // must then split into exactly host and port, e.g. "cam:80", so an address with more
            // colons is rejected.
            var address = args.Length > 3 ? args[1].Split(':') : new string[0];
            if (address.Length != 2 || !int.TryParse(address[1], out var port))
            {
                Console.Error.WriteLine("usage: Garvanex.Example onvif HOST:PORT USER PASSWORD");
                return 2;
            }

            var handler = new PrintingHandler();
            var model = new Model(new Dictionary<string, string>
            {
                [DeviceModelFeature.DeviceModelFilter] = @"{ ""Include"": [ ""OnvifDevice*"" ] }"
            });
            var device = new DeviceOnvif(model, handler, 1, "camera");
            // The relay token here is the one the "relay output 1 on" step switches later, so the
            // two must match.
            device.SetDeviceConfig("camera", new NetworkConfig { Host = address[0], Port = port, User = args[2], Password = args[3] },
                new List<DigitalOutputConfig> { new DigitalOutputConfig { Token = "RelayOutput_1", Mode = DigitalOutput.OutputMode.Bistable } },
                @"{ ""Device_Onvif"": { ""DisableCache"": false } }");
            // The channel's JSON settings go in before the channel is activated and monitoring is
            // switched on.
            device.SetConfigData(Channel, ChannelData, true, null);
            device.ActivateChannel(Channel, true);
            device.UpdateMonitoringStatus(Channel, true);
            // Released by the handler's first transport report or channel error; the WaitOne
            // result is ignored, so after 15 seconds the steps run anyway.
            handler.Configured.WaitOne(TimeSpan.FromSeconds(15));

            // Each Step catches its own exception, so one failing call is printed and the rest
            // still run.
            Step("channels", () => device.GetConfigurationData(DeviceConfigurationFlags.ChannelCount).ChannelCount);
            Step("configuration", () =>
            {
                var data = device.GetConfigurationData(Channel, ConfigurationFlags.Configuration | ConfigurationFlags.DigitalOutput |
                                                                ConfigurationFlags.AudioInput | ConfigurationFlags.VcaRuleDef);
                // Profile tokens are picked from the returned configuration JSON by a JSONPath
                // query; none found prints an empty list.
                var profiles = JObject.Parse(data.Configuration).SelectTokens("Channel_Onvif.VideoSourceConfiguration.ProfileConfigurations[*].Token");
                return $"profiles {string.Join(", ", profiles)}; outputs {string.Join(", ", data.DigitalOutputs.Select(x => $"{x.Token} ({x.Mode})"))}; " +
                       $"inputs {string.Join(", ", data.DigitalInputs.Select(x => x.Token))}; audio {string.Join(", ", data.AudioInputs.Select(x => x.Id))}; " +
                       $"rules {string.Join(", ", data.VcaRuleDefs.Select(x => x.Title))}";
            });
            Step("ptz capabilities", () => device.GetPtzCapabilityFlags(Channel));
            Step("ptz save preset 0", () => device.SavePtzPreset(Channel, 0, "Door", PtzPresetSaveFlags.Save));
            Step("ptz pan right, stop", () =>
            {
                // The pan is started with value 0.5 and stopped right after, so only acceptance of
                // both commands is checked.
                device.SetPtzProperty(Channel, PTZControlProperty.Pan, PtzPropertySetMode.ContinuousMoveStart, 0.5, 0);
                device.SetPtzProperty(Channel, PTZControlProperty.Pan, PtzPropertySetMode.ContinuousMoveStop, 0, 0);
            });
            Step("ptz look at (0.75, 0.25)", () => device.PanTiltTo(Channel, 0, 0.75, 0.25));
            Step("ptz save preset 1", () => device.SavePtzPreset(Channel, 1, "Gate", PtzPresetSaveFlags.Save));
            // Indices run from 0 to the count minus one; with presets 0 and 1 saved above, the
            // list shows "Door" and "Gate" if the camera kept them.
            Step("ptz presets", () => string.Join(", ", Enumerable.Range(0, device.GetPtzPresetCount(Channel))
                .Select(i => $"{i}: {device.GetPtzPresetName(Channel, i)}")));
            Step("ptz go to preset 0", () => device.ActivatePtzPreset(Channel, 0));
            // Device commands are JSON requests; the path selects which part of the response is
            // printed.
            Step("imaging", () => Command(device, @"{ ""DeviceCommand"": ""GetImagingConfiguration"" }", "Response.ImagingConfiguration"));
            Step("network", () => Command(device, @"{ ""DeviceCommand"": ""GetNetworkSettings"" }", "Response"));
            Step("relay output 1 on", () => device.SetDigitalOutputState("RelayOutput_1", true));
            Step("edge recordings", () =>
            {
                // Asks for the last 24 hours in UTC; each event prints its range in universal
                // sortable format and its replay URI.
                var data = device.GetEdgeRecordingData(Channel, DateTime.UtcNow.AddDays(-1), DateTime.UtcNow);
                return string.Join(", ", data.Events.Select(x => $"{x.FromUtc:u} .. {x.UntilUtc:u} {x.ReplayUri}")) + $" (camera clock offset {-data.TimeOffset})";
            });
            // As the title says, this first call starts collecting, so its answer may hold nothing
            // yet.
            Step("messages (collecting starts)", () => Command(device, @"{ ""DeviceCommand"": ""GetMessages"", ""MaxCount"": 10 }", "Response.Messages"));
            // Gives the camera time to produce messages for the second call.
            Thread.Sleep(TimeSpan.FromSeconds(5));
            // Only each message's XML is printed, with line breaks and pairs of spaces removed so
            // the result fits one line.
            Step("messages", () => Command(device, @"{ ""DeviceCommand"": ""GetMessages"", ""MaxCount"": 10 }", "Response.Messages[*].Xml")
                .Replace("\r", "").Replace("\n", "").Replace("  ", ""));
            Step("device log", () =>
            {
                // The log comes back as base64 of gzip-compressed JSON; the second out value is
                // discarded.
                var log = JObject.Parse(Decompress(device.GetDeviceLog(@"{ ""Level"": ""Information"" }", out _)));
                // A missing Lines key prints an empty count and last line instead of failing.
                return $"{log["Lines"]?.Count()} lines, last: {log["Lines"]?.LastOrDefault()}";
            });
            // Terminate runs after every step, whatever each one printed.
            device.Terminate();
            Console.WriteLine("terminated");
            // Channel errors reported at any point, including during the wait, make the exit code
            // 1.
            return handler.Errors > 0 ? 1 : 0;
        }

        /// <summary>
        /// The result is printed through its ToString, so a null result shows as empty text.
        /// </summary>
        private static void Step(string title, Func<object> step)
        {
            try
            {
                Console.WriteLine($"{title}: {step()}");
            }
            catch (Exception e)
            {
                Console.WriteLine($"{title}: failed: {e.GetType().Name}: {e.Message}");
            }
        }

        private static void Step(string title, Action step)
        {
            // Wrapping actions to return "done" lets void steps print something on success.
            Step(title, () =>
            {
                step();
                return "done";
            });
        }

        /// <summary>
        /// Throws with the response's Message unless Success is present and true, so Step prints
        /// the device's refusal as a failure.
        /// </summary>
        private static string Command(DeviceOnvif device, string request, string path)
        {
            var response = JObject.Parse(device.ExecuteDeviceCommand(Channel, request));
            if (response["Success"]?.Value<bool>() != true)
            {
                throw new InvalidOperationException(response["Message"]?.ToString());
            }

            // Several matches are joined with " | "; string tokens print raw, any other token as
            // compact JSON such as {"A":1}.
            return string.Join(" | ", response.SelectTokens(path)
                .Select(x => x.Type == JTokenType.String ? x.ToString() : x.ToString(Newtonsoft.Json.Formatting.None)));
        }

        /// <summary>
        /// Expects base64 of gzip-compressed text; StreamReader decodes it as UTF-8 unless a byte
        /// order mark says otherwise.
        /// </summary>
        private static string Decompress(string base64)
        {
            using (var gzip = new GZipStream(new MemoryStream(Convert.FromBase64String(base64)), CompressionMode.Decompress))
            using (var reader = new StreamReader(gzip))
            {
                return reader.ReadToEnd();
            }
        }

        /// <summary>The host's event sink: prints what the driver reports.</summary>
        private class PrintingHandler
            : IDeviceEventHandler
        {
            /// <summary>
            /// Auto-reset: one Set releases the single WaitOne in Run, and both the error and the
            /// transport callbacks signal it.
            /// </summary>
            public AutoResetEvent Configured { get; } = new AutoResetEvent(false);

            /// <summary>
            /// Counted per error report, not per channel; Run reads it only for the exit code.
            /// </summary>
            public int Errors { get; private set; }

            public void OnDeviceEvent(int channelId, DeviceEvents deviceEvents)
            {
                // Only the keys of the VCA events are printed.
                Console.WriteLine($"event: channel {channelId}: {string.Join(", ", deviceEvents.VcaEvents.Select(x => x.Key))}");
            }

            public void OnChannelError(int channelId, int errorCode, string description)
            {
                // Signalling here too means a failing channel releases Run's wait instead of
                // holding it for the full 15 seconds.
                Errors++;
                Console.WriteLine($"channel error: channel {channelId}: 0x{errorCode:X8} {description}");
                Configured.Set();
            }

            public void OnChannelStateUpdated(int channelId, string state)
            {
                // Only the length of the saved state is printed, not its content.
                Console.WriteLine($"channel state: channel {channelId}: {state.Length} characters saved");
            }

            public void OnTransportConfigurationUpdated(int channelId, TransportConfigRtsp transportConfig)
            {
                // A null transport configuration prints as "none" and still releases the wait.
                Console.WriteLine(transportConfig == null
                    ? $"transport: channel {channelId}: none"
                    : $"transport: channel {channelId}: main rtsp://{transportConfig.Host}:{transportConfig.Port}{transportConfig.Path} " +
                      $"({transportConfig.RtpMode}), sub rtsp://{transportConfig.SubstreamHost}:{transportConfig.SubstreamPort}{transportConfig.SubstreamPath}, " +
                      $"audio {transportConfig.AudioEnabled}, audio back rtsp://{transportConfig.AudioOutputHost}:{transportConfig.AudioOutputPort}{transportConfig.AudioOutputPath}, " +
                      $"metadata relay {transportConfig.MetaStreamRelayEnabled}");
                Configured.Set();
            }
        }
    }
}
