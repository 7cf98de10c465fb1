using System.Threading;
using System.Xml.Serialization;

namespace VMSManagedDevices.Wcf.MessageContracts.Onvif
{
    public static partial class Namespaces
    {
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
        [XmlElement("Manual")] public PrefixedIPv4Address[] Manual { get; set; }

        public PrefixedIPv4Address FromDHCP { get; set; }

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

        [XmlAttribute] public string token { get; set; }
    }

    [XmlType(Namespace = Namespaces.Schema)]
    public class IPv4NetworkInterfaceSetConfiguration
    {
        [XmlElement("Manual")] public PrefixedIPv4Address[] Manual { get; set; }

        public bool DHCP { get; set; }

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
        [XmlElement("IPv4Address")] public string[] IPv4Address { get; set; }
    }
}

namespace VMSManagedDevices.Wcf.MessageContracts.Onvif.Ver10.Device
{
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

    /// <summary>The device service (ONVIF device management WSDL); issue 12 adds the operations the ONVIF client sends.</summary>
    public class DeviceServiceClient10
        : ServiceClient
    {
        private const string Action = Namespaces.Device + "/";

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
    }
}
