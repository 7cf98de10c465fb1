/*
 * Drives one networked camera or encoder over ONVIF on behalf of the host, which calls the IDevice
 * methods to set the connection, hand over per-channel configuration, switch channels and
 * monitoring on and off, and issue PTZ, edge-recording and diagnostic commands. Host calls record
 * desired state in the _channels table under _configLock and signal _event. A dedicated
 * configuration thread then turns pending requests into retrying work items, builds a
 * DeviceChannel for each, pushes encoder and audio settings to the device, and publishes the
 * resulting RTSP transport through the event handler. Commands read an immutable DeviceConfig
 * snapshot from a volatile field and run through Execute, which links the instance, device and
 * channel cancellation tokens and maps authorization failures. Notification messages from the
 * event monitor or from relayed RTSP metadata are matched against configured handlers and raised
 * as device events, and can also be buffered for diagnostic retrieval.
 */
#region Using Directives

using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Security;
using System.Reflection;
using System.Runtime.Caching;
using System.Runtime.CompilerServices;
using System.Security.Cryptography.X509Certificates;
using System.ServiceModel;
using System.Threading;
using System.Timers;
using System.Xml;
using System.Xml.Linq;
using Logging;
using Ri.Plugins;
using VMSManagedDevices.Onvif.Clients;
using VMSManagedDevices.Serialization;
using VMSManagedDevices.Serialization.Data;
using VMSManagedDevices.Serialization.Exceptions;
using VMSManagedDevices.Wcf.MessageContracts.Onvif;
using VMSManagedDevices.Wcf.MessageContracts.Onvif.Ver10.Device;

#endregion

namespace VMSManagedDevices.Onvif
{
// ReSharper disable once ClassNeverInstantiated.Global
    public class DeviceOnvif : IDevice
    {
        /// <summary>
        /// Fallback RTSP port, used when neither the channel's RTSP configuration nor the stream
        /// URI returned by the device carries a port; 554 is the standard RTSP port.
        /// </summary>
        private const int RtspPort = 554;

        // ReSharper disable once InconsistentNaming
        private static readonly TimeSpan DelayMax = new TimeSpan(0, 0, 0, 30);

        // ReSharper disable once InconsistentNaming
        private static readonly TimeSpan DelayStep = new TimeSpan(0, 0, 0, 0, 500);

        // ReSharper disable once InconsistentNaming
        private static readonly TimeSpan TimeCheckDelay = new TimeSpan(0, 0, 5, 0);

        // ReSharper disable once InconsistentNaming
        private static readonly TimeSpan TimeError = new TimeSpan(0, 0, 0, 1, 0);
        /// <summary>
        /// Desired per-channel state keyed by channel id, written by the host-facing methods and
        /// read by the configuration thread; guarded by _configLock. Entries are created on first
        /// mention through GetOrCreate.
        /// </summary>
        private readonly Dictionary<int, Channel> _channels = new Dictionary<int, Channel>();
        /// <summary>
        /// Guards _channels, _device, _eventMonitor, _deviceCancellationTokenSource and
        /// _isTerminated. Replaced token sources, monitors and devices are cancelled and disposed
        /// after this lock has been released.
        /// </summary>
        private readonly object _configLock = new object();
        /// <summary>
        /// Background thread running ConfigurationThreadWorker until the instance token is
        /// cancelled; Terminate joins it.
        /// </summary>
        private readonly Thread _configurationThread;
        /// <summary>
        /// Instance-wide cancellation: its token stops the configuration thread's loop and is
        /// linked into the context built by both core Execute overloads, so Terminate also aborts
        /// device calls still in flight.
        /// </summary>
        private readonly CancellationTokenSource _cts = new CancellationTokenSource();
        /// <summary>
        /// Resource id given by the host; keys the per-device log and is stored in each
        /// DeviceConfig the configuration thread publishes.
        /// </summary>
        private readonly int _deviceId;
        /// <summary>
        /// Model description whose DataDict may carry the plugin list and a device model filter.
        /// </summary>
        private readonly Model _model;
        /// <summary>
        /// Wake-up signal for the configuration thread, set after changes that may create work.
        /// Several Set calls before the thread waits collapse into one wake-up, which is enough
        /// because the thread rescans the whole channel table each time it wakes.
        /// </summary>
        private readonly AutoResetEvent _event = new AutoResetEvent(false);
        /// <summary>
        /// Host callback that receives channel state, transport, error and device-event
        /// notifications.
        /// </summary>
        private readonly IDeviceEventHandler _eventHandler;
        /// <summary>
        /// Buffer of raw notification messages kept while collection is on, read back in pages by
        /// the GetMessages device command and reset when SetDeviceConfig replaces the device.
        /// </summary>
        private readonly MessageCache _messageCache = new MessageCache();
        /// <summary>
        /// One-shot timer that ends notification collection NotificationMessagesCollectionTimeout
        /// after the most recent GetMessages request.
        /// </summary>
        private readonly System.Timers.Timer _notificationMessagesTimer;
        /// <summary>
        /// True when a loaded plugin asked for RTSP metadata; UpdateTransportConfiguration then
        /// turns on metadata relay on the transports published through SetTransport.
        /// </summary>
        private readonly bool _pluginRtspMetadataSubscription;
        private readonly List<IOnvifDevicePlugin> _plugins = new List<IOnvifDevicePlugin>();
        /// <summary>
        /// Immutable snapshot of the current device and the DeviceChannel objects built for it,
        /// replaced whole by the configuration thread. It is volatile so command threads read the
        /// latest reference without locking. The initial value has no device and DeviceId -1, so
        /// commands fail with "No device" until the thread first sees a device.
        /// </summary>
        private volatile DeviceConfig _config = new DeviceConfig(null, null, -1);
        /// <summary>
        /// Device built by the latest SetDeviceConfig; the configuration thread compares it by
        /// reference with the one it last saw to detect a change.
        /// </summary>
        private Device _device;
        /// <summary>
        /// Source of the current device's token; replaced together with _device and cancelled after
        /// the lock has been left.
        /// </summary>
        private CancellationTokenSource _deviceCancellationTokenSource;
        /// <summary>
        /// Event monitor for the current device; its handlers are attached in SetDeviceConfig and
        /// detached before it is disposed.
        /// </summary>
        private DeviceEventMonitor _eventMonitor;

        /// <summary>
        /// Makes the first edge-recording query also run an event search; cleared once such a query
        /// returns without throwing.
        /// </summary>
        private bool _edgeEvents = true;
        /// <summary>
        /// Set while a GetMessages client is collecting notifications; read without the lock on the
        /// message path, hence volatile.
        /// </summary>
        private volatile bool _isCollectingNotificationMessages;
        /// <summary>
        /// Set by Terminate; checked by CheckTerminated and by the collection timer callback.
        /// </summary>
        private bool _isTerminated;

        /// <summary>
        /// Ids of channels that are both active and monitored, plus -1 when that set is non-empty;
        /// -1 is the id given to device-wide messages from the event monitor. UpdateMonitoring
        /// swaps in a new set rather than editing the old one, so event paths read it without the
        /// lock.
        /// </summary>
        private volatile ICollection<int> _monitoredChannels;

        /// <summary>
        /// Last requested continuous-move speed per channel, so starting pan while tilt is already
        /// moving sends both components; locked on itself and cleared when the device changes.
        /// </summary>
        private readonly Dictionary<int, PtzSpeed> _ptzSpeeds = new Dictionary<int, PtzSpeed>();


        /// <summary>
        /// Initializes the ONVIF logger once per process before any instance starts logging.
        /// </summary>
        static DeviceOnvif()
        {
            OnvifLogger.Initialize();
        }


        /// <summary>
        /// Loads plugins, starts the configuration thread and prepares the collection timer. The
        /// thread starts with no device and waits until SetDeviceConfig supplies one. A plugin load
        /// failure is logged and rethrown before the thread is started.
        /// </summary>
        public DeviceOnvif(Model model, IDeviceEventHandler handler
                           , int resourceId = 0, [AllowNull] string resourceTitle = null)
        {
            // Fixed at 120 seconds and set before the timer below, whose interval is taken from
            // it.
            NotificationMessagesCollectionTimeout = TimeSpan.FromSeconds(120);
            _model = model;
            _eventHandler = handler;
            _deviceId = resourceId;
            // Opens the per-device log that GetDeviceLog reads and Terminate removes.
            OnvifLogger.StartLog(_deviceId);
            using (Logger.Default.BeginScope(GetLogScope()))
            {
                try
                {
                    // Plugins are loaded only when the model data has a plugin entry that
                    // deserializes; a missing entry or a failed deserialization leaves the device
                    // running without plugins.
                    if (model?.DataDict != null &&
                        model.DataDict.TryGetValue(DeviceModelFeature.DevicePlugins, out var pluginsString) &&
                        Serializer.Default.TryDeserialize<PluginsConfiguration>(pluginsString, out var pluginsConfig))
                    {
                        if (pluginsConfig?.Plugins != null)
                        {
                            var pluginCallback = new OnvifPluginCallback(this);
                            foreach (var plugin in pluginsConfig.Plugins)
                            {
                                // Plugin assemblies are looked up beside this assembly: a plugin
                                // named X is loaded from the assembly's directory as
                                // Plugins/X/X.dll.
                                var root = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location);
                                var path = Path.Combine(root, "Plugins", plugin.Name, plugin.Name + ".dll");
                                Logger.Default.LogInformation(() => "Load device plugin: " + path);
                                var devicePlugin = PluginLoader
                                              .Load<IOnvifPluginFactory>(path)
                                              .CreateDevicePlugin(pluginCallback);
                                devicePlugin.SetModel(model);
                                // A single plugin asking for RTSP metadata is enough to turn relay
                                // on for every channel transport.
                                if (devicePlugin.GetServices().RtspMetadataSubscription)
                                {
                                    _pluginRtspMetadataSubscription = true;
                                }

                                _plugins.Add(devicePlugin);
                            }
                        }
                    }
                }
                catch (Exception e)
                {
                    Logger.Default.LogError(e);
                    throw;
                }

                // The token is captured into the thread's closure, so the worker checks
                // cancellation without reading _cts again.
                var cancellationToken = _cts.Token;
                _configurationThread =
                    new Thread(() => { ConfigurationThreadWorker(cancellationToken); })
                        {Name = $"ConfigThread [DeviceId={_deviceId}]"};
                _configurationThread.Start();
                // AutoReset false makes the timer fire once per Start;
                // StartCollectingNotificationMessages stops and restarts it to extend the
                // collection window.
                _notificationMessagesTimer =
                    new System.Timers.Timer(NotificationMessagesCollectionTimeout.TotalMilliseconds) {AutoReset = false};
                _notificationMessagesTimer.Elapsed += OnTimerElapsed;
            }
        }


        public TimeSpan NotificationMessagesCollectionTimeout { get; }

        /// <summary>
        /// Records whether the host wants the channel streaming. The change only triggers work when
        /// a device exists and the channel has configuration; then the old channel token is
        /// cancelled, a new one is created when activating, plugins are told and the configuration
        /// thread is woken. Calling with the current state returns at once.
        /// </summary>
        public void ActivateChannel(int channelId, bool activate)
        {
            using (Logger.Default.BeginScope(GetLogScope()))
            {
                Logger.Default.LogTrace($"{channelId} {activate}");
                CancellationTokenSource oldChannelCancellationTokenSource;
                lock (_configLock)
                {
                    CheckTerminated();
                    // GetOrCreate lets activation arrive before SetConfigData; the flag is kept
                    // and acted on when SetConfigData or SetDeviceConfig later finds the channel
                    // active.
                    var channel = _channels.GetOrCreate(channelId, x => new Channel());
                    if (channel.IsActive == activate)
                    {
                        return;
                    }

                    channel.IsActive = activate;
                    if (_device == null)
                    {
                        return;
                    }

                    if (channel.ChannelConfig == null)
                    {
                        return;
                    }

                    // The old source is cancelled after the lock is left; cancelling it aborts
                    // configuration or commands running with this channel's token.
                    oldChannelCancellationTokenSource = channel.CancellationTokenSource;
                    channel.IsUpdateRequested = activate;
                    // On deactivation no new source is created and no update is requested, so the
                    // configuration thread drops the work item and built DeviceChannel that hold
                    // the cancelled old token.
                    channel.CancellationTokenSource = !activate ? null : new CancellationTokenSource();
                    // Clearing the last published transport makes SetTransport report the rebuilt
                    // transport to the host even if it is unchanged.
                    channel.TransportConfigRtsp = null;
                    // IsActive is part of the monitoring test, so the monitored set and event
                    // monitor are recomputed.
                    UpdateMonitoring();
                    foreach (var plugin in _plugins)
                    {
                        plugin.ActivateChannel(channelId, activate);
                    }
                }

                // ReSharper disable once MethodHasAsyncOverload
                oldChannelCancellationTokenSource?.Cancel();
                // ReSharper disable once MethodHasAsyncOverload
                oldChannelCancellationTokenSource?.Dispose();
                _event.Set();
            }
        }


        /// <summary>
        /// Shuts the instance down; a second call throws from CheckTerminated. Device, monitor and
        /// token sources are detached under the lock, then cancelled and disposed outside it, and
        /// finally the instance token is cancelled and the configuration thread joined.
        /// </summary>
        public void Terminate()
        {
            using (Logger.Default.BeginScope(GetLogScope()))
            {
                Logger.Default.LogTrace();
                var cancellationTokenSourceList = new List<CancellationTokenSource>();
                Device device;
                DeviceEventMonitor eventMonitor;
                lock (_configLock)
                {
                    CheckTerminated();
                    // Set first, so later calls that take the lock fail in CheckTerminated.
                    _isTerminated = true;
                    foreach (var plugin in _plugins)
                    {
                        plugin.Terminate();
                    }

                    device = _device;
                    _device = null;
                    if (_eventMonitor != null)
                    {
                        // The forwarding handler is detached before the monitor is disposed
                        // outside the lock.
                        _eventMonitor.DeviceEventProcessed -= DeviceEventMonitor_DeviceEventProcessed;
                    }

                    eventMonitor = _eventMonitor;
                    _eventMonitor = null;
                    if (_deviceCancellationTokenSource != null)
                    {
                        cancellationTokenSourceList.Add(_deviceCancellationTokenSource);
                    }

                    _deviceCancellationTokenSource = null;
                    foreach (var channel in _channels.Values.Where(c => c.CancellationTokenSource != null))
                    {
                        cancellationTokenSourceList.Add(channel.CancellationTokenSource);
                        // Prevents the configuration thread from queuing new work for the channel.
                        channel.IsUpdateRequested = false;
                    }
                }

                foreach (var cancellationTokenSource in cancellationTokenSourceList)
                {
                    cancellationTokenSource.Cancel();
                    cancellationTokenSource.Dispose();
                }

                eventMonitor?.Dispose();
                device?.Dispose();
                // Cancelling the instance token ends ConfigurationThreadWorker's loop and aborts
                // Execute calls still linked to it; the Join below waits for the thread to finish.
                _cts.Cancel();
                _cts.Dispose();
                _event.Dispose();
                _notificationMessagesTimer.Dispose();
                _messageCache.Dispose();
                _configurationThread.Join();
                // The per-device log is kept for one more minute before it is removed.
                OnvifLogger.RemoveLog(_deviceId, new TimeSpan(0, 1, 0));
            }
        }

        /// <summary>
        /// Returns a constant transport type that does not depend on configuration.
        /// </summary>
        public TransportType GetTransportType()
        {
            using (Logger.Default.BeginScope(GetLogScope()))
            {
                Logger.Default.LogTrace();
                return TransportType.Plugin;
            }
        }

        public TransportType GetEdgeTransportType()
        {
            using (Logger.Default.BeginScope(GetLogScope()))
            {
                Logger.Default.LogTrace();
                return TransportType.Edge;
            }
        }

        /// <summary>
        /// Marks whether the host wants events for the channel. Events are delivered for channels
        /// that are both active and monitored; UpdateMonitoring applies the change and refreshes
        /// the channel's metadata relay flag, without waking the configuration thread.
        /// </summary>
        public void UpdateMonitoringStatus(int channelId, bool activate)
        {
            using (Logger.Default.BeginScope(GetLogScope()))
            {
                Logger.Default.LogTrace($"{channelId}, {activate}");
                lock (_configLock)
                {
                    CheckTerminated();
                    var channel = _channels.GetOrCreate(channelId, x => new Channel());
                    if (channel.IsMonitored == activate)
                    {
                        return;
                    }

                    channel.IsMonitored = activate;
                    UpdateMonitoring();
                }
            }
        }

        /// <summary>
        /// Replaces the device connection. Under the lock a new Device, device token source and
        /// event monitor are created, and every channel that had a token source, or is active with
        /// configuration, gets a fresh token and a reset update request. The old device, monitor
        /// and tokens are cancelled and disposed after the lock is left.
        /// </summary>
        public void SetDeviceConfig(string deviceTitle, VMSManagedDevices.NetworkConfig config, List<DigitalOutputConfig> digitalOutputConfigList,
            string advancedConfig)
        {
            using (Logger.Default.BeginScope(GetLogScope()))
            {
                Logger.Default.LogTrace($"{deviceTitle}, {config?.User}@{config?.Host}:{config?.Port}");
                // Converts the host's network settings into the form Device uses before taking the
                // lock.
                var networkConfig = Helpers.ToNetworkConfig(config);
                Device oldDevice;
                DeviceEventMonitor eventMonitor;
                var cancellationTokenSourceList = new List<CancellationTokenSource>();
                lock (_configLock)
                {
                    CheckTerminated();
                    oldDevice = _device;
                    // On the first call this adds null; the cleanup loop below tolerates null
                    // entries.
                    cancellationTokenSourceList.Add(_deviceCancellationTokenSource);
                    if (_eventMonitor != null)
                    {
                        _eventMonitor.MessageReceived -= OnMonitorMessageReceived;
                        _eventMonitor.DeviceEventProcessed -= DeviceEventMonitor_DeviceEventProcessed;
                    }

                    eventMonitor = _eventMonitor;
                    // Client options for the ONVIF connection are read from the DeviceOnvif
                    // element of the advanced configuration text.
                    var onvifSettings = ConfigSerializer.Default.GetElement<DeviceOnvifConfiguration>(advancedConfig,
                        DeviceModelFeature.DeviceOnvif);
                    _deviceCancellationTokenSource = new CancellationTokenSource();
                    _device = new Device(
                        networkConfig,
                        digitalOutputConfigList?.ToArray(),
                        _deviceId,
                        OnvifClientOptions.CreateClientOptions(onvifSettings),
                        _deviceCancellationTokenSource.Token);
                    var monitor = new DeviceEventMonitor(_device);
                    monitor.MessageReceived += OnMonitorMessageReceived;
                    monitor.DeviceEventProcessed += DeviceEventMonitor_DeviceEventProcessed;
                    _eventMonitor = monitor;
                    // Messages buffered from the old device are dropped.
                    _messageCache.Reset();
                    foreach (var channel in _channels.Values)
                    {
                        // Skips channels that have no token source and are not both active and
                        // configured; the rest are rebuilt from scratch against the new device.
                        if (channel.CancellationTokenSource == null && !(channel.IsActive && channel.ChannelConfig != null))
                        {
                            continue;
                        }

                        cancellationTokenSourceList.Add(channel.CancellationTokenSource);
                        channel.CancellationTokenSource = new CancellationTokenSource();
                        channel.IsUpdateRequested = true;
                        // Reset makes the configuration thread call Device.Reset before rebuilding
                        // the channel.
                        channel.Reset = true;
                    }

                    UpdateMonitoring();
                    foreach (var plugin in _plugins)
                    {
                        plugin.SetDeviceConfig(deviceTitle, config, digitalOutputConfigList, advancedConfig);
                    }
                }

                // PTZ speeds belong to the old device; they are cleared under their own lock
                // rather than _configLock.
                lock (_ptzSpeeds)
                {
                    _ptzSpeeds.Clear();
                }

                _event.Set();

                foreach (var cancellationTokenSource in cancellationTokenSourceList)
                {
                    // ReSharper disable once MethodHasAsyncOverload
                    cancellationTokenSource?.Cancel();
                    // ReSharper disable once MethodHasAsyncOverload
                    cancellationTokenSource?.Dispose();
                }

                eventMonitor?.Dispose();
                oldDevice?.Dispose();
            }
        }

        /// <summary>
        /// Stores new channel configuration text and requests reconfiguration when the channel
        /// already had a token or is active with a device. Before the thread rebuilds the channel,
        /// QuickStart may publish a transport saved in the state text so streaming can begin at
        /// once.
        /// </summary>
        public void SetConfigData(int channelId, string data, bool enableAudio, string state)
        {
            using (Logger.Default.BeginScope(GetLogScope()))
            {
                Logger.Default.LogTrace($"{channelId}");
                // Parsed outside the lock; the constructor reads the ONVIF, RTSP, edge and events
                // sections and hashes the raw text.
                var channelConfig = new ChannelConfig(channelId, data, enableAudio, state);
                Device device;
                CancellationTokenSource oldChannelCancellationTokenSource;
                lock (_configLock)
                {
                    CheckTerminated();
                    device = _device;
                    var channel = _channels.GetOrCreate(channelId, x => new Channel());
                    channel.ChannelConfig = channelConfig;
                    oldChannelCancellationTokenSource = channel.CancellationTokenSource;
                    // An inactive channel, or one without a device, only stores its configuration;
                    // ActivateChannel or SetDeviceConfig requests the update later.
                    if (oldChannelCancellationTokenSource != null || (channel.IsActive && device != null))
                    {
                        channel.CancellationTokenSource = new CancellationTokenSource();
                        channel.IsUpdateRequested = true;
                        channel.Reset = true;
                        channel.TransportConfigRtsp = null;
                    }
                }

                // ReSharper disable once MethodHasAsyncOverload
                oldChannelCancellationTokenSource?.Cancel();
                // ReSharper disable once MethodHasAsyncOverload
                oldChannelCancellationTokenSource?.Dispose();
                if (device != null)
                {
                    // Runs on the calling thread with the device captured under the lock, before
                    // the configuration thread is woken.
                    QuickStart(device, channelConfig);
                }

                _event.Set();
            }
        }

        /// <summary>
        /// Queries PTZ capabilities of the main stream profile. createFallbackChannel lets the call
        /// work before the configuration thread has published the channel, by building one from the
        /// stored configuration.
        /// </summary>
        public PtzCapabilityFlag GetPtzCapabilityFlags(int channelId)
        {
            using (Logger.Default.BeginScope(GetLogScope()))
            {
                Logger.Default.LogTrace($"{channelId}");
                CheckTerminated();
                // GetCurrentConfig is read once, so the device and channel used stay consistent
                // for the whole call even if the thread publishes a new snapshot meanwhile.
                return Execute(GetCurrentConfig(), channelId,
                    (device, channel, context) => device.Client.GetPtzCapabilities(channel.GetProfileToken(StreamKind.MainStream),
                        context), true);
            }
        }

        /// <summary>
        /// Moves the camera to its home position using the main stream profile.
        /// </summary>
        public void PtzReset(int channelId)
        {
            using (Logger.Default.BeginScope(GetLogScope()))
            {
                Logger.Default.LogTrace($"{channelId}");
                CheckTerminated();
                Execute(GetCurrentConfig(), channelId,
                    (device, channel, context) =>
                    {
                        device.Client.GotoHomePosition(channel.GetProfileToken(StreamKind.MainStream), context);
                    }, true);
            }
        }

        /// <summary>
        /// Returns 0 when the device gives no preset list.
        /// </summary>
        public int GetPtzPresetCount(int channelId)
        {
            using (Logger.Default.BeginScope(GetLogScope()))
            {
                Logger.Default.LogTrace($"{channelId}");
                CheckTerminated();
                return Execute(GetCurrentConfig(), channelId,
                    (device, channel, context) =>
                        device.Client.GetPresets(channel.GetProfileToken(StreamKind.MainStream), context)?.Count ?? 0
                    , true);
            }
        }

        /// <summary>
        /// index is a position in the device's preset list, not a preset token. Returns null when
        /// the list is missing, the index is past its end or the entry has no token: for presets
        /// [A, B], index 1 gives B's name and index 2 gives null.
        /// </summary>
        public string GetPtzPresetName(int channelId, int index)
        {
            using (Logger.Default.BeginScope(GetLogScope()))
            {
                Logger.Default.LogTrace($"{channelId} {index}");
                CheckTerminated();
                return Execute(GetCurrentConfig(), channelId,
                    (device, channel, context) =>
                    {
                        var presets = device.Client.GetPresets(channel.GetProfileToken(StreamKind.MainStream), context);
                        if (presets == null)
                        {
                            return null;
                        }

                        if (presets.Count <= index)
                        {
                            return null;
                        }

                        var preset = presets[index];
                        if (preset?.token == null)
                        {
                            return null;
                        }

                        return preset.Name;
                    }, true);
            }
        }

        /// <summary>
        /// Looks up the preset at the given list position and moves to it by token; a missing list,
        /// an index past the end or an entry without token does nothing.
        /// </summary>
        public void ActivatePtzPreset(int channelId, int index)
        {
            using (Logger.Default.BeginScope(GetLogScope()))
            {
                Logger.Default.LogTrace($"{channelId} {index}");
                CheckTerminated();
                Execute(GetCurrentConfig(), channelId,
                    (device, channel, context) =>
                    {
                        var presets = device.Client.GetPresets(channel.GetProfileToken(StreamKind.MainStream), context);
                        if (presets == null)
                        {
                            return;
                        }

                        if (presets.Count <= index)
                        {
                            return;
                        }

                        var preset = presets[index];
                        if (preset?.token == null)
                        {
                            return;
                        }

                        device.Client.GotoPreset(channel.GetProfileToken(StreamKind.MainStream), preset.token, context);
                    }, true);
            }
        }


        /// <summary>
        /// Save and Remove each make one device call with the index and name; other flag values do
        /// nothing.
        /// </summary>
        public void SavePtzPreset(int channelId, int index, string name, PtzPresetSaveFlags flags)
        {
            using (Logger.Default.BeginScope(GetLogScope()))
            {
                Logger.Default.LogTrace($"{channelId} {index} {name} {flags}");
                CheckTerminated();
                switch (flags)
                {
                    case PtzPresetSaveFlags.Save:
                        Execute(GetCurrentConfig(), channelId,
                            (device, channel, context) =>
                            {
                                device.Client.SavePreset(channel.GetProfileToken(StreamKind.MainStream), index, name, context);
                            }, true);
                        break;

                    case PtzPresetSaveFlags.Remove:
                        Execute(GetCurrentConfig(), channelId,
                            (device, channel, context) =>
                            {
                                device.Client.RemovePreset(channel.GetProfileToken(StreamKind.MainStream), index, name, context);
                            }, true);
                        break;
                }
            }
        }


        /// <summary>
        /// Answers from a fixed table without contacting the device: pan, tilt, zoom, pan-tilt and
        /// focus report manual and continuous control with step 1 and suggested step 2, focus also
        /// reports auto control, and other properties get an empty description.
        /// </summary>
        public PtzControlPropertyInformation GetPtzPropertyInformation(int channelId, PTZControlProperty property)
        {
            using (Logger.Default.BeginScope(GetLogScope()))
            {
                Logger.Default.LogTrace($"{channelId} {property}");
                CheckTerminated();
                switch (property)
                {
                    case PTZControlProperty.Pan:
                    case PTZControlProperty.Tilt:
                    case PTZControlProperty.Zoom:
                    case PTZControlProperty.PanTilt:
                    case PTZControlProperty.Focus:
                        return new PtzControlPropertyInformation
                               {
                                   ManualControl = true,
                                   ContinuousMode = true,
                                   AutoControl = property == PTZControlProperty.Focus,
                                   SteppingDelta = 1,
                                   SuggestedStepping = 2
                               };
                }

                return new PtzControlPropertyInformation();
            }
        }

        /// <summary>
        /// Dispatches to the private overload inside Execute, so the device and channel come from
        /// the current snapshot or a fallback channel.
        /// </summary>
        public void SetPtzProperty(int channelId, PTZControlProperty property, PtzPropertySetMode mode, double v1, double v2)
        {
            using (Logger.Default.BeginScope(GetLogScope()))
            {
                Logger.Default.LogTrace($"{channelId} {property} {mode} {v1} {v2}");
                CheckTerminated();
                Execute(GetCurrentConfig(), channelId,
                    (device, channel, context) =>
                    {
                        SetPtzProperty(device, channel, context, property, mode, v1, v2);
                    }, true);
            }
        }

        /// <summary>
        /// Reports pan-tilt view-point control only when the device supports relative moves in the
        /// field-of-view translation space, which PanTiltTo uses.
        /// </summary>
        public PtzViewPointCapabilityFlag GetPtzViewPointCapabilityFlags(int channelId)
        {
            using (Logger.Default.BeginScope(GetLogScope()))
            {
                Logger.Default.LogTrace($"{channelId}");
                CheckTerminated();
                var capability = Execute(GetCurrentConfig(), channelId,
                                    (device, channel, context) =>
                                        device.Client.GetPtzCapabilities(channel.GetProfileToken(StreamKind.MainStream), context)
                                    , true);
                if (capability.HasFlag(PtzCapabilityFlag.PanTiltTranslationFov))
                {
                    return PtzViewPointCapabilityFlag.PanTilt;
                }

                return PtzViewPointCapabilityFlag.None;
            }
        }

        /// <summary>
        /// Centres the view on a point in normalized image coordinates. x and y from 0 to 1 with
        /// origin at the top left are mapped to -1..1 with y pointing up: x=0.75, y=0.25 gives a
        /// relative move of (0.5, 0.5). streamId selects the profile whose field of view applies.
        /// </summary>
        public void PanTiltTo(int channelId, int streamId, double x, double y)
        {
            using (Logger.Default.BeginScope(GetLogScope()))
            {
                Logger.Default.LogTrace($"{channelId} {x} {y}");
                CheckTerminated();
                Execute(GetCurrentConfig(), channelId, (device, channel, context) =>
                {
                    var profileToken = channel.GetProfileToken((StreamKind) streamId);
                    device.Client.GetPtzClient(context).RelativeMove(profileToken,
                        new PTZVector
                        {
                            PanTilt = new Vector2D
                            {
                                space = "http://www.onvif.org/ver10/tptz/PanTiltSpaces/TranslationSpaceFov",
                                x = (float) (2 * x - 1),
                                y = (float) (-2 * y + 1)
                            }
                        }, null, context);
                }, true);
            }
        }

        public void PanTiltZoomTo(int channelId, int streamId, double x, double y, double w, double h)
        {
            
        }

        /// <summary>
        /// Device-level data: with the ChannelCount flag set, the number of video source
        /// configurations, or -1 when that query fails.
        /// </summary>
        public DeviceConfigurationData GetConfigurationData(DeviceConfigurationFlags flags)
        {
            using (Logger.Default.BeginScope(GetLogScope()))
            {
                Logger.Default.LogTrace($"{flags}");
                CheckTerminated();
                return Execute(GetCurrentConfig(), (device, context) => { return GetConfigurationData(device, context, flags); });
            }
        }

        /// <summary>
        /// Channel-level data is gathered by the static overload and then each plugin's data is
        /// merged in; a failing plugin is logged and skipped so the device's own data is still
        /// returned.
        /// </summary>
        public ConfigurationData GetConfigurationData(int channelId, VMSManagedDevices.ConfigurationFlags flags)
        {
            using (Logger.Default.BeginScope(GetLogScope()))
            {
                Logger.Default.LogTrace($"{channelId} {flags}");
                CheckTerminated();
                var data = Execute(GetCurrentConfig(), channelId,
                    (device, channel, context) => { return GetConfigurationData(device, channel, context, flags); }, true);

                foreach (var plugin in _plugins)
                {
                    try
                    {
                        var update = plugin.GetConfigurationData(channelId, flags);
                        UpdateConfigurationData(data, update, flags);
                    }
                    catch (Exception e)
                    {
                        Logger.Default.LogError(e);
                    }
                }

                return data;
            }
        }

        /// <summary>
        /// Drives a relay output. When the output's stored configuration is bistable the requested
        /// state is inverted before sending, so activate=true sends false; unknown outputs are sent
        /// as requested.
        /// </summary>
        public void SetDigitalOutputState(string outputId, bool activate)
        {
            using (Logger.Default.BeginScope(GetLogScope()))
            {
                Logger.Default.LogTrace($"{outputId} {activate}");
                CheckTerminated();
                Execute(GetCurrentConfig(), (device, context) =>
                {
                    var outputConfig = device
                                       .DigitalOutputConfigs?
                                       .FirstOrDefault(x => x.Token == outputId);
                    if (outputConfig?.Mode.HasFlag(DigitalOutput.OutputMode.Bistable) == true)
                    {
                        activate = !activate;
                    }

                    device.Client.SetRelayOutputState(outputId,
                        activate, context);
                });
            }
        }

        /// <summary>
        /// Lists recordings held on the device for the channel within [from, till]. A reversed
        /// range first has its end moved to now, and if still reversed to one day after from:
        /// from=10:00, till=09:00 gives till=now when now is later, otherwise 10:00 the next day.
        /// Without search or replay services or recordings an empty result covering the range is
        /// returned.
        /// </summary>
        public EdgeRecordingData GetEdgeRecordingData(int channelId, DateTime from, DateTime till)
        {
            using (Logger.Default.BeginScope(GetLogScope()))
            {
                Logger.Default.LogTrace($"{channelId} {from} {till}");
                CheckTerminated();
                if (till < from)
                {
                    till = DateTime.UtcNow;
                }

                if (till < from)
                {
                    till = from + TimeSpan.FromDays(1);
                }

                var data = Execute(GetCurrentConfig(), channelId,
                    (device, channel, context) =>
                    {
                        // The event search is requested while _edgeEvents is set; the flag is read
                        // and cleared without the lock.
                        var recordingData = GetEdgeRecordingDataInternal(device, channel, context, from, till, _edgeEvents);
                        _edgeEvents = false;
                        return recordingData;
                    });
                data ??= new EdgeRecordingData
                         {
                             FromUtc = from,
                             UntilUtc = till,
                             Events = new List<EdgeRecordingEvent>()
                         };
                return data;
            }
        }

        /// <summary>
        /// Asks for the channel to be rebuilt with a device reset. Ignored for channels without a
        /// token source, meaning inactive or never configured ones, and when a reset update is
        /// already pending.
        /// </summary>
        public void CheckConfiguration(int channelId)
        {
            using (Logger.Default.BeginScope(GetLogScope()))
            {
                Logger.Default.LogTrace($"{channelId}");
                lock (_configLock)
                {
                    CheckTerminated();
                    var channel = _channels.GetValueOrDefault(channelId);
                    if (channel?.CancellationTokenSource == null)
                    {
                        return;
                    }

                    if (channel.IsUpdateRequested && channel.Reset)
                    {
                        return;
                    }

                    channel.IsUpdateRequested = true;
                    channel.Reset = true;
                    // Clearing the last published transport makes the rebuilt transport reach the
                    // host even if it is unchanged.
                    channel.TransportConfigRtsp = null;
                }

                _event.Set();
            }
        }

        /// <summary>
        /// Returns the per-device log selected by the request, serialized and compressed. A null or
        /// unparsable request falls back to a default LogRequest instead of failing.
        /// </summary>
        public string GetDeviceLog(string requestData, out bool isCompressed)
        {
            LogRequest request;
            try
            {
                request = Serializer.Default.Deserialize<LogRequest>(requestData ?? "") ?? new LogRequest();
            }
            catch
            {
                request = new LogRequest();
            }

            var response = OnvifLogger.GetLog(_deviceId, request);
            var result = VMSManagedDevices.Serialization.Helpers.Compress(Serializer.Default.Serialize(response));
            isCompressed = true;
            return result;
        }

        /// <summary>
        /// Logs the status and does nothing else.
        /// </summary>
        public void UpdateDeviceStatus(int channelId, DeviceStatus status)
        {
            using (Logger.Default.BeginScope(GetLogScope()))
            {
                Logger.Default.LogTrace($"{channelId} {status}");
            }
        }

        /// <summary>
        /// Writes host-supplied text into this device's log with the channel in scope; a level that
        /// is not a defined LogLevel value is logged as Information.
        /// </summary>
        public void SaveToDeviceLog(int channelId, int level, string text)
        {
            var logLevel = !Enum.IsDefined(typeof(LogLevel), level) ? LogLevel.Information : (LogLevel) level;
            using (Logger.Default.BeginScope(GetLogScope(channelId)))
            {
                Logger.Default.Log(logLevel, text);
            }
        }

        /// <summary>
        /// Dispatches a text command parsed by DeviceCommandRequest and returns a serialized
        /// DeviceCommandResponse. An exception inside a command, including an unknown command or a
        /// device error, is logged and turned into Success=false with the exception's message.
        /// </summary>
        public string ExecuteDeviceCommand(int channelId, string text)
        {
            using (Logger.Default.BeginScope(GetLogScope(channelId)))
            {
                var response = new DeviceCommandResponse();
                try
                {
                    var deviceCommand = DeviceCommandRequest.ParseDeviceCommand(text);
                    response.DeviceCommand = deviceCommand;
                    
                    Logger.Default.LogTrace("ExecuteDeviceCommand: {command}");
                    switch (deviceCommand)
                    {
                        // Reads imaging settings and options for the video source behind the
                        // channel's main stream profile.
                        case DeviceCommand.GetImagingConfiguration:
                        {
                            response.Response = Execute(GetCurrentConfig(), channelId, (device, channel, context) =>
                            {
                                var profileToken = channel.GetProfileToken(StreamKind.MainStream);
                                var videoSourceToken = device.Client.GetProfileConfiguration(profileToken, context)?.VideoSourceConfiguration?.SourceToken;
                                var configuration = device.Client.GetImagingSettings(videoSourceToken, context);
                                var configurationOptions = device.Client.GetImagingOptions(videoSourceToken, context);
                                return new DeviceCommandResponse.SetImagingConfigurationResponse
                                       {
                                           ImagingConfiguration = configuration,
                                           ImagingConfigurationOptions = configurationOptions,
                                       };
                            });
                            response.Success = true;
                            break;
                        }


                        // Applies the requested imaging settings, then reads settings and options
                        // back so the reply shows what the device now holds.
                        case DeviceCommand.SetImagingConfiguration:
                        {
                            var request = DeviceCommandRequest.ParseRequest<DeviceCommandRequest.SetImagingConfigurationRequest>(text);
                            response.Response = Execute(GetCurrentConfig(), channelId, (device, channel, context) =>
                            {
                                var profileToken = channel.GetProfileToken(StreamKind.MainStream);
                                var videoSourceToken = device.Client.GetProfileConfiguration(profileToken, context)?.VideoSourceConfiguration?.SourceToken;
                                device.Client.SetImagingSettings(videoSourceToken, request.ImagingConfiguration, true, context);
                                var configuration = device.Client.GetImagingSettings(videoSourceToken, context);
                                var configurationOptions = device.Client.GetImagingOptions(videoSourceToken, context);
                                return new DeviceCommandResponse.SetImagingConfigurationResponse
                                       {
                                           ImagingConfiguration = configuration,
                                           ImagingConfigurationOptions = configurationOptions,
                                       };
                            });
                            response.Success = true;
                            break;
                        }


                        // Starts or extends notification collection and returns the next page of
                        // buffered messages.
                        case DeviceCommand.GetMessages:
                        {
                            var request = DeviceCommandRequest.ParseRequest<DeviceCommandRequest.GetMessagesRequest>(text);
                            response.Response = GetMessagesResponse(channelId, request);
                            response.Success = true;
                            break;
                        }

                        // Sends a system reboot request to the device.
                        case DeviceCommand.Shutdown:
                        {
                            SystemReboot();
                            response.Success = true;
                            break;
                        }

                        case DeviceCommand.GetNetworkSettings:
                        {
                            var request = DeviceCommandRequest.ParseRequest<DeviceCommandRequest.GetNetworkSettingsRequest>(text);
                            response.Response = GetNetworkSettings(request);
                            response.Success = true;
                            break;
                        }

                        // Changes IPv4 settings of one interface; the device is rebooted when it
                        // reports that this is needed.
                        case DeviceCommand.SetNetworkSettings:
                        {
                            var request = DeviceCommandRequest.ParseRequest<DeviceCommandRequest.SetNetworkInterfaceSettingsRequest>(text);
                            response.Response = SetNetworkInterfaceSettings(request);
                            response.Success = true;
                            break;
                        }

                        case DeviceCommand.SetNetworkDefaultGateway:
                        {
                            var request = DeviceCommandRequest.ParseRequest<DeviceCommandRequest.SetNetworkDefaultGatewayCommandRequest>(text);
                            response.Response = SetNetworkDefaultGateway(request);
                            response.Success = true;
                            break;
                        }

                        case DeviceCommand.SetAbsolutePtz:
                            {
                                var request = DeviceCommandRequest.ParseRequest<DeviceCommandRequest.SetAbsolutePtzCommandRequest>(text);
                                SetAbsolutePtz(channelId, request);
                                response.Success = true;
                                break;
                            }

                        // Unknown commands throw here and come back through the catch as a failed
                        // response.
                        default:
                            throw new ArgumentOutOfRangeException(nameof(DeviceCommand), $"{deviceCommand}");
                    }
                }
                catch (Exception e)
                {
                    Logger.Default.LogWarning(e);
                    response.Success = false;
                    response.Message = e.Message;
                }

                return response.Serialize();
            }
        }

        /// <summary>
        /// Sends the same absolute move twice: first with pan, tilt and zoom in the generic
        /// position spaces, then with pan and tilt read as degrees in the spherical space. Devices
        /// differ in which space they accept, and each attempt's failure is swallowed; a device
        /// accepting both receives the second move last.
        /// </summary>
        private void SetAbsolutePtz(int channelId, DeviceCommandRequest.SetAbsolutePtzCommandRequest request)
        {
            using (Logger.Default.BeginScope(GetLogScope()))
            {
                Logger.Default.LogTrace($"{channelId} Pan:{request.Ptz.Pan}, Tilt:{request.Ptz.Tilt}, Zoom:{request.Ptz.Zoom}");
                CheckTerminated();
                Execute(GetCurrentConfig(), channelId, (device, channel, context) =>
                {
                    var profileToken = channel.GetProfileToken(StreamKind.MainStream);
                    // Axis, Uniview
                    try
                    {
                        // Values are passed unchanged in the generic position spaces.
                        device.Client.GetPtzClient(context).AbsoluteMove(profileToken,
                            new PTZVector
                            {
                                PanTilt = new Vector2D
                                {
                                    space = "http://www.onvif.org/ver10/tptz/PanTiltSpaces/PositionGenericSpace",
                                    x = (float)request.Ptz.Pan,
                                    y = (float)request.Ptz.Tilt
                                },
                                Zoom = new Vector1D
                                {
                                    space = "http://www.onvif.org/ver10/tptz/ZoomSpaces/PositionGenericSpace",
                                    x = (float)request.Ptz.Zoom
                                }
                            }, null, context);
                    }
                    catch
                    {
                    }

                    // Hikvision
                    try
                    {
                        // Same values, with pan and tilt now interpreted as degrees.
                        device.Client.GetPtzClient(context).AbsoluteMove(profileToken,
                            new PTZVector
                            {
                                PanTilt = new Vector2D
                                {
                                    space = "http://www.onvif.org/ver10/tptz/PanTiltSpaces/SphericalPositionSpaceDegrees",
                                    x = (float)request.Ptz.Pan,
                                    y = (float)request.Ptz.Tilt
                                },
                                Zoom = new Vector1D
                                {
                                    space = "http://www.onvif.org/ver10/tptz/ZoomSpaces/PositionGenericSpace",
                                    x = (float)request.Ptz.Zoom
                                }
                            }, null, context);
                    }
                    catch
                    {
                    }
                }, true);
            }
        }


        /// <summary>
        /// Handles metadata XML relayed by the host's RTSP transport for a channel as RTSP-sourced
        /// notification messages, then forwards the raw text to each plugin; a plugin failure is
        /// logged and does not stop the others.
        /// </summary>
        public void ProcessTransportCustomData(int channelId, string data)
        {
            var metadata = data;
            using (Logger.Default.BeginScope(GetLogScope(channelId)))
            {
                Logger.Default.LogTrace();
                ProcessNotificationMessage(channelId, metadata, MessageSource.Rtsp);
                foreach (var plugin in _plugins)
                {
                    try
                    {
                        plugin.PushMetadata(channelId, metadata);
                    }
                    catch (Exception e)
                    {
                        Logger.Default.LogWarning(e);
                    }
                }
            }
        }


        /// <summary>
        /// Keys for entries of a Context cache. ResetDevice stamps the Device entry with the
        /// current time and then resets the Profiles entry, which UpdateCache receives together
        /// with the Device key.
        /// </summary>
        internal static class CacheId
        {
            /// <summary>
            /// Exposed as delegates returning the key text.
            /// </summary>
            public static readonly Func<string> Device = () => "Device";
            public static readonly Func<string> Profiles = () => "Profiles";

            public static void ResetDevice(Context context)
            {
                Logger.Default.LogTrace();
                context.UpdateCache(Device(), DateTime.Now, ObjectCache.InfiniteAbsoluteExpiration);
                ResetProfiles(context);
            }

            /// <summary>
            /// The token is not used; resetting one profile resets the whole Profiles entry.
            /// </summary>
            public static void ResetProfile(string profileToken, Context context)
            {
                ResetProfiles(context);
            }

            public static void ResetProfiles(Context context)
            {
                context.UpdateCache(Profiles(), DateTime.Now, ObjectCache.InfiniteAbsoluteExpiration, Device());
            }
        }


        /// <summary>
        /// Immutable parsed form of the channel configuration text from the host, carrying the
        /// state string saved after the last successful configuration. The hash of the raw text is
        /// compared with the hash stored in a saved state to decide whether that state still
        /// applies.
        /// </summary>
        internal class ChannelConfig
        {
            public ChannelConfig(int id, [AllowNull] string data = null, bool isAudioEnabled = false, [AllowNull] string state = null)
            {
                Id = id;
                Data = data;
                // Each of the four sections is read from its own feature element of the same text.
                ChannelConfiguration = new ChannelConfiguration(
                    ConfigSerializer.Default.GetElement<OnvifConfiguration>(data, DeviceModelFeature.ChannelOnvif),
                    ConfigSerializer.Default.GetElement<RtspConfiguration>(data, DeviceModelFeature.ChannelRtsp),
                    ConfigSerializer.Default.GetElement<EdgeConfiguration>(data, DeviceModelFeature.ChannelEdge),
                    ConfigSerializer.Default.GetElement<EventsConfiguration>(data, DeviceModelFeature.ChannelEvents)
                );
                // Identical configuration text gives identical hashes, which QuickStart and
                // ConfigureChannel compare with the DataHash kept in ChannelState.
                DataHash = Utils.ComputeSha256Hash(data);
                IsAudioEnabled = isAudioEnabled;
                State = state;
            }

            [AllowNull] private string Data { get; }

            [AllowNull] public string DataHash { get; }

            [AllowNull] public ChannelConfiguration ChannelConfiguration { get; }

            public int Id { get; }

            public bool IsAudioEnabled { get; }

            [AllowNull] public string State { get; }

            /// <summary>
            /// Copy used after configuration to attach the newly serialized state while keeping the
            /// parsed sections and hash.
            /// </summary>
            public ChannelConfig(ChannelConfig channelConfig, [AllowNull] string state)
            {
                Id = channelConfig.Id;
                Data = channelConfig.Data;
                ChannelConfiguration = channelConfig.ChannelConfiguration;
                DataHash = channelConfig.DataHash;
                IsAudioEnabled = channelConfig.IsAudioEnabled;
                State = state;
            }
        }


        /// <summary>
        /// Snapshot pairing a Device with the DeviceChannel objects built for it. The configuration
        /// thread publishes new instances through SetCurrentConfig, and also builds short-lived
        /// ones holding no channel or a single channel for configuration calls.
        /// </summary>
        private class DeviceConfig
        {
            public DeviceConfig(Device device, IDictionary<int, DeviceChannel> channels, int deviceId)
            {
                Device = device;
                Channels = channels;
                DeviceId = deviceId;
            }

            public IDictionary<int, DeviceChannel> Channels { get; }

            [AllowNull] public Device Device { get; }

            public int DeviceId { get; }
        }


        /// <summary>
        /// Pending configuration job for one channel: it runs once TimeStamp is reached, Delay
        /// holds its current retry backoff and Reset asks for Device.Reset before the channel is
        /// built.
        /// </summary>
        private class WorkItem
        {
            public CancellationToken CancellationToken { get; set; }

            public ChannelConfig ChannelConfig { get; set; }

            public TimeSpan Delay { get; set; }

            public bool Reset { get; set; }

            public TimeSpan TimeStamp { get; set; }
        }


        /// <summary>
        /// Host-requested state of one channel, guarded by _configLock. CancellationTokenSource is
        /// non-null while the channel should be configured; replacing it cancels the work items and
        /// DeviceChannel objects created with the old token.
        /// </summary>
        private class Channel
        {
            /// <summary>
            /// Falls back to CancellationToken.None, which is never cancelled, when there is no
            /// source.
            /// </summary>
            public CancellationToken CancellationToken => CancellationTokenSource?.Token ?? CancellationToken.None;

            [AllowNull] public CancellationTokenSource CancellationTokenSource { get; set; }

            [AllowNull] public ChannelConfig ChannelConfig { get; set; }

            public bool IsActive { get; set; }

            public bool IsMonitored { get; set; }

            /// <summary>
            /// IsUpdateRequested and Reset are one-shot flags that the configuration thread clears
            /// when it turns them into a work item.
            /// </summary>
            public bool IsUpdateRequested { get; set; }

            public bool Reset { get; set; }

            /// <summary>
            /// Last transport published to the host, used to suppress duplicate notifications; null
            /// makes the next transport count as a change.
            /// </summary>
            [AllowNull] public TransportConfigRtsp TransportConfigRtsp { get; set; }
        }


        /// <summary>
        /// Handle given to plugins so they can raise events and errors through the host handler and
        /// write to this device's log with its scope.
        /// </summary>
        private class OnvifPluginCallback : IOnvifPluginCallBack
        {
            private readonly DeviceOnvif _device;

            public OnvifPluginCallback(DeviceOnvif device)
            {
                _device = device;
            }


            public void ProcessEvents(int channelId, DeviceEvents deviceEvents)
            {
                _device._eventHandler?.OnDeviceEvent(channelId, deviceEvents);
            }

            public void OnChannelError(int channel, int errorCode, string description)
            {
                _device._eventHandler?.OnChannelError(channel, errorCode, description);
            }

            public void Log(int channelId, LogLevel level, [AllowNull] Exception exception, string message)
            {
                using (Logger.Default.BeginScope(_device.GetLogScope(channelId)))
                {
                    Logger.Default.Log(level, exception, message);
                }
            }
        }


        #region Common

        /// <summary>
        /// Keeps the client's stored device clock offset in line with the device. When the reported
        /// offset differs from the stored one by more than a second the stored one is replaced:
        /// stored 2.0 s and reported 3.5 s differ by 1.5 s and cause an update, 2.5 s does not. No
        /// reported offset leaves it unchanged.
        /// </summary>
        private static void CheckTimeOffset(Device device, CancellationToken cancellationToken)
        {
            Logger.Default.LogTrace();
            var deviceTimeOffset = device.Client.GetDeviceTimeOffset(cancellationToken);
            if (deviceTimeOffset != null)
            {
                var timeOffset = device.Client.GetTimeOffset();
                if (Math.Abs(deviceTimeOffset.Value.TotalMilliseconds - timeOffset.TotalMilliseconds) > TimeError.TotalMilliseconds)
                {
                    Logger.Default.LogDebug("SetTimeOffset {0}", deviceTimeOffset);
                    device.Client.SetTimeOffset(deviceTimeOffset.Value);
                }
            }
        }

        /// <summary>
        /// Asks the client to make the main profile's audio encoder compatible; without a main
        /// profile token nothing is sent.
        /// </summary>
        private static void ApplyAudioEncoderConfiguration(Device device, DeviceChannel channel, Context context)
        {
            Logger.Default.LogTrace();

            var mainProfileToken = channel.GetProfileToken(StreamKind.MainStream);
            if (mainProfileToken == null)
            {
                return;
            }

            device.Client.SetCompatibleAudioEncoderConfiguration(mainProfileToken, context);
        }

        /// <summary>
        /// Attaches audio output and decoder to the main profile, falling back to the sub profile.
        /// Returns true with profileToken set to the profile used. Returns false when the device
        /// lists no outputs, setup fails on both profiles, or an exception occurs, in which case
        /// profileToken is null; on other false returns it can still hold the main profile token.
        /// </summary>
        private static bool ApplyAudioOutputConfiguration(Device device, DeviceChannel channel, Context context, out string profileToken)
        {
            Logger.Default.LogTrace();
            try
            {
                var audioOutputs = device.Client.GetAudioOutputs(context);
                profileToken = channel.GetProfileToken(StreamKind.MainStream);
                if (profileToken == null)
                {
                    return false;
                }

                if (audioOutputs == null)
                {
                    return false;
                }

                if (audioOutputs.Length == 0)
                {
                    return false;
                }

                // The decoder is set up only after the output succeeded on the same profile,
                // through the short-circuiting &&.
                if (device.Client.SetupAudioOutput(profileToken, context)
                    && device.Client.SetupAudioDecoder(profileToken, context))
                {
                    return true;
                }

                var subProfileToken = channel.GetProfileToken(StreamKind.SubStream);
                if (subProfileToken == null)
                {
                    return false;
                }

                if (device.Client.SetupAudioOutput(subProfileToken, context)
                    && device.Client.SetupAudioDecoder(subProfileToken, context))
                {
                    profileToken = subProfileToken;
                    return true;
                }

                return false;
            }

            catch (Exception)
            {
                profileToken = null;
                return false;
            }
        }

        /// <summary>
        /// Applies the requested configuration parts the channel has not applied yet and marks each
        /// in channel.ConfigurationFlags. Flags restored from a matching saved state make it skip
        /// those device writes. The video encoder and audio output steps swallow their own
        /// failures, so their flags are set either way and are not revisited until a new
        /// DeviceChannel is built.
        /// </summary>
        private static void ApplyConfiguration(Device device, DeviceChannel channel, Context context,
            ConfigurationFlags configurationFlags)
        {
            Logger.Default.LogTrace($"ApplyConfiguration channelId={channel.Id} configurationFlags={configurationFlags} channel.ConfigurationFlags={channel.ConfigurationFlags}");
            // HasFlag needs every requested bit: requesting VideoEncoder|AudioEncoder with only
            // VideoEncoder set goes on and applies the audio encoder.
            if (channel.ConfigurationFlags.HasFlag(configurationFlags))
            {
                Logger.Default.LogDebug($"ApplyConfiguration channelId={channel.Id}, configurationFlags={configurationFlags}. All configuration flags are already set. No changes required.");
                return;
            }

            if (configurationFlags.HasFlag(ConfigurationFlags.VideoEncoder) &&
                !channel.ConfigurationFlags.HasFlag(ConfigurationFlags.VideoEncoder))
            {
                Logger.Default.LogDebug($"ApplyConfiguration channelId={channel.Id}. VideoEncoder configuration update required.");
                ApplyVideoEncoderConfiguration(device, channel, context);
                channel.SetConfigurationFlag(ConfigurationFlags.VideoEncoder, true);
            }

            if (configurationFlags.HasFlag(ConfigurationFlags.AudioEncoder) &&
                !channel.ConfigurationFlags.HasFlag(ConfigurationFlags.AudioEncoder))
            {
                Logger.Default.LogDebug($"ApplyConfiguration channelId={channel.Id}. AudioEncoder configuration update required.");
                ApplyAudioEncoderConfiguration(device, channel, context);
                channel.SetConfigurationFlag(ConfigurationFlags.AudioEncoder, true);
            }

            if (configurationFlags.HasFlag(ConfigurationFlags.AudioOutput) &&
                !channel.ConfigurationFlags.HasFlag(ConfigurationFlags.AudioOutput))
            {
                Logger.Default.LogDebug($"ApplyConfiguration channelId={channel.Id}. AudioOutput configuration update required.");
                ApplyAudioOutputConfiguration(device, channel, context, out var profileToken);
                channel.SetConfigurationFlag(ConfigurationFlags.AudioOutput, true);
                // Stored whatever the setup result was; GetTransportConfigurationInternal checks
                // the device's audio outputs again before using it.
                channel.AudioOutputProfileToken = profileToken;
            }
        }

        /// <summary>
        /// Pushes digital output settings to the device; without stored configs nothing is sent.
        /// </summary>
        private static void ApplyDigitalOutputConfiguration(Device device, Context context)
        {
            if (device == null)
            {
                throw new ArgumentNullException(nameof(device));
            }

            if (device.DigitalOutputConfigs == null)
            {
                return;
            }

            device.Client.SetDigitalOutputs(device.DigitalOutputConfigs, context);
        }

        /// <summary>
        /// Writes stored encoder settings to the main and sub profiles. A stream without profile
        /// token or encoder settings is skipped, and a failure on one stream is logged without
        /// stopping the other. Cancellation is checked before each stream, outside the try, so it
        /// propagates.
        /// </summary>
        private static void ApplyVideoEncoderConfiguration(Device device, DeviceChannel channel, Context context)
        {
            Logger.Default.LogTrace();
            foreach (var streamKind in new[] {StreamKind.MainStream, StreamKind.SubStream})
            {
                context.CancellationToken.ThrowIfCancellationRequested();
                try
                {
                    var configuration = channel.GetVideoStreamConfiguration(streamKind);
                    if (configuration?.ProfileToken == null || configuration.VideoEncoderConfiguration == null)
                    {
                        continue;
                    }

                    device.Client.SetVideoEncoderConfiguration(
                        configuration.ProfileToken,
                        configuration.VideoEncoderConfiguration,
                        context);
                }
                catch (Exception exception)
                {
                    Logger.Default.LogWarning(exception);
                }
            }
        }

        /// <summary>
        /// Turns autofocus off before starting a continuous focus move in the given direction; does
        /// nothing when the channel has no configuration.
        /// </summary>
        private static void ContinuousFocus(Device device, DeviceChannel channel, double direction, Context context)
        {
            if (device == null)
            {
                throw new ArgumentNullException(nameof(device));
            }

            if (channel == null)
            {
                throw new ArgumentNullException(nameof(channel));
            }

            if (channel.Configuration == null)
            {
                return;
            }

            device.Client.SetAutoFocus(channel.GetProfileToken(StreamKind.MainStream), false, context);
            device.Client.ContinousFocus(channel.GetProfileToken(StreamKind.MainStream), direction, context);
        }

        /// <summary>
        /// Scales the normalized speed by the device's continuous speed space for the main profile
        /// and starts the move. Nothing is sent when the speed or the device's space reports
        /// IsEmpty, or the channel has no configuration.
        /// </summary>
        private static void ContinuousMove(Device device, DeviceChannel channel, PtzSpeed ptzSpeed, Context context)
        {
            if (device == null)
            {
                throw new ArgumentNullException(nameof(device));
            }

            if (channel == null)
            {
                throw new ArgumentNullException(nameof(channel));
            }

            if (channel.Configuration == null)
            {
                return;
            }

            if (ptzSpeed.IsEmpty)
            {
                return;
            }

            var configurationSpace = device.Client.GetContinousPtzSpeed(channel.GetProfileToken(StreamKind.MainStream), context);
            if (configurationSpace.IsEmpty)
            {
                return;
            }

            device.Client.ContinuousMove(channel.GetProfileToken(StreamKind.MainStream), configurationSpace * ptzSpeed, context);
        }

        /// <summary>
        /// A failure of the count query sets ChannelCount to -1 instead of failing the call.
        /// </summary>
        private static DeviceConfigurationData GetConfigurationData(Device device, Context context,
            DeviceConfigurationFlags flags)
        {
            var data = new DeviceConfigurationData();
            if (flags.HasFlag(DeviceConfigurationFlags.ChannelCount))
            {
                try
                {
                    data.ChannelCount = device.Client.GetVideoSourceConfigurations(context).Count;
                }
                catch
                {
                    data.ChannelCount = -1;
                }
            }

            return data;
        }

        /// <summary>
        /// Fills the parts requested by flags: Configuration serializes the options computed from
        /// the device; the DigitalOutput flag gathers outputs and, when the device reports inputs,
        /// the inputs marked as state-capable; AudioInput lists audio sources; VcaRuleDef joins the
        /// device's rule definitions with the channel's enabled event handlers, using Uid as id and
        /// name as title.
        /// </summary>
        private static ConfigurationData GetConfigurationData(Device device, DeviceChannel channel,
            Context context, VMSManagedDevices.ConfigurationFlags flags)
        {
            var data = new ConfigurationData();
            if (flags.HasFlag(VMSManagedDevices.ConfigurationFlags.Configuration))
            {
                var options = GetChannelConfigurationOptions(device, channel.Id, context);
                data.Configuration = GetConfigurationJson(options);
            }

            if (flags.HasFlag(VMSManagedDevices.ConfigurationFlags.DigitalOutput))
            {
                data.DigitalOutputs = device.Client.GetDigitalOutputs(context);
            }

            if (flags.HasFlag(VMSManagedDevices.ConfigurationFlags.DigitalOutput))
            {
                if (device.Client.GetDigitalInputCount(context) > 0)
                {
                    var digitalInputs = device.Client.GetDigitalInputs(context);
                    data.DigitalInputs = digitalInputs?.Select(digitalInput =>
                        new DigitalInput
                        {
                            Token = digitalInput.token,
                            IsStateSupported = true
                        }).ToList();
                }
            }

            if (flags.HasFlag(VMSManagedDevices.ConfigurationFlags.AudioInput))
            {
                var audioSources = device.Client.GetAudioSources(context);
                if (audioSources != null)
                {
                    data.AudioInputs = audioSources
                                       .Select(x => new AudioInput {Id = x})
                                       .ToList();
                }
            }


            if (flags.HasFlag(VMSManagedDevices.ConfigurationFlags.VcaRuleDef))
            {
                data.VcaRuleDefs = device.Client.GetVcaRuleDefs(context)?.ToList() ?? new List<VcaRuleDef>();
                if (channel.Configuration.EventsConfiguration?.Events != null)
                {
                    data.VcaRuleDefs.AddRange(channel.Configuration.EventsConfiguration.Events
                                                     .Where(x => x.IsEnabled)
                                                     .Select(x => new VcaRuleDef
                                                                  {
                                                                      Id = x.Uid,
                                                                      Title = x.Name
                                                                  }));
                }
            }

            return data;
        }

        /// <summary>
        /// Maps authorization failures to UnauthorizedException: an HTTP 401 web response, or a
        /// fault whose code MessageFaultHelper reports as unauthorized. Other exceptions, and any
        /// failure while inspecting, return the original object so callers can rethrow it
        /// unchanged.
        /// </summary>
        private static Exception ProcessException(Exception e)
        {
            try
            {
                if (e is WebException webException)
                {
                    var response = webException.Response as HttpWebResponse;
                    return response?.StatusCode == HttpStatusCode.Unauthorized
                        ? new UnauthorizedException()
                        : e;
                }

                if (e is FaultException faultException)
                {
                    return MessageFaultHelper.IsUnauthorized(faultException.Code)
                        ? new UnauthorizedException()
                        : e;
                }

                return e;
            }
            catch
            {
                return e;
            }
        }

        #endregion

        #region Factory methods

        /// <summary>
        /// Copies the three default edge flags from the options.
        /// </summary>
        private static EdgeConfiguration CreateDefaultEdgeConfiguration(EdgeConfigurationOptions edgeConfigurationOptions)
        {
            return new EdgeConfiguration
                   {
                       AdjustTime = edgeConfigurationOptions.DefaultEdgeConfiguration.AdjustTime,
                       TrustTimestamp = edgeConfigurationOptions.DefaultEdgeConfiguration.TrustTimestamp,
                       RateControl = edgeConfigurationOptions.DefaultEdgeConfiguration.RateControl
                   };
        }

        /// <summary>
        /// For each optional RTSP switch the default applies only when the options say the switch
        /// exists; otherwise it stays null. GetChannelConfigurationOptions marks all four as
        /// present.
        /// </summary>
        private static RtspConfiguration CreateDefaultRtspConfiguration(RtspConfigurationOptions rtspConfigurationOptions)
        {
            return new RtspConfiguration
                   {
                       UsePortForDescribe = rtspConfigurationOptions.HasUsePortForDescribe
                           ? rtspConfigurationOptions.DefaultUsePortForDescribe
                           : null,
                       AddAcceptHeaderForDescribe = rtspConfigurationOptions.HasAddAcceptHeaderForDescribe
                           ? rtspConfigurationOptions.DefaultAddAcceptHeaderForDescribe
                           : null,
                       JpegDimensionOverflow = rtspConfigurationOptions.HasJpegDimensionOverflow
                           ? rtspConfigurationOptions.DefaultJpegDimensionOverflow
                           : null,
                       ProcessRtpExtensionData = rtspConfigurationOptions.HasProcessRtpExtensionData
                           ? rtspConfigurationOptions.DefaultProcessRtpExtensionData
                           : null
                   };
        }

        /// <summary>
        /// Fills gaps in the stored channel configuration with defaults from the device's options.
        /// Without options the stored configuration is returned as is, possibly null. Stored RTSP,
        /// edge and events sections are kept whole when present; the ONVIF section is checked again
        /// against the device's profiles.
        /// </summary>
        private static ChannelConfiguration CreateEffectiveChannelConfiguration(
            [AllowNull] ChannelConfiguration channelConfiguration,
            [AllowNull] ChannelConfigurationOptions channelConfigurationOptions)
        {
            if (channelConfigurationOptions == null)
            {
                return channelConfiguration;
            }

            var onvifEffectiveConfiguration = GetEffectiveOnvifConfiguration(
                channelConfiguration?.OnvifConfiguration,
                channelConfigurationOptions.OnvifConfigurationOptions);
            var rtspEffectiveConfiguration = GetEffectiveRtspConfiguration(
                channelConfiguration?.RtspConfiguration,
                channelConfigurationOptions.RtspConfigurationOptions);
            var edgeEffectiveConfiguration = GetEffectiveEdgeConfiguration(
                channelConfiguration?.EdgeConfiguration,
                channelConfigurationOptions.EdgeConfigurationOptions);
            var messageHandlersEffectiveConfiguration = GetEffectiveMessageHandlersConfiguration(
                channelConfiguration?.EventsConfiguration,
                channelConfigurationOptions.EventsConfigurationOptions);
            return new ChannelConfiguration(
                onvifEffectiveConfiguration,
                rtspEffectiveConfiguration,
                edgeEffectiveConfiguration,
                messageHandlersEffectiveConfiguration);
        }

        /// <summary>
        /// A stream entry for the profile with empty encoder settings, which
        /// ApplyVideoEncoderConfiguration sends as given.
        /// </summary>
        private static VideoStreamConfiguration CreateVideoStreamConfiguration(string profileToken)
        {
            return new VideoStreamConfiguration
                   {
                       ProfileToken = profileToken,
                       VideoEncoderConfiguration = new VideoEncoderConfiguration()
                   };
        }

        private static RtspConfiguration GetEffectiveRtspConfiguration([AllowNull] RtspConfiguration rtspConfiguration,
            RtspConfigurationOptions rtspConfigurationOptions)
        {
            return rtspConfiguration ?? CreateDefaultRtspConfiguration(rtspConfigurationOptions);
        }

        #endregion

        #region Internals

        /// <summary>
        /// Builds a DeviceChannel for one channel configuration against the given device. The
        /// device must report a video source configuration with a token for the channel id;
        /// otherwise an OnvifException is thrown, which the configuration thread reports and
        /// retries with backoff.
        /// </summary>
        internal static DeviceChannel CreateChannel(Device device, ChannelConfig channelConfig,
            CancellationToken cancellationToken, Context context)
        {
            var channelConfigurationOptions = GetChannelConfigurationOptions(device, channelConfig.Id, context);
            if (channelConfigurationOptions?.OnvifConfigurationOptions?.VideoSourceConfiguration?.Token == null)
            {
                throw new OnvifException("Video source is not found");
            }

            var channelConfiguration = CreateEffectiveChannelConfiguration(channelConfig.ChannelConfiguration,
                channelConfigurationOptions);

            return new DeviceChannel(channelConfig.Id, channelConfiguration, channelConfig.DataHash, cancellationToken);
        }

        /// <summary>
        /// Collects recording ranges on the device for the channel's profiles and returns those
        /// overlapping [from, till], each with a replay URI. Returns null when search or replay is
        /// unavailable or the device holds no recordings; GetEdgeRecordingData then builds an empty
        /// result.
        /// </summary>
        internal static EdgeRecordingData GetEdgeRecordingDataInternal(Device device, DeviceChannel channel, Context context,
            DateTime from, DateTime till, bool queryEvents = false)
        {
            var searchClient = device.Client.GetSearchClient10(context);
            if (searchClient == null)
            {
                Logger.Default.LogInformation("Search service is not available.");
                return null;
            }

            var replayClient = device.Client.GetReplayClient10(context);
            if (replayClient == null)
            {
                Logger.Default.LogInformation("Replay service is not available.");
                return null;
            }

            var caps = replayClient.GetServiceCapabilities(context);
            if (caps == null)
            {
                Logger.Default.LogInformation("Replay service is not available.");
                return null;
            }

            var recordingSummary = searchClient.GetRecordingSummary(context);
            Logger.Default.LogInformation($"Recording summary: {recordingSummary?.NumberRecordings} recordings from {recordingSummary?.DataFrom} until {recordingSummary?.DataUntil}");

            if (recordingSummary == null || recordingSummary.NumberRecordings == 0)
            {
                return null;
            }

            // Searches once per non-blank profile token, passing the summary's recording count
            // plus one as the result size.
            var recordings = channel.GetProfileTokens()
                                    .Where(x => !string.IsNullOrWhiteSpace(x))
                                    .SelectMany(profileToken => searchClient.GetRecordingSearchResults(
                                         profileToken,
                                         recordingSummary.NumberRecordings + 1,
                                         context)).ToArray();

            // Failures of the optional event search are logged at trace level and do not affect
            // the result.
            if (queryEvents)
            {
                try
                {
                    searchClient.GetEventSearchResults(recordings.Select(a => a.RecordingToken).Distinct().ToArray(),
                        recordingSummary.DataFrom, recordingSummary.DataUntil, context);
                }
                catch (Exception e)
                {
                    Logger.Default.LogTrace(e);
                }
            }

            // Results for the same recording token found through different profiles are merged
            // into one range from the earliest start to the latest end; entries missing either
            // bound are dropped.
            var groups = recordings
                         .Where(x => x.EarliestRecordingSpecified && x.LatestRecordingSpecified)
                         .GroupBy(x => x.RecordingToken)
                         .Select(x => new
                                      {
                                          RecordingToken = x.Key,
                                          EarliestRecording = x.Min(a => a.EarliestRecording),
                                          LatestRecording = x.Max(a => a.LatestRecording)
                                      });
            // Recording bounds come in device time; subtracting this difference puts them on the
            // same clock as from and till.
            var timeDifference = device.GetTimeDifference(context.CancellationToken);
            var events = new List<EdgeRecordingEvent>();
            foreach (var group in groups)
            {
                // Drops ranges ending more than one second before from, or starting more than one
                // second after till, after clock correction. With from at 10:00:00 a range ending
                // at 09:59:59.5 is kept and one ending at 09:59:58 is dropped.
                if (group.LatestRecording - timeDifference < from - TimeError)
                {
                    continue;
                }

                if (group.EarliestRecording - timeDifference > till + TimeError)
                {
                    continue;
                }

                var replayUri = replayClient.GetReplayUri(group.RecordingToken,
                    RtspStreamType.RtpUnicastOverUdp, context);
                if (string.IsNullOrEmpty(replayUri))
                {
                    Logger.Default.LogInformation("Failed to get replay uri for {0}", group.RecordingToken);
                    continue;
                }

                try
                {
                    // The host in the device's URI is replaced by the configured host, so replay
                    // uses the address the connection uses.
                    var ub = new UriBuilder(new Uri(replayUri)) {Host = device.NetworkConfig.Host};
                    // Edge port 0 or unset means automatic and takes the channel's RTSP port when
                    // known; a positive port overrides; a negative one leaves the URI's port.
                    switch (channel.Configuration.EdgeConfiguration?.Port ?? 0)
                    {
                        case 0: //auto
                            ub.Port = channel.TransportConfigRtsp?.Port ?? ub.Port;
                            break;
                        case var v when v > 0:
                            ub.Port = v;
                            break;
                    }

                    // A URI without an explicit port gives a non-positive port here, so the
                    // channel's RTSP port is tried again.
                    if (ub.Port <= 0)
                    {
                        ub.Port = channel.TransportConfigRtsp?.Port ?? ub.Port;
                    }

                    // If any step of the rewrite fails, the device's URI is kept unchanged.
                    replayUri = ub.ToString();
                }
                catch (Exception e)
                {
                    Logger.Default.LogTrace(e);
                    Logger.Default.LogWarning("Failed to update replay uri {0}", replayUri);
                }

                events.Add(new EdgeRecordingEvent
                           {
                               FromUtc = group.EarliestRecording,
                               UntilUtc = group.LatestRecording,
                               ReplayUri = replayUri
                           });
            }

            // The overall range spans the events, or the requested range when none matched:
            // DefaultIfEmpty adds a null element so Min and Max yield null and the fallbacks
            // apply. TimeOffset is the clock difference with the opposite sign.
            var data = new EdgeRecordingData
                       {
                           FromUtc = events.DefaultIfEmpty().Min(x => x?.FromUtc) ?? from,
                           UntilUtc = events.DefaultIfEmpty().Max(x => x?.UntilUtc) ?? till,
                           Events = events,
                           TimeOffset = -timeDifference
                       };
            Logger.Default.LogTrace(() => { return Serializer.Default.Serialize(data); });
            return data;
        }

        /// <summary>
        /// Builds the RTSP transport the host streams the channel with: credentials, RTP mode, RTSP
        /// options, main and sub stream paths and ports, audio, audio output and edge replay flags.
        /// The main stream URI is required; failures of the sub stream and audio output lookups are
        /// logged and those parts left out.
        /// </summary>
        internal static TransportConfigRtsp GetTransportConfigurationInternal(Device device, DeviceChannel channel,
            Context context, ChannelConfig channelConfig)
        {
            var streamType = channel.Configuration.RtspConfiguration?.RtspStreamType ?? default;
            var port = channel.Configuration.RtspConfiguration?.Port ?? -1;
            // Without a channel config audio counts as enabled.
            var isAudioEnabled = channelConfig?.IsAudioEnabled ?? true;
            // Digest authentication unless basic auth is explicitly true, the accept header unless
            // explicitly false, and the other three switches only when explicitly true. An empty
            // RTSP configuration gives DigestAuthentication | AddAcceptHeaderForDescribe.
            var rtspOptions =
                (channel.Configuration.RtspConfiguration?.UseBasicAuth != true
                    ? RtspOption.DigestAuthentication
                    : RtspOption.None)
                | ((channel.Configuration.RtspConfiguration?.UsePortForDescribe == true) ? RtspOption.UseDescribePortForSubstream : RtspOption.None)
                | ((channel.Configuration.RtspConfiguration?.AddAcceptHeaderForDescribe != false) ? RtspOption.AddAcceptHeaderForDescribe : RtspOption.None)
                | ((channel.Configuration.RtspConfiguration?.JpegDimensionOverflow == true) ? RtspOption.JpegDimensionOverflow : RtspOption.None)
                | ((channel.Configuration.RtspConfiguration?.ProcessRtpExtensionData == true) ? RtspOption.ProcessRtpExtensionData : RtspOption.None);
            var transport = new TransportConfigRtsp
                            {
                                Username = device.NetworkConfig.Username,
                                Password = device.NetworkConfig.Password,
                                RtpMode = streamType.ToRtpMode(),
                                RtspOptions = rtspOptions
                            };

            var mainStreamProfileToken = channel.GetProfileToken(StreamKind.MainStream);
            if (mainStreamProfileToken == null)
            {
                throw new Exception("Media profile is not configured.");
            }

            var uri = new Uri(device.Client.GetRtspUrl(mainStreamProfileToken, streamType, context).StreamUri);
            transport.Path = uri.PathAndQuery;
            // Port order: configured port, then the port in the device's URI, then 554; with no
            // configured port and a URI that names none, 554 is used.
            transport.Port = port != -1 ? port : (uri.Port != -1 ? uri.Port : RtspPort);

            // The configured host replaces the URI's host, which is not carried in Path.
            transport.Host = device.NetworkConfig.Host;

            if (isAudioEnabled)
            {
                // Audio is switched on only when the main profile's audio encoder is reported
                // compatible; otherwise a warning is logged and audio stays off.
                var audioEnabled = device.Client.GetIsAudioEncoderConfigurationCompatible(mainStreamProfileToken, context);
                transport.AudioEnabled = audioEnabled;
                if (!audioEnabled)
                {
                    Logger.Default.LogWarning("Audio encoder configuration is not compatible.");
                }
            }

            var subStreamProfileToken = channel.GetProfileToken(StreamKind.SubStream);
            if (subStreamProfileToken != null)
            {
                try
                {
                    var substreamUri = new Uri(device.Client.GetRtspUrl(subStreamProfileToken, streamType, context).StreamUri);
                    transport.SubstreamPath = substreamUri.PathAndQuery;
                    transport.SubstreamPort = port != -1 ? port : (substreamUri.Port != -1 ? substreamUri.Port : RtspPort);
                    transport.SubstreamHost = device.NetworkConfig.Host;
                }
                catch (Exception e)
                {
                    Logger.Default.LogError(e);
                }
            }

            try
            {
                // Audio output to the device is added only when ApplyAudioOutputConfiguration
                // stored a profile and the device lists outputs and decoder configurations; it
                // uses RTP over RTSP regardless of the stream type above.
                if (isAudioEnabled && channel.AudioOutputProfileToken != null)
                {
                    var audioOutputs = device.Client.GetAudioOutputs(context);
                    if (audioOutputs?.Any() == true)
                    {
                        var audioDecoderConfiguration = device.Client.GetAudioDecoderConfigurations(context);
                        if (audioDecoderConfiguration?.Any() == true)
                        {
                            var audioOutputStreamType = RtspStreamType.RtpUnicastOverRtsp;
                            transport.AudioOutputRtpMode = audioOutputStreamType.ToRtpMode();
                            var audioOutputUri = new Uri(device.Client.GetRtspUrl(channel.AudioOutputProfileToken,
                                audioOutputStreamType, context).StreamUri);
                            transport.AudioOutputPath = audioOutputUri.PathAndQuery;
                            transport.AudioOutputPort = port != -1 ? port : (audioOutputUri.Port != -1 ? audioOutputUri.Port : RtspPort);
                            transport.AudioOutputHost = device.NetworkConfig.Host;
                            transport.AudioOutputEnabled = true;
                        }
                    }
                }
            }
            catch (Exception e)
            {
                Logger.Default.LogError(e);
            }

            // Unset edge flags count as false.
            var edgeConfiguration = channel.Configuration.EdgeConfiguration;
            transport.EdgeReplayConfig = new EdgeReplayConfig
                                         {
                                             AdjustTime = edgeConfiguration.AdjustTime == true,
                                             RateControl = edgeConfiguration.RateControl == true,
                                             TrustTimestamp = edgeConfiguration.TrustTimestamp == true
                                         };

            // The metadata stream is requested here; whether it is relayed to the host is set
            // later by UpdateTransportConfiguration inside SetTransport.
            transport.MetaStreamEnabled = true;
            transport.MetaStreamRelayEnabled = false; // must be updated if channel becomes monitored
            return transport;
        }

        /// <summary>
        /// Describes what can be configured for a channel on this device: the video source and its
        /// profiles, a default ONVIF stream choice, the supported RTSP stream types with the
        /// device's advertised RTSP port, and edge defaults with trust timestamps and adjust time
        /// on and rate control off.
        /// </summary>
        private static ChannelConfigurationOptions GetChannelConfigurationOptions(Device device, int channelId, Context context)
        {
            var videoSourceConfiguration = device.GetVideoSourceConfiguration(channelId, context)?.GetVideoSourceConfiguration();
            var onvifConfigurationOptions = new OnvifConfigurationOptions
                                            {
                                                VideoSourceConfiguration = videoSourceConfiguration
                                            };
            // Passing no stored configuration makes GetEffectiveOnvifConfiguration pick the
            // device's own main and sub profiles as the default.
            onvifConfigurationOptions.DefaultOnvifConfiguration =
                GetEffectiveOnvifConfiguration(null, onvifConfigurationOptions);

            var networkProtocols = device.Client.GetNetworkProtocols(context);
            // First port of the first RTSP protocol entry, or null when the device reports none.
            var defaultPort = networkProtocols?
                              .FirstOrDefault(x => x.Name == NetworkProtocolType.RTSP)?.Port?.FirstOrDefault();
            return new ChannelConfigurationOptions
                   {
                       OnvifConfigurationOptions = onvifConfigurationOptions,
                       RtspConfigurationOptions = new RtspConfigurationOptions
                                                  {
                                                      SupportedRtspStreamTypes = new List<RtspStreamType>
                                                                                 {
                                                                                     RtspStreamType.RtpUnicastOverUdp,
                                                                                     RtspStreamType.RtpUnicastOverHttp,
                                                                                     RtspStreamType.RtpUnicastOverRtsp
                                                                                 },
                                                      DefaultPort = defaultPort,
                                                      HasUsePortForDescribe = true,
                                                      DefaultUsePortForDescribe = false,
                                                      HasAddAcceptHeaderForDescribe = true,
                                                      DefaultAddAcceptHeaderForDescribe = null,
                                                      HasJpegDimensionOverflow = true,
                                                      DefaultJpegDimensionOverflow = false,
                                                      HasProcessRtpExtensionData = true,
                                                      DefaultProcessRtpExtensionData = false,
                                                  },
                       EdgeConfigurationOptions = new EdgeConfigurationOptions
                                                  {
                                                      HasAdjustTime = true,
                                                      HasRateControl = true,
                                                      HasTrustTimestamp = true,
                                                      DefaultEdgeConfiguration = new EdgeConfiguration
                                                                                 {
                                                                                     TrustTimestamp = true,
                                                                                     AdjustTime = true,
                                                                                     RateControl = false
                                                                                 },
                                                      HasPort = true
                                                  },
                       EventsConfigurationOptions = new EventsConfigurationOptions(),
                   };
        }

        /// <summary>
        /// Serializes the four option sets under the same feature keys that ChannelConfig reads its
        /// sections from.
        /// </summary>
        private static string GetConfigurationJson(ChannelConfigurationOptions options)
        {
            var items =
                new Dictionary<string, object>
                {
                    {DeviceModelFeature.ChannelOnvif, options.OnvifConfigurationOptions},
                    {DeviceModelFeature.ChannelRtsp, options.RtspConfigurationOptions},
                    {DeviceModelFeature.ChannelEdge, options.EdgeConfigurationOptions},
                    {DeviceModelFeature.ChannelEvents, options.EventsConfigurationOptions}
                };
            return ConfigSerializer.Default.Serialize(items);
        }

        private static EdgeConfiguration GetEffectiveEdgeConfiguration(
            [AllowNull] EdgeConfiguration configuration,
            EdgeConfigurationOptions options)
        {
            return configuration ?? CreateDefaultEdgeConfiguration(options);
        }

        private static ImagingConfiguration GetEffectiveImagingConfiguration(
            [AllowNull] ImagingConfiguration configuration,
            ImagingConfigurationOptions options)
        {
            return configuration;
        }

        /// <summary>
        /// A missing events section becomes one with an empty handler list.
        /// </summary>
        private static EventsConfiguration GetEffectiveMessageHandlersConfiguration(
            [AllowNull] EventsConfiguration configuration,
            EventsConfigurationOptions options)
        {
            return configuration ?? new EventsConfiguration {Events = new List<MessageHandler>()};
        }

        /// <summary>
        /// Chooses the profiles for main and sub stream. A stored main token is kept when the
        /// device lists it or reports no profile list; otherwise the device's main profile is
        /// chosen, and without one the result is null. The sub stream is resolved only when a sub
        /// stream entry exists: a stored token is kept when it differs from main and is listed,
        /// otherwise the device's sub profile for the chosen main is used.
        /// </summary>
        private static OnvifConfiguration GetEffectiveOnvifConfiguration(
            [AllowNull] OnvifConfiguration configuration, OnvifConfigurationOptions options)
        {
            configuration ??= new OnvifConfiguration
                              {
                                  MainStreamConfiguration = new VideoStreamConfiguration(),
                                  SubStreamConfiguration = new VideoStreamConfiguration()
                              };
            var mainStreamProfileToken = configuration.MainStreamConfiguration?.ProfileToken;
            var onvifEffectiveConfiguration = new OnvifConfiguration();
            // '!= false' treats a missing profile list (null) as a match, so the stored token is
            // kept when the device reported no profiles.
            if (mainStreamProfileToken != null &&
                options?.VideoSourceConfiguration?.ProfileConfigurations?.Any(x => x.Token == mainStreamProfileToken) != false)
            {
                onvifEffectiveConfiguration.MainStreamConfiguration = configuration.MainStreamConfiguration;
            }
            else
            {
                //ignore mainStreamProfileToken because it does not exist
                mainStreamProfileToken = options?.VideoSourceConfiguration.GetMainStreamProfileToken();
                if (mainStreamProfileToken == null)
                {
                    return null;
                }

                onvifEffectiveConfiguration.MainStreamConfiguration = CreateVideoStreamConfiguration(mainStreamProfileToken);
            }

            if (configuration.SubStreamConfiguration != null)
            {
                var subStreamProfileToken = configuration.SubStreamConfiguration?.ProfileToken;

                if (subStreamProfileToken != null
                    && subStreamProfileToken != mainStreamProfileToken
                    && options?.VideoSourceConfiguration?.ProfileConfigurations?.Any(x => x.Token == subStreamProfileToken) !=
                    false)
                {
                    onvifEffectiveConfiguration.SubStreamConfiguration = configuration.SubStreamConfiguration;
                }
                else
                {
                    subStreamProfileToken = options?.VideoSourceConfiguration.GetSubStreamProfileToken(mainStreamProfileToken);
                    // The chosen token can be null, giving an entry without profile token, which
                    // ApplyVideoEncoderConfiguration skips.
                    onvifEffectiveConfiguration.SubStreamConfiguration = CreateVideoStreamConfiguration(subStreamProfileToken);
                }
            }

            return onvifEffectiveConfiguration;
        }

        /// <summary>
        /// Turns a remaining time into a wait in milliseconds: zero or past gives 0, more than
        /// int.MaxValue ms is capped there, and 1.5 s gives 1500.
        /// </summary>
        private static int GetWaitTime(TimeSpan time)
        {
            Logger.Default.LogTrace("time {0}", time);
            if (time <= TimeSpan.Zero)
            {
                return 0;
            }

            if (time.TotalMilliseconds >= int.MaxValue)
            {
                return int.MaxValue;
            }

            return (int) time.TotalMilliseconds;
        }

        /// <summary>
        /// Tests one parsed message against one handler's conditions and, on a match with a known
        /// handler type, adds the handler's Uid as a VCA event without value. Returns true when an
        /// event was added; an unknown type adds nothing, though the empty VcaEvents list has
        /// already been created.
        /// </summary>
        private static bool ProcessNotificationMessage(XPathHelper messageHelper, MessageHandler messageHandler,
            DeviceEvents deviceEvents)
        {
            if (!messageHelper.Match(messageHandler.Conditions))
            {
                return false;
            }

            if (deviceEvents.VcaEvents == null)
            {
                deviceEvents.VcaEvents = new List<KeyValuePair<string, string>>();
            }

            switch (messageHandler.Type)
            {
                case MessageHandlerType.Tns1MotionAlarm:
                    deviceEvents.VcaEvents.Add(new KeyValuePair<string, string>(messageHandler.Uid, null));
                    return true;

                case MessageHandlerType.Tan2ProfileMotionAlarm:
                    deviceEvents.VcaEvents.Add(new KeyValuePair<string, string>(messageHandler.Uid, null));
                    return true;

                case MessageHandlerType.Tan2RuleEvent:
                    deviceEvents.VcaEvents.Add(new KeyValuePair<string, string>(messageHandler.Uid, null));
                    return true;
            }

            return false;
        }

        /// <summary>
        /// Trace-logs the channel state with the password cleared on a serialized copy, leaving the
        /// real state intact.
        /// </summary>
        private static void LogChannelState(ChannelState channelState)
        {
            if (!Logger.Default.IsEnabled(LogLevel.Trace))
            {
                return;
            }

            var loggingState = Helpers.CloneBySerialization(channelState.Result);
            if (loggingState.Transport != null)
            {
                loggingState.Transport.Password = null;
            }

            // ReSharper disable once TooManyArguments
            Logger.Default.LogTrace("TransportConfiguration: " +
                                    Environment.NewLine +
                                    Serializer.DefaultIndented.Serialize(loggingState));
        }

        /// <summary>
        /// Returns a copy of the message with element and attribute names reduced to local names
        /// and namespace declarations dropped, so handler conditions can use unprefixed paths.
        /// </summary>
        private static XDocument RemoveNamespacesAndPrefixes(XDocument originalDocument)
        {
            var newDocument = new XDocument(originalDocument);
            RemoveNamespacesAndPrefixesFromElement(newDocument.Root);
            return newDocument;
        }

        private static void RemoveNamespacesAndPrefixesFromElement(XElement originalElement)
        {
            foreach (var element in originalElement.DescendantsAndSelf())
            {
                element.Name = element.Name.LocalName;
                element.ReplaceAttributes(element.Attributes()
                                                 .Where(xa => !xa.IsNamespaceDeclaration)
                                                 .Select(a => new XAttribute(a.Name.LocalName, a.Value)));
            }
        }

        /// <summary>
        /// Lazily yields each WS-BaseNotification NotificationMessage element of the response as
        /// its own document; the wrapping reader ignores DTDs and has no resolver.
        /// ProcessNotificationMessage materializes the sequence with ToList, so parse errors
        /// surface inside its try block.
        /// </summary>
        private static IEnumerable<XDocument> ParseMessages(string response)
        {
            using (var stringReader = new StringReader(response))
            using (var xmlContentReader = XmlReader.Create(stringReader))
            {
                var settings = new XmlReaderSettings
                {
                    DtdProcessing = DtdProcessing.Ignore,
                    XmlResolver = null
                };

                using (var filteredReader = XmlReader.Create(xmlContentReader, settings))
                {
                    filteredReader.MoveToContent();
                    while (filteredReader.ReadToFollowing(
                               "NotificationMessage",
                               "http://docs.oasis-open.org/wsn/b-2"))
                    {
                        var notificationMessageReader = filteredReader.ReadSubtree();
                        yield return XDocument.Load(notificationMessageReader);
                    }
                }
            }
        }

        [Conditional("DEBUG")]
        private static void WaitDebugger()
        {
            for (var i = 0; i < 5; i++)
            {
                if (Debugger.IsAttached)
                {
                    return;
                }

                Thread.Sleep(1000);
            }
        }

        #endregion

        #region Private

        /// <summary>
        /// Log scope of the current snapshot, adding the channel id when it is not negative.
        /// </summary>
        private Dictionary<string, object> GetLogScope(int channelId = -1)
        {
            return GetLogScope(GetCurrentConfig(), channelId);
        }

        /// <summary>
        /// Uses the snapshot's DeviceId and host; the initial snapshot carries DeviceId -1 and no
        /// host. The _deviceId branch applies when no snapshot is passed.
        /// </summary>
        private Dictionary<string, object> GetLogScope(DeviceConfig config)
        {
            return config == null
                ? new Dictionary<string, object>
                  {
                      {"DeviceId", _deviceId}
                  }
                : new Dictionary<string, object>
                  {
                      {"DeviceId", config.DeviceId},
                      {"Host", config.Device?.NetworkConfig?.GetHostLogString()},
                  };
        }

        private Dictionary<string, object> GetLogScope(DeviceConfig config, int channelId)
        {
            var dict = GetLogScope(config);
            if (channelId >= 0)
            {
                dict["Channel"] = channelId;
            }

            return dict;
        }


        /// <summary>
        /// Current device read under the lock; it can be newer than the snapshot's device until the
        /// configuration thread notices the change.
        /// </summary>
        internal Device GetDevice()
        {
            lock (_configLock)
            {
                return _device;
            }
        }

        /// <summary>
        /// Throws OnvifException after Terminate. It takes the lock itself; Monitor locks are
        /// re-entrant, so it also works from code already holding _configLock.
        /// </summary>
        private void CheckTerminated()
        {
            lock (_configLock)
            {
                if (_isTerminated)
                {
                    throw new OnvifException("Device terminated");
                }
            }
        }

        /// <summary>
        /// Restarts ConfigurationWorker after a failure, so one exception does not stop
        /// configuration; the loop ends once the instance token is cancelled. Each restart begins
        /// with no work items, built channels or known device, so the device is configured again on
        /// the next pass.
        /// </summary>
        private void ConfigurationThreadWorker(CancellationToken cancellationToken)
        {
            while (!cancellationToken.IsCancellationRequested)
            {
                try
                {
                    ConfigurationWorker(cancellationToken);
                }
                catch (OperationCanceledException)
                {
                }
                catch (Exception e)
                {
                    Logger.Default.LogError(e, "Configuration worker failed");
                }
            }
        }

        /// <summary>
        /// Main loop of the configuration thread. It sleeps until _event is set or a work item or
        /// clock check is due, then an inner loop gathers update requests into work items, handles
        /// a new device, drops cancelled channels and items, checks the clock when due, and
        /// processes one due item per pass until none is due. Success publishes the channel, its
        /// state and transport; failure reports an error and reschedules the item with growing
        /// delay and a reset.
        /// </summary>
        private void ConfigurationWorker(CancellationToken cancellationToken)
        {
            var config = GetCurrentConfig();
            var workItems = new Dictionary<int, WorkItem>();
            var channels = new Dictionary<int, DeviceChannel>();
            TimeSpan? checkTime = null;
            Device lastDevice = null;

            //wait for call, check channels, configre device, configure channles, sleep
            while (true)
            {
                using (Logger.Default.BeginScope(GetLogScope()))
                {
                    // Takes the remaining time of the first work item in enumeration order and of
                    // the clock check, ignoring missing ones, and waits for the smaller; with
                    // neither present -1 is passed. An item due in 1.2 s and a check due in 250 s
                    // give 1200 ms.
                    var waitTime = new[]
                        {
                            workItems.Values
                                     .Select(x => GetWaitTime(x.TimeStamp - Timestamp.GetTimestamp()))
                                     .DefaultIfEmpty(-1)
                                     .First(),
                            checkTime > TimeSpan.Zero ? GetWaitTime(checkTime.Value - Timestamp.GetTimestamp()) : -1
                        }
                        .Where(x => x >= 0)
                        .DefaultIfEmpty(-1)
                        .Min();
                    Logger.Default.LogDebug("Wait {0}", waitTime);
                    _event.Wait(cancellationToken, waitTime);
                    while (true)
                    {
                        cancellationToken.ThrowIfCancellationRequested();
                        Device device;
                        WorkItem currentWorkItem;
                        // Under the lock each pending request becomes a work item due now with
                        // zero delay, carrying the channel's current token and config. Reset is
                        // ORed with a pending item's Reset, so an earlier reset request survives
                        // when a plain update replaces the item.
                        lock (_configLock)
                        {
                            device = _device;
                            foreach (var channel in _channels.Values)
                            {
                                if (channel.IsUpdateRequested)
                                {
                                    var workItem = workItems.GetValueOrDefault(channel.ChannelConfig.Id);
                                    workItems[channel.ChannelConfig.Id] = new WorkItem
                                                                          {
                                                                              CancellationToken =
                                                                                  channel.CancellationToken,
                                                                              ChannelConfig = channel.ChannelConfig,
                                                                              Delay = TimeSpan.Zero,
                                                                              Reset = channel.Reset || (workItem?.Reset == true),
                                                                              TimeStamp = Timestamp.GetTimestamp()
                                                                          };
                                    channel.IsUpdateRequested = false;
                                    channel.Reset = false;
                                }
                            }
                        }

                        // Built channels whose token was cancelled by activation changes, new
                        // configuration, a new device or termination are dropped.
                        channels = channels
                                   .Where(x => !x.Value.CancellationToken.IsCancellationRequested)
                                   .ToDictionary(x => x.Key, x => x.Value);
                        // A new device object, compared by reference, restarts the clock schedule,
                        // pushes digital output settings through a snapshot without channels, and
                        // publishes the device with the channels currently held.
                        if (lastDevice != device)
                        {
                            lastDevice = device;
                            checkTime = null;
                            if (lastDevice != null)
                            {
                                checkTime = Timestamp.GetTimestamp() + TimeCheckDelay;
                                var configWithoutChannels = new DeviceConfig(lastDevice, new Dictionary<int, DeviceChannel>(), _deviceId);
                                ConfigureDevice(configWithoutChannels);
                                config = new DeviceConfig(lastDevice, new Dictionary<int, DeviceChannel>(channels), _deviceId);
                                SetCurrentConfig(config);
                            }
                        }

                        // A fresh snapshot is built from the local channel table here, and
                        // SetCurrentConfig swaps the volatile reference.
                        if (config.Device != lastDevice
                            || !config.Channels.Select(x => x.Key).OrderBy(x => x)
                                   .Equals(channels.Select(x => x.Key).OrderBy(x => x)))
                        {
                            config = new DeviceConfig(lastDevice, new Dictionary<int, DeviceChannel>(channels), _deviceId);
                            SetCurrentConfig(config);
                        }

                        if (Logger.Default.IsEnabled(LogLevel.Trace))
                        {
                            Logger.Default.LogTrace("Channels:[" + string.Join(",", channels.Select(x => x.Value.Id)) + "]");
                        }

                        // Work items whose channel token has been cancelled are dropped, so a
                        // deactivated or reconfigured channel stops retrying its old job.
                        workItems = workItems
                                    .Where(x => !x.Value.CancellationToken.IsCancellationRequested)
                                    .ToDictionary(x => x.Key, x => x.Value);
                        // Without a device nothing is processed; items stay queued until
                        // SetDeviceConfig supplies one.
                        if (lastDevice != null)
                        {
                            // Picks the oldest due item by TimeStamp; a failed item has its
                            // TimeStamp pushed into the future and waits until then.
                            currentWorkItem = workItems.Values
                                                       .OrderBy(x => x.TimeStamp)
                                                       .FirstOrDefault(x => x.TimeStamp <= Timestamp.GetTimestamp());
                            // A reset item also forces an immediate clock check and restarts the
                            // five-minute schedule.
                            if (checkTime <= Timestamp.GetTimestamp() || currentWorkItem?.Reset == true)
                            {
                                CheckTimeOffset(lastDevice, cancellationToken);
                                checkTime = Timestamp.GetTimestamp() + TimeCheckDelay;
                            }

                            if (currentWorkItem == null)
                            {
                                // Nothing is due, so control returns to the outer loop to sleep.
                                break;
                            }

                            using (Logger.Default.BeginScope(GetLogScope(config, currentWorkItem.ChannelConfig.Id)))
                            {
                                Logger.Default.LogInformation(
                                    $"Check configuration channelId={currentWorkItem.ChannelConfig.Id} reset={currentWorkItem.Reset} step={DelayStep}");
                                var channelConfig = currentWorkItem.ChannelConfig;
                                try
                                {
                                    if (currentWorkItem.Reset)
                                    {
                                        // When the item asks for a reset, Device.Reset is called
                                        // before the channel is built.
                                        config?.Device?.Reset();
                                    }

                                    // The channel carries the work item's token, so cancelling the
                                    // channel's source later invalidates it.
                                    var channel = CreateChannel(config.Device, channelConfig, currentWorkItem.CancellationToken,
                                        config.Device.GetContext());
                                    // Configuration runs against a snapshot holding only the new
                                    // channel, so Execute finds it before it is published.
                                    var configWithNewChannel = new DeviceConfig(config.Device,
                                        new Dictionary<int, DeviceChannel> {[channel.Id] = channel}, config.DeviceId);
                                    var state = ConfigureChannel(configWithNewChannel, channelConfig);
                                    // If the channel was cancelled while being configured, the
                                    // result is discarded through OperationCanceledException.
                                    currentWorkItem.CancellationToken.ThrowIfCancellationRequested();
                                    channels[channelConfig.Id] = channel;
                                    config = new DeviceConfig(lastDevice, new Dictionary<int, DeviceChannel>(channels), _deviceId);
                                    SetCurrentConfig(config);
                                    workItems.Remove(channelConfig.Id);
                                    // The host hears of the new state only when it differs from
                                    // the stored state text. The stored ChannelConfig is then
                                    // swapped for one carrying the new state, but only if the host
                                    // has not replaced the config meanwhile, by reference
                                    // comparison.
                                    var serializedState = ChannelState.Serialize(state);
                                    if (channelConfig.State != serializedState)
                                    {
                                        Logger.Default.LogDebug($"Notify OnChannelStateUpdated {channelConfig.Id}");
                                        _eventHandler?.OnChannelStateUpdated(channelConfig.Id, serializedState);
                                        var currentChannelConfig = new ChannelConfig(channelConfig, serializedState);
                                        lock (_configLock)
                                        {
                                            var currentChannel = _channels.GetValueOrDefault(channelConfig.Id);
                                            if (currentChannel?.ChannelConfig == channelConfig)
                                            {
                                                currentChannel.ChannelConfig = currentChannelConfig;
                                                Logger.Default.LogTrace("Channel config updated");
                                                channelConfig = currentChannelConfig;
                                            }
                                        }
                                    }

                                    // SetTransport suppresses the notification when the transport
                                    // equals the last one sent; UpdateMonitoring(true) passes
                                    // forceStart to the event monitor.
                                    SetTransport(channelConfig.Id, channel.TransportConfigRtsp);
                                    UpdateMonitoring(true);
                                    continue;
                                }
                                catch (OperationCanceledException)
                                {
                                    // The item is left in place; if its token was cancelled, the
                                    // filter on the next pass removes it.
                                    continue;
                                }
                                catch (Exception e)
                                {
                                    // On failure the host gets a null transport, when one was set
                                    // before, and an error with the mapped exception's HResult and
                                    // message. The item's delay is increased with AddLimit by
                                    // DelayStep up to DelayMax, its due time moved ahead by that
                                    // delay, and Reset set for the retry.
                                    Logger.Default.LogError(e);
                                    var handledException = ProcessException(e);
                                    Logger.Default.LogInformation(handledException.Message);
                                    SetTransport(channelConfig.Id, null);
                                    Logger.Default.LogDebug(
                                        $"Notify OnChannelError {channelConfig.Id} {handledException.HResult}");
                                    _eventHandler?.OnChannelError(channelConfig.Id, handledException.HResult,
                                        handledException.Message);
                                    currentWorkItem.Delay = currentWorkItem.Delay.AddLimit(DelayStep, DelayMax);
                                    currentWorkItem.TimeStamp = Timestamp.GetTimestamp() + currentWorkItem.Delay;
                                    currentWorkItem.Reset = true;
                                    Logger.Default.LogInformation(
                                        $"Channel {channelConfig.Id} configuration failed: {e.HResult}. " +
                                        $"Channel configuration will be retried after {currentWorkItem.Delay}.");
                                    continue;
                                }
                            }
                        }

                        break;
                    }
                }
            }
        }

        /// <summary>
        /// Checks the device's model name against the filter from the model data. No model data or
        /// no filter entry passes. A filter that fails to deserialize rejects the device, after its
        /// information has been queried, and ConfigureChannel then throws "Unsupported model".
        /// </summary>
        private bool CheckDeviceModelFilter(Device device, DeviceChannel channel, Context context)
        {
            if (_model?.DataDict == null)
            {
                return true;
            }

            if (!_model.DataDict.TryGetValue(DeviceModelFeature.DeviceModelFilter, out var deviceModelFilterString))
            {
                return true;
            }

            var productName = device.Client.GetDeviceInformation(context).GetModelName();
            Logger.Default.LogDebug("ModelName: " + productName);

            if (!Serializer.Default.TryDeserialize<DeviceModelFilter>(deviceModelFilterString, out var deviceModelFilter))
            {
                Logger.Default.LogWarning("Failed to deserialize DeviceModelFilter");
                return false;
            }

            return DeviceModelFeature.CheckDeviceModelFilter(productName, deviceModelFilter);
        }

        /// <summary>
        /// Validates the model, applies encoder and audio settings and builds the transport for one
        /// channel, returning the state to save. A saved state is reused when both its
        /// configuration hash and the hash of the channel's current device profiles match, marking
        /// its flags done so ApplyConfiguration skips those writes. createFallbackChannel is false,
        /// so the channel must be in the given snapshot.
        /// </summary>
        private ChannelState ConfigureChannel(DeviceConfig config, ChannelConfig channelConfig)
        {
            return Execute(config, channelConfig.Id, (device, channel, context) =>
                {
                    if (!CheckDeviceModelFilter(device, channel, context))
                    {
                        throw new OnvifException("Unsupported model");
                    }

                    // Profiles are fetched in token order so their serialized text, and thus the
                    // hash, does not depend on listing order.
                    var profiles = channel.GetProfileTokens()
                                          .OrderBy(x => x)
                                          .Select(x => device.Client.GetMediaClient(context).GetProfile(x, context))
                                          .ToArray();
                    var profilesHash = Utils.ComputeSha256Hash(Serializer.Default.Serialize(profiles));
                    var previousChannelState = ChannelState.Deserialize(channelConfig.State);
                    if (previousChannelState?.StateHash != null && previousChannelState.Result != null)
                    {
                        Logger.Default.LogDebug("Saved state exists");
                        if (previousChannelState.DataHash == channel.DataHash
                            && previousChannelState.StateHash == profilesHash)
                        {
                            Logger.Default.LogDebug("Apply saved state");
                            channel.AudioOutputProfileToken = previousChannelState.Result.AudioOutputProfileToken;
                            channel.SetConfigurationFlag(previousChannelState.Result.ConfigurationFlags, true);
                        }
                        else
                        {
                            Logger.Default.LogDebug("Ignore saved state");
                        }
                    }

                    // The video encoder is always requested; audio encoder and audio output are
                    // added when the channel has audio enabled.
                    var configurationFlags = ConfigurationFlags.VideoEncoder;
                    if (channelConfig.IsAudioEnabled)
                    {
                        configurationFlags |= ConfigurationFlags.AudioEncoder;
                        configurationFlags |= ConfigurationFlags.AudioOutput;
                    }

                    ApplyConfiguration(device, channel, context, configurationFlags);
                    // The profiles are hashed again after applying, so the saved StateHash matches
                    // the profiles as this run left them and a later run with unchanged settings
                    // can reuse the state.
                    profiles = channel.GetProfileTokens()
                                      .OrderBy(x => x)
                                      .Select(x => device.Client.GetMediaClient(context).GetProfile(x, context))
                                      .ToArray();
                    profilesHash = Utils.ComputeSha256Hash(Serializer.Default.Serialize(profiles));
                    var transportConfiguration = GetTransportConfigurationInternal(device, channel, context, channelConfig);
                    channel.TransportConfigRtsp = transportConfiguration;
                    return new ChannelState
                           {
                               DataHash = channel.DataHash,
                               Network = device.NetworkConfig,
                               Options = new ChannelStateRequestOptions {AudioEnabled = channelConfig.IsAudioEnabled},
                               Result = new ChannelStateResult
                                        {
                                            Transport = transportConfiguration,
                                            AudioOutputProfileToken = channel.AudioOutputProfileToken,
                                            ConfigurationFlags = channel.ConfigurationFlags
                                        },
                               StateHash = profilesHash
                           };
                },
                false);
        }

        /// <summary>
        /// Device-wide setup run when a new device appears: pushes digital output settings when
        /// configured. Failures are logged and cancellation is ignored; the step is not repeated
        /// for the same device.
        /// </summary>
        private void ConfigureDevice(DeviceConfig config)
        {
            using (Logger.Default.BeginScope(GetLogScope(config)))
            {
                Logger.Default.LogDebug("Configuring device");
                try
                {
                    if (config?.Device?.DigitalOutputConfigs != null)
                    {
                        Execute(config, ApplyDigitalOutputConfiguration);
                    }
                }
                catch (OperationCanceledException)
                {
                }
                catch (Exception e)
                {
                    Logger.Default.LogTrace(e);
                    Logger.Default.LogInformation(
                        $"ApplyDigitalOutputConfiguration failed: {e.HResult}.");
                }
            }
        }


        /// <summary>
        /// Forwards events from the event monitor to the host for channel ids in the current
        /// monitored set; other ids are dropped.
        /// </summary>
        private void DeviceEventMonitor_DeviceEventProcessed(object sender, DeviceEventMonitor.DeviceEventsArgs e)
        {
            Logger.Default.LogTrace();
            if (_eventHandler == null)
            {
                return;
            }

            var monitoredChannels = _monitoredChannels;
            if (monitoredChannels == null)
            {
                return;
            }

            foreach (var deviceEventsPair in e.DeviceEvents)
            {
                if (monitoredChannels.Contains(deviceEventsPair.Key))
                {
                    _eventHandler.OnDeviceEvent(deviceEventsPair.Key, deviceEventsPair.Value);
                }
            }
        }

        /// <summary>
        /// Runs a device-level operation on the snapshot's device with a context whose token is
        /// linked to the instance and device tokens. Throws OnvifException when there is no device.
        /// Authorization failures are rethrown as UnauthorizedException.
        /// </summary>
        private T Execute<T>(DeviceConfig config, Func<Device, Context, T> func, [CallerMemberName] string caller = null)
        {
            if (config == null)
            {
                throw new ArgumentNullException(nameof(config));
            }

            try
            {
                var device = config.Device;
                if (device == null)
                {
                    throw new OnvifException("No device");
                }

                // Fails fast when the device has already been replaced, before creating the linked
                // source.
                device.CancellationToken.ThrowIfCancellationRequested();
                // The linked source is disposed when func returns.
                using var linked = CancellationTokenSource.CreateLinkedTokenSource(_cts.Token, device.CancellationToken);
                var context = device.GetContext(linked.Token);
                return func.Invoke(device, context);
            }
            catch (Exception e)
            {
                Logger.Default.LogTrace(e);
                var handledException = ProcessException(e);
                // Unmapped exceptions are rethrown with throw; keeping their stack trace; mapped
                // ones replace them.
                if (handledException == e)
                {
                    throw;
                }

                throw handledException;
            }
        }

        /// <summary>
        /// Action form, wrapping the delegate to return a dummy value; caller is passed on so logs
        /// name the original member.
        /// </summary>
        private void Execute(DeviceConfig config, Action<Device, Context> func, [CallerMemberName] string caller = null)
        {
            if (config == null)
            {
                throw new ArgumentNullException(nameof(config));
            }

            Execute(config, (client, context) =>
            {
                func.Invoke(client, context);
                return default(object);
            }, caller);
        }

        /// <summary>
        /// Channel-level variant: looks up the DeviceChannel in the snapshot or, with
        /// createFallbackChannel, builds one from the stored config when the thread has not
        /// published it yet. It links instance, device and channel tokens, times the call and logs
        /// success or the mapped exception type.
        /// </summary>
        private T Execute<T>(DeviceConfig config, int channelId, Func<Device, DeviceChannel, Context, T> func,
            bool createFallbackChannel = false, [CallerMemberName] string caller = null)
        {
            if (config == null)
            {
                throw new ArgumentNullException(nameof(config));
            }

            var stopwatch = Stopwatch.StartNew();
            Logger.Default.LogDebug("{0} executing...", caller);
            // Set only in the catch, so the finally can tell success from failure.
            Exception handledException = null;
            try
            {
                var device = config.Device;
                if (device == null)
                {
                    throw new OnvifException("No device");
                }

                device.CancellationToken.ThrowIfCancellationRequested();
                var channelConfigurations = config.Channels;

                var channel = channelConfigurations?.GetValueOrDefault(channelId);
                if (channel == null && createFallbackChannel)
                {
                    channel = GetFallbackChannel(config, channelId);
                }

                if (channel == null)
                {
                    throw new OnvifException($"No channel {channelId}");
                }

                var channelCancellationToken = channel.CancellationToken;
                channelCancellationToken.ThrowIfCancellationRequested();
                using var linked = CancellationTokenSource.CreateLinkedTokenSource(_cts.Token, device.CancellationToken,
                    channelCancellationToken);
                var context = device.GetContext(linked.Token);
                return func.Invoke(device, channel, context);
            }
            catch (Exception e)
            {
                Logger.Default.LogTrace(e);
                handledException = ProcessException(e);
                if (handledException == e)
                {
                    throw;
                }

                throw handledException;
            }
            finally
            {
                if (handledException == null)
                {
                    Logger.Default.LogDebug("{0} completed {1}", caller, stopwatch.Elapsed);
                }
                else
                {
                    Logger.Default.LogDebug("{0} failed {1} with {2}", caller, stopwatch.Elapsed, handledException.GetType());
                }
            }
        }

        /// <summary>
        /// Action form of the channel-level Execute; caller and createFallbackChannel are passed
        /// through unchanged.
        /// </summary>
        private void Execute(DeviceConfig config, int channelId, Action<Device, DeviceChannel, Context> func,
            bool createFallbackChannel = false, [CallerMemberName] string caller = null)
        {
            if (config == null)
            {
                throw new ArgumentNullException(nameof(config));
            }

            Execute(config, channelId, (device, channel, context) =>
            {
                func.Invoke(device, channel, context);
                return default(object);
            }, createFallbackChannel, caller);
        }

        /// <summary>
        /// Lock-free read of the volatile snapshot; public commands read it once and pass it to
        /// Execute.
        /// </summary>
        private DeviceConfig GetCurrentConfig()
        {
            return _config;
        }

        /// <summary>
        /// Builds a temporary DeviceChannel for commands issued before the configuration thread has
        /// published the channel. The snapshot's device must still be the current one and the
        /// channel must be known; it is built outside the lock with the channel's current token,
        /// and CreateChannel throws when the video source is missing.
        /// </summary>
        private DeviceChannel GetFallbackChannel(DeviceConfig config, int channelId)
        {
            ChannelConfig channelConfig;
            CancellationToken cancellationToken;
            lock (_configLock)
            {
                if (config.Device != _device)
                {
                    throw new OnvifException("No device");
                }

                var channel = _channels.GetValueOrDefault(channelId);
                if (channel == null)
                {
                    throw new InvalidOperationException("No channel configuration");
                }

                channelConfig = channel.ChannelConfig;
                cancellationToken = channel.CancellationToken;
            }

            var device = config.Device;
            var context = device.GetContext(cancellationToken);
            return CreateChannel(device, channelConfig, cancellationToken, context);
        }

        /// <summary>
        /// Reads interfaces and default gateway in two separate device calls and maps the IPv4
        /// data; DHCP-assigned and manual addresses become address and prefix-length pairs.
        /// </summary>
        private DeviceCommandResponse.GetNetworkSettingsResponse GetNetworkSettings(
            DeviceCommandRequest.GetNetworkSettingsRequest request)
        {
            var networkInterfaces = Execute(GetCurrentConfig(), (device, context) =>
            {
                return device.Client.GetDeviceClient(context)
                    .Execute(x => x.GetNetworkInterfaces(new GetNetworkInterfacesRequest(), context.CancellationToken), false);
            });
            var networkDefaultGateway = Execute(GetCurrentConfig(), (device, context) =>
            {
                return device.Client.GetDeviceClient(context)
                    .Execute(x => x.GetNetworkDefaultGateway(new GetNetworkDefaultGatewayRequest(), context.CancellationToken),
                        false);
            });
            return new DeviceCommandResponse.GetNetworkSettingsResponse
                   {
                       DefaultGatewayAddress = networkDefaultGateway.NetworkGateway.IPv4Address,
                       NetworkInterfaceSettings = networkInterfaces.NetworkInterfaces.Select(x =>
                           new NetworkInterfaceSettings
                           {
                               Token = x.token,
                               Dhcp = x.IPv4?.Config?.DHCP,
                               DhcpAddress = x.IPv4?.Config?.FromDHCP?.Get(a => new AddressMask
                                                                                {
                                                                                    Address = a.Address,
                                                                                    Mask = a.PrefixLength
                                                                                }),
                               ManualAddress = x.IPv4?.Config?.Manual?.Get(v => v.Select(a => new AddressMask
                                                                                              {
                                                                                                  Address = a.Address,
                                                                                                  Mask = a.PrefixLength
                                                                                              }).ToArray())
                           }).ToArray()
                   };
        }

        /// <summary>
        /// Sends IPv4 settings for one interface; DHCP is marked as specified only when the request
        /// gives a value, and the device is rebooted when it reports that the change needs it.
        /// </summary>
        private DeviceCommandResponse.SetNetworkInterfaceSettingsResponse SetNetworkInterfaceSettings(
            DeviceCommandRequest.SetNetworkInterfaceSettingsRequest request)
        {
            var setRequest = new SetNetworkInterfacesRequest
                             {
                                 InterfaceToken = request.NetworkInterfaceSettings.Token,
                                 NetworkInterface = new NetworkInterfaceSetConfiguration
                                                    {
                                                        IPv4 = new IPv4NetworkInterfaceSetConfiguration
                                                               {
                                                                   DHCP = request.NetworkInterfaceSettings.Dhcp ?? default,
                                                                   DHCPSpecified = request.NetworkInterfaceSettings.Dhcp != null,
                                                                   Manual = request.NetworkInterfaceSettings.ManualAddress?.Select(a =>
                                                                                       new PrefixedIPv4Address
                                                                                       {
                                                                                           Address = a.Address,
                                                                                           PrefixLength = a.Mask
                                                                                       })
                                                                                   .ToArray()
                                                               }
                                                    }
                             };

            var response = Execute(GetCurrentConfig(), (device, context) =>
            {
                return device.Client.GetDeviceClient(context)
                    .Execute(x => x.SetNetworkInterfaces(setRequest, context.CancellationToken), false);
            });
            if (response.RebootNeeded)
            {
                SystemReboot();
            }

            return new DeviceCommandResponse.SetNetworkInterfaceSettingsResponse();
        }

        /// <summary>
        /// Replaces the device's IPv4 default gateway with the requested addresses.
        /// </summary>
        private DeviceCommandResponse.SetNetworkDefaultGatewayCommandResponse SetNetworkDefaultGateway(
            DeviceCommandRequest.SetNetworkDefaultGatewayCommandRequest request)
        {
            var setRequest = new SetNetworkDefaultGatewayRequest
                             {
                                 IPv4Address = request.DefaultGatewayAddress
                             };

            var response = Execute(GetCurrentConfig(), (device, context) =>
            {
                return device.Client.GetDeviceClient(context)
                    .Execute(x => x.SetNetworkDefaultGateway(setRequest, context.CancellationToken), false);
            });
            return new DeviceCommandResponse.SetNetworkDefaultGatewayCommandResponse();
        }


        /// <summary>
        /// Sends a system reboot request to the current device.
        /// </summary>
        public void SystemReboot()
        {
            Execute(GetCurrentConfig(),
                (device, context) =>
                {
                    device.Client.GetDeviceClient(context).SystemReboot(context);
                });
        }

        /// <summary>
        /// Turns collection on, restarting its timeout, and returns the next page of buffered
        /// messages for the channel. The cache tracks session and index, and the reply carries the
        /// timeout so the client knows how long collection lasts without another request.
        /// </summary>
        private DeviceCommandResponse.GetMessagesResponse GetMessagesResponse(int channelId,
            DeviceCommandRequest.GetMessagesRequest request)
        {
            lock (_configLock)
            {
                CheckTerminated();
                StartCollectingNotificationMessages();
            }

            var (sessionId, index, messages) = _messageCache.GetEntries(channelId, request.SessionId, request.Index, request.MaxCount);
            return new DeviceCommandResponse.GetMessagesResponse
                   {
                       SessionId = sessionId,
                       Index = index,
                       Messages = messages,
                       Timeout = NotificationMessagesCollectionTimeout
                   };
        }

        /// <summary>
        /// True when a channel's published transport has a relay flag that disagrees with what is
        /// now required; &amp;&amp; binds tighter than ||, so the test is (monitored and has an
        /// enabled RTSP handler) or collecting.
        /// </summary>
        private bool IsUpdateTransportConfigurationRequired(Channel channel)
        {
            var transportRtspConfig = channel.TransportConfigRtsp;
            if (transportRtspConfig != null && transportRtspConfig.MetaStreamRelayEnabled !=
                (channel.IsMonitored &&
                 (channel.ChannelConfig?.ChannelConfiguration?.EventsConfiguration?.Events?.Any(x =>
                     x.IsEnabled && x.MessageSource == MessageSource.Rtsp) == true) ||
                 _isCollectingNotificationMessages))
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Event monitor messages carry no channel, so -1 is used and they are matched against
        /// every monitored channel.
        /// </summary>
        private void OnMonitorMessageReceived(object sender, NotificationMessageEventArgs e)
        {
            Logger.Default.LogTrace();
            ProcessNotificationMessage(-1, e.Response, MessageSource.Onvif);
        }

        /// <summary>
        /// Ignored after Terminate; otherwise ends collection, after which UpdateMonitoring stops
        /// the event monitor if nothing else needs it.
        /// </summary>
        private void OnTimerElapsed(object sender, ElapsedEventArgs e)
        {
            if (_isTerminated)
            {
                return;
            }

            StopCollectingNotificationMessages();
        }

        /// <summary>
        /// Parses a notification payload once, buffers each message while collection is on, and for
        /// monitored targets runs every active handler for the message source on every message,
        /// raising one DeviceEvents per channel that matched. channelId -1 targets the whole
        /// monitored set; a specific id targets that channel when it is monitored. Errors,
        /// including malformed XML, are logged at debug level and dropped.
        /// </summary>
        private void ProcessNotificationMessage(int channelId, string xml, MessageSource messageSource)
        {
            var sw = Stopwatch.StartNew();
            try
            {
                var monitoredChannels = _monitoredChannels;
                // The volatile fields are read once, so a concurrent change cannot alter the
                // decision midway.
                var includeMessages = monitoredChannels?.Contains(channelId) == true;
                var isCollectingNotificationMessages = _isCollectingNotificationMessages;
                if (includeMessages || isCollectingNotificationMessages)
                {
                    // Conditions are evaluated on namespace-free copies, so the manager needs no
                    // prefixes.
                    var namespaceManager = new XmlNamespaceManager(new NameTable());
                    var documents = ParseMessages(xml).Select(RemoveNamespacesAndPrefixes).ToList();
                    Logger.Default.LogDebug($"Received {documents.Count} messages, source: {messageSource}");

                    if (isCollectingNotificationMessages)
                    {
                        foreach (var document in documents)
                        {
                            var message = new Message
                                          {
                                              Source = messageSource,
                                              Time = DateTime.UtcNow,
                                              Xml = document.ToString(SaveOptions.OmitDuplicateNamespaces),
                                              ChannelId = channelId
                                          };
                            _messageCache.Add(message);
                        }
                    }

                    if (includeMessages)
                    {
                        var config = GetCurrentConfig();
                        var channelIdCollection = channelId != -1
                            ? (ICollection<int>) new[] {channelId}
                            : monitoredChannels;
                        foreach (var targetChannelId in channelIdCollection)
                        {
                            // Handlers come from the published DeviceChannel for the target and
                            // message source; a channel not yet built has none and is skipped.
                            var messageHandlerArray = config
                                                      .Channels.GetValueOrDefault(targetChannelId)?
                                                      .ActiveMessageHandlers?
                                                      .GetValueOrDefault(messageSource);
                            if (messageHandlerArray == null)
                            {
                                continue;
                            }

                            var deviceEvents = new DeviceEvents();
                            var deviceEventRaised = false;
                            foreach (var document in documents)
                            {
                                var helper = new XPathHelper(document, namespaceManager);
                                foreach (var messageHandler in messageHandlerArray)
                                {
                                    if (ProcessNotificationMessage(helper, messageHandler, deviceEvents))
                                    {
                                        deviceEventRaised = true;
                                        Logger.Default.LogInformation(
                                            $"Message parsed as '{messageHandler.Name}', source: {messageSource}");
                                        Logger.Default.LogDebug(
                                            $"Message parsed as '{messageHandler.Name}', source: {messageSource} \r\n" +
                                            $"MessageHandlerId: {messageHandler.Uid}\r\n" +
                                            $"Message:\r\n {document}");
                                    }
                                }
                            }

                            if (deviceEventRaised)
                            {
                                _eventHandler.OnDeviceEvent(targetChannelId, deviceEvents);
                            }
                        }
                    }
                }
            }
            catch (Exception e)
            {
                Logger.Default.LogDebug(e);
            }
            finally
            {
                Logger.Default.LogTrace($"Elapsed {sw.Elapsed}");
            }
        }

        /// <summary>
        /// Publishes the transport saved in the channel's state text at once, so the host can start
        /// streaming before reconfiguration finishes. It is used only when caching is enabled and
        /// the saved state has a transport made for an equal network config and the same
        /// configuration hash; audio is switched off in it when the channel now has audio disabled.
        /// Errors are logged and ignored.
        /// </summary>
        private void QuickStart(Device device, ChannelConfig channelConfig)
        {
            Logger.Default.LogTrace();
            if (device == null)
            {
                throw new ArgumentNullException(nameof(device));
            }

            if (channelConfig == null)
            {
                throw new ArgumentNullException(nameof(channelConfig));
            }

            try
            {
                if (device.Client.OnvifClientOptions.DisableCache)
                {
                    return;
                }

                //get cache data
                if (channelConfig.State == null)
                {
                    return;
                }

                var channelState = ChannelState.Deserialize(channelConfig.State);
                if (channelState?.Result?.Transport == null)
                {
                    return;
                }

                if (channelState.Network == null)
                {
                    return;
                }

                if (!device.NetworkConfig.IsEqual(channelState.Network))
                {
                    return;
                }

                if (channelConfig.DataHash != channelState.DataHash)
                {
                    return;
                }

                //use cache
                if (!channelConfig.IsAudioEnabled)
                {
                    channelState.Result.Transport.AudioEnabled = false;
                }

                SetTransport(channelConfig.Id, channelState.Result.Transport);
                return;
            }
            catch (Exception e)
            {
                Logger.Default.LogInformation(e);
            }
        }

        /// <summary>
        /// Publishes a new snapshot; called only by ConfigurationWorker.
        /// </summary>
        private void SetCurrentConfig(DeviceConfig value)
        {
            Logger.Default.LogTrace(() => "Channels:[" + string.Join(",", value.Channels.Select(x => x.Value.Id)) + "]");
            _config = value;
        }

        /// <summary>
        /// Start mode updates the stored speed component for the channel and sends the combined
        /// speed, so pan and tilt started separately move together: pan 0.5 then tilt -0.3 sends
        /// (0.5, -0.3) plus the stored zoom. Stop mode zeroes the stopped components and stops
        /// pan-tilt, zoom or both on the device; focus has its own stop. Auto mode only affects
        /// focus, turning autofocus on.
        /// </summary>
        private void SetPtzProperty(Device device, DeviceChannel channel, Context context, PTZControlProperty property,
            PtzPropertySetMode mode, double v1, double v2)
        {
            switch (mode)
            {
                case PtzPropertySetMode.ContinuousMoveStart:
                {
                    switch (property)
                    {
                        case PTZControlProperty.Pan:
                        {
                            PtzSpeed ptzSpeed;
                            lock (_ptzSpeeds)
                            {
                                // PtzSpeed is a value type: a missing entry yields the default,
                                // and the changed copy is written back to the dictionary.
                                _ptzSpeeds.TryGetValue(channel.Id, out ptzSpeed);
                                ptzSpeed.Pan = v1;
                                _ptzSpeeds[channel.Id] = ptzSpeed;
                            }

                            // The device call is made outside the speed lock.
                            ContinuousMove(device, channel, ptzSpeed, context);
                            break;
                        }

                        case PTZControlProperty.Tilt:
                        {
                            PtzSpeed ptzSpeed;
                            lock (_ptzSpeeds)
                            {
                                _ptzSpeeds.TryGetValue(channel.Id, out ptzSpeed);
                                ptzSpeed.Tilt = v1;
                                _ptzSpeeds[channel.Id] = ptzSpeed;
                            }

                            ContinuousMove(device, channel, ptzSpeed, context);
                            break;
                        }

                        case PTZControlProperty.Zoom:
                        {
                            PtzSpeed ptzSpeed;
                            lock (_ptzSpeeds)
                            {
                                _ptzSpeeds.TryGetValue(channel.Id, out ptzSpeed);
                                ptzSpeed.Zoom = v1;
                                _ptzSpeeds[channel.Id] = ptzSpeed;
                            }

                            ContinuousMove(device, channel, ptzSpeed, context);
                            break;
                        }

                        case PTZControlProperty.PanTilt:
                        {
                            PtzSpeed ptzSpeed;
                            lock (_ptzSpeeds)
                            {
                                _ptzSpeeds.TryGetValue(channel.Id, out ptzSpeed);
                                ptzSpeed.Pan = v1;
                                ptzSpeed.Tilt = v2;
                                _ptzSpeeds[channel.Id] = ptzSpeed;
                            }

                            ContinuousMove(device, channel, ptzSpeed, context);
                            break;
                        }

                        case PTZControlProperty.Focus:
                        {
                            ContinuousFocus(device, channel, v1, context);
                            break;
                        }

                        default:
                            throw new ArgumentOutOfRangeException(nameof(property), property, null);
                    }

                    break;
                }

                case PtzPropertySetMode.ContinuousMoveStop:
                    switch (property)
                    {
                        case PTZControlProperty.Focus:
                        {
                            device.Client.StopFocus(channel.GetProfileToken(StreamKind.MainStream), context);
                            break;
                        }

                        case PTZControlProperty.Pan:
                        case PTZControlProperty.Tilt:
                        case PTZControlProperty.PanTilt:
                        {
                            lock (_ptzSpeeds)
                            {
                                _ptzSpeeds.TryGetValue(channel.Id, out var ptzSpeed);
                                ptzSpeed.Pan = 0;
                                ptzSpeed.Tilt = 0;
                                _ptzSpeeds[channel.Id] = ptzSpeed;
                            }

                            device.Client.StopMove(channel.GetProfileToken(StreamKind.MainStream), true, false, context);
                            break;
                        }

                        case PTZControlProperty.Zoom:
                        {
                            lock (_ptzSpeeds)
                            {
                                _ptzSpeeds.TryGetValue(channel.Id, out var ptzSpeed);
                                ptzSpeed.Zoom = 0;
                                _ptzSpeeds[channel.Id] = ptzSpeed;
                            }

                            device.Client.StopMove(channel.GetProfileToken(StreamKind.MainStream), false, true, context);
                            break;
                        }

                        // Other properties drop the stored speed and stop both pan-tilt and zoom.
                        default:
                        {
                            lock (_ptzSpeeds)
                            {
                                _ptzSpeeds.Remove(channel.Id);
                            }

                            device.Client.StopMove(channel.GetProfileToken(StreamKind.MainStream), true, true, context);
                            break;
                        }
                    }

                    break;

                case PtzPropertySetMode.Auto:
                {
                    if (property == PTZControlProperty.Focus)
                    {
                        device.Client.SetAutoFocus(channel.GetProfileToken(StreamKind.MainStream), true, context);
                    }

                    break;
                }
            }
        }

        /// <summary>
        /// JSON of the transport for logging, with the password cleared on a copy.
        /// </summary>
        private static string ToSafeJson([AllowNull] TransportConfigRtsp transport)
        {
            if (transport == null)
            {
                return Helpers.ToJson(transport);
            }

            var loggingTransport = Helpers.CloneBySerialization(transport);
            loggingTransport.Password = null;
            return Helpers.ToJson(loggingTransport);
        }

        /// <summary>
        /// Publishes a channel's transport to the host when it differs from the last one sent. The
        /// caller's object is copied first, and UpdateTransportConfiguration sets the relay flag on
        /// the copy before comparing. Unknown channel ids are ignored.
        /// </summary>
        private void SetTransport(int channelId, TransportConfigRtsp transportConfigRtsp)
        {
            Logger.Default.LogTrace($"channelId: {channelId}, transport: {ToSafeJson(transportConfigRtsp)}");
            var transport = transportConfigRtsp != null ? Helpers.CloneBySerialization(transportConfigRtsp) : null;
            lock (_configLock)
            {
                var channel = _channels.GetValueOrDefault(channelId);
                if (channel == null)
                {
                    Logger.Default.LogDebug(() => "Unable to set transport: channel is null");
                    return;
                }

                // Runs under the lock so the comparison and the stored value change together.
                if (!UpdateTransportConfiguration(channel, transport))
                {
                    Logger.Default.LogDebug(() => "TransportConfiguration is not changed");
                    Logger.Default.LogTrace(() => "TransportConfiguration: " + ToSafeJson(transport));
                    return;
                }

                //update data
                channel.TransportConfigRtsp = transport;
            }

            Logger.Default.LogInformation(() => "TransportConfiguration changed");
            //TransportConfiguration can contain sensitive information
            Logger.Default.LogDebug(() => "TransportConfiguration: " + ToSafeJson(transport));
            Logger.Default.LogTrace($"Notify OnTransportConfigurationUpdated {channelId}");
            _eventHandler?.OnTransportConfigurationUpdated(channelId, transport);
            Logger.Default.LogInformation(
                $"Channel {channelId} Mainstream = {Helpers.GetRtspDebugString(transport, StreamKind.MainStream)}");
            Logger.Default.LogInformation(
                $"Channel {channelId} Substream  = {Helpers.GetRtspDebugString(transport, StreamKind.SubStream)}");
            Logger.Default.LogInformation(
                $"Channel {channelId} MetaStreamRelayEnabled  = {transport?.MetaStreamRelayEnabled}");
        }

        /// <summary>
        /// Turns collection on and restarts the one-shot timeout; UpdateMonitoring then starts the
        /// event monitor and republishes transports whose relay flag changed.
        /// </summary>
        private void StartCollectingNotificationMessages()
        {
            lock (_configLock)
            {
                _isCollectingNotificationMessages = true;
                _notificationMessagesTimer.Stop();
                _notificationMessagesTimer.Start();
                UpdateMonitoring();
            }
        }

        /// <summary>
        /// Turns collection off and stops the timer; UpdateMonitoring then stops the monitor and
        /// clears relay flags that no longer apply.
        /// </summary>
        private void StopCollectingNotificationMessages()
        {
            lock (_configLock)
            {
                _isCollectingNotificationMessages = false;
                _notificationMessagesTimer.Stop();
                UpdateMonitoring();
            }
        }

        /// <summary>
        /// Appends a plugin's VCA rule definitions when that flag was requested and the plugin
        /// returned some; other parts of the plugin's data are not merged.
        /// </summary>
        private static void UpdateConfigurationData(ConfigurationData data, ConfigurationData update, VMSManagedDevices.ConfigurationFlags flags)
        {
            if (flags.HasFlag(VMSManagedDevices.ConfigurationFlags.VcaRuleDef))
            {
                if (update != null)
                {
                    if (update.VcaRuleDefs?.Count > 0)
                    {
                        if (data.VcaRuleDefs == null)
                        {
                            data.VcaRuleDefs = new List<VcaRuleDef>();
                        }

                        data.VcaRuleDefs.AddRange(update.VcaRuleDefs);
                    }
                }
            }
        }

        /// <summary>
        /// Recomputes which channels receive events, republishes transports whose relay flag is
        /// stale, stores the new set with -1 added when it is non-empty, and starts the event
        /// monitor when there is something to monitor or collection is on, otherwise stops it.
        /// Channels 1 (active, monitored) and 2 (active only) give the set {1, -1} and a started
        /// monitor.
        /// </summary>
        private void UpdateMonitoring(bool forceStart = false)
        {
            Logger.Default.LogTrace();
            var monitoredChannels = new HashSet<int>();
            lock (_configLock)
            {
                var eventMonitor = _eventMonitor;
                foreach (var channelPair in _channels)
                {
                    if (channelPair.Value.IsActive && channelPair.Value.IsMonitored)
                    {
                        var channelId = channelPair.Key;
                        monitoredChannels.Add(channelId);
                    }

                    // Passing the channel's own transport makes SetTransport recompute the relay
                    // flag on a copy and notify the host when it changed.
                    if (channelPair.Value.IsActive && channelPair.Value.TransportConfigRtsp != null && IsUpdateTransportConfigurationRequired(channelPair.Value))
                    {
                        //update value
                        SetTransport(channelPair.Key, channelPair.Value.TransportConfigRtsp);
                    }
                }

                if (monitoredChannels.Count > 0)
                {
                    monitoredChannels.Add(-1);
                }

                _monitoredChannels = monitoredChannels;

                if (monitoredChannels.Count > 0 || _isCollectingNotificationMessages)
                {
                    // ReSharper disable once MethodHasAsyncOverload
                    eventMonitor?.Start(forceStart);
                }
                else
                {
                    // ReSharper disable once MethodHasAsyncOverload
                    eventMonitor?.Stop();
                }
            }
        }

        /// <summary>
        /// Sets the relay flag on the given transport and reports whether it differs from the
        /// stored one by serialized comparison. A null transport differs from a stored non-null
        /// one.
        /// </summary>
        private bool UpdateTransportConfiguration(Channel channel, TransportConfigRtsp transport)
        {
            if (transport != null)
            {
                // && binds tighter than ||, so collection or a plugin's metadata need turns relay
                // on even for channels that are not monitored.
                transport.MetaStreamRelayEnabled = channel.IsMonitored &&
                                                   (channel.ChannelConfig?.ChannelConfiguration?.EventsConfiguration?.Events
                                                                        ?.Any(x => x.IsEnabled &&
                                                                                   x.MessageSource == MessageSource.Rtsp) ==
                                                    true)
                                                   || _isCollectingNotificationMessages || _pluginRtspMetadataSubscription;
            }

            return !Helpers.EqualsBySerialization(transport, channel.TransportConfigRtsp);
        }


        #endregion
    }
}
