using System;
using System.Collections.Generic;

using Logging;

namespace VMSManagedDevices.Onvif
{
    /// <summary>What a device plugin DLL exports: makes one plugin per device.</summary>
    public interface IOnvifPluginFactory
    {
        /// <summary>
        /// Called once per device; the plugin reports events, channel errors and log lines only
        /// through this callback.
        /// </summary>
        IOnvifDevicePlugin CreateDevicePlugin(IOnvifPluginCallBack callback);
    }

    /// <summary>A plugin beside the driver: it sees what the host sets and the metadata, and may add events and rules.</summary>
    public interface IOnvifDevicePlugin
    {
        void SetModel(Model model);

        /// <summary>
        /// Tells the driver which extra feeds the plugin wants, such as the RTSP metadata relay.
        /// </summary>
        OnvifPluginServices GetServices();

        void SetDeviceConfig(string deviceTitle, VMSManagedDevices.NetworkConfig config, List<DigitalOutputConfig> digitalOutputConfigList,
            string advancedConfig);

        void ActivateChannel(int channelId, bool activate);

        VMSManagedDevices.ConfigurationData GetConfigurationData(int channelId, VMSManagedDevices.ConfigurationFlags flags);

        void PushMetadata(int channelId, string metadata);

        void Terminate();
    }

    /// <summary>
    /// The property defaults to false, so the plugin gets no metadata relay unless it sets it.
    /// </summary>
    public class OnvifPluginServices
    {
        /// <summary>The plugin wants the RTSP metadata stream relayed to it.</summary>
        public bool RtspMetadataSubscription { get; set; }
    }

    /// <summary>What a plugin may report back through the driver.</summary>
    public interface IOnvifPluginCallBack
    {
        void ProcessEvents(int channelId, DeviceEvents deviceEvents);

        void OnChannelError(int channel, int errorCode, string description);

        void Log(int channelId, LogLevel level, Exception exception, string message);
    }
}
