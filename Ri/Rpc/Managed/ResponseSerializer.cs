using System;

namespace Ri.Rpc.Managed;

/// <summary>
/// The results of one call, after its response header.
/// </summary>
public class ResponseSerializer
{
    private readonly ReadOnlyMemory<byte> _results;

    internal ResponseSerializer(ReadOnlyMemory<byte> results)
    {
        _results = results;
    }

    public ReadOnlyMemory<byte> GetReadOnlyMemory() => _results;
}
