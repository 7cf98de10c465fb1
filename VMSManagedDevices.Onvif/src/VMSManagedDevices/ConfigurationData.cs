using System;
using System.Collections.Generic;

namespace VMSManagedDevices
{
    /// <summary>
    /// Distinct bits, combined with | to ask for several parts at once.
    /// </summary>
    [Flags]
    public enum ConfigurationFlags
    {
        None = 0,
        Configuration = 1,
        DigitalOutput = 2,
        AudioInput = 4,
        VcaRuleDef = 8
    }

    [Flags]
    public enum DeviceConfigurationFlags
    {
        None = 0,
        ChannelCount = 1
    }

    public class DeviceConfigurationData
    {
        /// <summary>-1 when the device could not be asked.</summary>
        public int ChannelCount { get; set; }
    }

    /// <summary>A channel's options for the admin UI and its inputs and outputs.</summary>
    public class ConfigurationData
    {
        /// <summary>
        /// JSON text whose keys are named in DeviceModelFeature.
        /// </summary>
        public string Configuration { get; set; }

        public List<DigitalOutput> DigitalOutputs { get; set; }

        public List<DigitalInput> DigitalInputs { get; set; }

        public List<AudioInput> AudioInputs { get; set; }

        public List<VcaRuleDef> VcaRuleDefs { get; set; }
    }

    public class DigitalInput
    {
        public string Token { get; set; }

        public bool IsStateSupported { get; set; }
    }

    public class AudioInput
    {
        public string Id { get; set; }
    }

    /// <summary>A video analytics rule the host can bind alarms to.</summary>
    public class VcaRuleDef
    {
        public string Id { get; set; }

        public string Title { get; set; }
    }

    /// <summary>A relay output of the device.</summary>
    public class DigitalOutput
    {
        /// <summary>
        /// Monostable is 0, the mode when no bit is set, so HasFlag(Monostable) is true for every
        /// value.
        /// </summary>
        [Flags]
        public enum OutputMode
        {
            Monostable = 0,
            Bistable = 1,
            OpenIdle = 2
        }

        public string Token { get; set; }

        public OutputMode Mode { get; set; }
    }

    /// <summary>How the host wants a relay output set up.</summary>
    public class DigitalOutputConfig
    {
        public string Token { get; set; }

        public DigitalOutput.OutputMode Mode { get; set; }
    }

    /// <summary>Events of one channel: (rule id, value) pairs of the analytics rules that fired.</summary>
    public class DeviceEvents
    {
        /// <summary>
        /// A list rather than a dictionary, so one rule id may occur more than once.
        /// </summary>
        public List<KeyValuePair<string, string>> VcaEvents { get; set; }
    }

    /// <summary>
    /// Unknown is 0, so it is the default value.
    /// </summary>
    public enum DeviceStatus
    {
        Unknown,
        Online,
        Offline
    }
}
