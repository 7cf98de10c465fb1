using System;
using Ri.ProcessRpc;
using Ri.Rpc.Managed.Internal;

namespace Ri.Rpc.Managed;

/// <summary>
/// The client side of a transport: every proxy it hands out sends its calls through the transport.
/// </summary>
public class RpcRemoteCore : IRpcRemoteCore
{
    private readonly IRpcCoreTransport _transport;

    public RpcRemoteCore(IRpcCoreTransport transport)
    {
        _transport = transport;
    }

    public IInterfaceProxy GetRemoteProxy(Guid groupId, Guid interfaceId) => new InterfaceProxy(_transport, groupId, interfaceId);
}
