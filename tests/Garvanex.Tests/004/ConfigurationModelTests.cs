using System;
using Newtonsoft.Json.Linq;
using VMSManagedDevices;
using VMSManagedDevices.Serialization.Data;
using Xunit;
using OnvifConfigurationFlags = VMSManagedDevices.Onvif.ConfigurationFlags;

namespace Garvanex.Tests._004
{
    public class ConfigurationModelTests
    {
        [Fact]
        public void Channel_state_round_trips_and_unreadable_state_is_none()
        {
            var state = new ChannelState
            {
                DataHash = "d1", StateHash = "s1",
                Network = new VMSManagedDevices.Onvif.NetworkConfig { Host = "127.0.0.1", Port = 8080, Username = "admin" },
                Options = new ChannelStateRequestOptions { AudioEnabled = true },
                Result = new ChannelStateResult
                {
                    AudioOutputProfileToken = "Profile_A",
                    ConfigurationFlags = OnvifConfigurationFlags.VideoEncoder | OnvifConfigurationFlags.AudioOutput,
                    Transport = new TransportConfigRtsp { Host = "127.0.0.1", Port = 554, Path = "/main", RtpMode = RtpMode.Rtsp, RtspOptions = RtspOption.DigestAuthentication | RtspOption.AddAcceptHeaderForDescribe }
                }
            };

            var copy = ChannelState.Deserialize(ChannelState.Serialize(state));
            Assert.Equal("s1", copy.StateHash);
            Assert.True(copy.Network.IsEqual(state.Network));
            Assert.True(copy.Options.AudioEnabled);
            Assert.Equal(state.Result.ConfigurationFlags, copy.Result.ConfigurationFlags);
            Assert.Equal(state.Result.Transport.RtspOptions, copy.Result.Transport.RtspOptions);
            Assert.Equal("/main", copy.Result.Transport.Path);
            Assert.Null(ChannelState.Deserialize(null));
            Assert.Null(ChannelState.Deserialize("not json"));
        }

        [Fact]
        public void Device_commands_parse_and_responses_serialize()
        {
            const string text = "{\"DeviceCommand\":\"SetImagingConfiguration\",\"ImagingConfiguration\":{\"Brightness\":60,\"IrCutFilter\":\"ON\"}}";
            Assert.Equal(DeviceCommand.SetImagingConfiguration, DeviceCommandRequest.ParseDeviceCommand(text));
            var request = DeviceCommandRequest.ParseRequest<DeviceCommandRequest.SetImagingConfigurationRequest>(text);
            Assert.Equal(60f, request.ImagingConfiguration.Brightness);
            Assert.Equal(IrCutFilterMode.ON, request.ImagingConfiguration.IrCutFilter);
            Assert.Null(request.ImagingConfiguration.Contrast);
            Assert.Equal(7, DeviceCommandRequest.ParseRequest<DeviceCommandRequest.GetMessagesRequest>("{\"DeviceCommand\":2,\"Index\":7}").Index);
            Assert.Throws<FormatException>(() => DeviceCommandRequest.ParseDeviceCommand("{\"Index\":7}"));

            var response = JObject.Parse(new DeviceCommandResponse
            {
                DeviceCommand = DeviceCommand.GetMessages,
                Success = true,
                Response = new DeviceCommandResponse.GetMessagesResponse { SessionId = "a", Index = 3, Timeout = TimeSpan.FromSeconds(120) }
            }.Serialize());
            Assert.Equal("GetMessages", (string)response["DeviceCommand"]);
            Assert.True((bool)response["Success"]);
            Assert.Equal(3, (int)response["Response"]["Index"]);
            Assert.Equal("00:02:00", (string)response["Response"]["Timeout"]);
            Assert.Null(response["Message"]);
        }
    }
}
