/*
 * XML contracts for ONVIF messages, read and written with XmlSerializer. Each type is placed in
 * the ONVIF schema, WS-Addressing or WS-Notification namespace. Optional value-typed elements are
 * paired with XmlIgnore'd *Specified flags, and the options types list the allowed modes and
 * ranges. ImagingSettings keeps its children as raw XML and offers only Focus as a typed view, so
 * settings read from a device can be written back without losing elements these types don't model.
 * A notification carries its payload as one untyped element, which can be deserialized as
 * EventMessage.
 */
using System;
using System.Linq;
using System.Xml;
using System.Xml.Serialization;

namespace VMSManagedDevices.Wcf.MessageContracts.Onvif
{
    public static partial class Namespaces
    {
        /// <summary>
        /// XmlSerializer matches elements by namespace URI, so these strings must equal the
        /// device's XML exactly; with a mismatch, the elements read as missing.
        /// </summary>
        public const string Schema = "http://www.onvif.org/ver10/schema";
        public const string Topics = "http://www.onvif.org/ver10/topics";
        public const string Notification = "http://docs.oasis-open.org/wsn/b-2";
        public const string Addressing = "http://www.w3.org/2005/08/addressing";
        public const string Imaging = "http://www.onvif.org/ver20/imaging/wsdl";
        public const string Replay = "http://www.onvif.org/ver10/replay/wsdl";
        public const string Analytics = "http://www.onvif.org/ver20/analytics/wsdl";
        public const string Events = "http://www.onvif.org/ver10/events/wsdl";
    }

    /// <summary>
    /// Min and Max have no Specified flags, so both are always written.
    /// </summary>
    [XmlType(Namespace = Namespaces.Schema)]
    public class FloatRange
    {
        public float Min { get; set; }

        public float Max { get; set; }
    }

    [XmlType(Namespace = Namespaces.Schema)]
    public class Rectangle
    {
        /// <summary>
        /// Public fields map to attributes. Each xSpecified flag decides whether its attribute is
        /// written, and after reading it tells whether the attribute was present; this is
        /// XmlSerializer's convention for optional value types.
        /// </summary>
        [XmlAttribute] public float bottom;
        [XmlIgnore] public bool bottomSpecified;
        [XmlAttribute] public float top;
        [XmlIgnore] public bool topSpecified;
        [XmlAttribute] public float right;
        [XmlIgnore] public bool rightSpecified;
        [XmlAttribute] public float left;
        [XmlIgnore] public bool leftSpecified;
    }

    /// <summary>
    /// Enum member names are the wire text itself, so their upper case must stay; renaming a member
    /// changes what is read and written.
    /// </summary>
    [XmlType(Namespace = Namespaces.Schema)]
    public enum AutoFocusMode { AUTO, MANUAL }

    [XmlType(Namespace = Namespaces.Schema)]
    public enum BacklightCompensationMode { OFF, ON }

    [XmlType(Namespace = Namespaces.Schema)]
    public enum ExposureMode { AUTO, MANUAL }

    [XmlType(Namespace = Namespaces.Schema)]
    public enum ExposurePriority { LowNoise, FrameRate }

    [XmlType(Namespace = Namespaces.Schema)]
    public enum IrCutFilterMode { ON, OFF, AUTO }

    [XmlType(Namespace = Namespaces.Schema)]
    public enum WhiteBalanceMode { AUTO, MANUAL }

    [XmlType(Namespace = Namespaces.Schema)]
    public enum WideDynamicMode { OFF, ON }

    [XmlType(Namespace = Namespaces.Schema)]
    public enum ImageStabilizationMode { OFF, ON, AUTO, Extended }

    [XmlType(Namespace = Namespaces.Schema)]
    public class BacklightCompensation20
    {
        /// <summary>
        /// Mode has no Specified flag, so it is always written, and if it is absent when read it
        /// takes the first member.
        /// </summary>
        public BacklightCompensationMode Mode { get; set; }

        public float Level { get; set; }

        /// <summary>
        /// Level is written only when this flag is true, and after reading the flag tells whether
        /// the device sent Level.
        /// </summary>
        [XmlIgnore] public bool LevelSpecified { get; set; }
    }

    [XmlType(Namespace = Namespaces.Schema)]
    public class Exposure20
    {
        public ExposureMode Mode { get; set; }

        public ExposurePriority Priority { get; set; }

        [XmlIgnore] public bool PrioritySpecified { get; set; }

        /// <summary>
        /// Window is a reference type, so it is left out when null and needs no Specified flag.
        /// </summary>
        public Rectangle Window { get; set; }

        public float MinExposureTime { get; set; }

        [XmlIgnore] public bool MinExposureTimeSpecified { get; set; }

        public float MaxExposureTime { get; set; }

        [XmlIgnore] public bool MaxExposureTimeSpecified { get; set; }

        public float MinGain { get; set; }

        [XmlIgnore] public bool MinGainSpecified { get; set; }

        public float MaxGain { get; set; }

        [XmlIgnore] public bool MaxGainSpecified { get; set; }

        public float MinIris { get; set; }

        [XmlIgnore] public bool MinIrisSpecified { get; set; }

        public float MaxIris { get; set; }

        [XmlIgnore] public bool MaxIrisSpecified { get; set; }

        public float ExposureTime { get; set; }

        [XmlIgnore] public bool ExposureTimeSpecified { get; set; }

        public float Gain { get; set; }

        [XmlIgnore] public bool GainSpecified { get; set; }

        public float Iris { get; set; }

        [XmlIgnore] public bool IrisSpecified { get; set; }
    }

    [XmlType(Namespace = Namespaces.Schema)]
    public class FocusConfiguration20
    {
        public AutoFocusMode AutoFocusMode { get; set; }

        public float DefaultSpeed { get; set; }

        [XmlIgnore] public bool DefaultSpeedSpecified { get; set; }

        public float NearLimit { get; set; }

        [XmlIgnore] public bool NearLimitSpecified { get; set; }

        public float FarLimit { get; set; }

        [XmlIgnore] public bool FarLimitSpecified { get; set; }

        /// <summary>
        /// A string array written as an attribute becomes one attribute whose value is the items
        /// separated by spaces.
        /// </summary>
        [XmlAttribute] public string[] AFMode { get; set; }
    }

    [XmlType(Namespace = Namespaces.Schema)]
    public class WhiteBalance20
    {
        public WhiteBalanceMode Mode { get; set; }

        public float CrGain { get; set; }

        [XmlIgnore] public bool CrGainSpecified { get; set; }

        public float CbGain { get; set; }

        [XmlIgnore] public bool CbGainSpecified { get; set; }
    }

    [XmlType(Namespace = Namespaces.Schema)]
    public class WideDynamicRange20
    {
        public WideDynamicMode Mode { get; set; }

        public float Level { get; set; }

        [XmlIgnore] public bool LevelSpecified { get; set; }
    }

    [XmlType(Namespace = Namespaces.Schema)]
    public class ImageStabilization
    {
        public ImageStabilizationMode Mode { get; set; }

        public float Level { get; set; }

        [XmlIgnore] public bool LevelSpecified { get; set; }
    }

    [XmlType(Namespace = Namespaces.Schema)]
    public class ImagingSettingsExtension20
    {
        public ImageStabilization ImageStabilization { get; set; }
    }

    [XmlType(Namespace = Namespaces.Schema)]
    public class ImagingSettings20
    {
        /// <summary>
        /// Property order here is the order in which XmlSerializer writes the elements.
        /// </summary>
        public BacklightCompensation20 BacklightCompensation { get; set; }

        public float Brightness { get; set; }

        [XmlIgnore] public bool BrightnessSpecified { get; set; }

        public float ColorSaturation { get; set; }

        [XmlIgnore] public bool ColorSaturationSpecified { get; set; }

        public float Contrast { get; set; }

        [XmlIgnore] public bool ContrastSpecified { get; set; }

        public Exposure20 Exposure { get; set; }

        public FocusConfiguration20 Focus { get; set; }

        /// <summary>
        /// IrCutFilter is an enum, so it needs IrCutFilterSpecified to be optional, just like the
        /// float members.
        /// </summary>
        public IrCutFilterMode IrCutFilter { get; set; }

        [XmlIgnore] public bool IrCutFilterSpecified { get; set; }

        public float Sharpness { get; set; }

        [XmlIgnore] public bool SharpnessSpecified { get; set; }

        public WideDynamicRange20 WideDynamicRange { get; set; }

        public WhiteBalance20 WhiteBalance { get; set; }

        public ImagingSettingsExtension20 Extension { get; set; }
    }

    /// <summary>
    /// The imaging settings as the imaging service sends them: the elements stay as read (and in schema order); the driver reads and
    /// writes only <see cref="Focus"/>.
    /// </summary>
    [XmlType(Namespace = Namespaces.Schema)]
    public class ImagingSettings
    {
        /// <summary>
        /// XmlSerializer does not cache serializers built with a custom root attribute, so it is
        /// built once here and not on each access to Focus.
        /// </summary>
        private static readonly XmlSerializer FocusSerializer =
            new XmlSerializer(typeof(FocusConfiguration), new XmlRootAttribute("Focus") { Namespace = Namespaces.Schema });

        /// <summary>
        /// Every child element of the settings is held here as raw XML, in the order it was read.
        /// </summary>
        [XmlAnyElement] public XmlElement[] Any { get; set; }

        [XmlIgnore]
        public FocusConfiguration Focus
        {
            get
            {
                // Takes the first tt:Focus element; a null Any, or no Focus element in it, gives
                // null.
                var element = Any?.FirstOrDefault(IsFocus);
                // Deserializes straight from the DOM node into a FocusConfiguration rooted at
                // tt:Focus.
                return element == null ? null : (FocusConfiguration)FocusSerializer.Deserialize(new XmlNodeReader(element));
            }
            set
            {
                var document = new XmlDocument();
                // Serializes the value into an empty XmlDocument through its navigator. The writer
                // must be disposed before DocumentElement holds the finished Focus element.
                using (var writer = document.CreateNavigator().AppendChild())
                {
                    FocusSerializer.Serialize(writer, value);
                }

                // Copies into a list, so a null Any is treated as empty.
                var elements = (Any ?? new XmlElement[0]).ToList();
                var index = elements.FindIndex(IsFocus);
                // An existing Focus is replaced where it stands, keeping element order; with Any =
                // [Brightness, Focus, Sharpness], index 1 is swapped and the other two stay put.
                // With no Focus, the new one is appended at the end.
                if (index < 0)
                {
                    elements.Add(document.DocumentElement);
                }
                else
                {
                    elements[index] = document.DocumentElement;
                }

                Any = elements.ToArray();
            }
        }

        /// <summary>
        /// Compares local name and namespace URI, so the prefix the device used has no effect.
        /// </summary>
        private static bool IsFocus(XmlElement element) => element.LocalName == "Focus" && element.NamespaceURI == Namespaces.Schema;
    }

    [XmlType(Namespace = Namespaces.Schema)]
    public class FocusConfiguration
    {
        /// <summary>
        /// AutoFocusMode is the only typed member; other Focus children and attributes go to Any
        /// and AnyAttr, so they survive a read-modify-write through ImagingSettings.Focus.
        /// </summary>
        public AutoFocusMode AutoFocusMode { get; set; }

        [XmlAnyElement] public XmlElement[] Any { get; set; }

        [XmlAnyAttribute] public XmlAttribute[] AnyAttr { get; set; }
    }

    [XmlType(Namespace = Namespaces.Schema)]
    public class BacklightCompensationOptions20
    {
        /// <summary>
        /// XmlElement on an array maps repeated Mode elements, with no wrapper element, to one item
        /// each.
        /// </summary>
        [XmlElement("Mode")] public BacklightCompensationMode[] Mode { get; set; }

        public FloatRange Level { get; set; }
    }

    [XmlType(Namespace = Namespaces.Schema)]
    public class ExposureOptions20
    {
        [XmlElement("Mode")] public ExposureMode[] Mode { get; set; }

        [XmlElement("Priority")] public ExposurePriority[] Priority { get; set; }

        /// <summary>
        /// Each range is null when the device leaves it out.
        /// </summary>
        public FloatRange MinExposureTime { get; set; }

        public FloatRange MaxExposureTime { get; set; }

        public FloatRange MinGain { get; set; }

        public FloatRange MaxGain { get; set; }

        public FloatRange MinIris { get; set; }

        public FloatRange MaxIris { get; set; }

        public FloatRange ExposureTime { get; set; }

        public FloatRange Gain { get; set; }

        public FloatRange Iris { get; set; }
    }

    [XmlType(Namespace = Namespaces.Schema)]
    public class FocusOptions20Extension
    {
        /// <summary>A list of mode names separated by spaces (tt:StringAttrList).</summary>
        public string AFModes { get; set; }
    }

    [XmlType(Namespace = Namespaces.Schema)]
    public class FocusOptions20
    {
        /// <summary>
        /// Each AutoFocusModes element becomes one array item.
        /// </summary>
        [XmlElement("AutoFocusModes")] public AutoFocusMode[] AutoFocusModes { get; set; }

        public FloatRange DefaultSpeed { get; set; }

        public FloatRange NearLimit { get; set; }

        public FloatRange FarLimit { get; set; }

        public FocusOptions20Extension Extension { get; set; }
    }

    [XmlType(Namespace = Namespaces.Schema)]
    public class WideDynamicRangeOptions20
    {
        [XmlElement("Mode")] public WideDynamicMode[] Mode { get; set; }

        public FloatRange Level { get; set; }
    }

    [XmlType(Namespace = Namespaces.Schema)]
    public class WhiteBalanceOptions20
    {
        [XmlElement("Mode")] public WhiteBalanceMode[] Mode { get; set; }

        public FloatRange YrGain { get; set; }

        public FloatRange YbGain { get; set; }
    }

    [XmlType(Namespace = Namespaces.Schema)]
    public class ImageStabilizationOptions
    {
        [XmlElement("Mode")] public ImageStabilizationMode[] Mode { get; set; }

        public FloatRange Level { get; set; }
    }

    [XmlType(Namespace = Namespaces.Schema)]
    public class ImagingOptions20Extension
    {
        public ImageStabilizationOptions ImageStabilization { get; set; }
    }

    [XmlType(Namespace = Namespaces.Schema)]
    public class ImagingOptions20
    {
        public BacklightCompensationOptions20 BacklightCompensation { get; set; }

        public FloatRange Brightness { get; set; }

        public FloatRange ColorSaturation { get; set; }

        public FloatRange Contrast { get; set; }

        public ExposureOptions20 Exposure { get; set; }

        public FocusOptions20 Focus { get; set; }

        /// <summary>
        /// Repeated IrCutFilterModes elements map to the array, one item per element.
        /// </summary>
        [XmlElement("IrCutFilterModes")] public IrCutFilterMode[] IrCutFilterModes { get; set; }

        public FloatRange Sharpness { get; set; }

        public WideDynamicRangeOptions20 WideDynamicRange { get; set; }

        public WhiteBalanceOptions20 WhiteBalance { get; set; }

        public ImagingOptions20Extension Extension { get; set; }
    }

    [XmlType(Namespace = Namespaces.Schema)]
    public class ContinuousFocus
    {
        /// <summary>
        /// Speed has no Specified flag, so it is always written.
        /// </summary>
        public float Speed { get; set; }
    }

    [XmlType(Namespace = Namespaces.Schema)]
    public class FocusMove
    {
        public ContinuousFocus Continuous { get; set; }
    }

    [XmlType(Namespace = Namespaces.Schema)]
    public class ContinuousFocusOptions
    {
        public FloatRange Speed { get; set; }
    }

    [XmlType(Namespace = Namespaces.Schema)]
    public class MoveOptions
    {
        public ContinuousFocusOptions Continuous { get; set; }
    }

    [XmlType(Namespace = Namespaces.Schema)]
    public enum StreamType
    {
        /// <summary>
        /// XmlEnum maps these members to the hyphenated wire text, because a C# name cannot contain
        /// a hyphen.
        /// </summary>
        [XmlEnum("RTP-Unicast")] RTPUnicast,
        [XmlEnum("RTP-Multicast")] RTPMulticast
    }

    /// <summary>
    /// Member names are written as the wire text unchanged.
    /// </summary>
    [XmlType(Namespace = Namespaces.Schema)]
    public enum TransportProtocol { UDP, TCP, RTSP, HTTP }

    [XmlType(Namespace = Namespaces.Schema)]
    public class Transport
    {
        public TransportProtocol Protocol { get; set; }
    }

    [XmlType(Namespace = Namespaces.Schema)]
    public class StreamSetup
    {
        public StreamType Stream { get; set; }

        public Transport Transport { get; set; }
    }

    [XmlType(Namespace = Namespaces.Schema)]
    public class SimpleItem
    {
        /// <summary>
        /// Name and Value are attributes of the SimpleItem element, not child elements.
        /// </summary>
        [XmlAttribute] public string Name { get; set; }

        [XmlAttribute] public string Value { get; set; }
    }

    [XmlType(Namespace = Namespaces.Schema)]
    public class ItemList
    {
        /// <summary>
        /// Repeated SimpleItem children map straight to the array, with no wrapper element.
        /// </summary>
        [XmlElement("SimpleItem")] public SimpleItem[] SimpleItem { get; set; }
    }

    /// <summary>tt:Message, the payload of an event notification.</summary>
    [XmlRoot("Message", Namespace = Namespaces.Schema)]
    [XmlType("Message", Namespace = Namespaces.Schema)]
    public class EventMessage
    {
        public ItemList Source { get; set; }

        public ItemList Data { get; set; }

        /// <summary>
        /// Parsed as xs:dateTime; if the attribute is missing, the value stays default(DateTime).
        /// </summary>
        [XmlAttribute] public DateTime UtcTime { get; set; }

        /// <summary>
        /// Kept as a string, so any value the device sends is accepted.
        /// </summary>
        [XmlAttribute] public string PropertyOperation { get; set; }
    }

    [XmlType(Namespace = Namespaces.Schema)]
    public class ConfigDescription
    {
        [XmlAttribute] public string Name { get; set; }
    }

    [XmlType(Namespace = Namespaces.Schema)]
    public class SupportedRules
    {
        [XmlElement("RuleDescription")] public ConfigDescription[] RuleDescription { get; set; }
    }

    [XmlType(Namespace = Namespaces.Schema)]
    public class Config
    {
        public ItemList Parameters { get; set; }

        [XmlAttribute] public string Name { get; set; }

        /// <summary>
        /// XmlSerializer resolves the prefix of this attribute against the namespace declarations
        /// in scope, giving a namespace and a local name.
        /// </summary>
        [XmlAttribute] public XmlQualifiedName Type { get; set; }
    }

    [XmlType(Namespace = Namespaces.Addressing)]
    public class AttributedURIType
    {
        /// <summary>
        /// XmlText maps the element's text content, which here is the address itself.
        /// </summary>
        [XmlText] public string Value { get; set; }
    }

    [XmlType(Namespace = Namespaces.Addressing)]
    public class ReferenceParametersType
    {
        /// <summary>
        /// Reference parameters are kept as raw elements, because their content varies by device.
        /// </summary>
        [XmlAnyElement] public XmlElement[] Any { get; set; }
    }

    [XmlType(Namespace = Namespaces.Addressing)]
    public class EndpointReferenceType
    {
        public AttributedURIType Address { get; set; }

        public ReferenceParametersType ReferenceParameters { get; set; }
    }

    [XmlType(Namespace = Namespaces.Notification)]
    public class TopicExpressionType
    {
        /// <summary>
        /// Dialect is an attribute, and the topic path is the element's text.
        /// </summary>
        [XmlAttribute] public string Dialect { get; set; }

        [XmlText] public string Value { get; set; }
    }

    [XmlType(Namespace = Namespaces.Notification)]
    public class MessageType
    {
        /// <summary>
        /// Holds the single payload element unparsed, so it can be deserialized later, for example
        /// as EventMessage.
        /// </summary>
        [XmlAnyElement] public XmlElement Any { get; set; }
    }

    [XmlType(Namespace = Namespaces.Notification)]
    public class NotificationMessageHolderType
    {
        public EndpointReferenceType SubscriptionReference { get; set; }

        public TopicExpressionType Topic { get; set; }

        public MessageType Message { get; set; }
    }

    /// <summary>
    /// Has no members, so it serializes as an empty Unsubscribe element in the WS-Notification
    /// namespace.
    /// </summary>
    [XmlRoot(Namespace = Namespaces.Notification)]
    [XmlType(Namespace = Namespaces.Notification)]
    public class Unsubscribe
    {
    }
}
