using System;

namespace Ri.Rpc.Managed;

/// <summary>
/// The client side of a transport: hands out the proxies through which the generated Proxy_ classes call.
/// </summary>
public interface IRpcRemoteCore
{
    IInterfaceProxy GetRemoteProxy(Guid groupId, Guid interfaceId);
}
