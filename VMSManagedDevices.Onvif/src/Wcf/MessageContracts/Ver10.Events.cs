/*
 * Defines the WS-Notification pull-point exchange for ONVIF events and the clients that carry it.
 * CreatePullPointSubscription on EventPortServiceClient returns a SubscriptionReference.
 * PullPointSubscriptionServiceClient holds the calls made against a subscription: pulling
 * messages, setting a synchronization point and unsubscribing. Only PullMessages takes an
 * OperationContext, which it forwards to Invoke. Only the pull-point client names a fault detail
 * type.
 */
using System;
using System.Threading;
using System.Xml;
using System.Xml.Serialization;

using VMSManagedDevices.Onvif;

namespace VMSManagedDevices.Wcf.MessageContracts.Onvif.Ver10.Events
{
    [XmlRoot("CreatePullPointSubscription", Namespace = Namespaces.Events)]
    public class CreatePullPointSubscriptionRequest
    {
        /// <summary>
        /// The time text is sent as is and is not parsed here.
        /// </summary>
        public string InitialTerminationTime { get; set; }
    }

    [XmlRoot("CreatePullPointSubscriptionResponse", Namespace = Namespaces.Events)]
    public class CreatePullPointSubscriptionResponse
    {
        public EndpointReferenceType SubscriptionReference { get; set; }

        /// <summary>
        /// These two time elements are in the Notification namespace, not in the Events namespace
        /// of the root.
        /// </summary>
        [XmlElement(Namespace = Namespaces.Notification)]
        public DateTime CurrentTime { get; set; }

        /// <summary>
        /// IsNullable lets the element carry xsi:nil, which reads back as null.
        /// </summary>
        [XmlElement(Namespace = Namespaces.Notification, IsNullable = true)]
        public DateTime? TerminationTime { get; set; }
    }

    [XmlRoot("PullMessages", Namespace = Namespaces.Events)]
    public class PullMessagesRequest
    {
        /// <summary>
        /// XmlSerializer needs a public parameterless constructor, and declaring the second
        /// constructor would otherwise remove it.
        /// </summary>
        public PullMessagesRequest()
        {
        }

        public PullMessagesRequest(string timeout, int messageLimit, XmlElement[] any)
        {
            Timeout = timeout;
            MessageLimit = messageLimit;
            Any = any;
        }

        public string Timeout { get; set; }

        public int MessageLimit { get; set; }

        /// <summary>
        /// On read this collects any extra elements that match no named member. On write, the
        /// elements set here are emitted as they are.
        /// </summary>
        [XmlAnyElement] public XmlElement[] Any { get; set; }
    }

    [XmlRoot("PullMessagesResponse", Namespace = Namespaces.Events)]
    public class PullMessagesResponse
    {
        public DateTime CurrentTime { get; set; }

        public DateTime TerminationTime { get; set; }

        [XmlElement("NotificationMessage", Namespace = Namespaces.Notification)]
        public NotificationMessageHolderType[] NotificationMessage { get; set; }
    }

    /// <summary>Fault detail of PullMessages: the limits the device accepts.</summary>
    [XmlRoot("PullMessagesFaultResponse", Namespace = Namespaces.Events)]
    public class PullMessagesFaultResponse
    {
        public string MaxTimeout { get; set; }

        public int MaxMessageLimit { get; set; }
    }

    [XmlRoot("SetSynchronizationPoint", Namespace = Namespaces.Events)]
    public class SetSynchronizationPointRequest
    {
    }

    [XmlRoot("SetSynchronizationPointResponse", Namespace = Namespaces.Events)]
    public class SetSynchronizationPointResponse
    {
    }

    /// <summary>
    /// This type has no XmlRoot and is never serialized itself; the Unsubscribe call sends only its
    /// inner Unsubscribe object.
    /// </summary>
    public class UnsubscribeRequest
    {
        public Unsubscribe Unsubscribe { get; set; }
    }

    [XmlRoot("UnsubscribeResponse", Namespace = Namespaces.Notification)]
    public class UnsubscribeResponse
    {
    }

    /// <summary>The event port of the events service.</summary>
    public class EventPortServiceClient
        : ServiceClient
    {
        /// <summary>
        /// The action appends EventPortType and a Request suffix to the Events namespace, unlike
        /// the device-style names.
        /// </summary>
        public CreatePullPointSubscriptionResponse CreatePullPointSubscription(CreatePullPointSubscriptionRequest request,
            CancellationToken cancellationToken) =>
            Invoke<CreatePullPointSubscriptionResponse>(
                Namespaces.Events + "/EventPortType/CreatePullPointSubscriptionRequest", request, cancellationToken);
    }

    /// <summary>One pull-point subscription: its address and the reference parameters sent as headers.</summary>
    public class PullPointSubscriptionServiceClient
        : ServiceClient
    {
        private const string Action = Namespaces.Events + "/PullPointSubscription/";

        /// <summary>
        /// A new one-element array is built on each read, naming PullMessagesFaultResponse as the
        /// fault detail type for this client.
        /// </summary>
        protected override Type[] FaultDetailTypes => new[] { typeof(PullMessagesFaultResponse) };

        public PullMessagesResponse PullMessages(PullMessagesRequest request, OperationContext operationContext,
            CancellationToken cancellationToken) =>
            Invoke<PullMessagesResponse>(Action + "PullMessagesRequest", request, cancellationToken, operationContext);

        public SetSynchronizationPointResponse SetSynchronizationPoint(SetSynchronizationPointRequest request,
            CancellationToken cancellationToken) =>
            Invoke<SetSynchronizationPointResponse>(Action + "SetSynchronizationPointRequest", request, cancellationToken);

        /// <summary>
        /// This action is a fixed WS-BaseNotification URI instead of the Events prefix. Because
        /// request.Unsubscribe is read first, a null request throws NullReferenceException.
        /// </summary>
        public UnsubscribeResponse Unsubscribe(UnsubscribeRequest request, CancellationToken cancellationToken) =>
            Invoke<UnsubscribeResponse>("http://docs.oasis-open.org/wsn/bw-2/SubscriptionManager/UnsubscribeRequest",
                request.Unsubscribe, cancellationToken);
    }
}
