/*
 * Keeps an event subscription open on a device and raises MessageReceived for each non-empty batch
 * of pulled notifications. Run loops until cancellation and calls ReceiveMessages for one session
 * at a time. A session creates a subscription through the event port, builds a pull-point client
 * at the returned reference address with its reference parameters as SOAP headers, then pulls
 * messages repeatedly. A failed session makes Run wait longer before the next one, growing by a
 * step up to a cap, while a normal return resets the wait. Initialize must be called before Run,
 * because Run reads the service path and configs that Initialize stores.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.ServiceModel;
using System.ServiceModel.Channels;
using System.Threading;
using System.Xml;

using Logging;
using VMSManagedDevices.Wcf;
using VMSManagedDevices.Wcf.MessageContracts.Onvif;
using VMSManagedDevices.Wcf.MessageContracts.Onvif.Ver10.Events;

namespace VMSManagedDevices.Onvif.Clients
{
    internal class EventMonitor
        : IClient
    {
        #region Fields

        /// <summary>
        /// No initializer and no assignment in the constructor, so this stays 0. A session that
        /// returns without an exception therefore leads straight into a new subscription, with no
        /// wait.
        /// </summary>
        private readonly int _minReconnectDelayMs;
        /// <summary>
        /// Upper bound for the growing wait between failed sessions. With a 1000 ms step, repeated
        /// failures wait 1000, 2000 and so on, up to 10000 ms, and every later failure waits 10000
        /// ms.
        /// </summary>
        private readonly int _maxReconnectDelayMs = 10000;

        /// <summary>
        /// Minimum time between the start of one pull that returned no messages and the next pull,
        /// so a device that answers empty at once is not polled in a tight loop.
        /// </summary>
        private readonly int _minimumNoMessagePullDelayMs = 500;

        private readonly int _reconnectDelayStepMs = 1000;
        private readonly TimeSpan _subscriptionTimeOut;
        /// <summary>
        /// Set by Initialize and read on the Run thread. _clientConfig also converts device times
        /// to server time for the log lines.
        /// </summary>
        private volatile ClientConfig _clientConfig;
        private volatile NetworkConfig _networkConfig;
        /// <summary>
        /// Start at 20 messages and 20 seconds. PullMessages lowers them to the device's limits
        /// when the device faults, and the lowered values are kept for every later session.
        /// </summary>
        private int _pullMessageLimit;
        private TimeSpan _pullTimeOut;
        private volatile string _servicePath;

        #endregion

        /// <summary>
        /// Defaults are a 20 second pull timeout, a 300 second subscription lifetime and up to 20
        /// messages per pull.
        /// </summary>
        public EventMonitor()
        {
            _pullTimeOut = TimeSpan.FromSeconds(20);
            _subscriptionTimeOut = TimeSpan.FromSeconds(300);
            _pullMessageLimit = 20;
        }

        public void Initialize(string servicePath, NetworkConfig networkConfig, ClientConfig clientConfig)
        {
            _servicePath = servicePath;
            _networkConfig = networkConfig;
            _clientConfig = clientConfig;
        }

        /// <summary>
        /// The pull-point client gets its headers from the subscription reference inside
        /// ReceiveMessages, not from the headers passed here.
        /// </summary>
        public void SetHeaders(IList<AddressHeader> addressHeaders)
        {
        }

        public event EventHandler<NotificationMessageEventArgs> MessageReceived;

        /// <summary>
        /// Blocks the calling thread until the token is cancelled, a not-supported fault is thrown,
        /// or memory runs out. Each pass through the loop is one subscription session.
        /// </summary>
        public void Run(CancellationToken cancellationToken)
        {
            var reconnectDelayMs = _minReconnectDelayMs;
            while (!cancellationToken.IsCancellationRequested)
            {
                try
                {
                    ReceiveMessages(_servicePath, _networkConfig, _clientConfig, cancellationToken);
                    // A session that ended without an exception, for example after PullMessages
                    // gave up and returned null, resets the wait to the minimum.
                    reconnectDelayMs = _minReconnectDelayMs;
                }
                catch (OperationCanceledException)
                {
                    // Cancellation, including the check at the start of ReceiveMessages, ends Run
                    // quietly without logging an error.
                    break;
                }
                catch (OutOfMemoryException ex)
                {
                    Logger.Default.LogDebug(ex);
                    throw;
                }
                catch (Exception ex)
                {
                    // A fault that MessageFaultHelper classes as not supported ends Run by
                    // rethrowing it, instead of entering the retry wait.
                    if (ex is OnvifFaultException notSupportedException &&
                        MessageFaultHelper.IsNotSupported(notSupportedException.Code))
                    {
                        Logger.Default.LogDebug(ex);
                        throw;
                    }

                    Logger.Default.LogError(ex);
                    // Example: the wait starts at 0, then becomes 1000 after the first failure,
                    // 2000 after the second, and stops at 10000.
                    reconnectDelayMs = Math.Min(reconnectDelayMs + _reconnectDelayStepMs, _maxReconnectDelayMs);
                }

                // With the wait at 0, the next session starts at once.
                if (reconnectDelayMs > 0)
                {
                    Logger.Default.LogTrace(string.Format("Waiting {0}ms", reconnectDelayMs));
                    // Waiting on the token's handle lets a cancellation end the wait early, and
                    // the loop condition then exits.
                    WaitHandle.WaitAny(new[] { cancellationToken.WaitHandle }, reconnectDelayMs);
                }
            }
        }

        public event EventHandler Started;

        public event EventHandler Stopped;

        protected virtual void OnMessageReceived(NotificationMessageEventArgs e)
        {
            MessageReceived?.Invoke(this, e);
        }

        /// <summary>
        /// Parses an xs:duration string. For example "PT20S" gives 20 seconds. A malformed value
        /// throws, and the exception escapes PullMessages.
        /// </summary>
        private TimeSpan GetDuration(string duration)
        {
            return XmlConvert.ToTimeSpan(duration);
        }

        /// <summary>
        /// Makes up to two pull attempts. If the device replies with a PullMessages fault, it
        /// lowers the message limit and timeout to the maxima in the fault detail and retries once.
        /// It returns null when the fault changed nothing or when the second attempt also faults,
        /// which ends the session. Example: with a limit of 20 and a device maximum of 10, the
        /// limit becomes 10 and the retry asks for 10.
        /// </summary>
        private PullMessagesResponse PullMessages(PullPointSubscriptionServiceClient pullPointSubscriptionClient,
            OperationContext operationContext, CancellationToken cancellationToken)
        {
            var attemptIndex = 2;
            while (attemptIndex > 0)
            {
                attemptIndex--;
                try
                {
                    return pullPointSubscriptionClient.PullMessages(
                        new PullMessagesRequest(XmlUtils.GetXmlDuration(_pullTimeOut), _pullMessageLimit, null), operationContext,
                        cancellationToken);
                }
                catch (FaultException<PullMessagesFaultResponse> ex)
                {
                    var configurationUpdated = false;
                    // The maximum timeout arrives as a duration string and is parsed here so it
                    // can be compared with _pullTimeOut.
                    var maxTimeout = GetDuration(ex.Detail.MaxTimeout);
                    if (_pullMessageLimit > ex.Detail.MaxMessageLimit)
                    {
                        _pullMessageLimit = ex.Detail.MaxMessageLimit;
                        configurationUpdated = true;
                    }

                    if (_pullTimeOut > maxTimeout)
                    {
                        _pullTimeOut = maxTimeout;
                        configurationUpdated = true;
                    }

                    if (!configurationUpdated)
                    {
                        // If neither setting changed, a retry would send the same request, so it
                        // gives up at once.
                        break;
                    }
                }
            }

            // Null tells ReceiveMessages to end the session. That leads to an unsubscribe, and Run
            // then subscribes again without waiting.
            return null;
        }

        private void ReceiveMessages(string servicePath, NetworkConfig networkConfig, ClientConfig clientConfig,
            CancellationToken cancellationToken)
        {
            // Stops before contacting the device if cancellation was already requested. Run
            // catches the resulting OperationCanceledException and leaves its loop.
            cancellationToken.ThrowIfCancellationRequested();

            var eventPort = new EventPortServiceClient();
            eventPort.Initialize(servicePath, networkConfig, clientConfig);

            // Asks for the subscription to end after 300 seconds, sent as a duration rather than
            // an absolute time.
            var request = new CreatePullPointSubscriptionRequest
            {
                InitialTerminationTime = XmlUtils.GetXmlDuration(_subscriptionTimeOut)
            };
            var subscriptionResponse = eventPort.CreatePullPointSubscription(request, cancellationToken);

            // Converts the device's termination time to server time and then to local time. The
            // result is used only for the log line below.
            var subscriptionTerminationTime = subscriptionResponse.TerminationTime.HasValue
                ? (DateTime?)_clientConfig.ToServerTime(subscriptionResponse.TerminationTime.Value).ToLocalTime()
                : null;
            Logger.Default.LogDebug(string.Format("CreatePullPointSubscriptionRequest TerminationTime = {0}",
                subscriptionTerminationTime));

            // Only the path and query of this address are used below, where GetServiceUri builds
            // the endpoint. The host and port given by the device are therefore not taken as they
            // stand.
            var reference = new Uri(subscriptionResponse.SubscriptionReference.Address.Value);

            var addressHeaders = new List<AddressHeader>();
            // ReferenceParameters may be absent. Each XML element it holds becomes one SOAP
            // address header on the pull-point requests.
            if (subscriptionResponse.SubscriptionReference.ReferenceParameters?.Any != null)
            {
                addressHeaders.AddRange(subscriptionResponse.SubscriptionReference.ReferenceParameters.Any.Select(element =>
                    new CustomAddressHeader(element)));
            }

            var address = new EndpointAddress(_networkConfig.GetServiceUri(reference.PathAndQuery), addressHeaders.ToArray());
            var client = new PullPointSubscriptionServiceClient();
            client.Initialize(address.Uri.ToString(), networkConfig, clientConfig);
            // The reference parameters are passed to the client here, so its pull, synchronization
            // point and unsubscribe requests carry them.
            client.SetHeaders(addressHeaders);
            try
            {
                // Raised inside the try, so the finally block below still unsubscribes and raises
                // Stopped if a Started handler throws.
                Started?.Invoke(this, EventArgs.Empty);
                try
                {
                    // A failure to set the synchronization point is logged and ignored, and
                    // pulling goes ahead anyway.
                    client.SetSynchronizationPoint(new SetSynchronizationPointRequest(), cancellationToken);
                }
                catch (Exception ex)
                {
                    Logger.Default.LogError(ex);
                }

                while (!cancellationToken.IsCancellationRequested)
                {
                    // Times each pull so that an empty reply waits only for whatever remains of
                    // the minimum interval.
                    var stopwatch = Stopwatch.StartNew();
                    // A fresh context for each pull. Its Response is handed to MessageReceived
                    // together with that pull's messages.
                    var operationContext = new OperationContext();
                    var response = PullMessages(client, operationContext, cancellationToken);
                    if (response == null)
                    {
                        break;
                    }

                    Logger.Default.LogDebug(string.Format("PullMessagesRequest CurrentTime = {0} TerminationTime = {1}",
                        _clientConfig.ToServerTime(response.CurrentTime).ToLocalTime(),
                        _clientConfig.ToServerTime(response.TerminationTime).ToLocalTime()));
                    if (response.NotificationMessage == null || response.NotificationMessage.Length == 0)
                    {
                        // Example: an empty reply after 120 ms gives a wait of 380 ms. An empty
                        // reply after a full 20 second long poll gives a negative value, so there
                        // is no wait.
                        var timeout = TimeSpan.FromMilliseconds(_minimumNoMessagePullDelayMs) - stopwatch.Elapsed;
                        if (timeout.Ticks > 0)
                        {
                            Logger.Default.LogTrace("PullMessagesRequest Delay = {0}ms", timeout.TotalMilliseconds);
                            // Waiting on the token's handle returns early on cancellation, and the
                            // loop condition then ends the session.
                            cancellationToken.WaitHandle.WaitOne(timeout);
                        }
                    }
                    else
                    {
                        // Handlers run on the Run thread before the next pull starts, so a slow
                        // handler delays pulling.
                        OnMessageReceived(new NotificationMessageEventArgs(response.NotificationMessage, operationContext.Response));
                    }
                }
            }
            finally
            {
                try
                {
                    // CancellationToken.None lets the unsubscribe go out even when the session
                    // ended through cancellation. A failure here is only logged, so it does not
                    // hide an exception that is already propagating.
                    client.Unsubscribe(new UnsubscribeRequest { Unsubscribe = new Unsubscribe() }, CancellationToken.None);
                }
                catch (Exception ex)
                {
                    Logger.Default.LogError(ex);
                }

                // Raised at the end of every session, including one that ends by an exception,
                // which then reaches Run.
                Stopped?.Invoke(this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// Turns one reference parameter element into a SOAP address header, using the element's
        /// local name and namespace as the header name.
        /// </summary>
        private class CustomAddressHeader
            : AddressHeader
        {
            private readonly XmlElement _xmlElement;

            public CustomAddressHeader(XmlElement xmlElement)
            {
                _xmlElement = xmlElement;
                Name = xmlElement.LocalName;
                Namespace = xmlElement.NamespaceURI;
            }

            public override string Name { get; }

            public override string Namespace { get; }

            protected override void OnWriteAddressHeaderContents(XmlDictionaryWriter writer)
            {
                // Writes only the element's children. The header's own wrapper element is built
                // from Name and Namespace.
                _xmlElement.WriteContentTo(writer);
            }
        }
    }
}
