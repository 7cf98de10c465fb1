using System;
using MessagePack;

namespace Ri.Rpc.Managed;

/// <summary>
/// The server side of one interface: reads the arguments of a method, calls the object and writes
/// the response header followed by the results.
/// </summary>
public interface IInterfaceStub
{
    Guid GetInterfaceId();

    void CallMethod(int methodId, int signature, ref MessagePackReader reader, ref MessagePackWriter writer);
}
