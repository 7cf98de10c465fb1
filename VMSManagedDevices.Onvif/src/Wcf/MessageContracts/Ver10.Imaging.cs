/*
 * Defines the ONVIF imaging requests and responses and a client that sends them. Every request
 * names the video source it targets by VideoSourceToken. Settings, options and focus moves use
 * types from elsewhere in the namespace. Each request with a convenience constructor also keeps an
 * empty one, since XmlSerializer creates objects through a public parameterless constructor.
 * ImagingServiceClient10 builds each action from the Imaging namespace, a slash and the operation
 * name, then forwards the request and token to Invoke.
 */
using System.Threading;
using System.Xml.Serialization;

namespace VMSManagedDevices.Wcf.MessageContracts.Onvif.Ver10.Imaging
{
    [XmlRoot("GetImagingSettings", Namespace = Namespaces.Imaging)]
    public class GetImagingSettingsRequest
    {
        /// <summary>
        /// Kept for XmlSerializer; declaring the token constructor would otherwise leave the class
        /// without one.
        /// </summary>
        public GetImagingSettingsRequest()
        {
        }

        public GetImagingSettingsRequest(string videoSourceToken)
        {
            VideoSourceToken = videoSourceToken;
        }

        /// <summary>
        /// The token is sent as given, and a null token leaves the element out.
        /// </summary>
        public string VideoSourceToken { get; set; }
    }

    [XmlRoot("GetImagingSettingsResponse", Namespace = Namespaces.Imaging)]
    public class GetImagingSettingsResponse
    {
        public ImagingSettings ImagingSettings { get; set; }
    }

    [XmlRoot("SetImagingSettings", Namespace = Namespaces.Imaging)]
    public class SetImagingSettingsRequest
    {
        public SetImagingSettingsRequest()
        {
        }

        /// <summary>
        /// All three fields are filled here. ForcePersistence has no Specified companion, so false
        /// is written explicitly.
        /// </summary>
        public SetImagingSettingsRequest(string videoSourceToken, ImagingSettings imagingSettings, bool forcePersistence)
        {
            VideoSourceToken = videoSourceToken;
            ImagingSettings = imagingSettings;
            ForcePersistence = forcePersistence;
        }

        public string VideoSourceToken { get; set; }

        public ImagingSettings ImagingSettings { get; set; }

        public bool ForcePersistence { get; set; }
    }

    [XmlRoot("SetImagingSettingsResponse", Namespace = Namespaces.Imaging)]
    public class SetImagingSettingsResponse
    {
    }

    [XmlRoot("GetOptions", Namespace = Namespaces.Imaging)]
    public class GetOptionsRequest
    {
        public GetOptionsRequest()
        {
        }

        public GetOptionsRequest(string videoSourceToken)
        {
            VideoSourceToken = videoSourceToken;
        }

        public string VideoSourceToken { get; set; }
    }

    [XmlRoot("GetOptionsResponse", Namespace = Namespaces.Imaging)]
    public class GetOptionsResponse
    {
        /// <summary>
        /// The type is ImagingOptions20 while the contract is Ver10; the element name stays
        /// ImagingOptions.
        /// </summary>
        public ImagingOptions20 ImagingOptions { get; set; }
    }

    [XmlRoot("GetMoveOptions", Namespace = Namespaces.Imaging)]
    public class GetMoveOptionsRequest
    {
        public GetMoveOptionsRequest()
        {
        }

        public GetMoveOptionsRequest(string videoSourceToken)
        {
            VideoSourceToken = videoSourceToken;
        }

        public string VideoSourceToken { get; set; }
    }

    [XmlRoot("GetMoveOptionsResponse", Namespace = Namespaces.Imaging)]
    public class GetMoveOptionsResponse
    {
        public MoveOptions MoveOptions { get; set; }
    }

    [XmlRoot("Move", Namespace = Namespaces.Imaging)]
    public class MoveRequest
    {
        public MoveRequest()
        {
        }

        /// <summary>
        /// A null focus leaves the Focus element out of the request.
        /// </summary>
        public MoveRequest(string videoSourceToken, FocusMove focus)
        {
            VideoSourceToken = videoSourceToken;
            Focus = focus;
        }

        public string VideoSourceToken { get; set; }

        public FocusMove Focus { get; set; }
    }

    [XmlRoot("MoveResponse", Namespace = Namespaces.Imaging)]
    public class MoveResponse
    {
    }

    [XmlRoot("Stop", Namespace = Namespaces.Imaging)]
    public class StopRequest
    {
        public StopRequest()
        {
        }

        public StopRequest(string videoSourceToken)
        {
            VideoSourceToken = videoSourceToken;
        }

        public string VideoSourceToken { get; set; }
    }

    [XmlRoot("StopResponse", Namespace = Namespaces.Imaging)]
    public class StopResponse
    {
    }

    /// <summary>The imaging service (ONVIF imaging WSDL).</summary>
    public class ImagingServiceClient10
        : ServiceClient
    {
        /// <summary>
        /// This is the prefix of every imaging action.
        /// </summary>
        private const string Action = Namespaces.Imaging + "/";

        /// <summary>
        /// The action string must name the same operation as the request root, because nothing here
        /// checks the pairing.
        /// </summary>
        public GetImagingSettingsResponse GetImagingSettings(GetImagingSettingsRequest request, CancellationToken cancellationToken) =>
            Invoke<GetImagingSettingsResponse>(Action + "GetImagingSettings", request, cancellationToken);

        public SetImagingSettingsResponse SetImagingSettings(SetImagingSettingsRequest request, CancellationToken cancellationToken) =>
            Invoke<SetImagingSettingsResponse>(Action + "SetImagingSettings", request, cancellationToken);

        public GetOptionsResponse GetOptions(GetOptionsRequest request, CancellationToken cancellationToken) =>
            Invoke<GetOptionsResponse>(Action + "GetOptions", request, cancellationToken);

        public GetMoveOptionsResponse GetMoveOptions(GetMoveOptionsRequest request, CancellationToken cancellationToken) =>
            Invoke<GetMoveOptionsResponse>(Action + "GetMoveOptions", request, cancellationToken);

        public MoveResponse Move(MoveRequest request, CancellationToken cancellationToken) =>
            Invoke<MoveResponse>(Action + "Move", request, cancellationToken);

        public StopResponse Stop(StopRequest request, CancellationToken cancellationToken) =>
            Invoke<StopResponse>(Action + "Stop", request, cancellationToken);
    }
}
