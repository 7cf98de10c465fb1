using VMSManagedDevices.Onvif;

namespace VMSManagedDevices.Wcf
{
    public interface IClient
    {
        void Initialize(string servicePath, NetworkConfig networkConfig, ClientConfig clientConfig);
    }
}
