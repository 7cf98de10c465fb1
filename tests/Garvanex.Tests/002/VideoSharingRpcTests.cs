using System;
using System.Collections.Generic;
using System.Linq;
using MessagePack;
using Ri.ProcessRpc;
using Ri.Rpc.Managed;
using Ri.Rpc.Managed.Internal;
using VideoSharing;
using Xunit;

namespace Garvanex.Tests.Data
{
    public class VideoSharingRpcTests
    {
        private readonly Admin _admin = new Admin();
        private readonly RpcLocalCore _server = new RpcLocalCore();
        private readonly RpcRemoteCore _client;

        public VideoSharingRpcTests()
        {
            _server.RegisterStub(Guid.Empty, Stub_IVideoSharingAdmin.CreateStub(_admin));
            _client = new RpcRemoteCore(new Loopback(_server));
            for (var id = 1; id <= 3; id++)
            {
                _admin.Clips.Add(new SharedClip { Id = id, ClipGuid = Guid.NewGuid(), Title = "clip " + id, Description = new string('d', id * 400), Flags = SharedClipFlags.Downloadable | SharedClipFlags.CodeRequired, StartTime = id * 1.5, UserId = 7 });
            }
        }

        [Fact]
        public void ProxyToStub_ListsAndRemovesClips()
        {
            var proxy = Proxy_IVideoSharingAdmin.CreateProxy(Guid.Empty, _client);

            proxy.GetClips(2, 1, out var clips, out var exceeded);
            var clip = Assert.Single(clips);
            Assert.True(exceeded);
            Assert.Equal((2, _admin.Clips[1].ClipGuid, "clip 2", 800, (string)null, SharedClipFlags.Downloadable | SharedClipFlags.CodeRequired, 3.0, 7),
                (clip.Id, clip.ClipGuid, clip.Title, clip.Description.Length, clip.StreamId, clip.Flags, clip.StartTime, clip.UserId));

            proxy.RemoveClips(new List<int> { 1, 3 });
            proxy.GetClips(0, 10, out clips, out exceeded);
            Assert.Equal(new[] { 2 }, clips.Select(c => c.Id));
            Assert.False(exceeded);
        }

        [Fact]
        public void Errors_ComeBackAsRpcException()
        {
            _admin.Fail = true;
            var ex = Assert.Throws<RpcException>(() => Proxy_IVideoSharingAdmin.CreateProxy(Guid.Empty, _client).RemoveClips(new List<int> { 1 }));
            Assert.Equal((RpcErrorCode.CallFailure, "refused"), (ex.ErrorCode, ex.Message));

            ex = Assert.Throws<RpcException>(() => Proxy_IVideoSharingAdmin.CreateProxy(Guid.NewGuid(), _client).GetClips(0, 1, out _, out _));
            Assert.Equal(RpcErrorCode.BadInterface, ex.ErrorCode);

            var request = _client.GetRemoteProxy(Guid.Empty, Stub_IVideoSharingAdmin.InterfaceId).CreateRequestSerializer(1);
            var writer = new MessagePackWriter(request.GetBufferWriter());
            RpcObjectsSerializer.Serialize(ref writer, new CallMethodRequest { InterfaceId = Stub_IVideoSharingAdmin.InterfaceId, MethodId = 1, Signature = 601 });
            ex = null;
            try { request.SendRequest(ref writer); } catch (RpcException e) { ex = e; }
            Assert.Equal(RpcErrorCode.MethodSignatureMismatch, ex?.ErrorCode);
        }

        private sealed class Loopback : IRpcCoreTransport
        {
            private readonly IRpcTransport _remote;

            public Loopback(IRpcTransport remote) => _remote = remote;

            public ReadOnlyMemory<byte> CallMethod(ReadOnlyMemory<byte> input) => _remote.CallMethod(input);
        }

        private sealed class Admin : IVideoSharingAdmin
        {
            public readonly List<SharedClip> Clips = new List<SharedClip>();
            public bool Fail;

            public void GetClips(int clipIdFrom, int maxCount, out List<SharedClip> clips, out bool countExceeded)
            {
                var from = Clips.Where(c => c.Id >= clipIdFrom).OrderBy(c => c.Id).ToList();
                clips = from.Take(maxCount).ToList();
                countExceeded = from.Count > maxCount;
            }

            public void RemoveClips(List<int> idArray)
            {
                if (Fail)
                {
                    throw new InvalidOperationException("refused");
                }
                Clips.RemoveAll(c => idArray.Contains(c.Id));
            }
        }
    }
}
