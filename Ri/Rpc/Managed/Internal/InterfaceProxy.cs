/*
 * Ties a group and interface id to one transport; every request serializer it creates gets a
 * buffer of its own but sends through that shared transport.
 */
using System;
using Ri.ProcessRpc;

namespace Ri.Rpc.Managed.Internal;

internal sealed class InterfaceProxy : IInterfaceProxy
{
    private readonly IRpcCoreTransport _transport;

    public InterfaceProxy(IRpcCoreTransport transport, Guid groupId, Guid interfaceId)
    {
        _transport = transport;
        GroupId = groupId;
        InterfaceId = interfaceId;
    }

    public Guid GroupId { get; }

    public Guid InterfaceId { get; }

    public RequestSerializer CreateRequestSerializer(int methodId) => new RequestSerializer(_transport);
}
