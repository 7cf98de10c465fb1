/*
 * Runs the IVideoSharingAdmin proxy and stub over RpcRemoteCore and RpcLocalCore inside one
 * process, joined by Loopback. The server object refuses every call. The test checks which
 * RpcErrorCode comes back for a call that fails, an unknown object id and a method signature the
 * stub does not expect.
 */
using System;
using System.Collections.Generic;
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
        private readonly RpcRemoteCore _client;

        public VideoSharingRpcTests()
        {
            var server = new RpcLocalCore();
            // The stub is registered under Guid.Empty, so only proxies addressing that object id
            // reach it.
            server.RegisterStub(Guid.Empty, Stub_IVideoSharingAdmin.CreateStub(new RefusingAdmin()));
            _client = new RpcRemoteCore(new Loopback(server));
        }

        [Fact]
        public void Errors_ComeBackAsRpcException()
        {
            // The InvalidOperationException thrown in RefusingAdmin returns as CallFailure with
            // the same message.
            var ex = Assert.Throws<RpcException>(() => Proxy_IVideoSharingAdmin.CreateProxy(Guid.Empty, _client).RemoveClips(new List<int> { 1 }));
            Assert.Equal((RpcErrorCode.CallFailure, "refused"), (ex.ErrorCode, ex.Message));

            // No stub is registered under a new random id, so the call fails with BadInterface.
            ex = Assert.Throws<RpcException>(() => Proxy_IVideoSharingAdmin.CreateProxy(Guid.NewGuid(), _client).GetClips(0, 1, out _, out _));
            Assert.Equal(RpcErrorCode.BadInterface, ex.ErrorCode);

            // The request is built by hand so that method 1 can be called with a signature value
            // the stub does not accept.
            var request = _client.GetRemoteProxy(Guid.Empty, Stub_IVideoSharingAdmin.InterfaceId).CreateRequestSerializer(1);
            var writer = new MessagePackWriter(request.GetBufferWriter());
            RpcObjectsSerializer.Serialize(ref writer, new CallMethodRequest { InterfaceId = Stub_IVideoSharingAdmin.InterfaceId, MethodId = 1, Signature = 601 });
            // Resetting ex to null makes the assertion fail if SendRequest does not throw, instead
            // of passing on the earlier exception.
            ex = null;
            // try/catch is used instead of Assert.Throws because MessagePackWriter is a ref struct
            // and is passed by ref, so a lambda cannot capture it.
            try { request.SendRequest(ref writer); } catch (RpcException e) { ex = e; }
            Assert.Equal(RpcErrorCode.MethodSignatureMismatch, ex?.ErrorCode);
        }

        /// <summary>
        /// Passes request bytes straight to the local core and returns its reply bytes, with no
        /// real transport in between.
        /// </summary>
        private sealed class Loopback : IRpcCoreTransport
        {
            private readonly IRpcTransport _remote;

            public Loopback(IRpcTransport remote) => _remote = remote;

            public ReadOnlyMemory<byte> CallMethod(ReadOnlyMemory<byte> input) => _remote.CallMethod(input);
        }

        private sealed class RefusingAdmin : IVideoSharingAdmin
        {
            public void GetClips(int clipIdFrom, int maxCount, out List<SharedClip> clips, out bool countExceeded) => throw new InvalidOperationException("refused");

            public void RemoveClips(List<int> idArray) => throw new InvalidOperationException("refused");
        }
    }
}
