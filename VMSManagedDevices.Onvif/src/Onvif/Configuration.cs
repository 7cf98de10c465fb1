using System;

namespace VMSManagedDevices.Onvif
{
    /// <summary>What the driver has set up on a channel's media profiles.</summary>
    [Flags]
    public enum ConfigurationFlags
    {
        /// <summary>
        /// Values are powers of two so they combine: VideoEncoder | AudioOutput is 5. None is the
        /// empty set, and HasFlag(None) is true for any value.
        /// </summary>
        None = 0,
        VideoEncoder = 1,
        AudioEncoder = 2,
        AudioOutput = 4
    }

    /// <summary>A video source with the media profiles that use it, as offered to the admin UI.</summary>
    public class VideoSourceConfiguration
    {
        public string Token { get; set; }

        public ProfileConfiguration[] ProfileConfigurations { get; set; }
    }

    public class ProfileConfiguration
    {
        public string Token { get; set; }
    }

    /// <summary>The video encoder settings the admin UI asks for on a profile; what is null stays as the device has it.</summary>
    public class VideoEncoderConfiguration
    {
        public int? Width { get; set; }

        public int? Height { get; set; }

        public int? FrameRateLimit { get; set; }

        public int? BitrateLimit { get; set; }
    }
}
