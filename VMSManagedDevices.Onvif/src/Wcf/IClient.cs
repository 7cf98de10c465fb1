
/*
 * Initializes one service client from a service path, the network settings and the shared clock
 * offset.
 */
namespace VMSManagedDevices.Wcf
{
    public interface IClient
    {
        void Initialize(string servicePath, Onvif.NetworkConfig networkConfig, ClientConfig clientConfig);
    }
}
