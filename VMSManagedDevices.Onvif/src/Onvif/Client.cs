using System;

using VMSManagedDevices.Wcf;

namespace VMSManagedDevices.Onvif
{
    /// <summary>Base of the driver's clients of one ONVIF service: holds the service client and runs calls on it.</summary>
    internal abstract class Client<TServiceClient>
        : IClient
        where TServiceClient : ServiceClient, new()
    {
        private TServiceClient _serviceClient;

        public void Initialize(string servicePath, NetworkConfig networkConfig, ClientConfig clientConfig)
        {
            var serviceClient = new TServiceClient();
            serviceClient.Initialize(servicePath, networkConfig, clientConfig);
            // The field is set only once Initialize succeeds, so a throwing Initialize leaves the
            // earlier client in place.
            _serviceClient = serviceClient;
        }

        public TResult Execute<TResult>(Func<TServiceClient, TResult> call)
        {
            // A call before Initialize throws InvalidOperationException rather than a null
            // reference error.
            return call(_serviceClient ?? throw new InvalidOperationException("Client is not initialized"));
        }

        /// <summary>Runs a call; with <paramref name="ignoreNotSupported"/> a device that lacks the action gives default instead of a fault.</summary>
        public TResult Execute<TResult>(Func<TServiceClient, TResult> call, bool ignoreNotSupported)
        {
            try
            {
                return Execute(call);
            }
            catch (OnvifFaultException e) when (ignoreNotSupported && MessageFaultHelper.IsNotSupported(e.Code))
            {
                // For reference types this is null. Other faults and exceptions still propagate.
                return default;
            }
        }
    }
}
