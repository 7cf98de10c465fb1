/*
 * Keeps one background thread per device that finds the event service path, runs an EventMonitor
 * on it and re-raises its messages through MessageReceived. Start and Stop swap a linked
 * CancellationTokenSource under _lock, and the thread disposes the source it was started with when
 * it ends. Failed attempts are logged and retried after RetryDelay. Dispose stops monitoring and
 * waits up to five seconds for the thread.
 */
using System;
using System.Collections.Generic;
using System.Threading;

using Logging;
using VMSManagedDevices.Onvif.Clients;
using VMSManagedDevices.Wcf.MessageContracts.Onvif;

namespace VMSManagedDevices.Onvif
{
    /// <summary>Runs the pull-point <see cref="EventMonitor"/> of a device on a thread of its own while monitoring is on.</summary>
    internal class DeviceEventMonitor
        : IDisposable
    {
        /// <summary>
        /// The pause between failed attempts. The wait ends early on cancellation, so stopping is
        /// not held up by it.
        /// </summary>
        private static readonly TimeSpan RetryDelay = TimeSpan.FromSeconds(10);
        private readonly Device _device;
        private readonly object _lock = new object();
        /// <summary>
        /// The source of the running thread's token. A forced Start replaces it, and Stop or the
        /// thread's own exit sets it back to null.
        /// </summary>
        private CancellationTokenSource _cancellationTokenSource;
        private Thread _thread;

        public DeviceEventMonitor(Device device)
        {
            _device = device;
        }

        public event EventHandler<NotificationMessageEventArgs> MessageReceived;

        // The pull-point messages go out through MessageReceived, where the driver matches them to the channels' handlers;
        // the monitor itself knows no channels, so it raises no device events of its own.
#pragma warning disable 67
        public event EventHandler<DeviceEventsArgs> DeviceEventProcessed;
#pragma warning restore 67

        /// <summary>Starts monitoring; <paramref name="force"/> starts a new subscription even when one runs.</summary>
        public void Start(bool force)
        {
            lock (_lock)
            {
                if (_thread != null && !force)
                {
                    return;
                }

                // Cancels the previous thread's token before a new thread is made, so the old
                // thread winds down on its own.
                Stop();
                // Linked to the device's token, so cancelling the device also stops this thread.
                // The lambda captures the local copy, so the thread keeps its own source even
                // after the field is replaced.
                var cancellationTokenSource = CancellationTokenSource.CreateLinkedTokenSource(_device.CancellationToken);
                _cancellationTokenSource = cancellationTokenSource;
                _thread = new Thread(() => Run(cancellationTokenSource))
                {
                    IsBackground = true,
                    Name = $"EventMonitor [DeviceId={_device.DeviceId}]"
                };
                _thread.Start();
            }
        }

        public void Stop()
        {
            lock (_lock)
            {
                _cancellationTokenSource?.Cancel();
                _cancellationTokenSource = null;
                _thread = null;
            }
        }

        public void Dispose()
        {
            Thread thread;
            lock (_lock)
            {
                thread = _thread;
                Stop();
            }

            // The join runs outside the lock because the thread's finally block takes _lock;
            // inside it, the join would just wait out the timeout.
            thread?.Join(TimeSpan.FromSeconds(5));
        }

        private void Run(CancellationTokenSource cancellationTokenSource)
        {
            var cancellationToken = cancellationTokenSource.Token;
            using (Logger.Default.BeginScope(new Dictionary<string, object> { { "DeviceId", _device.DeviceId } }))
            {
                try
                {
                    while (!cancellationToken.IsCancellationRequested)
                    {
                        try
                        {
                            // Looked up again on every attempt. A device without an event service
                            // counts as a failure and is retried after RetryDelay.
                            var servicePath = _device.Client.GetServicePath(Namespaces.Events, _device.GetContext(cancellationToken))
                                              ?? throw new OnvifException("Event service is not available");
                            var monitor = new EventMonitor();
                            monitor.Initialize(servicePath, _device.NetworkConfig, _device.Client.ClientConfig);
                            // Re-raised with this object as sender, so subscribers never see the
                            // inner EventMonitor.
                            monitor.MessageReceived += (sender, e) => MessageReceived?.Invoke(this, e);
                            monitor.Run(cancellationToken);
                            // A normal return from monitor.Run ends the thread without a retry.
                            return;
                        }
                        catch (OperationCanceledException)
                        {
                            return;
                        }
                        catch (Exception e)
                        {
                            Logger.Default.LogWarning(e);
                            // Returns as soon as Stop or the device cancels the token, after which
                            // the loop condition exits.
                            cancellationToken.WaitHandle.WaitOne(RetryDelay);
                        }
                    }
                }
                finally
                {
                    lock (_lock)
                    {
                        // A newer Start may already hold a different source, so only this thread's
                        // own source is cleared.
                        if (_cancellationTokenSource == cancellationTokenSource)
                        {
                            _cancellationTokenSource = null;
                        }

                        // Disposed under the lock, after the field is cleared, so Stop never calls
                        // Cancel on a disposed source.
                        cancellationTokenSource.Dispose();
                    }
                }
            }
        }

        public class DeviceEventsArgs
            : EventArgs
        {
            public DeviceEventsArgs(IEnumerable<KeyValuePair<int, DeviceEvents>> deviceEvents)
            {
                DeviceEvents = deviceEvents;
            }

            public IEnumerable<KeyValuePair<int, DeviceEvents>> DeviceEvents { get; }
        }
    }
}
