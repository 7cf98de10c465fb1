/*
 * Defines the XML shapes for ONVIF device management calls and a client that sends them. The plain
 * data types cover addresses, interface settings, the gateway, date and time, services, protocols
 * and relays. They are added to the shared Onvif namespace and reused by the request and response
 * roots further down. XmlSerializer maps each of those roots to one body element in the Device
 * namespace. DeviceServiceClient10 pairs each request with its response type and an action string,
 * then passes all three plus the cancellation token to the inherited Invoke. No state is kept
 * between calls, so they can be made in any order.
 */
using System.Threading;
using System.Xml.Serialization;

namespace VMSManagedDevices.Wcf.MessageContracts.Onvif
{
    public static partial class Namespaces
    {
        /// <summary>
        /// Namespaces is partial, so each contract file adds its own constant to the same class.
        /// This one qualifies the device roots and the Service type, and starts every device action
        /// string.
        /// </summary>
        public const string Device = "http://www.onvif.org/ver10/device/wsdl";
    }

    [XmlType(Namespace = Namespaces.Schema)]
    public class PrefixedIPv4Address
    {
        public string Address { get; set; }

        public int PrefixLength { get; set; }
    }

    [XmlType(Namespace = Namespaces.Schema)]
    public class IPv4Configuration
    {
        /// <summary>
        /// XmlElement on an array writes each entry as its own sibling Manual element with no
        /// wrapping list element. On read, repeated Manual elements are collected back into the
        /// array.
        /// </summary>
        [XmlElement("Manual")] public PrefixedIPv4Address[] Manual { get; set; }

        /// <summary>
        /// The DHCP-assigned address is kept apart from the Manual list. It is null when the
        /// element is absent.
        /// </summary>
        public PrefixedIPv4Address FromDHCP { get; set; }

        /// <summary>
        /// This DHCP is always written, because unlike the set-configuration type below it has no
        /// DHCPSpecified companion.
        /// </summary>
        public bool DHCP { get; set; }
    }

    [XmlType(Namespace = Namespaces.Schema)]
    public class IPv4NetworkInterface
    {
        public bool Enabled { get; set; }

        public IPv4Configuration Config { get; set; }
    }

    [XmlType(Namespace = Namespaces.Schema)]
    public class NetworkInterface
    {
        public bool Enabled { get; set; }

        public IPv4NetworkInterface IPv4 { get; set; }

        /// <summary>
        /// The lowercase name is the attribute name on the wire, so renaming the property changes
        /// the XML. The same holds for every token attribute in these files.
        /// </summary>
        [XmlAttribute] public string token { get; set; }
    }

    [XmlType(Namespace = Namespaces.Schema)]
    public class IPv4NetworkInterfaceSetConfiguration
    {
        [XmlElement("Manual")] public PrefixedIPv4Address[] Manual { get; set; }

        public bool DHCP { get; set; }

        /// <summary>
        /// This follows XmlSerializer's Specified pattern: DHCP is written only while this is true,
        /// and this flag is never serialized itself. It defaults to false, so a caller must set it
        /// along with DHCP or the DHCP element is left out of the request.
        /// </summary>
        [XmlIgnore] public bool DHCPSpecified { get; set; }
    }

    [XmlType(Namespace = Namespaces.Schema)]
    public class NetworkInterfaceSetConfiguration
    {
        public IPv4NetworkInterfaceSetConfiguration IPv4 { get; set; }
    }

    [XmlType(Namespace = Namespaces.Schema)]
    public class NetworkGateway
    {
        /// <summary>
        /// Gateway addresses go out as repeated IPv4Address elements. A null or empty array writes
        /// none.
        /// </summary>
        [XmlElement("IPv4Address")] public string[] IPv4Address { get; set; }
    }

    [XmlType(Namespace = Namespaces.Schema)]
    public class Date
    {
        /// <summary>
        /// Calendar fields are plain integers with no range check; they are stored as the device
        /// sends them.
        /// </summary>
        public int Year { get; set; }

        public int Month { get; set; }

        public int Day { get; set; }
    }

    [XmlType(Namespace = Namespaces.Schema)]
    public class Time
    {
        public int Hour { get; set; }

        public int Minute { get; set; }

        public int Second { get; set; }
    }

    /// <summary>
    /// Serialized under the schema type name DateTime, while the class name stays distinct from
    /// System.DateTime.
    /// </summary>
    [XmlType("DateTime", Namespace = Namespaces.Schema)]
    public class OnvifDateTime
    {
        public Time Time { get; set; }

        public Date Date { get; set; }
    }

    [XmlType(Namespace = Namespaces.Schema)]
    public class SystemDateTime
    {
        /// <summary>
        /// This is raw text rather than an enum, so any value the device sends is accepted.
        /// </summary>
        public string DateTimeType { get; set; }

        public OnvifDateTime UTCDateTime { get; set; }
    }

    [XmlType("OnvifVersion", Namespace = Namespaces.Schema)]
    public class OnvifVersion
    {
        public int Major { get; set; }
    }

    /// <summary>
    /// Unlike the other data types here, Service is typed in the Device namespace, not the schema
    /// namespace.
    /// </summary>
    [XmlType(Namespace = Namespaces.Device)]
    public class Service
    {
        public string Namespace { get; set; }

        public string XAddr { get; set; }

        public OnvifVersion Version { get; set; }
    }

    /// <summary>
    /// Enum members are written and read by their names, so HTTP, HTTPS and RTSP must match the
    /// wire text exactly. A value outside these in a response makes deserialization throw.
    /// </summary>
    [XmlType(Namespace = Namespaces.Schema)]
    public enum NetworkProtocolType { HTTP, HTTPS, RTSP }

    [XmlType(Namespace = Namespaces.Schema)]
    public class NetworkProtocol
    {
        public NetworkProtocolType Name { get; set; }

        public bool Enabled { get; set; }

        /// <summary>
        /// Ports go out as repeated Port elements with no wrapper, so one protocol can list
        /// several.
        /// </summary>
        [XmlElement("Port")] public int[] Port { get; set; }
    }

    [XmlType(Namespace = Namespaces.Schema)]
    public enum RelayMode { Monostable, Bistable }

    /// <summary>
    /// The lowercase member names are the wire values; renaming them changes what is sent and what
    /// can be read back.
    /// </summary>
    [XmlType(Namespace = Namespaces.Schema)]
    public enum RelayIdleState { closed, open }

    [XmlType(Namespace = Namespaces.Schema)]
    public enum RelayLogicalState { active, inactive }

    [XmlType(Namespace = Namespaces.Schema)]
    public class RelayOutputSettings
    {
        public RelayMode Mode { get; set; }

        /// <summary>
        /// Duration text is passed through unparsed.
        /// </summary>
        public string DelayTime { get; set; }

        public RelayIdleState IdleState { get; set; }
    }

    [XmlType(Namespace = Namespaces.Schema)]
    public class RelayOutput
    {
        [XmlAttribute] public string token { get; set; }

        public RelayOutputSettings Properties { get; set; }
    }
}

namespace VMSManagedDevices.Wcf.MessageContracts.Onvif.Ver10.Device
{
    /// <summary>
    /// An empty request class serializes to a lone root element carrying only its name and
    /// namespace.
    /// </summary>
    [XmlRoot("GetNetworkInterfaces", Namespace = Namespaces.Device)]
    public class GetNetworkInterfacesRequest
    {
    }

    [XmlRoot("GetNetworkInterfacesResponse", Namespace = Namespaces.Device)]
    public class GetNetworkInterfacesResponse
    {
        [XmlElement("NetworkInterfaces")] public NetworkInterface[] NetworkInterfaces { get; set; }
    }

    [XmlRoot("GetNetworkDefaultGateway", Namespace = Namespaces.Device)]
    public class GetNetworkDefaultGatewayRequest
    {
    }

    [XmlRoot("GetNetworkDefaultGatewayResponse", Namespace = Namespaces.Device)]
    public class GetNetworkDefaultGatewayResponse
    {
        public NetworkGateway NetworkGateway { get; set; }
    }

    [XmlRoot("SetNetworkInterfaces", Namespace = Namespaces.Device)]
    public class SetNetworkInterfacesRequest
    {
        public string InterfaceToken { get; set; }

        public NetworkInterfaceSetConfiguration NetworkInterface { get; set; }
    }

    [XmlRoot("SetNetworkInterfacesResponse", Namespace = Namespaces.Device)]
    public class SetNetworkInterfacesResponse
    {
        public bool RebootNeeded { get; set; }
    }

    [XmlRoot("SetNetworkDefaultGateway", Namespace = Namespaces.Device)]
    public class SetNetworkDefaultGatewayRequest
    {
        [XmlElement("IPv4Address")] public string[] IPv4Address { get; set; }
    }

    [XmlRoot("SetNetworkDefaultGatewayResponse", Namespace = Namespaces.Device)]
    public class SetNetworkDefaultGatewayResponse
    {
    }

    [XmlRoot("SystemReboot", Namespace = Namespaces.Device)]
    public class SystemRebootRequest
    {
    }

    [XmlRoot("SystemRebootResponse", Namespace = Namespaces.Device)]
    public class SystemRebootResponse
    {
        public string Message { get; set; }
    }

    [XmlRoot("GetSystemDateAndTime", Namespace = Namespaces.Device)]
    public class GetSystemDateAndTimeRequest
    {
    }

    [XmlRoot("GetSystemDateAndTimeResponse", Namespace = Namespaces.Device)]
    public class GetSystemDateAndTimeResponse
    {
        public SystemDateTime SystemDateAndTime { get; set; }
    }

    [XmlRoot("GetServices", Namespace = Namespaces.Device)]
    public class GetServicesRequest
    {
        /// <summary>
        /// A bool with no Specified companion is always written, so false is sent explicitly rather
        /// than omitted.
        /// </summary>
        public bool IncludeCapability { get; set; }
    }

    [XmlRoot("GetServicesResponse", Namespace = Namespaces.Device)]
    public class GetServicesResponse
    {
        [XmlElement("Service")] public Service[] Service { get; set; }
    }

    [XmlRoot("GetDeviceInformation", Namespace = Namespaces.Device)]
    public class GetDeviceInformationRequest
    {
    }

    [XmlRoot("GetDeviceInformationResponse", Namespace = Namespaces.Device)]
    public class GetDeviceInformationResponse
    {
        public string Manufacturer { get; set; }

        public string Model { get; set; }

        public string FirmwareVersion { get; set; }

        public string SerialNumber { get; set; }

        public string HardwareId { get; set; }
    }

    [XmlRoot("GetNetworkProtocols", Namespace = Namespaces.Device)]
    public class GetNetworkProtocolsRequest
    {
    }

    [XmlRoot("GetNetworkProtocolsResponse", Namespace = Namespaces.Device)]
    public class GetNetworkProtocolsResponse
    {
        [XmlElement("NetworkProtocols")] public NetworkProtocol[] NetworkProtocols { get; set; }
    }

    [XmlRoot("GetRelayOutputs", Namespace = Namespaces.Device)]
    public class GetRelayOutputsRequest
    {
    }

    [XmlRoot("GetRelayOutputsResponse", Namespace = Namespaces.Device)]
    public class GetRelayOutputsResponse
    {
        [XmlElement("RelayOutputs")] public RelayOutput[] RelayOutputs { get; set; }
    }

    [XmlRoot("SetRelayOutputSettings", Namespace = Namespaces.Device)]
    public class SetRelayOutputSettingsRequest
    {
        public string RelayOutputToken { get; set; }

        public RelayOutputSettings Properties { get; set; }
    }

    [XmlRoot("SetRelayOutputSettingsResponse", Namespace = Namespaces.Device)]
    public class SetRelayOutputSettingsResponse
    {
    }

    [XmlRoot("SetRelayOutputState", Namespace = Namespaces.Device)]
    public class SetRelayOutputStateRequest
    {
        public string RelayOutputToken { get; set; }

        public RelayLogicalState LogicalState { get; set; }
    }

    [XmlRoot("SetRelayOutputStateResponse", Namespace = Namespaces.Device)]
    public class SetRelayOutputStateResponse
    {
    }

    /// <summary>The device service (ONVIF device management WSDL).</summary>
    public class DeviceServiceClient10
        : ServiceClient
    {
        /// <summary>
        /// Every action is this prefix plus the operation name. For example, Action + "GetServices"
        /// gives the Device namespace, a slash, then GetServices.
        /// </summary>
        private const string Action = Namespaces.Device + "/";

        /// <summary>
        /// Each method here hands Invoke its action, its request and the token, with the response
        /// type as the type argument. The compiler does not check that the action and the two types
        /// name the same operation.
        /// </summary>
        public GetNetworkInterfacesResponse GetNetworkInterfaces(GetNetworkInterfacesRequest request, CancellationToken cancellationToken) =>
            Invoke<GetNetworkInterfacesResponse>(Action + "GetNetworkInterfaces", request, cancellationToken);

        public GetNetworkDefaultGatewayResponse GetNetworkDefaultGateway(GetNetworkDefaultGatewayRequest request,
            CancellationToken cancellationToken) =>
            Invoke<GetNetworkDefaultGatewayResponse>(Action + "GetNetworkDefaultGateway", request, cancellationToken);

        public SetNetworkInterfacesResponse SetNetworkInterfaces(SetNetworkInterfacesRequest request, CancellationToken cancellationToken) =>
            Invoke<SetNetworkInterfacesResponse>(Action + "SetNetworkInterfaces", request, cancellationToken);

        public SetNetworkDefaultGatewayResponse SetNetworkDefaultGateway(SetNetworkDefaultGatewayRequest request,
            CancellationToken cancellationToken) =>
            Invoke<SetNetworkDefaultGatewayResponse>(Action + "SetNetworkDefaultGateway", request, cancellationToken);

        public SystemRebootResponse SystemReboot(SystemRebootRequest request, CancellationToken cancellationToken) =>
            Invoke<SystemRebootResponse>(Action + "SystemReboot", request, cancellationToken);

        public GetSystemDateAndTimeResponse GetSystemDateAndTime(GetSystemDateAndTimeRequest request, CancellationToken cancellationToken) =>
            Invoke<GetSystemDateAndTimeResponse>(Action + "GetSystemDateAndTime", request, cancellationToken);

        public GetServicesResponse GetServices(GetServicesRequest request, CancellationToken cancellationToken) =>
            Invoke<GetServicesResponse>(Action + "GetServices", request, cancellationToken);

        public GetDeviceInformationResponse GetDeviceInformation(GetDeviceInformationRequest request, CancellationToken cancellationToken) =>
            Invoke<GetDeviceInformationResponse>(Action + "GetDeviceInformation", request, cancellationToken);

        public GetNetworkProtocolsResponse GetNetworkProtocols(GetNetworkProtocolsRequest request, CancellationToken cancellationToken) =>
            Invoke<GetNetworkProtocolsResponse>(Action + "GetNetworkProtocols", request, cancellationToken);

        public GetRelayOutputsResponse GetRelayOutputs(GetRelayOutputsRequest request, CancellationToken cancellationToken) =>
            Invoke<GetRelayOutputsResponse>(Action + "GetRelayOutputs", request, cancellationToken);

        public SetRelayOutputSettingsResponse SetRelayOutputSettings(SetRelayOutputSettingsRequest request, CancellationToken cancellationToken) =>
            Invoke<SetRelayOutputSettingsResponse>(Action + "SetRelayOutputSettings", request, cancellationToken);

        public SetRelayOutputStateResponse SetRelayOutputState(SetRelayOutputStateRequest request, CancellationToken cancellationToken) =>
            Invoke<SetRelayOutputStateResponse>(Action + "SetRelayOutputState", request, cancellationToken);
    }
}
