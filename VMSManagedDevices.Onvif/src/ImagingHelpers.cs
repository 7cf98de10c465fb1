/*
 * Converts ONVIF imaging data in both directions between the WCF message-contract types and the
 * internal Serialization.Data model, using overloaded extension methods that are picked by
 * receiver type. Each enum converter switches member by member and throws
 * ArgumentOutOfRangeException for any value it does not list. On the WCF side an optional scalar
 * travels as a value plus an XxxSpecified flag; on the internal side it is a nullable, and each
 * converter rebuilds one form from the other. Composite converters call the smaller ones for their
 * parts and pass null sub-objects through as null. Options types are converted only from WCF to
 * internal.
 */
using VMSManagedDevices.Wcf.MessageContracts.Onvif;

namespace VMSManagedDevices.Onvif
{
    using System;
    using System.Linq;

    using VMSManagedDevices.Serialization.Data;

    /// <summary>
    /// Extension methods converting between the generated WCF ONVIF imaging types and the internal data types.
    /// </summary>
    internal static class ImagingHelpers
    {
        #region AutoFocusMode

        /// <summary>
        /// Internal model conversion.
        /// </summary>
        /// <param name="autoFocusMode">The parameter to convert.</param>
        /// <returns>Internal model <see cref="AutoFocusMode"/> value.</returns>
        /// <exception cref="ArgumentOutOfRangeException">Internal WCF types enum value exception.</exception>
        public static AutoFocusMode ToAutoFocusMode(this Wcf.MessageContracts.Onvif.AutoFocusMode autoFocusMode)
        {
            // Only the two listed members map. Any other value falls to the default branch, for
            // example an integer cast to the enum.
            switch (autoFocusMode)
            {
                // The case labels are fully qualified because the unqualified AutoFocusMode
                // resolves to the internal type. The using directive inside the namespace outranks
                // the one at the top of the file, so the WCF enum can only be reached through
                // Wcf.MessageContracts.Onvif.
                case Wcf.MessageContracts.Onvif.AutoFocusMode.AUTO:
                    return AutoFocusMode.AUTO;
                case Wcf.MessageContracts.Onvif.AutoFocusMode.MANUAL:
                    return AutoFocusMode.MANUAL;
                default:
                    // Carries the parameter name and the rejected value. It is not caught here, so
                    // it aborts the whole enclosing conversion, such as ToFocusConfiguration.
                    throw new ArgumentOutOfRangeException(nameof(autoFocusMode), autoFocusMode, null);
            }
        }

        /// <summary>
        /// ONVIF conversion.
        /// </summary>
        /// <param name="autoFocusMode">The parameter to convert.</param>
        /// <returns>WCF types value of <see cref="AutoFocusMode"/>.</returns>
        /// <exception cref="ArgumentOutOfRangeException">Internal WCF types enum value exception.</exception>
        public static Wcf.MessageContracts.Onvif.AutoFocusMode ToAutoFocusMode(
            this AutoFocusMode autoFocusMode)
        {
            // Mirrors the switch above. Both switches list the same members, which is what lets a
            // value round-trip: internal MANUAL becomes WCF MANUAL and comes back as internal
            // MANUAL.
            switch (autoFocusMode)
            {
                case AutoFocusMode.AUTO:
                    return Wcf.MessageContracts.Onvif.AutoFocusMode.AUTO;
                case AutoFocusMode.MANUAL:
                    return Wcf.MessageContracts.Onvif.AutoFocusMode.MANUAL;
                default:
                    // An internal value with no WCF counterpart throws here. That aborts
                    // ToFocusConfiguration20 and, through it, ToImagingSettings20.
                    throw new ArgumentOutOfRangeException(nameof(autoFocusMode), autoFocusMode, null);
            }
        }
        #endregion

        #region BacklightCompensation

        /// <summary>
        /// Internal model conversion.
        /// </summary>
        /// <param name="backlightCompensation20">The parameter to convert.</param>
        /// <returns>Internal model <see cref="BacklightCompensation"/> value.</returns>
        public static BacklightCompensation ToBacklightCompensation(
            this BacklightCompensation20 backlightCompensation20)
        {
            // Level becomes null whenever LevelSpecified is false, whatever the Level field holds,
            // so a wire value of 0 with the flag unset is not read as a real level. Mode has no
            // flag and is always converted, so an unlisted mode throws. A null receiver throws
            // NullReferenceException on the first member access; ToImagingSettings reaches this
            // method only through ?., so a missing block is skipped instead.
            return new BacklightCompensation
            {
                Level = backlightCompensation20.LevelSpecified ?
                    backlightCompensation20.Level :
                    (float?)null,
                Mode = ToBacklightCompensationMode(backlightCompensation20.Mode)
            };
        }

        /// <summary>
        /// ONVIF conversion.
        /// </summary>
        /// <param name="backlightCompensation">The parameter to convert.</param>
        /// <returns>WCF types value of <see cref="BacklightCompensation20"/>.</returns>
        public static BacklightCompensation20 ToBacklightCompensation20(
            this BacklightCompensation backlightCompensation)
        {
            // Reverses the method above. A null Level gives Level 0 with LevelSpecified false, and
            // Level 0.5 gives 0.5 with LevelSpecified true. The flag, not the zero, is what marks
            // the level as absent.
            return new BacklightCompensation20
            {
                Level = backlightCompensation.Level ?? default,
                LevelSpecified = backlightCompensation.Level.HasValue,
                Mode = ToBacklightCompensationMode(backlightCompensation.Mode)
            };
        }
        #endregion

        #region BacklightCompensationMode

        /// <summary>
        /// Internal model conversion.
        /// </summary>
        /// <param name="backlightCompensationMode">The parameter to convert.</param>
        /// <returns>Internal model <see cref="BacklightCompensationMode"/> value.</returns>
        /// <exception cref="ArgumentOutOfRangeException">Internal WCF types enum value exception.</exception>
        public static BacklightCompensationMode ToBacklightCompensationMode(
            this Wcf.MessageContracts.Onvif.BacklightCompensationMode backlightCompensationMode)
        {
            // Uses the same strict mapping as the other enum converters and accepts only OFF and
            // ON.
            switch (backlightCompensationMode)
            {
                case Wcf.MessageContracts.Onvif.BacklightCompensationMode.OFF:
                    return BacklightCompensationMode.OFF;
                case Wcf.MessageContracts.Onvif.BacklightCompensationMode.ON:
                    return BacklightCompensationMode.ON;
                default:
                    // Reached by any value other than OFF or ON. It propagates out of
                    // ToBacklightCompensation and out of the options conversion for each element
                    // of a Mode list.
                    throw new ArgumentOutOfRangeException(nameof(backlightCompensationMode), backlightCompensationMode, null);
            }
        }

        /// <summary>
        /// ONVIF conversion.
        /// </summary>
        /// <param name="backlightCompensationMode">The parameter to convert.</param>
        /// <returns>WCF types value of <see cref="BacklightCompensationMode"/>.</returns>
        /// <exception cref="ArgumentOutOfRangeException">Internal WCF types enum value exception.</exception>
        public static Wcf.MessageContracts.Onvif.BacklightCompensationMode ToBacklightCompensationMode(
            this BacklightCompensationMode backlightCompensationMode)
        {
            // Called from ToBacklightCompensation20 for Mode, which has no presence flag and so is
            // always converted.
            switch (backlightCompensationMode)
            {
                case BacklightCompensationMode.OFF:
                    return Wcf.MessageContracts.Onvif.BacklightCompensationMode.OFF;
                case BacklightCompensationMode.ON:
                    return Wcf.MessageContracts.Onvif.BacklightCompensationMode.ON;
                default:
                    // An internal value outside OFF and ON aborts the outgoing backlight
                    // conversion and the settings conversion that contains it.
                    throw new ArgumentOutOfRangeException(nameof(backlightCompensationMode), backlightCompensationMode, null);
            }
        }
        #endregion

        #region BacklightCompensationOptions

        /// <summary>
        ///     Internal model conversion.
        /// </summary>
        /// <param name="backlightCompensationOptions20">The parameter to convert.</param>
        /// <returns>
        ///     Internal model <see cref="BacklightCompensationOptions" /> value.
        /// </returns>
        public static BacklightCompensationOptions ToBacklightCompensationOptions(
            this BacklightCompensationOptions20 backlightCompensationOptions20)
        {
            // Mode and Level are tested with ?. rather than Specified flags. A missing Mode list
            // stays null, while an empty one becomes an empty array, so callers can tell "not
            // reported" from "no modes". Select is lazy but ToArray runs it at once, so one
            // unlisted mode throws during this call rather than later. Level is a range passed
            // through ToRangeF.
            return new BacklightCompensationOptions
            {
                Mode = backlightCompensationOptions20.Mode?
                    .Select(x => x.ToBacklightCompensationMode()).ToArray(),
                Level = backlightCompensationOptions20.Level?.ToRangeF()
            };
        }
        #endregion

        #region Exposure

        /// <summary>
        /// Internal model conversion.
        /// </summary>
        /// <param name="exposure20">The parameter to convert.</param>
        /// <returns>Internal model <see cref="Exposure"/> value.</returns>
        public static Exposure ToExposure(
            this Exposure20 exposure20)
        {
            // Each nullable is null unless its Specified flag is set. For example, GainSpecified
            // false with Gain 0 gives Gain null, while GainSpecified true with Gain 0 gives 0.
            // Priority follows the same rule and is also converted, so an unlisted priority throws
            // only when PrioritySpecified is true. Mode has no flag and is always converted.
            // Window is converted only when present.
            return new Exposure
            {
                ExposureTime = exposure20.ExposureTimeSpecified ? exposure20.ExposureTime : (float?)null,
                Gain = exposure20.GainSpecified ? exposure20.Gain : (float?)null,
                Iris = exposure20.IrisSpecified ? exposure20.Iris : (float?)null,
                MaxExposureTime = exposure20.MaxExposureTimeSpecified ? exposure20.MaxExposureTime : (float?)null,
                MaxGain = exposure20.MaxGainSpecified ? exposure20.MaxGain : (float?)null,
                MaxIris = exposure20.MaxIrisSpecified ? exposure20.MaxIris : (float?)null,
                MinExposureTime = exposure20.MinExposureTimeSpecified ? exposure20.MinExposureTime : (float?)null,
                MinGain = exposure20.MinGainSpecified ? exposure20.MinGain : (float?)null,
                MinIris = exposure20.MinIrisSpecified ? exposure20.MinIris : (float?)null,
                Mode = ToExposureMode(exposure20.Mode),
                Priority = exposure20.PrioritySpecified ? ToExposurePriority(exposure20.Priority) : (ExposurePriority?)null,
                Window = exposure20.Window?.ToRectangle()
            };
        }

        /// <summary>
        /// ONVIF conversion.
        /// </summary>
        /// <param name="exposure">The parameter to convert.</param>
        /// <returns>WCF types value of <see cref="Exposure20"/>.</returns>
        public static Exposure20 ToExposure20(
            this Exposure exposure)
        {
            // Every nullable splits into a value and a flag: null gives 0 with the flag false.
            // Priority is handled differently. When it is null, default(ExposurePriority) is still
            // passed to ToExposurePriority before PrioritySpecified is set to false, so that call
            // throws unless the enum's default value is LowNoise or FrameRate. Window uses the
            // Rectangle overload that returns the WCF type.
            return new Exposure20
            {
                ExposureTime = exposure.ExposureTime ?? default,
                ExposureTimeSpecified = exposure.ExposureTime.HasValue,
                Gain = exposure.Gain ?? default,
                GainSpecified = exposure.Gain.HasValue,
                Iris = exposure.Iris ?? default,
                IrisSpecified = exposure.Iris.HasValue,
                MaxExposureTime = exposure.MaxExposureTime ?? default,
                MaxExposureTimeSpecified = exposure.MaxExposureTime.HasValue,
                MaxGain = exposure.MaxGain ?? default,
                MaxGainSpecified = exposure.MaxGain.HasValue,
                MaxIris = exposure.MaxIris ?? default,
                MaxIrisSpecified = exposure.MaxIris.HasValue,
                MinExposureTime = exposure.MinExposureTime ?? default,
                MinExposureTimeSpecified = exposure.MinExposureTime.HasValue,
                MinGain = exposure.MinGain ?? default,
                MinGainSpecified = exposure.MinGain.HasValue,
                MinIris = exposure.MinIris ?? default,
                MinIrisSpecified = exposure.MinIris.HasValue,
                Mode = ToExposureMode(exposure.Mode),
                Priority = ToExposurePriority(exposure.Priority ?? default),
                PrioritySpecified = exposure.Priority.HasValue,
                Window = exposure.Window?.ToRectangle()
            };
        }
        #endregion

        #region ExposureMode

        /// <summary>
        /// Internal model conversion.
        /// </summary>
        /// <param name="exposureMode">The parameter to convert.</param>
        /// <returns>Internal model <see cref="ExposureMode"/> value.</returns>
        /// <exception cref="ArgumentOutOfRangeException">Internal WCF types enum value exception.</exception>
        public static ExposureMode ToExposureMode(
            this Wcf.MessageContracts.Onvif.ExposureMode exposureMode)
        {
            // Accepts only AUTO and MANUAL, as the reverse switch does.
            switch (exposureMode)
            {
                case Wcf.MessageContracts.Onvif.ExposureMode.AUTO:
                    return ExposureMode.AUTO;
                case Wcf.MessageContracts.Onvif.ExposureMode.MANUAL:
                    return ExposureMode.MANUAL;
                default:
                    // Thrown for any other value. ToExposure converts Mode unconditionally, so
                    // this rejects a whole Exposure20 whose Mode is outside the two members, and
                    // with it the surrounding settings.
                    throw new ArgumentOutOfRangeException(nameof(exposureMode), exposureMode, null);
            }
        }

        /// <summary>
        /// ONVIF conversion.
        /// </summary>
        /// <param name="exposureMode">The parameter to convert.</param>
        /// <returns>WCF types value of <see cref="ExposureMode"/>.</returns>
        /// <exception cref="ArgumentOutOfRangeException">Internal WCF types enum value exception.</exception>
        public static Wcf.MessageContracts.Onvif.ExposureMode ToExposureMode(
            this ExposureMode exposureMode)
        {
            // Used by ToExposure20, which also converts Mode without a presence check.
            switch (exposureMode)
            {
                case ExposureMode.AUTO:
                    return Wcf.MessageContracts.Onvif.ExposureMode.AUTO;
                case ExposureMode.MANUAL:
                    return Wcf.MessageContracts.Onvif.ExposureMode.MANUAL;
                default:
                    // An internal mode with no WCF counterpart stops the outgoing exposure
                    // conversion here.
                    throw new ArgumentOutOfRangeException(nameof(exposureMode), exposureMode, null);
            }
        }
        #endregion

        #region ExposureOptions

        /// <summary>
        /// Internal model conversion.
        /// </summary>
        /// <param name="exposureOptions20">The parameter to convert.</param>
        /// <returns>Internal model <see cref="ExposureOptions"/> value.</returns>
        public static ExposureOptions ToExposureOptions(
            this ExposureOptions20 exposureOptions20)
        {
            // All eleven properties are optional references. Each is converted when present and
            // left null when absent, so one missing range does not hide the others. The Mode and
            // Priority lists are converted element by element and materialized with ToArray, so an
            // unlisted member throws during this call. The other nine are ranges passed through
            // ToRangeF.
            return new ExposureOptions
            {
                Mode = exposureOptions20.Mode?.Select(x => x.ToExposureMode()).ToArray(),
                Priority = exposureOptions20.Priority?.Select(x => x.ToExposurePriority()).ToArray(),
                MinExposureTime = exposureOptions20.MinExposureTime?.ToRangeF(),
                MaxExposureTime = exposureOptions20.MaxExposureTime?.ToRangeF(),
                MinGain = exposureOptions20.MinGain?.ToRangeF(),
                MaxGain = exposureOptions20.MaxGain?.ToRangeF(),
                MinIris = exposureOptions20.MinIris?.ToRangeF(),
                MaxIris = exposureOptions20.MaxIris?.ToRangeF(),
                ExposureTime = exposureOptions20.ExposureTime?.ToRangeF(),
                Gain = exposureOptions20.Gain?.ToRangeF(),
                Iris = exposureOptions20.Iris?.ToRangeF()
            };
        }
        #endregion

        #region ExposurePriority

        /// <summary>
        /// Internal model conversion.
        /// </summary>
        /// <param name="exposurePriority">The parameter to convert.</param>
        /// <returns>Internal model <see cref="ExposurePriority"/> value.</returns>
        /// <exception cref="ArgumentOutOfRangeException">Internal WCF types enum value exception.</exception>
        public static ExposurePriority ToExposurePriority(
            this Wcf.MessageContracts.Onvif.ExposurePriority exposurePriority)
        {
            // LowNoise and FrameRate are the only two accepted priorities.
            switch (exposurePriority)
            {
                case Wcf.MessageContracts.Onvif.ExposurePriority.LowNoise:
                    return ExposurePriority.LowNoise;
                case Wcf.MessageContracts.Onvif.ExposurePriority.FrameRate:
                    return ExposurePriority.FrameRate;
                default:
                    // Reached from ToExposure only when PrioritySpecified is true, and from
                    // ToExposureOptions once for each listed priority.
                    throw new ArgumentOutOfRangeException(nameof(exposurePriority), exposurePriority, null);
            }
        }

        /// <summary>
        /// ONVIF conversion.
        /// </summary>
        /// <param name="exposurePriority">The parameter to convert.</param>
        /// <returns>WCF types value of <see cref="ExposurePriority"/>.</returns>
        /// <exception cref="ArgumentOutOfRangeException">Internal WCF types enum value exception.</exception>
        public static Wcf.MessageContracts.Onvif.ExposurePriority ToExposurePriority(
            this ExposurePriority exposurePriority)
        {
            // ToExposure20 also reaches this with a defaulted value when the internal Priority is
            // null, which is why the enum's default value matters there.
            switch (exposurePriority)
            {
                case ExposurePriority.LowNoise:
                    return Wcf.MessageContracts.Onvif.ExposurePriority.LowNoise;
                case ExposurePriority.FrameRate:
                    return Wcf.MessageContracts.Onvif.ExposurePriority.FrameRate;
                default:
                    // Any other internal priority throws and aborts the outgoing exposure
                    // conversion.
                    throw new ArgumentOutOfRangeException(nameof(exposurePriority), exposurePriority, null);
            }
        }
        #endregion

        #region FocusConfiguration

        /// <summary>
        /// Internal model conversion.
        /// </summary>
        /// <param name="focusConfiguration20">The parameter to convert.</param>
        /// <returns>Internal model <see cref="FocusConfiguration"/> value.</returns>
        public static FocusConfiguration ToFocusConfiguration(
            this FocusConfiguration20 focusConfiguration20)
        {
            // FarLimit, NearLimit and DefaultSpeed follow the Specified-to-nullable rule. AFMode
            // is a list: it stays null when absent and is otherwise gathered into an array by
            // ToArray, with no element conversion. AutoFocusMode has no flag and is always
            // converted, so an unlisted mode throws and aborts the enclosing ToImagingSettings.
            return new FocusConfiguration
            {
                FarLimit = focusConfiguration20.FarLimitSpecified ?
                    focusConfiguration20.FarLimit :
                    (float?)null,
                NearLimit = focusConfiguration20.NearLimitSpecified ?
                    focusConfiguration20.NearLimit :
                    (float?)null,
                DefaultSpeed = focusConfiguration20.DefaultSpeedSpecified ?
                    focusConfiguration20.DefaultSpeed :
                    (float?)null,
                AFMode = focusConfiguration20.AFMode?.ToArray(),
                AutoFocusMode = ToAutoFocusMode(focusConfiguration20.AutoFocusMode)
            };
        }

        /// <summary>
        /// ONVIF conversion.
        /// </summary>
        /// <param name="focusConfiguration">The parameter to convert.</param>
        /// <returns>WCF types value of <see cref="FocusConfiguration20"/>.</returns>
        public static FocusConfiguration20 ToFocusConfiguration20(
            this FocusConfiguration focusConfiguration)
        {
            // Inverts the method above: a null limit or speed becomes 0 with its flag false. For
            // example, NearLimit null gives NearLimit 0 with NearLimitSpecified false, and
            // FarLimit 2 gives 2 with FarLimitSpecified true. AFMode elements are not converted,
            // only gathered into an array, and a null list stays null.
            return new FocusConfiguration20
            {
                FarLimit = focusConfiguration.FarLimit ?? default,
                FarLimitSpecified = focusConfiguration.FarLimit.HasValue,
                NearLimit = focusConfiguration.NearLimit ?? default,
                NearLimitSpecified = focusConfiguration.NearLimit.HasValue,
                DefaultSpeed = focusConfiguration.DefaultSpeed ?? default,
                DefaultSpeedSpecified = focusConfiguration.DefaultSpeed.HasValue,
                AFMode = focusConfiguration.AFMode?.ToArray(),
                AutoFocusMode = ToAutoFocusMode(focusConfiguration.AutoFocusMode)
            };
        }
        #endregion

        #region FocusOptions

        /// <summary>
        /// Internal model conversion.
        /// </summary>
        /// <param name="focusOptions20">The parameter to convert.</param>
        /// <returns>Internal model <see cref="FocusOptions"/> value.</returns>
        public static FocusOptions ToFocusOptions(
            this FocusOptions20 focusOptions20)
        {
            // AFModes is read from the Extension and is null when the Extension is missing. Unlike
            // the other lists it is assigned as is, with no ToArray and no element conversion.
            // AutoFocusModes are converted element by element, so one unlisted mode throws for the
            // whole options object. The three limits and speeds are ranges passed through
            // ToRangeF.
            return new FocusOptions
            {
                AFModes = focusOptions20.Extension?.AFModes,
                AutoFocusModes = focusOptions20.AutoFocusModes?.Select(x => x.ToAutoFocusMode()).ToArray(),
                DefaultSpeed = focusOptions20.DefaultSpeed?.ToRangeF(),
                FarLimit = focusOptions20.FarLimit?.ToRangeF(),
                NearLimit = focusOptions20.NearLimit?.ToRangeF()
            };
        }
        #endregion

        #region ImageStabilization

        /// <summary>
        /// Internal model conversion.
        /// </summary>
        /// <param name="imageStabilization">The parameter to convert.</param>
        /// <returns>Internal model <see cref="ImageStabilization"/> value.</returns>
        public static ImageStabilization ToImageStabilization(
            this Wcf.MessageContracts.Onvif.ImageStabilization imageStabilization)
        {
            // Mode is always converted, and Level is null when LevelSpecified is false. The WCF
            // and internal types share the name ImageStabilization, so the WCF receiver is written
            // fully qualified while the unqualified return type is the internal one.
            return new ImageStabilization
            {
                Mode = ToImageStabilizationMode(imageStabilization.Mode),
                Level = imageStabilization.LevelSpecified ? imageStabilization.Level : (float?)null
            };
        }

        /// <summary>
        /// ONVIF conversion.
        /// </summary>
        /// <param name="imageStabilization">The parameter to convert.</param>
        /// <returns>WCF types value of <see cref="Wcf.MessageContracts.Onvif.ImageStabilization"/>.</returns>
        public static Wcf.MessageContracts.Onvif.ImageStabilization ToImageStabilization(
            this ImageStabilization imageStabilization)
        {
            // A null internal Level gives Level 0 with LevelSpecified false. ToImagingSettings20
            // calls this first and uses a null result, which comes from a null receiver via ?., to
            // decide whether to build an Extension at all.
            return new Wcf.MessageContracts.Onvif.ImageStabilization
            {
                Mode = ToImageStabilizationMode(imageStabilization.Mode),
                Level = imageStabilization.Level ?? default,
                LevelSpecified = imageStabilization.Level.HasValue
            };
        }
        #endregion

        #region ImageStabilizationMode

        /// <summary>
        /// Internal model conversion.
        /// </summary>
        /// <param name="imageStabilizationMode">The parameter to convert.</param>
        /// <returns>Internal model <see cref="ImageStabilizationMode"/> value.</returns>
        /// <exception cref="ArgumentOutOfRangeException">Internal WCF types enum value exception.</exception>
        public static ImageStabilizationMode ToImageStabilizationMode(
            this Wcf.MessageContracts.Onvif.ImageStabilizationMode imageStabilizationMode)
        {
            // Maps four members (OFF, ON, AUTO and Extended), unlike the two- and three-member
            // mode enums elsewhere in this class.
            switch (imageStabilizationMode)
            {
                case Wcf.MessageContracts.Onvif.ImageStabilizationMode.OFF:
                    return ImageStabilizationMode.OFF;
                case Wcf.MessageContracts.Onvif.ImageStabilizationMode.ON:
                    return ImageStabilizationMode.ON;
                case Wcf.MessageContracts.Onvif.ImageStabilizationMode.AUTO:
                    return ImageStabilizationMode.AUTO;
                case Wcf.MessageContracts.Onvif.ImageStabilizationMode.Extended:
                    return ImageStabilizationMode.Extended;
                default:
                    // Any other value throws. ToImagingSettings converts
                    // Extension.ImageStabilization whenever it is present, so this aborts the
                    // whole settings conversion.
                    throw new ArgumentOutOfRangeException(nameof(imageStabilizationMode), imageStabilizationMode, null);
            }
        }

        /// <summary>
        /// ONVIF conversion.
        /// </summary>
        /// <param name="imageStabilizationMode">The parameter to convert.</param>
        /// <returns>WCF types value of <see cref="ImageStabilizationMode"/>.</returns>
        /// <exception cref="ArgumentOutOfRangeException">Internal WCF types enum value exception.</exception>
        public static Wcf.MessageContracts.Onvif.ImageStabilizationMode ToImageStabilizationMode(
            this ImageStabilizationMode imageStabilizationMode)
        {
            // The reverse switch lists the same four members, so every accepted value round-trips
            // unchanged.
            switch (imageStabilizationMode)
            {
                case ImageStabilizationMode.OFF:
                    return Wcf.MessageContracts.Onvif.ImageStabilizationMode.OFF;
                case ImageStabilizationMode.ON:
                    return Wcf.MessageContracts.Onvif.ImageStabilizationMode.ON;
                case ImageStabilizationMode.AUTO:
                    return Wcf.MessageContracts.Onvif.ImageStabilizationMode.AUTO;
                case ImageStabilizationMode.Extended:
                    return Wcf.MessageContracts.Onvif.ImageStabilizationMode.Extended;
                default:
                    // An internal mode outside the four listed ones throws and stops
                    // ToImagingSettings20 before any WCF settings are returned.
                    throw new ArgumentOutOfRangeException(nameof(imageStabilizationMode), imageStabilizationMode, null);
            }
        }
        #endregion

        #region ImageStabilizationOptions

        /// <summary>
        /// Internal model conversion.
        /// </summary>
        /// <param name="imageStabilizationOptions">The parameter to convert.</param>
        /// <returns>Internal model <see cref="ImageStabilizationOptions"/> value.</returns>
        public static ImageStabilizationOptions ToImageStabilizationOptions(
            this Wcf.MessageContracts.Onvif.ImageStabilizationOptions imageStabilizationOptions)
        {
            // Has the same shape as the other options converters: a null Mode list or Level range
            // stays null, and every listed mode must map or the whole call throws.
            return new ImageStabilizationOptions
            {
                Mode = imageStabilizationOptions.Mode?.Select(x => x.ToImageStabilizationMode()).ToArray(),
                Level = imageStabilizationOptions.Level?.ToRangeF()
            };
        }
        #endregion

        #region ImagingConfiguration

        /// <summary>
        /// Internal model conversion.
        /// </summary>
        /// <param name="imagingSettings20">The parameter to convert.</param>
        /// <returns>Internal model <see cref="ImagingConfiguration"/> value.</returns>
        public static ImagingConfiguration ToImagingSettings(
            this ImagingSettings20 imagingSettings20)
        {
            // Brightness, ColorSaturation, Contrast and Sharpness follow the Specified-to-nullable
            // rule. IrCutFilter does too and is also converted, so an unlisted filter mode throws
            // only when IrCutFilterSpecified is true. Each nested block is converted only when
            // present. ImageStabilization sits one level deeper, under Extension, so a missing
            // Extension and a missing ImageStabilization both give null.
            return new ImagingConfiguration
            {
                Brightness = imagingSettings20.BrightnessSpecified ? imagingSettings20.Brightness : (float?)null,
                ColorSaturation = imagingSettings20.ColorSaturationSpecified ? imagingSettings20.ColorSaturation : (float?)null,
                Contrast = imagingSettings20.ContrastSpecified ? imagingSettings20.Contrast : (float?)null,
                BacklightCompensation = imagingSettings20.BacklightCompensation?.ToBacklightCompensation(),
                Exposure = imagingSettings20.Exposure?.ToExposure(),
                Focus = imagingSettings20.Focus?.ToFocusConfiguration(),
                IrCutFilter = imagingSettings20.IrCutFilterSpecified ? imagingSettings20.IrCutFilter.ToIrCutFilterMode() : (IrCutFilterMode?)null,
                Sharpness = imagingSettings20.SharpnessSpecified ? imagingSettings20.Sharpness : (float?)null,
                WhiteBalance = imagingSettings20.WhiteBalance?.ToWhiteBalance(),
                WideDynamicRange = imagingSettings20.WideDynamicRange?.ToWideDynamicRange(),
                ImageStabilization = imagingSettings20.Extension?.ImageStabilization?.ToImageStabilization()
            };
        }

        /// <summary>
        /// ONVIF conversion.
        /// </summary>
        /// <param name="imagingConfiguration">The parameter to convert.</param>
        /// <returns>WCF types value of <see cref="ImagingSettings20"/>.</returns>
        public static ImagingSettings20 ToImagingSettings20(
            this ImagingConfiguration imagingConfiguration)
        {
            // Converted first, ahead of the object initializer, so that its null-ness can decide
            // whether an extension object is needed.
            var imageStabilization = imagingConfiguration.ImageStabilization?.ToImageStabilization();
            // The extension is created only to carry image stabilization. With none, Extension
            // stays null and no empty extension object is produced.
            var extension = imageStabilization == null
                ? null
                : new ImagingSettingsExtension20
                {
                    ImageStabilization = imageStabilization
                };

            // Scalars split into value and flag as elsewhere: Brightness null gives 0 with
            // BrightnessSpecified false, and Brightness 50 gives 50 with the flag true. When the
            // internal IrCutFilter is null, default(IrCutFilterMode) is still converted, so that
            // call throws unless the default value is ON, OFF or AUTO, even though
            // IrCutFilterSpecified then marks the filter absent.
            return new ImagingSettings20
            {
                BacklightCompensation = imagingConfiguration.BacklightCompensation?.ToBacklightCompensation20(),
                Brightness = imagingConfiguration.Brightness ?? default,
                BrightnessSpecified = imagingConfiguration.Brightness.HasValue,
                ColorSaturation = imagingConfiguration.ColorSaturation ?? default,
                ColorSaturationSpecified = imagingConfiguration.ColorSaturation.HasValue,
                Contrast = imagingConfiguration.Contrast ?? default,
                ContrastSpecified = imagingConfiguration.Contrast.HasValue,
                Exposure = imagingConfiguration.Exposure?.ToExposure20(),
                Focus = imagingConfiguration.Focus?.ToFocusConfiguration20(),
                IrCutFilter = (imagingConfiguration.IrCutFilter ?? default).ToIrCutFilterMode(),
                IrCutFilterSpecified = imagingConfiguration.IrCutFilter.HasValue,
                Sharpness = imagingConfiguration.Sharpness ?? default,
                SharpnessSpecified = imagingConfiguration.Sharpness.HasValue,
                WhiteBalance = imagingConfiguration.WhiteBalance?.ToWhiteBalance20(),
                WideDynamicRange = imagingConfiguration.WideDynamicRange?.ToWideDynamicRange20(),
                Extension = extension
            };
        }
        #endregion

        #region ImagingConfigurationOptions

        /// <summary>
        /// Internal model conversion.
        /// </summary>
        /// <param name="imagingOptions20">The parameter to convert.</param>
        /// <returns>Internal model <see cref="ImagingConfigurationOptions"/> value.</returns>
        public static ImagingConfigurationOptions ToImagingOptions(
            this ImagingOptions20 imagingOptions20)
        {
            // Converts the whole capabilities tree from WCF to internal; no reverse method exists
            // in this class. Each block, range and mode list is null when absent. Image
            // stabilization options come from Extension, as in ToImagingSettings. IrCutFilterModes
            // are converted element by element, so one unlisted mode throws for the entire options
            // object.
            return new ImagingConfigurationOptions
            {
                BacklightCompensation = imagingOptions20.BacklightCompensation?.ToBacklightCompensationOptions(),
                Brightness = imagingOptions20.Brightness?.ToRangeF(),
                ColorSaturation = imagingOptions20.ColorSaturation?.ToRangeF(),
                Contrast = imagingOptions20.Contrast?.ToRangeF(),
                Exposure = imagingOptions20.Exposure?.ToExposureOptions(),
                Focus = imagingOptions20.Focus?.ToFocusOptions(),
                IrCutFilterModes = imagingOptions20.IrCutFilterModes?.Select(x => x.ToIrCutFilterMode()).ToArray(),
                Sharpness = imagingOptions20.Sharpness?.ToRangeF(),
                WideDynamicRange = imagingOptions20.WideDynamicRange?.ToWideDynamicRangeOptions(),
                WhiteBalance = imagingOptions20.WhiteBalance?.ToWhiteBalanceOptions(),
                ImageStabilization = imagingOptions20.Extension?.ImageStabilization?.ToImageStabilizationOptions()
            };
        }
        #endregion

        #region IrCutFilterMode

        /// <summary>
        /// Internal model conversion.
        /// </summary>
        /// <param name="irCutFilterMode">The parameter to convert.</param>
        /// <returns>Internal model <see cref="IrCutFilterMode"/> value.</returns>
        /// <exception cref="ArgumentOutOfRangeException">Internal WCF types enum value exception.</exception>
        public static IrCutFilterMode ToIrCutFilterMode(
            this Wcf.MessageContracts.Onvif.IrCutFilterMode irCutFilterMode)
        {
            // ON, OFF and AUTO are the three accepted filter modes.
            switch (irCutFilterMode)
            {
                case Wcf.MessageContracts.Onvif.IrCutFilterMode.ON:
                    return IrCutFilterMode.ON;
                case Wcf.MessageContracts.Onvif.IrCutFilterMode.OFF:
                    return IrCutFilterMode.OFF;
                case Wcf.MessageContracts.Onvif.IrCutFilterMode.AUTO:
                    return IrCutFilterMode.AUTO;
                default:
                    // Thrown for other values, including for each element of IrCutFilterModes in
                    // ToImagingOptions. In ToImagingSettings it is thrown only when
                    // IrCutFilterSpecified is true.
                    throw new ArgumentOutOfRangeException(nameof(irCutFilterMode), irCutFilterMode, null);
            }
        }

        /// <summary>
        /// ONVIF conversion.
        /// </summary>
        /// <param name="irCutFilterMode">The parameter to convert.</param>
        /// <returns>WCF types value of <see cref="IrCutFilterMode"/>.</returns>
        /// <exception cref="ArgumentOutOfRangeException">Internal WCF types enum value exception.</exception>
        public static Wcf.MessageContracts.Onvif.IrCutFilterMode ToIrCutFilterMode(
            this IrCutFilterMode irCutFilterMode)
        {
            // ToImagingSettings20 calls this with a defaulted value when the internal IrCutFilter
            // is null, so the default enum value must be among the three cases or the call fails.
            switch (irCutFilterMode)
            {
                case IrCutFilterMode.ON:
                    return Wcf.MessageContracts.Onvif.IrCutFilterMode.ON;
                case IrCutFilterMode.OFF:
                    return Wcf.MessageContracts.Onvif.IrCutFilterMode.OFF;
                case IrCutFilterMode.AUTO:
                    return Wcf.MessageContracts.Onvif.IrCutFilterMode.AUTO;
                default:
                    // Any other internal mode throws and aborts the outgoing settings conversion.
                    throw new ArgumentOutOfRangeException(nameof(irCutFilterMode), irCutFilterMode, null);
            }
        }
        #endregion

        #region Rectangle

        /// <summary>
        /// Internal model conversion.
        /// </summary>
        /// <param name="rectangle">The parameter to convert.</param>
        /// <returns>Internal model <see cref="Rectangle"/> value.</returns>
        public static Rectangle ToRectangle(
            this Wcf.MessageContracts.Onvif.Rectangle rectangle)
        {
            // The WCF rectangle has lowercase members, each with its own Specified flag. Each edge
            // is mapped independently, so a rectangle can come back with some edges null and
            // others set. No relation between edges is checked, such as left lying below right.
            return new Rectangle
            {
                Bottom = rectangle.bottomSpecified ? rectangle.bottom : (float?)null,
                Top = rectangle.topSpecified ? rectangle.top : (float?)null,
                Left = rectangle.leftSpecified ? rectangle.left : (float?)null,
                Right = rectangle.rightSpecified ? rectangle.right : (float?)null
            };
        }

        /// <summary>
        /// ONVIF conversion.
        /// </summary>
        /// <param name="rectangle">The parameter to convert.</param>
        /// <returns>WCF types value of <see cref="Wcf.MessageContracts.Onvif.Rectangle"/>.</returns>
        public static Wcf.MessageContracts.Onvif.Rectangle ToRectangle(
            this Rectangle rectangle)
        {
            // Each edge splits into a value and a flag. For example, Left null and Right 1 give
            // left 0 with leftSpecified false, and right 1 with rightSpecified true. Both
            // Rectangle overloads are used only by the Exposure Window conversions in this class.
            return new Wcf.MessageContracts.Onvif.Rectangle
            {
                bottom = rectangle.Bottom ?? default,
                bottomSpecified = rectangle.Bottom.HasValue,
                top = rectangle.Top ?? default,
                topSpecified = rectangle.Top.HasValue,
                left = rectangle.Left ?? default,
                leftSpecified = rectangle.Left.HasValue,
                right = rectangle.Right ?? default,
                rightSpecified = rectangle.Right.HasValue
            };
        }
        #endregion

        #region WhiteBalance

        /// <summary>
        /// Internal model conversion.
        /// </summary>
        /// <param name="whiteBalance20">The parameter to convert.</param>
        /// <returns>Internal model <see cref="WhiteBalance"/> value.</returns>
        public static WhiteBalance ToWhiteBalance(
            this WhiteBalance20 whiteBalance20)
        {
            // Mode has no flag and is always converted, so an unlisted mode throws. CbGain and
            // CrGain are null unless their Specified flags are set.
            return new WhiteBalance
            {
                Mode = ToWhiteBalanceMode(whiteBalance20.Mode),
                CbGain = whiteBalance20.CbGainSpecified ? whiteBalance20.CbGain : (float?)null,
                CrGain = whiteBalance20.CrGainSpecified ? whiteBalance20.CrGain : (float?)null
            };
        }

        /// <summary>
        /// ONVIF conversion.
        /// </summary>
        /// <param name="whiteBalance">The parameter to convert.</param>
        /// <returns>WCF types value of <see cref="WhiteBalance20"/>.</returns>
        public static WhiteBalance20 ToWhiteBalance20(
            this WhiteBalance whiteBalance)
        {
            // A null gain becomes 0 with its flag false. For example, CrGain 12 gives CrGain 12
            // with CrGainSpecified true.
            return new WhiteBalance20
            {
                Mode = ToWhiteBalanceMode(whiteBalance.Mode),
                CbGain = whiteBalance.CbGain ?? default,
                CbGainSpecified = whiteBalance.CbGain.HasValue,
                CrGain = whiteBalance.CrGain ?? default,
                CrGainSpecified = whiteBalance.CrGain.HasValue
            };
        }
        #endregion

        #region WhiteBalanceMode

        /// <summary>
        /// Internal model conversion.
        /// </summary>
        /// <param name="whiteBalanceMode">The parameter to convert.</param>
        /// <returns>Internal model <see cref="WhiteBalanceMode"/> value.</returns>
        /// <exception cref="ArgumentOutOfRangeException">Internal WCF types enum value exception.</exception>
        public static WhiteBalanceMode ToWhiteBalanceMode(
            this Wcf.MessageContracts.Onvif.WhiteBalanceMode whiteBalanceMode)
        {
            // Accepts only AUTO and MANUAL.
            switch (whiteBalanceMode)
            {
                case Wcf.MessageContracts.Onvif.WhiteBalanceMode.AUTO:
                    return WhiteBalanceMode.AUTO;
                case Wcf.MessageContracts.Onvif.WhiteBalanceMode.MANUAL:
                    return WhiteBalanceMode.MANUAL;
                default:
                    // Reached from ToWhiteBalance for Mode and from ToWhiteBalanceOptions for each
                    // listed mode.
                    throw new ArgumentOutOfRangeException(nameof(whiteBalanceMode), whiteBalanceMode, null);
            }
        }

        /// <summary>
        /// ONVIF conversion.
        /// </summary>
        /// <param name="whiteBalanceMode">The parameter to convert.</param>
        /// <returns>WCF types value of <see cref="WhiteBalanceMode"/>.</returns>
        /// <exception cref="ArgumentOutOfRangeException">Internal WCF types enum value exception.</exception>
        public static Wcf.MessageContracts.Onvif.WhiteBalanceMode ToWhiteBalanceMode(
            this WhiteBalanceMode whiteBalanceMode)
        {
            // Called from ToWhiteBalance20, which converts Mode without a presence check.
            switch (whiteBalanceMode)
            {
                case WhiteBalanceMode.AUTO:
                    return Wcf.MessageContracts.Onvif.WhiteBalanceMode.AUTO;
                case WhiteBalanceMode.MANUAL:
                    return Wcf.MessageContracts.Onvif.WhiteBalanceMode.MANUAL;
                default:
                    // Any other internal mode throws and aborts the outgoing white balance
                    // conversion.
                    throw new ArgumentOutOfRangeException(nameof(whiteBalanceMode), whiteBalanceMode, null);
            }
        }
        #endregion

        #region WhiteBalanceOptions

        /// <summary>
        /// Internal model conversion.
        /// </summary>
        /// <param name="whiteBalanceOptions20">The parameter to convert.</param>
        /// <returns>Internal model <see cref="WhiteBalanceOptions"/> value.</returns>
        public static WhiteBalanceOptions ToWhiteBalanceOptions(
            this WhiteBalanceOptions20 whiteBalanceOptions20)
        {
            // The options carry YbGain and YrGain ranges, while the settings carry CbGain and
            // CrGain values. They are converted by separate methods and not related to each other
            // here. A null list or range stays null.
            return new WhiteBalanceOptions
            {
                Mode = whiteBalanceOptions20.Mode?.Select(x => x.ToWhiteBalanceMode()).ToArray(),
                YbGain = whiteBalanceOptions20.YbGain?.ToRangeF(),
                YrGain = whiteBalanceOptions20.YrGain?.ToRangeF()
            };
        }
        #endregion

        #region WideDynamicMode

        /// <summary>
        /// Internal model conversion.
        /// </summary>
        /// <param name="wideDynamicMode">The parameter to convert.</param>
        /// <returns>Internal model <see cref="WideDynamicMode"/> value.</returns>
        /// <exception cref="ArgumentOutOfRangeException">Internal WCF types enum value exception.</exception>
        public static WideDynamicMode ToWideDynamicMode(
            this Wcf.MessageContracts.Onvif.WideDynamicMode wideDynamicMode)
        {
            // Accepts only OFF and ON.
            switch (wideDynamicMode)
            {
                case Wcf.MessageContracts.Onvif.WideDynamicMode.OFF:
                    return WideDynamicMode.OFF;
                case Wcf.MessageContracts.Onvif.WideDynamicMode.ON:
                    return WideDynamicMode.ON;
                default:
                    // Reached from ToWideDynamicRange, which converts Mode without a presence
                    // check, and from each element of an options Mode list.
                    throw new ArgumentOutOfRangeException(nameof(wideDynamicMode), wideDynamicMode, null);
            }
        }

        /// <summary>
        /// ONVIF conversion.
        /// </summary>
        /// <param name="wideDynamicMode">The parameter to convert.</param>
        /// <returns>WCF types value of <see cref="WideDynamicMode"/>.</returns>
        /// <exception cref="ArgumentOutOfRangeException">Internal WCF types enum value exception.</exception>
        public static Wcf.MessageContracts.Onvif.WideDynamicMode ToWideDynamicMode(
            this WideDynamicMode wideDynamicMode)
        {
            // Used by ToWideDynamicRange20, whose Mode is always converted.
            switch (wideDynamicMode)
            {
                case WideDynamicMode.OFF:
                    return Wcf.MessageContracts.Onvif.WideDynamicMode.OFF;
                case WideDynamicMode.ON:
                    return Wcf.MessageContracts.Onvif.WideDynamicMode.ON;
                default:
                    // Any other internal value throws and aborts the outgoing settings conversion.
                    throw new ArgumentOutOfRangeException(nameof(wideDynamicMode), wideDynamicMode, null);
            }
        }
        #endregion

        #region WideDynamicRange

        /// <summary>
        /// Internal model conversion.
        /// </summary>
        /// <param name="wideDynamicRange20">The parameter to convert.</param>
        /// <returns>Internal model <see cref="WideDynamicRange"/> value.</returns>
        public static WideDynamicRange ToWideDynamicRange(
            this WideDynamicRange20 wideDynamicRange20)
        {
            // Mode is always converted, and Level is null unless LevelSpecified is set. A null
            // receiver is skipped by the ?. in ToImagingSettings.
            return new WideDynamicRange
            {
                Mode = ToWideDynamicMode(wideDynamicRange20.Mode),
                Level = wideDynamicRange20.LevelSpecified ? wideDynamicRange20.Level : (float?)null
            };
        }

        /// <summary>
        /// ONVIF conversion.
        /// </summary>
        /// <param name="wideDynamicRange">The parameter to convert.</param>
        /// <returns>WCF types value of <see cref="WideDynamicRange20"/>.</returns>
        public static WideDynamicRange20 ToWideDynamicRange20(
            this WideDynamicRange wideDynamicRange)
        {
            // A null Level becomes 0 with LevelSpecified false. For example, Level 30 gives 30
            // with LevelSpecified true.
            return new WideDynamicRange20
            {
                Mode = ToWideDynamicMode(wideDynamicRange.Mode),
                Level = wideDynamicRange.Level ?? default,
                LevelSpecified = wideDynamicRange.Level.HasValue
            };
        }
        #endregion

        #region WideDynamicRangeOptions

        /// <summary>
        /// Internal model conversion.
        /// </summary>
        /// <param name="wideDynamicRangeOptions20">The parameter to convert.</param>
        /// <returns>Internal model <see cref="WideDynamicRangeOptions"/> value.</returns>
        public static WideDynamicRangeOptions ToWideDynamicRangeOptions(
            this WideDynamicRangeOptions20 wideDynamicRangeOptions20)
        {
            // A null Mode list or Level range stays null. Each listed mode is converted when
            // ToArray runs, so an unlisted one fails the whole call.
            return new WideDynamicRangeOptions
            {
                Mode = wideDynamicRangeOptions20.Mode?.Select(x => x.ToWideDynamicMode()).ToArray(),
                Level = wideDynamicRangeOptions20.Level?.ToRangeF()
            };
        }
        #endregion
    }
}
