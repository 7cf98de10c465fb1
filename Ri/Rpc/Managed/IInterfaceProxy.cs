using System;

namespace Ri.Rpc.Managed;

/// <summary>
/// One remote interface of one group, as the generated Proxy_ classes see it.
/// </summary>
public interface IInterfaceProxy
{
    Guid GroupId { get; }

    Guid InterfaceId { get; }

    RequestSerializer CreateRequestSerializer(int methodId);
}
