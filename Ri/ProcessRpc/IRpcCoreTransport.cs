using System;

namespace Ri.ProcessRpc;

/// <summary>
/// Carries one serialized call (request header and arguments) to the other side and brings back its reply
/// (response header and results).
/// </summary>
public interface IRpcCoreTransport
{
    ReadOnlyMemory<byte> CallMethod(ReadOnlyMemory<byte> input);
}
