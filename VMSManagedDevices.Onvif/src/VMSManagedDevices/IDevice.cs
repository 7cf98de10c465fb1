/*
 * Sets the contract between the video server and a device driver. The server calls IDevice to
 * switch channels on and off, configure the device and its relays, drive PTZ and presets, query
 * recordings kept on the device, and pass logs and commands. The driver answers through
 * IDeviceEventHandler with analytics events, channel errors, channel state and new RTSP transport
 * settings.
 */
using System;
using System.Collections.Generic;

namespace VMSManagedDevices
{
    /// <summary>
    /// A device driver as the video server loads it: one instance per device, created with the device model and an event handler.
    /// </summary>
    public interface IDevice
    {
        /// <summary>
        /// Every per-channel member takes a channelId that picks one channel of the device this
        /// instance drives.
        /// </summary>
        void ActivateChannel(int channelId, bool activate);

        void Terminate();

        TransportType GetTransportType();

        TransportType GetEdgeTransportType();

        void UpdateMonitoringStatus(int channelId, bool activate);

        /// <summary>
        /// Device title, network address and credentials, relay output setups and an advanced
        /// configuration string all arrive in this one call.
        /// </summary>
        void SetDeviceConfig(string deviceTitle, NetworkConfig config, List<DigitalOutputConfig> digitalOutputConfigList, string advancedConfig);

        void SetConfigData(int channelId, string data, bool enableAudio, string state);

        PtzCapabilityFlag GetPtzCapabilityFlags(int channelId);

        void PtzReset(int channelId);

        /// <summary>
        /// Presets are addressed by index; this count goes with the index taken by
        /// GetPtzPresetName, ActivatePtzPreset and SavePtzPreset.
        /// </summary>
        int GetPtzPresetCount(int channelId);

        string GetPtzPresetName(int channelId, int index);

        void ActivatePtzPreset(int channelId, int index);

        /// <summary>
        /// One call covers both saving and removing a preset, and the flags argument picks which.
        /// </summary>
        void SavePtzPreset(int channelId, int index, string name, PtzPresetSaveFlags flags);

        PtzControlPropertyInformation GetPtzPropertyInformation(int channelId, PTZControlProperty property);

        void SetPtzProperty(int channelId, PTZControlProperty property, PtzPropertySetMode mode, double v1, double v2);

        PtzViewPointCapabilityFlag GetPtzViewPointCapabilityFlags(int channelId);

        void PanTiltTo(int channelId, int streamId, double x, double y);

        void PanTiltZoomTo(int channelId, int streamId, double x, double y, double w, double h);

        /// <summary>
        /// One overload answers for the whole device and the other for one channel; in each, the
        /// flags pick the parts to fill in.
        /// </summary>
        DeviceConfigurationData GetConfigurationData(DeviceConfigurationFlags flags);

        ConfigurationData GetConfigurationData(int channelId, ConfigurationFlags flags);

        void SetDigitalOutputState(string outputId, bool activate);

        EdgeRecordingData GetEdgeRecordingData(int channelId, DateTime from, DateTime till);

        void CheckConfiguration(int channelId);

        /// <summary>
        /// The out flag tells the caller whether the returned text has to be decompressed before it
        /// is read.
        /// </summary>
        string GetDeviceLog(string requestData, out bool isCompressed);

        void UpdateDeviceStatus(int channelId, DeviceStatus status);

        void SaveToDeviceLog(int channelId, int level, string text);

        string ExecuteDeviceCommand(int channelId, string text);

        void ProcessTransportCustomData(int channelId, string data);
    }

    /// <summary>What a driver reports to the video server.</summary>
    public interface IDeviceEventHandler
    {
        void OnDeviceEvent(int channelId, DeviceEvents deviceEvents);

        void OnChannelError(int channelId, int errorCode, string description);

        void OnChannelStateUpdated(int channelId, string state);

        /// <summary>
        /// Lets the driver push a complete TransportConfigRtsp for a channel to the host's RTSP
        /// client.
        /// </summary>
        void OnTransportConfigurationUpdated(int channelId, TransportConfigRtsp transportConfig);
    }
}
