/*
 * Enumerations and a descriptor the host and a driver use to agree on PTZ control. Capability
 * flags say what a channel can do, and PtzControlPropertyInformation says how the host may drive
 * one property.
 */
using System;

namespace VMSManagedDevices
{
    /// <summary>
    /// The bits combine: a camera with pan/tilt, zoom and presets reports PanTilt | Zoom | Presets,
    /// which is 1 + 2 + 4 = 7.
    /// </summary>
    [Flags]
    public enum PtzCapabilityFlag
    {
        None = 0,
        PanTilt = 1,
        Zoom = 2,
        Presets = 4,
        Home = 8,
        Focus = 16,
        PanTiltTranslationFov = 32
    }

    public enum PtzViewPointCapabilityFlag
    {
        None = 0,
        PanTilt = 1
    }

    public enum PTZControlProperty
    {
        Pan,
        Tilt,
        Zoom,
        PanTilt,
        Focus
    }

    public enum PtzPropertySetMode
    {
        ContinuousMoveStart,
        ContinuousMoveStop,
        Auto
    }

    public enum PtzPresetSaveFlags
    {
        Save,
        Remove
    }

    /// <summary>How the host may drive one PTZ property.</summary>
    public class PtzControlPropertyInformation
    {
        public bool ManualControl { get; set; }

        public bool ContinuousMode { get; set; }

        public bool AutoControl { get; set; }

        public double SteppingDelta { get; set; }

        public double SuggestedStepping { get; set; }
    }
}
