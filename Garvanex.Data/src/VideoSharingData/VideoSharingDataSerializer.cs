/*
 * Writes and reads SharedClip, SharedFile and lists of SharedClip or int as MessagePack for the
 * video sharing RPC. A null object or list becomes a nil marker and reads back as null. Each
 * object is written as version number 0 followed by its fields in a fixed order, and each list as
 * its count followed by its items. Every Deserialize must therefore read exactly the sequence its
 * Serialize wrote. The compiler picks the overload by static type, which lets the list methods
 * reuse the single-object ones.
 */
using MessagePack;
using Ri.Rpc.Managed;
using Ri.Serialization;
using VideoSharing;

// Auto generated file! Do not modify.
namespace VideoSharingData;

public class VideoSharingDataSerializer
{
    //////////////////////////////////////////
    //////// SharedClip
    public static void Serialize(ref MessagePackWriter writer, SharedClip obj)
    {
        if (obj == null)
        {
            MsgPackSerializer.SerializeNil(ref writer);
            return;
        }

        // The leading 0 is the format version that Deserialize reads before the fields. Any field
        // that is added or moved here must be changed at the same position in Deserialize.
        MsgPackSerializer.Serialize(ref writer, 0);
        MsgPackSerializer.Serialize(ref writer, obj.Id);
        MsgPackSerializer.Serialize(ref writer, obj.ClipGuid);
        MsgPackSerializer.Serialize(ref writer, obj.ParentId);
        MsgPackSerializer.Serialize(ref writer, obj.StreamId);
        MsgPackSerializer.Serialize(ref writer, obj.StreamTypes);
        MsgPackSerializer.Serialize(ref writer, obj.Title);
        MsgPackSerializer.Serialize(ref writer, obj.Description);
        MsgPackSerializer.Serialize(ref writer, obj.EMails);
        // The enum is sent as a uint, and Deserialize reads a uint back at the same position.
        MsgPackSerializer.Serialize(ref writer, (uint)obj.Flags);
        MsgPackSerializer.Serialize(ref writer, obj.StartTime);
        MsgPackSerializer.Serialize(ref writer, obj.EndTime);
        MsgPackSerializer.Serialize(ref writer, obj.ExpirationTime);
        MsgPackSerializer.Serialize(ref writer, obj.CreatedTime);
        MsgPackSerializer.Serialize(ref writer, obj.UserId);
    }

    public static void Deserialize(ref MessagePackReader reader, out SharedClip obj)
    {
        if (MsgPackSerializer.IsNilRead(ref reader))
        {
            obj = null;
            return;
        }

        // The version is read only to step past it; the fields that follow are read the same way
        // whatever its value.
        MsgPackSerializer.Deserialize(ref reader, out int version);
        obj = new SharedClip();

        MsgPackSerializer.Deserialize(ref reader, out int int1); obj.Id = int1;
        MsgPackSerializer.Deserialize(ref reader, out System.Guid guid1); obj.ClipGuid = guid1;
        MsgPackSerializer.Deserialize(ref reader, out int int2); obj.ParentId = int2;
        MsgPackSerializer.Deserialize(ref reader, out string str1); obj.StreamId = str1;
        MsgPackSerializer.Deserialize(ref reader, out int int3); obj.StreamTypes = int3;
        MsgPackSerializer.Deserialize(ref reader, out string str2); obj.Title = str2;
        MsgPackSerializer.Deserialize(ref reader, out string str3); obj.Description = str3;
        MsgPackSerializer.Deserialize(ref reader, out string str4); obj.EMails = str4;
        MsgPackSerializer.Deserialize(ref reader, out uint int4); obj.Flags = (SharedClipFlags)int4;
        MsgPackSerializer.Deserialize(ref reader, out double double1); obj.StartTime = double1;
        MsgPackSerializer.Deserialize(ref reader, out double double2); obj.EndTime = double2;
        MsgPackSerializer.Deserialize(ref reader, out double double3); obj.ExpirationTime = double3;
        MsgPackSerializer.Deserialize(ref reader, out double double4); obj.CreatedTime = double4;
        MsgPackSerializer.Deserialize(ref reader, out int int5); obj.UserId = int5;
    }

    //////////////////////////////////////////
    //////// SharedFile
    public static void Serialize(ref MessagePackWriter writer, SharedFile obj)
    {
        if (obj == null)
        {
            MsgPackSerializer.SerializeNil(ref writer);
            return;
        }

        // SharedFile uses the same layout: version 0, then Id, ClipId and FilePath.
        MsgPackSerializer.Serialize(ref writer, 0);
        MsgPackSerializer.Serialize(ref writer, obj.Id);
        MsgPackSerializer.Serialize(ref writer, obj.ClipId);
        MsgPackSerializer.Serialize(ref writer, obj.FilePath);
    }

    public static void Deserialize(ref MessagePackReader reader, out SharedFile obj)
    {
        if (MsgPackSerializer.IsNilRead(ref reader))
        {
            obj = null;
            return;
        }

        MsgPackSerializer.Deserialize(ref reader, out int version);
        obj = new SharedFile();

        MsgPackSerializer.Deserialize(ref reader, out int int1); obj.Id = int1;
        MsgPackSerializer.Deserialize(ref reader, out int int2); obj.ClipId = int2;
        MsgPackSerializer.Deserialize(ref reader, out string str1); obj.FilePath = str1;
    }

    //////////////////////////////////////////
    //////// Array of SharedClip
    public static void Serialize(ref MessagePackWriter writer, System.Collections.Generic.List<SharedClip> col)
    {
        if (col == null)
        {
            MsgPackSerializer.SerializeNil(ref writer);
            return;
        }

        // The count is written before the items so the reader knows how many to read. A null item
        // inside the list is written as nil and reads back as a null entry.
        MsgPackSerializer.Serialize(ref writer, col.Count);
        foreach (var val in col)
        {
            Serialize(ref writer, val);
        }
    }

    public static void Deserialize(ref MessagePackReader reader, out System.Collections.Generic.List<SharedClip> col)
    {
        if (MsgPackSerializer.IsNilRead(ref reader))
        {
            col = null;
            return;
        }

        col = new System.Collections.Generic.List<SharedClip>();
        MsgPackSerializer.Deserialize(ref reader, out int _ItemsCount);
        // The capacity comes from GetInitialCapacity, so a count read off the wire does not size
        // the list on its own.
        col = new System.Collections.Generic.List<SharedClip>(GetInitialCapacity(ref reader, _ItemsCount));
        // Each item goes through the single-clip Deserialize, so its version prefix is consumed
        // item by item.
        for (var _Index = 0; _Index < _ItemsCount; _Index++)
        {
            Deserialize(ref reader, out SharedClip val);
            col.Add(val);
        }
    }

    //////////////////////////////////////////
    //////// Array of System.Int32
    public static void Serialize(ref MessagePackWriter writer, System.Collections.Generic.List<int> col)
    {
        if (col == null)
        {
            MsgPackSerializer.SerializeNil(ref writer);
            return;
        }

        MsgPackSerializer.Serialize(ref writer, col.Count);
        foreach (var val in col)
        {
            // Each int is written as a bare MessagePack value, with no version prefix.
            MsgPackSerializer.Serialize(ref writer, val);
        }
    }

    public static void Deserialize(ref MessagePackReader reader, out System.Collections.Generic.List<int> col)
    {
        if (MsgPackSerializer.IsNilRead(ref reader))
        {
            col = null;
            return;
        }

        col = new System.Collections.Generic.List<int>();
        MsgPackSerializer.Deserialize(ref reader, out int _ItemsCount);
        col = new System.Collections.Generic.List<int>(GetInitialCapacity(ref reader, _ItemsCount));
        for (var _Index = 0; _Index < _ItemsCount; _Index++)
        {
            MsgPackSerializer.Deserialize(ref reader, out int val);
            col.Add(val);
        }
    }

    // Every item takes at least one byte, so the capacity never needs to exceed the unread bytes.
    private static int GetInitialCapacity(ref MessagePackReader reader, int count)
    {
        // Unread bytes cap the capacity, and negative counts clamp to 0. A count of 1000000 with
        // 40 unread bytes gives 40, and a count of -5 gives 0, so the loop reads nothing.
        var remaining = reader.Sequence.Length - reader.Consumed;
        return (int)System.Math.Max(0L, System.Math.Min((long)count, remaining));
    }
}
