/*
 * Two parallel families describe camera imaging. ImagingConfiguration carries values, and
 * ImagingConfigurationOptions carries what may be chosen, with enum arrays for allowed modes and
 * RangeF for numeric bounds. Most values are nullable or objects, so a setting left out stays null
 * instead of reading as zero. The mode enums are not nullable and default to their first member.
 * SetImagingConfigurationResponse returns one of each together.
 */
namespace VMSManagedDevices.Serialization.Data
{
    // The driver's own imaging model, sent to the admin UI as JSON (ImagingHelpers converts it to and from ONVIF).

    public enum AutoFocusMode { AUTO, MANUAL }

    public enum BacklightCompensationMode { OFF, ON }

    public enum ExposureMode { AUTO, MANUAL }

    public enum ExposurePriority { LowNoise, FrameRate }

    /// <summary>
    /// The member order differs from the other on/off enums: ON is 0 here but 1 in
    /// BacklightCompensationMode and WideDynamicMode.
    /// </summary>
    public enum IrCutFilterMode { ON, OFF, AUTO }

    public enum WhiteBalanceMode { AUTO, MANUAL }

    public enum WideDynamicMode { OFF, ON }

    public enum ImageStabilizationMode { OFF, ON, AUTO, Extended }

    public class RangeF
    {
        /// <summary>
        /// Plain floats, so an absent bound reads as 0. This class keeps Min and Max as given, in
        /// either order.
        /// </summary>
        public float Min { get; set; }

        public float Max { get; set; }
    }

    public class Rectangle
    {
        /// <summary>
        /// Each edge is nullable on its own, so a window may give only some of its sides.
        /// </summary>
        public float? Bottom { get; set; }

        public float? Top { get; set; }

        public float? Left { get; set; }

        public float? Right { get; set; }
    }

    public class BacklightCompensation
    {
        public BacklightCompensationMode Mode { get; set; }

        public float? Level { get; set; }
    }

    public class Exposure
    {
        /// <summary>
        /// Not nullable: an Exposure whose mode is never set reports AUTO, the enum's first member.
        /// </summary>
        public ExposureMode Mode { get; set; }

        public ExposurePriority? Priority { get; set; }

        public Rectangle Window { get; set; }

        public float? MinExposureTime { get; set; }

        public float? MaxExposureTime { get; set; }

        public float? MinGain { get; set; }

        public float? MaxGain { get; set; }

        public float? MinIris { get; set; }

        public float? MaxIris { get; set; }

        public float? ExposureTime { get; set; }

        public float? Gain { get; set; }

        public float? Iris { get; set; }
    }

    public class FocusConfiguration
    {
        public AutoFocusMode AutoFocusMode { get; set; }

        public float? DefaultSpeed { get; set; }

        public float? NearLimit { get; set; }

        public float? FarLimit { get; set; }

        /// <summary>
        /// An array of modes here, whereas FocusOptions.AFModes is a single string.
        /// </summary>
        public string[] AFMode { get; set; }
    }

    public class WhiteBalance
    {
        public WhiteBalanceMode Mode { get; set; }

        /// <summary>
        /// The matching options are named YrGain and YbGain, so values and options use different
        /// JSON keys for these gains.
        /// </summary>
        public float? CrGain { get; set; }

        public float? CbGain { get; set; }
    }

    public class WideDynamicRange
    {
        public WideDynamicMode Mode { get; set; }

        public float? Level { get; set; }
    }

    public class ImageStabilization
    {
        /// <summary>
        /// Defaults to OFF, the first member, when the JSON leaves it out.
        /// </summary>
        public ImageStabilizationMode Mode { get; set; }

        public float? Level { get; set; }
    }

    /// <summary>
    /// Each property is a reference or nullable, so an all-null instance states no setting.
    /// </summary>
    public class ImagingConfiguration
    {
        public BacklightCompensation BacklightCompensation { get; set; }

        public float? Brightness { get; set; }

        public float? ColorSaturation { get; set; }

        public float? Contrast { get; set; }

        public Exposure Exposure { get; set; }

        public FocusConfiguration Focus { get; set; }

        /// <summary>
        /// Nullable, unlike the mode fields of the sub-objects, so null leaves the IR cut filter
        /// unstated.
        /// </summary>
        public IrCutFilterMode? IrCutFilter { get; set; }

        public float? Sharpness { get; set; }

        public WideDynamicRange WideDynamicRange { get; set; }

        public WhiteBalance WhiteBalance { get; set; }

        public ImageStabilization ImageStabilization { get; set; }
    }

    public class BacklightCompensationOptions
    {
        public BacklightCompensationMode[] Mode { get; set; }

        public RangeF Level { get; set; }
    }

    public class ExposureOptions
    {
        public ExposureMode[] Mode { get; set; }

        public ExposurePriority[] Priority { get; set; }

        public RangeF MinExposureTime { get; set; }

        public RangeF MaxExposureTime { get; set; }

        public RangeF MinGain { get; set; }

        public RangeF MaxGain { get; set; }

        public RangeF MinIris { get; set; }

        public RangeF MaxIris { get; set; }

        public RangeF ExposureTime { get; set; }

        public RangeF Gain { get; set; }

        public RangeF Iris { get; set; }
    }

    public class FocusOptions
    {
        public AutoFocusMode[] AutoFocusModes { get; set; }

        public RangeF DefaultSpeed { get; set; }

        public RangeF NearLimit { get; set; }

        public RangeF FarLimit { get; set; }

        public string AFModes { get; set; }
    }

    public class WhiteBalanceOptions
    {
        public WhiteBalanceMode[] Mode { get; set; }

        public RangeF YrGain { get; set; }

        public RangeF YbGain { get; set; }
    }

    public class WideDynamicRangeOptions
    {
        public WideDynamicMode[] Mode { get; set; }

        public RangeF Level { get; set; }
    }

    public class ImageStabilizationOptions
    {
        public ImageStabilizationMode[] Mode { get; set; }

        public RangeF Level { get; set; }
    }

    /// <summary>
    /// Every property is a reference, so a device may offer only some settings and leave the rest
    /// null.
    /// </summary>
    public class ImagingConfigurationOptions
    {
        public BacklightCompensationOptions BacklightCompensation { get; set; }

        public RangeF Brightness { get; set; }

        public RangeF ColorSaturation { get; set; }

        public RangeF Contrast { get; set; }

        public ExposureOptions Exposure { get; set; }

        public FocusOptions Focus { get; set; }

        public IrCutFilterMode[] IrCutFilterModes { get; set; }

        public RangeF Sharpness { get; set; }

        public WideDynamicRangeOptions WideDynamicRange { get; set; }

        public WhiteBalanceOptions WhiteBalance { get; set; }

        public ImageStabilizationOptions ImageStabilization { get; set; }
    }
}
