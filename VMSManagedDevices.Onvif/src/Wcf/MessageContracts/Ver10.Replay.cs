/*
 * Declares the XmlSerializer contracts for the replay service and the client that sends them. Each
 * request class serializes as the SOAP body element named by its XmlRoot. ReplayServiceClient10
 * passes that body to the inherited Invoke with an action built from the replay namespace plus the
 * operation name, and gets back the matching response class. Capabilities4 carries the two replay
 * flags read by GetServiceCapabilities. RecordingServiceClient10 adds nothing to ServiceClient.
 */
using System.Threading;
using System.Xml.Serialization;

namespace VMSManagedDevices.Wcf.MessageContracts.Onvif
{
    /// <summary>trp:Capabilities of the replay service.</summary>
    [XmlType(Namespace = Namespaces.Replay)]
    public class Capabilities4
    {
        /// <summary>
        /// These are read as attributes of the Capabilities element, not as child elements; an
        /// absent attribute leaves the property false.
        /// </summary>
        [XmlAttribute] public bool ReversePlayback { get; set; }

        [XmlAttribute] public bool RTP_RTSP_TCP { get; set; }
    }
}

namespace VMSManagedDevices.Wcf.MessageContracts.Onvif.Ver10.Replay
{
    [XmlRoot("GetReplayUri", Namespace = Namespaces.Replay)]
    public class GetReplayUriRequest
    {
        /// <summary>
        /// XmlSerializer needs this public parameterless constructor to create the type when
        /// reading.
        /// </summary>
        public GetReplayUriRequest()
        {
        }

        public GetReplayUriRequest(StreamSetup streamSetup, string recordingToken)
        {
            StreamSetup = streamSetup;
            RecordingToken = recordingToken;
        }

        public StreamSetup StreamSetup { get; set; }

        public string RecordingToken { get; set; }
    }

    [XmlRoot("GetReplayUriResponse", Namespace = Namespaces.Replay)]
    public class GetReplayUriResponse
    {
        public string Uri { get; set; }
    }

    [XmlRoot("GetServiceCapabilities", Namespace = Namespaces.Replay)]
    public class GetServiceCapabilitiesRequest
    {
    }

    [XmlRoot("GetServiceCapabilitiesResponse", Namespace = Namespaces.Replay)]
    public class GetServiceCapabilitiesResponse
    {
        public Capabilities4 Capabilities { get; set; }
    }

    /// <summary>The replay service (ONVIF replay WSDL).</summary>
    public class ReplayServiceClient10
        : ServiceClient
    {
        /// <summary>
        /// Ends in a slash so that, for example, GetReplayUri yields Namespaces.Replay +
        /// "/GetReplayUri". Invoke puts that string both in the a:Action header and in the
        /// Content-Type action parameter.
        /// </summary>
        private const string Action = Namespaces.Replay + "/";

        public GetReplayUriResponse GetReplayUri(GetReplayUriRequest request, CancellationToken cancellationToken) =>
            Invoke<GetReplayUriResponse>(Action + "GetReplayUri", request, cancellationToken);

        public GetServiceCapabilitiesResponse GetServiceCapabilities(GetServiceCapabilitiesRequest request,
            CancellationToken cancellationToken) =>
            Invoke<GetServiceCapabilitiesResponse>(Action + "GetServiceCapabilities", request, cancellationToken);
    }
}

namespace VMSManagedDevices.Wcf.MessageContracts.Onvif.Ver10.Recording
{
    /// <summary>The recording service (ONVIF recording WSDL); the driver calls none of its operations yet.</summary>
    public class RecordingServiceClient10
        : ServiceClient
    {
    }
}
