/*
 * Adds the PTZ namespace and the tt schema types for positions, speeds, presets and node
 * capabilities. It also defines the request and response bodies that PtzServiceClient20 sends
 * through ServiceClient.Invoke, with an action made of the PTZ namespace, a slash and the
 * operation name. Moves, presets and Stop are addressed by a profile token, while GetNode takes a
 * node token. Many response classes are empty: they carry no data, and a successful deserialize
 * only shows that the device returned no fault.
 */
using System.Threading;
using System.Xml.Serialization;

namespace VMSManagedDevices.Wcf.MessageContracts.Onvif
{
    public static partial class Namespaces
    {
        public const string Ptz = "http://www.onvif.org/ver20/ptz/wsdl";
    }

    [XmlType(Namespace = Namespaces.Schema)]
    public class Vector2D
    {
        /// <summary>
        /// Lower-case names match the x, y and space attributes on the wire. The floats are always
        /// written, so an unset axis sends 0.
        /// </summary>
        [XmlAttribute] public float x { get; set; }

        [XmlAttribute] public float y { get; set; }

        /// <summary>
        /// A null value omits this attribute from the element.
        /// </summary>
        [XmlAttribute(DataType = "anyURI")] public string space { get; set; }
    }

    [XmlType(Namespace = Namespaces.Schema)]
    public class Vector1D
    {
        [XmlAttribute] public float x { get; set; }

        [XmlAttribute(DataType = "anyURI")] public string space { get; set; }
    }

    [XmlType(Namespace = Namespaces.Schema)]
    public class PTZVector
    {
        /// <summary>
        /// Either part may be null; XmlSerializer then omits that element, so a request can carry
        /// pan-tilt only or zoom only.
        /// </summary>
        public Vector2D PanTilt { get; set; }

        public Vector1D Zoom { get; set; }
    }

    [XmlType(Namespace = Namespaces.Schema)]
    public class PTZSpeed
    {
        public Vector2D PanTilt { get; set; }

        public Vector1D Zoom { get; set; }
    }

    [XmlType(Namespace = Namespaces.Schema)]
    public class PTZPreset
    {
        /// <summary>
        /// This token attribute identifies the preset; GotoPreset and RemovePreset take it as
        /// PresetToken.
        /// </summary>
        [XmlAttribute] public string token { get; set; }

        public string Name { get; set; }

        public PTZVector PTZPosition { get; set; }
    }

    [XmlType(Namespace = Namespaces.Schema)]
    public class Space2DDescription
    {
        public string URI { get; set; }

        public FloatRange XRange { get; set; }

        public FloatRange YRange { get; set; }
    }

    [XmlType(Namespace = Namespaces.Schema)]
    public class Space1DDescription
    {
        public string URI { get; set; }

        public FloatRange XRange { get; set; }
    }

    [XmlType(Namespace = Namespaces.Schema)]
    public class PTZSpaces
    {
        /// <summary>
        /// Each kind of space repeats as its own element directly under SupportedPTZSpaces, and a
        /// node may list several spaces of one kind, so each is an array.
        /// </summary>
        [XmlElement("AbsolutePanTiltPositionSpace")] public Space2DDescription[] AbsolutePanTiltPositionSpace { get; set; }

        [XmlElement("RelativePanTiltTranslationSpace")] public Space2DDescription[] RelativePanTiltTranslationSpace { get; set; }

        [XmlElement("ContinuousPanTiltVelocitySpace")] public Space2DDescription[] ContinuousPanTiltVelocitySpace { get; set; }

        [XmlElement("ContinuousZoomVelocitySpace")] public Space1DDescription[] ContinuousZoomVelocitySpace { get; set; }
    }

    [XmlType(Namespace = Namespaces.Schema)]
    public class PTZNode
    {
        [XmlAttribute] public string token { get; set; }

        public string Name { get; set; }

        public PTZSpaces SupportedPTZSpaces { get; set; }

        /// <summary>
        /// These value-type properties keep their defaults when the elements are absent, so missing
        /// elements read as 0 and false.
        /// </summary>
        public int MaximumNumberOfPresets { get; set; }

        public bool HomeSupported { get; set; }
    }
}

namespace VMSManagedDevices.Wcf.MessageContracts.Onvif.Ver20.PTZ
{
    [XmlRoot("GetNode", Namespace = Namespaces.Ptz)]
    public class GetNodeRequest
    {
        public string NodeToken { get; set; }
    }

    [XmlRoot("GetNodeResponse", Namespace = Namespaces.Ptz)]
    public class GetNodeResponse
    {
        public PTZNode PTZNode { get; set; }
    }

    [XmlRoot("GetPresets", Namespace = Namespaces.Ptz)]
    public class GetPresetsRequest
    {
        public string ProfileToken { get; set; }
    }

    [XmlRoot("GetPresetsResponse", Namespace = Namespaces.Ptz)]
    public class GetPresetsResponse
    {
        [XmlElement("Preset")] public PTZPreset[] Preset { get; set; }
    }

    [XmlRoot("GotoPreset", Namespace = Namespaces.Ptz)]
    public class GotoPresetRequest
    {
        public string ProfileToken { get; set; }

        public string PresetToken { get; set; }
    }

    [XmlRoot("GotoPresetResponse", Namespace = Namespaces.Ptz)]
    public class GotoPresetResponse
    {
    }

    [XmlRoot("SetPreset", Namespace = Namespaces.Ptz)]
    public class SetPresetRequest
    {
        public string ProfileToken { get; set; }

        /// <summary>
        /// Null strings are omitted. Under the ONVIF PTZ service, leaving out PresetToken asks the
        /// device to create a new preset, while giving a token overwrites that preset.
        /// </summary>
        public string PresetName { get; set; }

        public string PresetToken { get; set; }
    }

    [XmlRoot("SetPresetResponse", Namespace = Namespaces.Ptz)]
    public class SetPresetResponse
    {
        /// <summary>
        /// The token of the stored preset, which GotoPreset and RemovePreset take as PresetToken.
        /// </summary>
        public string PresetToken { get; set; }
    }

    [XmlRoot("RemovePreset", Namespace = Namespaces.Ptz)]
    public class RemovePresetRequest
    {
        public string ProfileToken { get; set; }

        public string PresetToken { get; set; }
    }

    [XmlRoot("RemovePresetResponse", Namespace = Namespaces.Ptz)]
    public class RemovePresetResponse
    {
    }

    [XmlRoot("GotoHomePosition", Namespace = Namespaces.Ptz)]
    public class GotoHomePositionRequest
    {
        public string ProfileToken { get; set; }
    }

    [XmlRoot("GotoHomePositionResponse", Namespace = Namespaces.Ptz)]
    public class GotoHomePositionResponse
    {
    }

    [XmlRoot("ContinuousMove", Namespace = Namespaces.Ptz)]
    public class ContinuousMoveRequest
    {
        public string ProfileToken { get; set; }

        /// <summary>
        /// Velocity is given in the continuous velocity spaces that GetNode lists for the node.
        /// </summary>
        public PTZSpeed Velocity { get; set; }
    }

    [XmlRoot("ContinuousMoveResponse", Namespace = Namespaces.Ptz)]
    public class ContinuousMoveResponse
    {
    }

    [XmlRoot("RelativeMove", Namespace = Namespaces.Ptz)]
    public class RelativeMoveRequest
    {
        public string ProfileToken { get; set; }

        /// <summary>
        /// Translation is an offset from the current position in the relative translation space.
        /// Speed may be null, in which case it is omitted from the request.
        /// </summary>
        public PTZVector Translation { get; set; }

        public PTZSpeed Speed { get; set; }
    }

    [XmlRoot("RelativeMoveResponse", Namespace = Namespaces.Ptz)]
    public class RelativeMoveResponse
    {
    }

    [XmlRoot("AbsoluteMove", Namespace = Namespaces.Ptz)]
    public class AbsoluteMoveRequest
    {
        public string ProfileToken { get; set; }

        /// <summary>
        /// Position is a target in the absolute position space reported by GetNode, not an offset.
        /// </summary>
        public PTZVector Position { get; set; }

        public PTZSpeed Speed { get; set; }
    }

    [XmlRoot("AbsoluteMoveResponse", Namespace = Namespaces.Ptz)]
    public class AbsoluteMoveResponse
    {
    }

    [XmlRoot("Stop", Namespace = Namespaces.Ptz)]
    public class StopRequest
    {
        public string ProfileToken { get; set; }

        /// <summary>
        /// Both flags start true, so a StopRequest with only ProfileToken set halts pan-tilt and
        /// zoom together; set one to false to leave that motion running. Being bools, both are
        /// always serialized.
        /// </summary>
        public bool PanTilt { get; set; } = true;

        public bool Zoom { get; set; } = true;
    }

    [XmlRoot("StopResponse", Namespace = Namespaces.Ptz)]
    public class StopResponse
    {
    }

    /// <summary>The PTZ service (ONVIF PTZ WSDL).</summary>
    public class PtzServiceClient20
        : ServiceClient
    {
        /// <summary>
        /// Prefix for every action below, for example Namespaces.Ptz + "/GotoHomePosition".
        /// </summary>
        private const string Action = Namespaces.Ptz + "/";

        public GetNodeResponse GetNode(GetNodeRequest request, CancellationToken cancellationToken) =>
            Invoke<GetNodeResponse>(Action + "GetNode", request, cancellationToken);

        public GetPresetsResponse GetPresets(GetPresetsRequest request, CancellationToken cancellationToken) =>
            Invoke<GetPresetsResponse>(Action + "GetPresets", request, cancellationToken);

        /// <summary>
        /// PresetToken should be one returned by GetPresets or SetPreset for the same profile.
        /// </summary>
        public GotoPresetResponse GotoPreset(GotoPresetRequest request, CancellationToken cancellationToken) =>
            Invoke<GotoPresetResponse>(Action + "GotoPreset", request, cancellationToken);

        public SetPresetResponse SetPreset(SetPresetRequest request, CancellationToken cancellationToken) =>
            Invoke<SetPresetResponse>(Action + "SetPreset", request, cancellationToken);

        public RemovePresetResponse RemovePreset(RemovePresetRequest request, CancellationToken cancellationToken) =>
            Invoke<RemovePresetResponse>(Action + "RemovePreset", request, cancellationToken);

        public GotoHomePositionResponse GotoHomePosition(GotoHomePositionRequest request, CancellationToken cancellationToken) =>
            Invoke<GotoHomePositionResponse>(Action + "GotoHomePosition", request, cancellationToken);

        public ContinuousMoveResponse ContinuousMove(ContinuousMoveRequest request, CancellationToken cancellationToken) =>
            Invoke<ContinuousMoveResponse>(Action + "ContinuousMove", request, cancellationToken);

        public RelativeMoveResponse RelativeMove(RelativeMoveRequest request, CancellationToken cancellationToken) =>
            Invoke<RelativeMoveResponse>(Action + "RelativeMove", request, cancellationToken);

        public AbsoluteMoveResponse AbsoluteMove(AbsoluteMoveRequest request, CancellationToken cancellationToken) =>
            Invoke<AbsoluteMoveResponse>(Action + "AbsoluteMove", request, cancellationToken);

        public StopResponse Stop(StopRequest request, CancellationToken cancellationToken) =>
            Invoke<StopResponse>(Action + "Stop", request, cancellationToken);
    }
}
