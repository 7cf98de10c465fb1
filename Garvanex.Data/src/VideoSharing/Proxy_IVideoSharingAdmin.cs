/*
 * Client side of IVideoSharingAdmin. Each call writes a CallMethodRequest header and its arguments
 * as MessagePack, sends them through the remote proxy and reads any outputs from the response.
 * Method ids, signatures and the order of values must match Stub_IVideoSharingAdmin exactly,
 * because the stub reads them in the same sequence.
 */
using System;
using MessagePack;
using Ri.Rpc.Managed;
using Ri.Rpc.Managed.Internal;
using Ri.Serialization;
using VideoSharing;
using VideoSharingData;

namespace VideoSharing;

public class Proxy_IVideoSharingAdmin : IVideoSharingAdmin // Generated file
{
    /// <summary>
    /// Must equal Stub_IVideoSharingAdmin.InterfaceId so that calls reach the matching stub.
    /// </summary>
    public static readonly Guid InterfaceId = new Guid("8b968e5c-afeb-4eeb-8efb-0d99cc35e58c");
    public static IVideoSharingAdmin CreateProxy(Guid groupGuid, IRpcRemoteCore core) => new Proxy_IVideoSharingAdmin(core.GetRemoteProxy(groupGuid, InterfaceId));

    private IInterfaceProxy _proxy;

    public Proxy_IVideoSharingAdmin(IInterfaceProxy proxy)
    {
        _proxy = proxy;
    }

    public void GetClips(int clipIdFrom_1, int maxCount_2, out System.Collections.Generic.List<SharedClip> clips_3, out bool countExceeded_4)
    {
        var reqSerializer = _proxy.CreateRequestSerializer(1);
        var writer = new MessagePackWriter(reqSerializer.GetBufferWriter());
        var methodReq = new CallMethodRequest
        {
            GroupId = _proxy.GroupId,
            InterfaceId = _proxy.InterfaceId,
            MethodId = 1,
            Signature = 602
        };
        RpcObjectsSerializer.Serialize(ref writer, methodReq);
        MsgPackSerializer.Serialize(ref writer, clipIdFrom_1);
        MsgPackSerializer.Serialize(ref writer, maxCount_2);
        var resSerializer = reqSerializer.SendRequest(ref writer);
        var reader = new MessagePackReader(resSerializer.GetReadOnlyMemory());
        // Outputs are read in the order the stub writes them: the clip list first, then the flag.
        VideoSharingDataSerializer.Deserialize(ref reader, out clips_3);
        MsgPackSerializer.Deserialize(ref reader, out countExceeded_4);
    }

    public void RemoveClips(System.Collections.Generic.List<int> idArray_1)
    {
        var reqSerializer = _proxy.CreateRequestSerializer(2);
        var writer = new MessagePackWriter(reqSerializer.GetBufferWriter());
        var methodReq = new CallMethodRequest
        {
            GroupId = _proxy.GroupId,
            InterfaceId = _proxy.InterfaceId,
            MethodId = 2,
            Signature = 9
        };
        RpcObjectsSerializer.Serialize(ref writer, methodReq);
        VideoSharingDataSerializer.Serialize(ref writer, idArray_1);
        // RemoveClips has no outputs, so the response that SendRequest returns is not read.
        reqSerializer.SendRequest(ref writer);
    }
}
