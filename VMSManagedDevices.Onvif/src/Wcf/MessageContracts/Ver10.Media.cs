/*
 * Defines the ONVIF media data model and the media service calls that read and change it. Profiles
 * are the centre: each bundles optional video source, video encoder, audio, analytics and PTZ
 * configurations. Most of these derive from ConfigurationEntity for token, Name and UseCount. The
 * Get calls return profiles, configurations, audio sources and outputs, and a stream URI. Each
 * GetCompatible call lists audio configurations by profile token, and the matching Add call takes
 * a profile token and a configuration token. MediaServiceClient10 builds each action from the
 * Media namespace and forwards it to Invoke.
 */
using System.Threading;
using System.Xml;
using System.Xml.Serialization;

namespace VMSManagedDevices.Wcf.MessageContracts.Onvif
{
    public static partial class Namespaces
    {
        /// <summary>
        /// This constant is added to the partial Namespaces class, and every media action string
        /// starts with it.
        /// </summary>
        public const string Media = "http://www.onvif.org/ver10/media/wsdl";
    }

    /// <summary>
    /// Member names are the wire values; any other value in a response makes deserialization throw.
    /// AudioEncoding below works the same way.
    /// </summary>
    [XmlType(Namespace = Namespaces.Schema)]
    public enum VideoEncoding { JPEG, MPEG4, H264 }

    [XmlType(Namespace = Namespaces.Schema)]
    public enum AudioEncoding { G711, G726, AAC }

    [XmlType(Namespace = Namespaces.Schema)]
    public class VideoResolution
    {
        public int Width { get; set; }

        public int Height { get; set; }
    }

    /// <summary>
    /// All three limits are plain integers taken as the device reports them. No unit conversion
    /// happens here.
    /// </summary>
    [XmlType(Namespace = Namespaces.Schema)]
    public class VideoRateControl
    {
        public int FrameRateLimit { get; set; }

        public int EncodingInterval { get; set; }

        public int BitrateLimit { get; set; }
    }

    /// <summary>tt:ConfigurationEntity, the base of the media configurations.</summary>
    [XmlType(Namespace = Namespaces.Schema)]
    public class ConfigurationEntity
    {
        /// <summary>
        /// Every derived configuration inherits this attribute. XmlSerializer writes base members
        /// before derived ones, so Name and UseCount come ahead of, for example, SourceToken.
        /// </summary>
        [XmlAttribute] public string token { get; set; }

        public string Name { get; set; }

        /// <summary>
        /// As a value type, UseCount is always written, 0 included.
        /// </summary>
        public int UseCount { get; set; }
    }

    [XmlType(Namespace = Namespaces.Schema)]
    public class VideoSourceConfiguration
        : ConfigurationEntity
    {
        /// <summary>
        /// The source is referenced by its token string; no lookup is made here.
        /// </summary>
        public string SourceToken { get; set; }
    }

    [XmlType(Namespace = Namespaces.Schema)]
    public class VideoEncoderConfiguration
        : ConfigurationEntity
    {
        public VideoEncoding Encoding { get; set; }

        public VideoResolution Resolution { get; set; }

        /// <summary>
        /// Because this is a float, fractional quality values are kept on a read and write round
        /// trip.
        /// </summary>
        public float Quality { get; set; }

        public VideoRateControl RateControl { get; set; }

        /// <summary>
        /// Unknown child elements are collected here on read and written back on write. A
        /// configuration read from a profile and then passed to SetVideoEncoderConfiguration
        /// therefore keeps them.
        /// </summary>
        [XmlAnyElement] public XmlElement[] Any { get; set; }

        /// <summary>
        /// Unknown attributes are kept and rewritten in the same way.
        /// </summary>
        [XmlAnyAttribute] public XmlAttribute[] AnyAttr { get; set; }
    }

    [XmlType(Namespace = Namespaces.Schema)]
    public class AudioEncoderConfiguration
        : ConfigurationEntity
    {
        public AudioEncoding Encoding { get; set; }

        public int Bitrate { get; set; }

        public int SampleRate { get; set; }
    }

    [XmlType(Namespace = Namespaces.Schema)]
    public class AudioSource
    {
        [XmlAttribute] public string token { get; set; }

        public int Channels { get; set; }
    }

    [XmlType(Namespace = Namespaces.Schema)]
    public class AudioOutput
    {
        [XmlAttribute] public string token { get; set; }
    }

    [XmlType(Namespace = Namespaces.Schema)]
    public class AudioOutputConfiguration
        : ConfigurationEntity
    {
        public string OutputToken { get; set; }
    }

    /// <summary>
    /// This type has no members beyond the base, but it still gives the element its own schema
    /// type.
    /// </summary>
    [XmlType(Namespace = Namespaces.Schema)]
    public class AudioDecoderConfiguration
        : ConfigurationEntity
    {
    }

    [XmlType(Namespace = Namespaces.Schema)]
    public class VideoAnalyticsConfiguration
        : ConfigurationEntity
    {
    }

    [XmlType(Namespace = Namespaces.Schema)]
    public class PTZConfiguration
        : ConfigurationEntity
    {
        public string NodeToken { get; set; }
    }

    /// <summary>
    /// Profile does not derive from ConfigurationEntity: it declares its own token attribute and
    /// Name, and has no UseCount.
    /// </summary>
    [XmlType(Namespace = Namespaces.Schema)]
    public class Profile
    {
        [XmlAttribute] public string token { get; set; }

        public string Name { get; set; }

        /// <summary>
        /// Each configuration is null when the device leaves it out of the profile, and a null one
        /// is omitted when written.
        /// </summary>
        public VideoSourceConfiguration VideoSourceConfiguration { get; set; }

        public VideoEncoderConfiguration VideoEncoderConfiguration { get; set; }

        public AudioEncoderConfiguration AudioEncoderConfiguration { get; set; }

        public VideoAnalyticsConfiguration VideoAnalyticsConfiguration { get; set; }

        public PTZConfiguration PTZConfiguration { get; set; }

        public AudioOutputConfiguration AudioOutputConfiguration { get; set; }

        public AudioDecoderConfiguration AudioDecoderConfiguration { get; set; }
    }

    [XmlType(Namespace = Namespaces.Schema)]
    public class MediaUri
    {
        /// <summary>
        /// The URI text is held as received, not parsed into a Uri.
        /// </summary>
        public string Uri { get; set; }

        /// <summary>
        /// The duration text is not converted.
        /// </summary>
        public string Timeout { get; set; }
    }
}

namespace VMSManagedDevices.Wcf.MessageContracts.Onvif.Ver10.Media
{
    [XmlRoot("GetProfiles", Namespace = Namespaces.Media)]
    public class GetProfilesRequest
    {
    }

    [XmlRoot("GetProfilesResponse", Namespace = Namespaces.Media)]
    public class GetProfilesResponse
    {
        /// <summary>
        /// Profiles arrive as repeated elements with no wrapper.
        /// </summary>
        [XmlElement("Profiles")] public Profile[] Profiles { get; set; }
    }

    [XmlRoot("GetProfile", Namespace = Namespaces.Media)]
    public class GetProfileRequest
    {
        /// <summary>
        /// The token used here is the one found in Profile.token of a GetProfiles result.
        /// </summary>
        public string ProfileToken { get; set; }
    }

    [XmlRoot("GetProfileResponse", Namespace = Namespaces.Media)]
    public class GetProfileResponse
    {
        public Profile Profile { get; set; }
    }

    [XmlRoot("GetVideoSourceConfigurations", Namespace = Namespaces.Media)]
    public class GetVideoSourceConfigurationsRequest
    {
    }

    [XmlRoot("GetVideoSourceConfigurationsResponse", Namespace = Namespaces.Media)]
    public class GetVideoSourceConfigurationsResponse
    {
        [XmlElement("Configurations")] public VideoSourceConfiguration[] Configurations { get; set; }
    }

    [XmlRoot("SetVideoEncoderConfiguration", Namespace = Namespaces.Media)]
    public class SetVideoEncoderConfigurationRequest
    {
        public VideoEncoderConfiguration Configuration { get; set; }

        /// <summary>
        /// This is always written, so false is sent rather than omitted.
        /// </summary>
        public bool ForcePersistence { get; set; }
    }

    [XmlRoot("SetVideoEncoderConfigurationResponse", Namespace = Namespaces.Media)]
    public class SetVideoEncoderConfigurationResponse
    {
    }

    [XmlRoot("GetStreamUri", Namespace = Namespaces.Media)]
    public class GetStreamUriRequest
    {
        /// <summary>
        /// A null value leaves the StreamSetup element out of the request.
        /// </summary>
        public StreamSetup StreamSetup { get; set; }

        public string ProfileToken { get; set; }
    }

    [XmlRoot("GetStreamUriResponse", Namespace = Namespaces.Media)]
    public class GetStreamUriResponse
    {
        public MediaUri MediaUri { get; set; }
    }

    [XmlRoot("GetAudioSources", Namespace = Namespaces.Media)]
    public class GetAudioSourcesRequest
    {
    }

    [XmlRoot("GetAudioSourcesResponse", Namespace = Namespaces.Media)]
    public class GetAudioSourcesResponse
    {
        [XmlElement("AudioSources")] public AudioSource[] AudioSources { get; set; }
    }

    [XmlRoot("GetAudioOutputs", Namespace = Namespaces.Media)]
    public class GetAudioOutputsRequest
    {
    }

    [XmlRoot("GetAudioOutputsResponse", Namespace = Namespaces.Media)]
    public class GetAudioOutputsResponse
    {
        [XmlElement("AudioOutputs")] public AudioOutput[] AudioOutputs { get; set; }
    }

    [XmlRoot("GetAudioDecoderConfigurations", Namespace = Namespaces.Media)]
    public class GetAudioDecoderConfigurationsRequest
    {
    }

    [XmlRoot("GetAudioDecoderConfigurationsResponse", Namespace = Namespaces.Media)]
    public class GetAudioDecoderConfigurationsResponse
    {
        [XmlElement("Configurations")] public AudioDecoderConfiguration[] Configurations { get; set; }
    }

    [XmlRoot("GetCompatibleAudioEncoderConfigurations", Namespace = Namespaces.Media)]
    public class GetCompatibleAudioEncoderConfigurationsRequest
    {
        /// <summary>
        /// The configuration tokens returned for this profile are the values to pass, with the same
        /// ProfileToken, to AddAudioEncoderConfiguration. The output and decoder pairs below follow
        /// the same pattern.
        /// </summary>
        public string ProfileToken { get; set; }
    }

    [XmlRoot("GetCompatibleAudioEncoderConfigurationsResponse", Namespace = Namespaces.Media)]
    public class GetCompatibleAudioEncoderConfigurationsResponse
    {
        [XmlElement("Configurations")] public AudioEncoderConfiguration[] Configurations { get; set; }
    }

    [XmlRoot("AddAudioEncoderConfiguration", Namespace = Namespaces.Media)]
    public class AddAudioEncoderConfigurationRequest
    {
        /// <summary>
        /// Both tokens are plain strings sent as given, and a null one is omitted.
        /// </summary>
        public string ProfileToken { get; set; }

        public string ConfigurationToken { get; set; }
    }

    [XmlRoot("AddAudioEncoderConfigurationResponse", Namespace = Namespaces.Media)]
    public class AddAudioEncoderConfigurationResponse
    {
    }

    [XmlRoot("GetCompatibleAudioOutputConfigurations", Namespace = Namespaces.Media)]
    public class GetCompatibleAudioOutputConfigurationsRequest
    {
        public string ProfileToken { get; set; }
    }

    [XmlRoot("GetCompatibleAudioOutputConfigurationsResponse", Namespace = Namespaces.Media)]
    public class GetCompatibleAudioOutputConfigurationsResponse
    {
        [XmlElement("Configurations")] public AudioOutputConfiguration[] Configurations { get; set; }
    }

    [XmlRoot("AddAudioOutputConfiguration", Namespace = Namespaces.Media)]
    public class AddAudioOutputConfigurationRequest
    {
        public string ProfileToken { get; set; }

        public string ConfigurationToken { get; set; }
    }

    [XmlRoot("AddAudioOutputConfigurationResponse", Namespace = Namespaces.Media)]
    public class AddAudioOutputConfigurationResponse
    {
    }

    [XmlRoot("GetCompatibleAudioDecoderConfigurations", Namespace = Namespaces.Media)]
    public class GetCompatibleAudioDecoderConfigurationsRequest
    {
        public string ProfileToken { get; set; }
    }

    [XmlRoot("GetCompatibleAudioDecoderConfigurationsResponse", Namespace = Namespaces.Media)]
    public class GetCompatibleAudioDecoderConfigurationsResponse
    {
        [XmlElement("Configurations")] public AudioDecoderConfiguration[] Configurations { get; set; }
    }

    [XmlRoot("AddAudioDecoderConfiguration", Namespace = Namespaces.Media)]
    public class AddAudioDecoderConfigurationRequest
    {
        public string ProfileToken { get; set; }

        public string ConfigurationToken { get; set; }
    }

    [XmlRoot("AddAudioDecoderConfigurationResponse", Namespace = Namespaces.Media)]
    public class AddAudioDecoderConfigurationResponse
    {
    }

    /// <summary>The media service (ONVIF media WSDL).</summary>
    public class MediaServiceClient10
        : ServiceClient
    {
        /// <summary>
        /// This is the prefix of every media action.
        /// </summary>
        private const string Action = Namespaces.Media + "/";

        /// <summary>
        /// Each method forwards its request with the matching response type. Adding an operation
        /// means a request root, a response root and a method whose action string names the same
        /// operation.
        /// </summary>
        public GetProfilesResponse GetProfiles(GetProfilesRequest request, CancellationToken cancellationToken) =>
            Invoke<GetProfilesResponse>(Action + "GetProfiles", request, cancellationToken);

        public GetProfileResponse GetProfile(GetProfileRequest request, CancellationToken cancellationToken) =>
            Invoke<GetProfileResponse>(Action + "GetProfile", request, cancellationToken);

        public GetVideoSourceConfigurationsResponse GetVideoSourceConfigurations(GetVideoSourceConfigurationsRequest request,
            CancellationToken cancellationToken) =>
            Invoke<GetVideoSourceConfigurationsResponse>(Action + "GetVideoSourceConfigurations", request, cancellationToken);

        public SetVideoEncoderConfigurationResponse SetVideoEncoderConfiguration(SetVideoEncoderConfigurationRequest request,
            CancellationToken cancellationToken) =>
            Invoke<SetVideoEncoderConfigurationResponse>(Action + "SetVideoEncoderConfiguration", request, cancellationToken);

        public GetStreamUriResponse GetStreamUri(GetStreamUriRequest request, CancellationToken cancellationToken) =>
            Invoke<GetStreamUriResponse>(Action + "GetStreamUri", request, cancellationToken);

        public GetAudioSourcesResponse GetAudioSources(GetAudioSourcesRequest request, CancellationToken cancellationToken) =>
            Invoke<GetAudioSourcesResponse>(Action + "GetAudioSources", request, cancellationToken);

        public GetAudioOutputsResponse GetAudioOutputs(GetAudioOutputsRequest request, CancellationToken cancellationToken) =>
            Invoke<GetAudioOutputsResponse>(Action + "GetAudioOutputs", request, cancellationToken);

        public GetAudioDecoderConfigurationsResponse GetAudioDecoderConfigurations(GetAudioDecoderConfigurationsRequest request,
            CancellationToken cancellationToken) =>
            Invoke<GetAudioDecoderConfigurationsResponse>(Action + "GetAudioDecoderConfigurations", request, cancellationToken);

        /// <summary>
        /// The GetCompatible and Add methods are used as pairs: list the configurations for a
        /// profile, then add one of the returned tokens to it.
        /// </summary>
        public GetCompatibleAudioEncoderConfigurationsResponse GetCompatibleAudioEncoderConfigurations(
            GetCompatibleAudioEncoderConfigurationsRequest request, CancellationToken cancellationToken) =>
            Invoke<GetCompatibleAudioEncoderConfigurationsResponse>(Action + "GetCompatibleAudioEncoderConfigurations", request, cancellationToken);

        public AddAudioEncoderConfigurationResponse AddAudioEncoderConfiguration(AddAudioEncoderConfigurationRequest request,
            CancellationToken cancellationToken) =>
            Invoke<AddAudioEncoderConfigurationResponse>(Action + "AddAudioEncoderConfiguration", request, cancellationToken);

        public GetCompatibleAudioOutputConfigurationsResponse GetCompatibleAudioOutputConfigurations(
            GetCompatibleAudioOutputConfigurationsRequest request, CancellationToken cancellationToken) =>
            Invoke<GetCompatibleAudioOutputConfigurationsResponse>(Action + "GetCompatibleAudioOutputConfigurations", request, cancellationToken);

        public AddAudioOutputConfigurationResponse AddAudioOutputConfiguration(AddAudioOutputConfigurationRequest request,
            CancellationToken cancellationToken) =>
            Invoke<AddAudioOutputConfigurationResponse>(Action + "AddAudioOutputConfiguration", request, cancellationToken);

        public GetCompatibleAudioDecoderConfigurationsResponse GetCompatibleAudioDecoderConfigurations(
            GetCompatibleAudioDecoderConfigurationsRequest request, CancellationToken cancellationToken) =>
            Invoke<GetCompatibleAudioDecoderConfigurationsResponse>(Action + "GetCompatibleAudioDecoderConfigurations", request, cancellationToken);

        public AddAudioDecoderConfigurationResponse AddAudioDecoderConfiguration(AddAudioDecoderConfigurationRequest request,
            CancellationToken cancellationToken) =>
            Invoke<AddAudioDecoderConfigurationResponse>(Action + "AddAudioDecoderConfiguration", request, cancellationToken);
    }
}
