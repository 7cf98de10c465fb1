/*
 * Binds the Client base to the version 1.0 recording service and adds no operations of its own.
 */
using VMSManagedDevices.Wcf.MessageContracts.Onvif.Ver10.Recording;

namespace VMSManagedDevices.Onvif.Clients
{
    internal class RecordingClient10
        : Client<RecordingServiceClient10>
    {
    }
}
