/*
 * Wraps the ONVIF device and device I/O services of one camera. Each call goes through Execute on
 * the service client. Most reads are memoized in the Context's per-device cache under a CacheId
 * key and registered against DeviceOnvif.CacheId.Device(), so they all go stale together when that
 * key changes. Writes send their request first and only then drop the entries they may have
 * changed, so a failed request leaves the cache as it was.
 */
using System;
using System.Threading;

using VMSManagedDevices.Wcf.MessageContracts.Onvif;
using VMSManagedDevices.Wcf.MessageContracts.Onvif.Ver10.Device;

namespace VMSManagedDevices.Onvif.Clients
{
    internal class DeviceClient10
        : Client<DeviceServiceClient10>
    {
        #region Public members

        /// <summary>
        /// Not cached, and it takes a bare token instead of a Context, so every call asks the
        /// device for its clock afresh.
        /// </summary>
        public SystemDateTime GetSystemDateAndTime(CancellationToken cancellationToken)
        {
            return Execute(channel => channel.GetSystemDateAndTime(new GetSystemDateAndTimeRequest(), cancellationToken).SystemDateAndTime);
        }

        public Service[] GetServices(Context context)
        {
            // The factory runs only on a miss or when the Device key has changed since the entry
            // was stored; a null Service array is cached like any other value.
            return context.GetOrCreate(CacheId.GetServices(), () => Execute(channel =>
                channel.GetServices(new GetServicesRequest(), context.CancellationToken).Service), DeviceOnvif.CacheId.Device());
        }

        public GetDeviceInformationResponse GetDeviceInformation(Context context)
        {
            return context.GetOrCreate(CacheId.GetDeviceInformation(), () => Execute(channel =>
                channel.GetDeviceInformation(new GetDeviceInformationRequest(), context.CancellationToken)), DeviceOnvif.CacheId.Device());
        }

        public NetworkProtocol[] GetNetworkProtocols(Context context)
        {
            return context.GetOrCreate(CacheId.GetNetworkProtocols(), () => Execute(channel =>
                channel.GetNetworkProtocols(new GetNetworkProtocolsRequest(), context.CancellationToken).NetworkProtocols),
                DeviceOnvif.CacheId.Device());
        }

        public RelayOutput[] GetRelayOutputs(Context context)
        {
            return context.GetOrCreate(CacheId.GetRelayOutputs(), () => Execute(channel =>
                channel.GetRelayOutputs(new GetRelayOutputsRequest(), context.CancellationToken).RelayOutputs), DeviceOnvif.CacheId.Device());
        }

        public void SetRelayOutputSettings(string relayOutputToken, RelayOutputSettings settings, Context context)
        {
            Execute(channel => channel.SetRelayOutputSettings(
                new SetRelayOutputSettingsRequest { RelayOutputToken = relayOutputToken, Properties = settings }, context.CancellationToken));
            // Drops only the relay list, so the next GetRelayOutputs reads the new settings. If
            // Execute throws, this line is never reached.
            context.RemoveFromCache(CacheId.GetRelayOutputs());
        }

        public void SetRelayOutputState(string relayOutputToken, RelayLogicalState state, Context context)
        {
            Execute(channel => channel.SetRelayOutputState(
                new SetRelayOutputStateRequest { RelayOutputToken = relayOutputToken, LogicalState = state }, context.CancellationToken));
        }

        public void SystemReboot(Context context)
        {
            Execute(channel => channel.SystemReboot(new SystemRebootRequest(), context.CancellationToken));
            // Runs only after the reboot request returned without a fault; entries tied to the
            // Device key go stale once the object stored under that key is replaced or removed.
            DeviceOnvif.CacheId.ResetDevice(context);
        }

        #endregion

        #region Nested types

        /// <summary>
        /// Keys come from delegates so every caller builds them the same way; the class-name prefix
        /// keeps them apart from other clients' keys in the shared per-device cache.
        /// </summary>
        public static class CacheId
        {
            public static readonly Func<string> GetServices = () => "DeviceClient10.GetServices()";

            public static readonly Func<string> GetDeviceInformation = () => "DeviceClient10.GetDeviceInformation()";

            public static readonly Func<string> GetNetworkProtocols = () => "DeviceClient10.GetNetworkProtocols()";

            public static readonly Func<string> GetRelayOutputs = () => "DeviceClient10.GetRelayOutputs()";
        }

        #endregion
    }

    internal class DeviceIOClient10
        : Client<Wcf.MessageContracts.Onvif.Ver10.DeviceIO.DeviceIOServiceClient10>
    {
        public DeviceIOCapabilities GetServiceCapabilities(Context context)
        {
            // Uses a literal key instead of a CacheId member, so any code that removes this entry
            // must repeat the same string.
            return context.GetOrCreate("DeviceIOClient10.GetServiceCapabilities()", () => Execute(channel => channel.GetServiceCapabilities(
                    new Wcf.MessageContracts.Onvif.Ver10.DeviceIO.GetServiceCapabilitiesRequest(), context.CancellationToken).Capabilities),
                DeviceOnvif.CacheId.Device());
        }

        public Wcf.MessageContracts.Onvif.DigitalInput[] GetDigitalInputs(Context context)
        {
            // Not cached: each call queries the device for its digital inputs.
            return Execute(channel => channel.GetDigitalInputs(
                new Wcf.MessageContracts.Onvif.Ver10.DeviceIO.GetDigitalInputsRequest(), context.CancellationToken).DigitalInputs);
        }
    }
}
