/*
 * GetMemory guarantees room for the hint, or for one byte when the hint is 0 or less, and Advance
 * commits the bytes the writer filled.
 */
using System;
using System.Buffers;

namespace Ri.Rpc.Managed.Internal;

/// <summary>
/// A growing array that a <see cref="MessagePack.MessagePackWriter"/> writes into.
/// </summary>
internal sealed class ByteBufferWriter : IBufferWriter<byte>
{
    private byte[] _buffer = new byte[256];
    private int _written;

    public ReadOnlyMemory<byte> WrittenMemory => new ReadOnlyMemory<byte>(_buffer, 0, _written);

    public void Advance(int count)
    {
        _written += count;
    }

    public Memory<byte> GetMemory(int sizeHint = 0)
    {
        var needed = _written + Math.Max(sizeHint, 1);
        if (needed > _buffer.Length)
        {
            // Doubling keeps growth amortized: 256 bytes written plus hint 10 needs 266, so the
            // array becomes 512.
            Array.Resize(ref _buffer, Math.Max(needed, _buffer.Length * 2));
        }
        return _buffer.AsMemory(_written);
    }

    public Span<byte> GetSpan(int sizeHint = 0) => GetMemory(sizeHint).Span;
}
