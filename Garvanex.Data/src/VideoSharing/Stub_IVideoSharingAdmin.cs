/*
 * Server side of IVideoSharingAdmin. CallMethod picks the method by id and checks the signature
 * against the value the proxy sends. It then reads the arguments, calls the wrapped
 * implementation, and writes a CallMethodResponse header followed by the outputs. On a signature
 * mismatch, an unknown id or a thrown exception, it writes only the header, carrying the error
 * code.
 */
using System;
using MessagePack;
using Ri.Rpc.Managed;
using Ri.Rpc.Managed.Internal;
using Ri.Serialization;
using VideoSharing;
using VideoSharingData;

namespace VideoSharing; // Generated file

public class Stub_IVideoSharingAdmin : IInterfaceStub
{
    public static readonly Guid InterfaceId = new Guid("8b968e5c-afeb-4eeb-8efb-0d99cc35e58c");
    public static IInterfaceStub CreateStub(IVideoSharingAdmin obj) => new Stub_IVideoSharingAdmin(obj);

    private IVideoSharingAdmin _object;

    public Stub_IVideoSharingAdmin(IVideoSharingAdmin obj)
    {
        _object = obj;
    }

    public Guid GetInterfaceId()
    {
        return InterfaceId;
    }

    /// <summary>
    /// Successful cases return right after writing, so the header at the end is written only on the
    /// error paths that break out of the switch or land in the catch.
    /// </summary>
    public void CallMethod(int methodId, int signature, ref MessagePackReader reader, ref MessagePackWriter writer)
    {
        var returnObj = new CallMethodResponse();
        try
        {
            switch (methodId)
            {
            case 1:
                if (signature != 602)
                {
                    returnObj.ErrorCode = RpcErrorCode.MethodSignatureMismatch;
                    break;
                }
                MsgPackSerializer.Deserialize(ref reader, out int clipIdFrom_1);
                MsgPackSerializer.Deserialize(ref reader, out int maxCount_2);
                _object.GetClips(clipIdFrom_1, maxCount_2, out var res_clips_3, out var res_countExceeded_4);
                RpcObjectsSerializer.Serialize(ref writer, returnObj);
                VideoSharingDataSerializer.Serialize(ref writer, res_clips_3);
                MsgPackSerializer.Serialize(ref writer, res_countExceeded_4);
                return;
            case 2:
                if (signature != 9)
                {
                    returnObj.ErrorCode = RpcErrorCode.MethodSignatureMismatch;
                    break;
                }
                VideoSharingDataSerializer.Deserialize(ref reader, out System.Collections.Generic.List<int> idArray_1);
                _object.RemoveClips(idArray_1);
                RpcObjectsSerializer.Serialize(ref writer, returnObj);
                return;
            default:
                returnObj.ErrorCode = RpcErrorCode.BadInterfaceMethod;
                break;
            }
        }
        catch (Exception ex)
        {
            // Any exception from reading arguments, running the implementation or writing outputs
            // ends here and is reported as CallFailure with its message.
            returnObj.ErrorCode = RpcErrorCode.CallFailure;
            returnObj.ErrorText = ex.Message;
        }
        RpcObjectsSerializer.Serialize(ref writer, returnObj);
    }
}
