/*
 * Holds one pulled batch of notification messages together with the response string of the pull
 * that produced them, both fixed at construction.
 */
using VMSManagedDevices.Wcf.MessageContracts.Onvif;

namespace VMSManagedDevices.Onvif.Clients
{
    public class NotificationMessageEventArgs
    {
        public NotificationMessageEventArgs(NotificationMessageHolderType[] notificationMessages, string response)
        {
            NotificationMessages = notificationMessages;
            Response = response;
        }

        public NotificationMessageHolderType[] NotificationMessages { get; }

        public string Response { get; }
    }
}
