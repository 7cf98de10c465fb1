using System;

namespace Ri.Rpc.Managed;

/// <summary>
/// A channel to a service that takes a serialized call and returns the serialized reply.
/// </summary>
public interface IRpcTransport
{
    ReadOnlyMemory<byte> CallMethod(ReadOnlyMemory<byte> input);
}
