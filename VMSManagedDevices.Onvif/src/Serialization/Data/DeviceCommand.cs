/*
 * Request and response shapes for commands the admin UI sends as JSON. A request is handled in two
 * passes over the same text: ParseDeviceCommand reads only the DeviceCommand field to pick the
 * command, and ParseRequest then reads the whole text as the matching request subclass. Every
 * answer is one DeviceCommandResponse envelope, whose Response holds the command's own result
 * object.
 */
using System;
using System.Collections.Generic;

using Newtonsoft.Json.Linq;

namespace VMSManagedDevices.Serialization.Data
{
    public enum DeviceCommand
    {
        GetImagingConfiguration,
        SetImagingConfiguration,
        GetMessages,
        Shutdown,
        GetNetworkSettings,
        SetNetworkSettings,
        SetNetworkDefaultGateway,
        SetAbsolutePtz
    }

    /// <summary>A command from the admin UI (JSON): {"DeviceCommand": "...", ...the command's own fields}.</summary>
    public class DeviceCommandRequest
    {
        public DeviceCommand DeviceCommand { get; set; }

        public static DeviceCommand ParseDeviceCommand(string text)
        {
            // The key is matched ignoring case, so deviceCommand also works. Text that is not a
            // JSON object makes JObject.Parse throw.
            var token = JObject.Parse(text).GetValue(nameof(DeviceCommand), StringComparison.OrdinalIgnoreCase);
            if (token == null)
            {
                throw new FormatException("The request names no DeviceCommand");
            }

            // Json.NET converts the value to the enum. A value that names no member throws instead
            // of yielding a default.
            return token.ToObject<DeviceCommand>();
        }

        public static T ParseRequest<T>(string text)
            where T : DeviceCommandRequest
        {
            // Reads the whole text as T, so DeviceCommand and the command's own fields land in one
            // object.
            return Serializer.Default.Deserialize<T>(text);
        }

        public class SetImagingConfigurationRequest
            : DeviceCommandRequest
        {
            public ImagingConfiguration ImagingConfiguration { get; set; }
        }

        public class GetMessagesRequest
            : DeviceCommandRequest
        {
            public string SessionId { get; set; }

            public int Index { get; set; }

            public int MaxCount { get; set; }
        }

        public class GetNetworkSettingsRequest
            : DeviceCommandRequest
        {
        }

        public class SetNetworkInterfaceSettingsRequest
            : DeviceCommandRequest
        {
            public NetworkInterfaceSettings NetworkInterfaceSettings { get; set; }
        }

        public class SetNetworkDefaultGatewayCommandRequest
            : DeviceCommandRequest
        {
            public string[] DefaultGatewayAddress { get; set; }
        }

        public class SetAbsolutePtzCommandRequest
            : DeviceCommandRequest
        {
            public PtzPosition Ptz { get; set; }
        }

        public class PtzPosition
        {
            public double Pan { get; set; }

            public double Tilt { get; set; }

            public double Zoom { get; set; }
        }
    }

    /// <summary>The answer to a <see cref="DeviceCommandRequest"/>.</summary>
    public class DeviceCommandResponse
    {
        public DeviceCommand DeviceCommand { get; set; }

        public bool Success { get; set; }

        public string Message { get; set; }

        /// <summary>
        /// Typed as object, so Json.NET writes the members of the runtime type: a
        /// GetMessagesResponse stored here is serialized with its SessionId, Index, Messages and
        /// Timeout.
        /// </summary>
        public object Response { get; set; }

        public string Serialize()
        {
            return Serializer.Default.Serialize(this);
        }

        public class SetImagingConfigurationResponse
        {
            public ImagingConfiguration ImagingConfiguration { get; set; }

            public ImagingConfigurationOptions ImagingConfigurationOptions { get; set; }
        }

        public class GetMessagesResponse
        {
            public string SessionId { get; set; }

            public int Index { get; set; }

            public List<Message> Messages { get; set; }

            public TimeSpan Timeout { get; set; }
        }

        public class GetNetworkSettingsResponse
        {
            public string[] DefaultGatewayAddress { get; set; }

            public NetworkInterfaceSettings[] NetworkInterfaceSettings { get; set; }
        }

        /// <summary>
        /// Has no members, so a command that returns it adds only an empty object to the envelope.
        /// </summary>
        public class SetNetworkInterfaceSettingsResponse
        {
        }

        public class SetNetworkDefaultGatewayCommandResponse
        {
        }
    }

    public class NetworkInterfaceSettings
    {
        public string Token { get; set; }

        /// <summary>
        /// Nullable, so a request can leave DHCP unstated rather than send false.
        /// </summary>
        public bool? Dhcp { get; set; }

        public AddressMask DhcpAddress { get; set; }

        public AddressMask[] ManualAddress { get; set; }
    }

    public class AddressMask
    {
        public string Address { get; set; }

        public int Mask { get; set; }
    }

    /// <summary>A notification message kept for the admin UI's message view.</summary>
    public class Message
    {
        public MessageSource Source { get; set; }

        public DateTime Time { get; set; }

        public string Xml { get; set; }

        public int ChannelId { get; set; }
    }
}
