/*
 * The format carries no field names, so each Deserialize must read values in exactly the order its
 * Serialize writes them; RequestSerializer reads response headers and RpcLocalCore reads request
 * headers through it.
 */
using MessagePack;
using Ri.Serialization;

namespace Ri.Rpc.Managed.Internal;

/// <summary>
/// Writes and reads the call headers: a request is group id, interface id, method id and signature;
/// a response is the error code and the error text.
/// </summary>
public static class RpcObjectsSerializer
{
    public static void Serialize(ref MessagePackWriter writer, CallMethodRequest obj)
    {
        // This order is the wire layout of a request header; changing it on one side only breaks
        // every call.
        MsgPackSerializer.Serialize(ref writer, obj.GroupId);
        MsgPackSerializer.Serialize(ref writer, obj.InterfaceId);
        MsgPackSerializer.Serialize(ref writer, obj.MethodId);
        MsgPackSerializer.Serialize(ref writer, obj.Signature);
    }

    public static void Deserialize(ref MessagePackReader reader, out CallMethodRequest obj)
    {
        obj = new CallMethodRequest();
        MsgPackSerializer.Deserialize(ref reader, out System.Guid groupId); obj.GroupId = groupId;
        MsgPackSerializer.Deserialize(ref reader, out System.Guid interfaceId); obj.InterfaceId = interfaceId;
        MsgPackSerializer.Deserialize(ref reader, out int methodId); obj.MethodId = methodId;
        MsgPackSerializer.Deserialize(ref reader, out int signature); obj.Signature = signature;
    }

    public static void Serialize(ref MessagePackWriter writer, CallMethodResponse obj)
    {
        // The code travels as its int value, so renumbering RpcErrorCode changes what both sides
        // mean by it.
        MsgPackSerializer.Serialize(ref writer, (int)obj.ErrorCode);
        MsgPackSerializer.Serialize(ref writer, obj.ErrorText);
    }

    public static void Deserialize(ref MessagePackReader reader, out CallMethodResponse obj)
    {
        obj = new CallMethodResponse();
        // The int is cast back unchecked, so a code this side does not know becomes an unnamed
        // RpcErrorCode value.
        MsgPackSerializer.Deserialize(ref reader, out int errorCode); obj.ErrorCode = (RpcErrorCode)errorCode;
        MsgPackSerializer.Deserialize(ref reader, out string errorText); obj.ErrorText = errorText;
    }
}
