using System.Buffers;
using MessagePack;
using Ri.ProcessRpc;
using Ri.Rpc.Managed.Internal;

namespace Ri.Rpc.Managed;

/// <summary>
/// Collects one call (header and arguments) and sends it.
/// </summary>
public class RequestSerializer
{
    private readonly IRpcCoreTransport _transport;
    private readonly ByteBufferWriter _buffer = new ByteBufferWriter();

    internal RequestSerializer(IRpcCoreTransport transport)
    {
        _transport = transport;
    }

    public IBufferWriter<byte> GetBufferWriter() => _buffer;

    /// <summary>
    /// Sends what the writer holds, reads the response header and throws <see cref="RpcException"/> if it
    /// reports an error; otherwise the results that follow the header are returned.
    /// </summary>
    public ResponseSerializer SendRequest(ref MessagePackWriter writer)
    {
        writer.Flush();
        var response = _transport.CallMethod(_buffer.WrittenMemory);
        var reader = new MessagePackReader(response);
        RpcObjectsSerializer.Deserialize(ref reader, out CallMethodResponse header);
        if (header.ErrorCode != RpcErrorCode.OK)
        {
            throw new RpcException(header.ErrorCode, header.ErrorText);
        }
        return new ResponseSerializer(response.Slice((int)reader.Consumed));
    }
}
