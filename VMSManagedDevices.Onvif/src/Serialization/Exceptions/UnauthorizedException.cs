using System;

namespace VMSManagedDevices.Serialization.Exceptions
{
    /// <summary>The device refused the credentials (HTTP 401 or ONVIF ter:NotAuthorized).</summary>
    public class UnauthorizedException
        : Exception
    {
        public UnauthorizedException()
            : base("Unauthorized")
        {
            // unchecked lets the HRESULT literal, which is above int.MaxValue, be stored as a
            // negative int.
            HResult = unchecked((int)0x80070005);
        }
    }
}
