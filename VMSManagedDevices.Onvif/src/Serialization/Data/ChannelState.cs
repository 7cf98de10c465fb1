namespace VMSManagedDevices.Serialization.Data
{
    /// <summary>
    /// What the driver set up on a channel, kept by the host and handed back on the next start: when the channel data and the
    /// device's profiles hash the same, the saved transport is used at once.
    /// </summary>
    public class ChannelState
    {
        /// <summary>
        /// The hash of the channel data the state was built from.
        /// </summary>
        public string DataHash { get; set; }

        /// <summary>
        /// The hash of the device's profiles at the time the state was saved.
        /// </summary>
        public string StateHash { get; set; }

        public Onvif.NetworkConfig Network { get; set; }

        public ChannelStateRequestOptions Options { get; set; }

        public ChannelStateResult Result { get; set; }

        public static string Serialize(ChannelState state)
        {
            return Serializer.Default.Serialize(state);
        }

        /// <summary>The state in <paramref name="text"/>, or null when there is none or it cannot be read.</summary>
        public static ChannelState Deserialize(string text)
        {
            // Unreadable text yields null instead of throwing, so callers treat it the same as
            // having no state.
            return !string.IsNullOrWhiteSpace(text) && Serializer.Default.TryDeserialize<ChannelState>(text, out var state)
                ? state
                : null;
        }
    }

    public class ChannelStateRequestOptions
    {
        public bool AudioEnabled { get; set; }
    }

    public class ChannelStateResult
    {
        public TransportConfigRtsp Transport { get; set; }

        public string AudioOutputProfileToken { get; set; }

        public Onvif.ConfigurationFlags ConfigurationFlags { get; set; }
    }
}
