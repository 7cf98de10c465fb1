/*
 * Adds the search and DeviceIO namespace URIs, the tt schema types that searches exchange, and the
 * request and response bodies with the clients that send them through ServiceClient.Invoke. A
 * search takes two steps: FindRecordings or FindEvents returns a SearchToken, and the caller then
 * passes it to GetRecordingSearchResults or GetEventSearchResults together with a WaitTime. Each
 * result list reports a SearchState alongside its matches. DeviceIOServiceClient10 reads the input
 * and relay counts and the digital input tokens. Every action string is the service namespace, a
 * slash and the operation name.
 */
using System;
using System.Threading;
using System.Xml.Serialization;

namespace VMSManagedDevices.Wcf.MessageContracts.Onvif
{
    public static partial class Namespaces
    {
        public const string Search = "http://www.onvif.org/ver10/search/wsdl";

        public const string DeviceIO = "http://www.onvif.org/ver10/deviceIO/wsdl";
    }

    /// <summary>
    /// XmlSerializer writes and reads these by their exact member names, so element text such as
    /// Completed maps directly; any text outside these four names makes deserialization throw.
    /// </summary>
    [XmlType(Namespace = Namespaces.Schema)]
    public enum SearchState { Queued, Searching, Completed, Unknown }

    [XmlType(Namespace = Namespaces.Schema)]
    public class RecordingSummary
    {
        public DateTime DataFrom { get; set; }

        public DateTime DataUntil { get; set; }

        public int NumberRecordings { get; set; }
    }

    [XmlType(Namespace = Namespaces.Schema)]
    public class SourceReference
    {
        public string Token { get; set; }

        /// <summary>
        /// Serialized as an anyURI attribute of the SourceReference element, next to the Token
        /// child element.
        /// </summary>
        [XmlAttribute(DataType = "anyURI")] public string Type { get; set; }
    }

    [XmlType(Namespace = Namespaces.Schema)]
    public class SearchScope
    {
        /// <summary>
        /// XmlElement on these arrays repeats each item directly under SearchScope with no wrapper
        /// element; a null array writes no elements at all.
        /// </summary>
        [XmlElement("IncludedSources")] public SourceReference[] IncludedSources { get; set; }

        [XmlElement("IncludedRecordings")] public string[] IncludedRecordings { get; set; }
    }

    [XmlType(Namespace = Namespaces.Schema)]
    public class RecordingInformation
    {
        public string RecordingToken { get; set; }

        public DateTime EarliestRecording { get; set; }

        /// <summary>
        /// This follows XmlSerializer's Specified convention. EarliestRecording is written only
        /// when this flag is true, and reading sets it true only when the element was present. A
        /// false value therefore means the device gave no earliest time and EarliestRecording holds
        /// its default.
        /// </summary>
        [XmlIgnore] public bool EarliestRecordingSpecified { get; set; }

        public DateTime LatestRecording { get; set; }

        [XmlIgnore] public bool LatestRecordingSpecified { get; set; }

        public string Content { get; set; }
    }

    [XmlType(Namespace = Namespaces.Schema)]
    public class FindRecordingResultList
    {
        public SearchState SearchState { get; set; }

        /// <summary>
        /// Each RecordingInformation element sits directly under the result list, so the array
        /// holds them in document order.
        /// </summary>
        [XmlElement("RecordingInformation")] public RecordingInformation[] RecordingInformation { get; set; }
    }

    [XmlType(Namespace = Namespaces.Schema)]
    public class FindEventResult
    {
        public string RecordingToken { get; set; }

        public string TrackToken { get; set; }

        public DateTime Time { get; set; }

        public NotificationMessageHolderType Event { get; set; }
    }

    [XmlType(Namespace = Namespaces.Schema)]
    public class FindEventResultList
    {
        public SearchState SearchState { get; set; }

        [XmlElement("Result")] public FindEventResult[] Result { get; set; }
    }

    /// <summary>tmd:Capabilities of the DeviceIO service.</summary>
    [XmlType("Capabilities", Namespace = Namespaces.DeviceIO)]
    public class DeviceIOCapabilities
    {
        /// <summary>
        /// Both counts are attributes of the DeviceIO Capabilities element; an absent attribute
        /// reads as 0.
        /// </summary>
        [XmlAttribute] public int DigitalInputs { get; set; }

        [XmlAttribute] public int RelayOutputs { get; set; }
    }

    [XmlType(Namespace = Namespaces.Schema)]
    public class DigitalInput
    {
        /// <summary>
        /// Lower-case so that it matches the token attribute name on the wire, since XmlSerializer
        /// uses the property name.
        /// </summary>
        [XmlAttribute] public string token { get; set; }
    }
}

namespace VMSManagedDevices.Wcf.MessageContracts.Onvif.Ver10.Search
{
    [XmlRoot("GetRecordingSummary", Namespace = Namespaces.Search)]
    public class GetRecordingSummaryRequest
    {
    }

    [XmlRoot("GetRecordingSummaryResponse", Namespace = Namespaces.Search)]
    public class GetRecordingSummaryResponse
    {
        public RecordingSummary Summary { get; set; }
    }

    [XmlRoot("FindRecordings", Namespace = Namespaces.Search)]
    public class FindRecordingsRequest
    {
        public SearchScope Scope { get; set; }

        /// <summary>
        /// A non-nullable int is always serialized, so an unset value sends MaxMatches 0.
        /// </summary>
        public int MaxMatches { get; set; }

        /// <summary>
        /// Sent as element text exactly as given, so it must already be an xs:duration string such
        /// as PT10S.
        /// </summary>
        public string KeepAliveTime { get; set; }
    }

    [XmlRoot("FindRecordingsResponse", Namespace = Namespaces.Search)]
    public class FindRecordingsResponse
    {
        public string SearchToken { get; set; }
    }

    [XmlRoot("GetRecordingSearchResults", Namespace = Namespaces.Search)]
    public class GetRecordingSearchResultsRequest
    {
        public string SearchToken { get; set; }

        /// <summary>
        /// Same format as KeepAliveTime; it is passed through unchanged.
        /// </summary>
        public string WaitTime { get; set; }
    }

    [XmlRoot("GetRecordingSearchResultsResponse", Namespace = Namespaces.Search)]
    public class GetRecordingSearchResultsResponse
    {
        public FindRecordingResultList ResultList { get; set; }
    }

    [XmlRoot("FindEvents", Namespace = Namespaces.Search)]
    public class FindEventsRequest
    {
        /// <summary>
        /// XmlSerializer writes DateTime as xs:dateTime: Utc values get a Z suffix, Local values
        /// get a local offset and Unspecified values get neither. The Kind of StartPoint and
        /// EndPoint therefore decides what time the device sees.
        /// </summary>
        public DateTime StartPoint { get; set; }

        public DateTime EndPoint { get; set; }

        public SearchScope Scope { get; set; }

        /// <summary>
        /// Always serialized, so false is sent explicitly when the property is not set.
        /// </summary>
        public bool IncludeStartState { get; set; }

        public string KeepAliveTime { get; set; }
    }

    [XmlRoot("FindEventsResponse", Namespace = Namespaces.Search)]
    public class FindEventsResponse
    {
        public string SearchToken { get; set; }
    }

    [XmlRoot("GetEventSearchResults", Namespace = Namespaces.Search)]
    public class GetEventSearchResultsRequest
    {
        public string SearchToken { get; set; }

        public string WaitTime { get; set; }
    }

    [XmlRoot("GetEventSearchResultsResponse", Namespace = Namespaces.Search)]
    public class GetEventSearchResultsResponse
    {
        public FindEventResultList ResultList { get; set; }
    }

    /// <summary>The search service (ONVIF search WSDL).</summary>
    public class SearchServiceClient10
        : ServiceClient
    {
        /// <summary>
        /// Combined with the operation name, for example Namespaces.Search + "/FindRecordings", to
        /// form the SOAP action.
        /// </summary>
        private const string Action = Namespaces.Search + "/";

        public GetRecordingSummaryResponse GetRecordingSummary(GetRecordingSummaryRequest request, CancellationToken cancellationToken) =>
            Invoke<GetRecordingSummaryResponse>(Action + "GetRecordingSummary", request, cancellationToken);

        public FindRecordingsResponse FindRecordings(FindRecordingsRequest request, CancellationToken cancellationToken) =>
            Invoke<FindRecordingsResponse>(Action + "FindRecordings", request, cancellationToken);

        /// <summary>
        /// Takes the SearchToken returned by FindRecordings; tokens from FindEvents go to
        /// GetEventSearchResults instead.
        /// </summary>
        public GetRecordingSearchResultsResponse GetRecordingSearchResults(GetRecordingSearchResultsRequest request,
            CancellationToken cancellationToken) =>
            Invoke<GetRecordingSearchResultsResponse>(Action + "GetRecordingSearchResults", request, cancellationToken);

        public FindEventsResponse FindEvents(FindEventsRequest request, CancellationToken cancellationToken) =>
            Invoke<FindEventsResponse>(Action + "FindEvents", request, cancellationToken);

        public GetEventSearchResultsResponse GetEventSearchResults(GetEventSearchResultsRequest request,
            CancellationToken cancellationToken) =>
            Invoke<GetEventSearchResultsResponse>(Action + "GetEventSearchResults", request, cancellationToken);
    }
}

namespace VMSManagedDevices.Wcf.MessageContracts.Onvif.Ver10.DeviceIO
{
    /// <summary>
    /// Same root local name as the replay service's request, but in the DeviceIO namespace, so each
    /// client's body carries its own service's namespace.
    /// </summary>
    [XmlRoot("GetServiceCapabilities", Namespace = Namespaces.DeviceIO)]
    public class GetServiceCapabilitiesRequest
    {
    }

    [XmlRoot("GetServiceCapabilitiesResponse", Namespace = Namespaces.DeviceIO)]
    public class GetServiceCapabilitiesResponse
    {
        public DeviceIOCapabilities Capabilities { get; set; }
    }

    [XmlRoot("GetDigitalInputs", Namespace = Namespaces.DeviceIO)]
    public class GetDigitalInputsRequest
    {
    }

    [XmlRoot("GetDigitalInputsResponse", Namespace = Namespaces.DeviceIO)]
    public class GetDigitalInputsResponse
    {
        /// <summary>
        /// Each DigitalInputs element repeats directly under the response and becomes one array
        /// item holding its token.
        /// </summary>
        [XmlElement("DigitalInputs")] public DigitalInput[] DigitalInputs { get; set; }
    }

    /// <summary>The DeviceIO service (ONVIF DeviceIO WSDL).</summary>
    public class DeviceIOServiceClient10
        : ServiceClient
    {
        private const string Action = Namespaces.DeviceIO + "/";

        public GetServiceCapabilitiesResponse GetServiceCapabilities(GetServiceCapabilitiesRequest request,
            CancellationToken cancellationToken) =>
            Invoke<GetServiceCapabilitiesResponse>(Action + "GetServiceCapabilities", request, cancellationToken);

        public GetDigitalInputsResponse GetDigitalInputs(GetDigitalInputsRequest request, CancellationToken cancellationToken) =>
            Invoke<GetDigitalInputsResponse>(Action + "GetDigitalInputs", request, cancellationToken);
    }
}
