/*
 * Stubs are keyed by group and interface id under one lock; a call reads the request header, then
 * either answers BadInterface itself or lets the matching stub write the whole response.
 */
using System;
using System.Collections.Generic;
using MessagePack;
using Ri.Rpc.Managed.Internal;

namespace Ri.Rpc.Managed;

/// <summary>
/// The server side of a transport: reads the request header of a call and hands the call to the stub
/// registered for its group and interface.
/// </summary>
public class RpcLocalCore : IRpcTransport
{
    private readonly Dictionary<(Guid, Guid), IInterfaceStub> _stubs = new Dictionary<(Guid, Guid), IInterfaceStub>();

    public void RegisterStub(Guid groupId, IInterfaceStub stub)
    {
        lock (_stubs)
        {
            // Registering the same group and interface again replaces the earlier stub.
            _stubs[(groupId, stub.GetInterfaceId())] = stub;
        }
    }

    public ReadOnlyMemory<byte> CallMethod(ReadOnlyMemory<byte> input)
    {
        var reader = new MessagePackReader(input);
        var output = new ByteBufferWriter();
        var writer = new MessagePackWriter(output);
        RpcObjectsSerializer.Deserialize(ref reader, out CallMethodRequest request);
        IInterfaceStub stub;
        lock (_stubs)
        {
            // The lock covers only the lookup; the stub runs outside it.
            _stubs.TryGetValue((request.GroupId, request.InterfaceId), out stub);
        }
        if (stub == null)
        {
            var response = new CallMethodResponse { ErrorCode = RpcErrorCode.BadInterface, ErrorText = $"No interface {request.InterfaceId} in group {request.GroupId}" };
            RpcObjectsSerializer.Serialize(ref writer, response);
        }
        else
        {
            // The reader already stands past the request header, so the stub starts at the
            // arguments.
            stub.CallMethod(request.MethodId, request.Signature, ref reader, ref writer);
        }
        // Flush pushes the writer's pending bytes into output; without it WrittenMemory would lack
        // the tail.
        writer.Flush();
        return output.WrittenMemory;
    }
}
