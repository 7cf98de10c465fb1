namespace Garvanex.Migration.SourceObjects
{
    /// <summary>
    /// A device read from the source with the model it was made with there.
    /// </summary>
    public class SourceDevice
    {
        public CentralServer.Device Device { get; set; }

        /// <summary>
        /// Kept apart from the device because ReadSource builds a DeviceModelWrapper from it.
        /// </summary>
        public SourceModelInfo SourceModelInfo { get; set; }
    }
}
