using System.ServiceModel;

namespace VMSManagedDevices.Wcf
{
    /// <summary>A SOAP fault from an ONVIF device; <see cref="FaultException.Code"/> holds the ONVIF subcodes (ter:…).</summary>
    public class OnvifFaultException
        : FaultException
    {
        /// <summary>
        /// Only the reason and code are kept; no fault detail is stored.
        /// </summary>
        public OnvifFaultException(FaultReason reason, FaultCode code)
            : base(reason, code)
        {
        }
    }
}
