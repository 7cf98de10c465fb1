using System;
using System.Buffers;
using MessagePack;

namespace Ri.Serialization;

/// <summary>
/// Writes and reads the primitive values of the generated serializers. A string may be nil; a Guid is
/// written as 16 bytes of binary in the order of <see cref="Guid.ToByteArray"/>.
/// </summary>
public static class MsgPackSerializer
{
    public static void Serialize(ref MessagePackWriter writer, int value) => writer.Write(value);

    public static void Serialize(ref MessagePackWriter writer, uint value) => writer.Write(value);

    public static void Serialize(ref MessagePackWriter writer, double value) => writer.Write(value);

    public static void Serialize(ref MessagePackWriter writer, bool value) => writer.Write(value);

    public static void Serialize(ref MessagePackWriter writer, string? value) => writer.Write(value);

    public static void Serialize(ref MessagePackWriter writer, Guid value) => writer.Write(value.ToByteArray());

    public static void SerializeNil(ref MessagePackWriter writer) => writer.WriteNil();

    /// <summary>
    /// Reads a nil if one comes next.
    /// </summary>
    public static bool IsNilRead(ref MessagePackReader reader) => reader.TryReadNil();

    public static void Deserialize(ref MessagePackReader reader, out int value) => value = reader.ReadInt32();

    public static void Deserialize(ref MessagePackReader reader, out uint value) => value = reader.ReadUInt32();

    public static void Deserialize(ref MessagePackReader reader, out double value) => value = reader.ReadDouble();

    public static void Deserialize(ref MessagePackReader reader, out bool value) => value = reader.ReadBoolean();

    public static void Deserialize(ref MessagePackReader reader, out string? value) => value = reader.ReadString();

    public static void Deserialize(ref MessagePackReader reader, out Guid value)
    {
        var bytes = reader.ReadBytes() ?? throw new MessagePackSerializationException("A Guid was nil.");
        value = new Guid(bytes.ToArray());
    }
}
