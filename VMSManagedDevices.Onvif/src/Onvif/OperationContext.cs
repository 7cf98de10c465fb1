namespace VMSManagedDevices.Onvif
{
    /// <summary>Carries the raw SOAP reply of one call back to the caller.</summary>
    public class OperationContext
    {
        /// <summary>
        /// Stays null unless set; the reply is kept as unparsed text.
        /// </summary>
        public string Response { get; set; }
    }
}
