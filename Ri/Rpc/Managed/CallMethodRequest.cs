using System;

namespace Ri.Rpc.Managed;

/// <summary>
/// The header in front of the arguments of every call.
/// </summary>
public class CallMethodRequest
{
    public Guid GroupId { get; set; }

    public Guid InterfaceId { get; set; }

    public int MethodId { get; set; }

    public int Signature { get; set; }
}
