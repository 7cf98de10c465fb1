namespace VMSManagedDevices
{
    /// <summary>The device's address and credentials as the host keeps them.</summary>
    public class NetworkConfig
    {
        /// <summary>
        /// Not the Onvif.NetworkConfig type that IClient.Initialize takes.
        /// </summary>
        public string Host { get; set; }

        public int Port { get; set; }

        public string User { get; set; }

        public string Password { get; set; }
    }
}
