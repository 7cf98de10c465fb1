/*
 * Data shapes for a channel's configuration read from JSON parts, for the option sets offered back
 * to the admin UI, for the device-level Device_Onvif part and for the plugin list.
 * ChannelConfiguration is read-only after construction. Its nullable properties let a value
 * missing from the JSON stay null rather than become false or zero. The options classes pair Has
 * flags with nullable defaults for the same settings.
 */
using System.Collections.Generic;

using VMSManagedDevices.Onvif;

namespace VMSManagedDevices.Serialization.Data
{
    /// <summary>A channel's configuration from the admin UI: the parts Channel_Onvif, Channel_Rtsp, Channel_Edge and Channel_Events.</summary>
    public class ChannelConfiguration
    {
        /// <summary>
        /// Any part may be null, for example when ConfigSerializer.GetElement finds no such part or
        /// finds a JSON null. The constructor does not check the parts.
        /// </summary>
        public ChannelConfiguration(OnvifConfiguration onvifConfiguration, RtspConfiguration rtspConfiguration,
            EdgeConfiguration edgeConfiguration, EventsConfiguration eventsConfiguration)
        {
            OnvifConfiguration = onvifConfiguration;
            RtspConfiguration = rtspConfiguration;
            EdgeConfiguration = edgeConfiguration;
            EventsConfiguration = eventsConfiguration;
        }

        public OnvifConfiguration OnvifConfiguration { get; }

        public RtspConfiguration RtspConfiguration { get; }

        public EdgeConfiguration EdgeConfiguration { get; }

        public EventsConfiguration EventsConfiguration { get; }
    }

    public class OnvifConfiguration
    {
        public VideoStreamConfiguration MainStreamConfiguration { get; set; }

        public VideoStreamConfiguration SubStreamConfiguration { get; set; }
    }

    public class VideoStreamConfiguration
    {
        public string ProfileToken { get; set; }

        public VideoEncoderConfiguration VideoEncoderConfiguration { get; set; }
    }

    public class RtspConfiguration
    {
        /// <summary>
        /// Null when unset. A chosen value maps through ToRtpMode to HTTP or RTSP, and any other
        /// type maps to UDP.
        /// </summary>
        public RtspStreamType? RtspStreamType { get; set; }

        public int? Port { get; set; }

        public bool? UseBasicAuth { get; set; }

        public bool? UsePortForDescribe { get; set; }

        public bool? AddAcceptHeaderForDescribe { get; set; }

        public bool? JpegDimensionOverflow { get; set; }

        public bool? ProcessRtpExtensionData { get; set; }
    }

    public class EdgeConfiguration
    {
        public bool? AdjustTime { get; set; }

        public bool? TrustTimestamp { get; set; }

        public bool? RateControl { get; set; }

        /// <summary>RTSP port of replay: 0 the live stream's, above 0 this one.</summary>
        public int? Port { get; set; }
    }

    public class EventsConfiguration
    {
        public List<MessageHandler> Events { get; set; }
    }

    public enum MessageHandlerType
    {
        Tns1MotionAlarm,
        Tan2ProfileMotionAlarm,
        Tan2RuleEvent
    }

    public enum MessageSource
    {
        Onvif,
        Rtsp
    }

    /// <summary>An event the host wants: notification messages from <see cref="MessageSource"/> matching all <see cref="Conditions"/> (XPath) raise it.</summary>
    public class MessageHandler
    {
        public string Uid { get; set; }

        public string Name { get; set; }

        public MessageHandlerType Type { get; set; }

        /// <summary>
        /// These are XPath expressions given to XPathHelper.Match: a null list never matches, and
        /// an empty list always does.
        /// </summary>
        public List<string> Conditions { get; set; }

        public bool IsEnabled { get; set; }

        public MessageSource MessageSource { get; set; }
    }

    /// <summary>What the admin UI may choose for a channel.</summary>
    public class ChannelConfigurationOptions
    {
        public OnvifConfigurationOptions OnvifConfigurationOptions { get; set; }

        public RtspConfigurationOptions RtspConfigurationOptions { get; set; }

        public EdgeConfigurationOptions EdgeConfigurationOptions { get; set; }

        public EventsConfigurationOptions EventsConfigurationOptions { get; set; }
    }

    public class OnvifConfigurationOptions
    {
        /// <summary>
        /// GetMainStreamProfileToken picks the first profile from this source, and
        /// GetSubStreamProfileToken picks the first profile with a different token.
        /// </summary>
        public VideoSourceConfiguration VideoSourceConfiguration { get; set; }

        public OnvifConfiguration DefaultOnvifConfiguration { get; set; }
    }

    public class RtspConfigurationOptions
    {
        public List<RtspStreamType> SupportedRtspStreamTypes { get; set; }

        public int? DefaultPort { get; set; }

        /// <summary>
        /// Each Has flag here goes with the Default value of the same RTSP setting. The defaults
        /// are nullable, so a default may be absent.
        /// </summary>
        public bool HasUsePortForDescribe { get; set; }

        public bool? DefaultUsePortForDescribe { get; set; }

        public bool HasAddAcceptHeaderForDescribe { get; set; }

        public bool? DefaultAddAcceptHeaderForDescribe { get; set; }

        public bool HasJpegDimensionOverflow { get; set; }

        public bool? DefaultJpegDimensionOverflow { get; set; }

        public bool HasProcessRtpExtensionData { get; set; }

        public bool? DefaultProcessRtpExtensionData { get; set; }
    }

    public class EdgeConfigurationOptions
    {
        /// <summary>
        /// As with the RTSP options, these Has flags go with fields of DefaultEdgeConfiguration,
        /// whose nullable members may be absent.
        /// </summary>
        public bool HasAdjustTime { get; set; }

        public bool HasRateControl { get; set; }

        public bool HasTrustTimestamp { get; set; }

        public bool HasPort { get; set; }

        public EdgeConfiguration DefaultEdgeConfiguration { get; set; }
    }

    /// <summary>
    /// Has no members, yet it keeps an Events entry in ChannelConfigurationOptions beside the other
    /// three.
    /// </summary>
    public class EventsConfigurationOptions
    {
    }

    /// <summary>The Device_Onvif part of a device's advanced configuration.</summary>
    public class DeviceOnvifConfiguration
    {
        /// <summary>
        /// Read by OnvifClientOptions.CreateClientOptions, which treats a missing configuration as
        /// false.
        /// </summary>
        public bool DisableCache { get; set; }
    }

    /// <summary>The Device_Plugins part of a device model: plugins by name (Plugins/NAME/NAME.dll beside the driver).</summary>
    public class PluginsConfiguration
    {
        public List<PluginConfiguration> Plugins { get; set; }
    }

    public class PluginConfiguration
    {
        public string Name { get; set; }
    }
}
