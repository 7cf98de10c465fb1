/*
 * Adapts an IRpcTransport taken from an AdminSession to IRpcCoreTransport, so that RpcRemoteCore
 * can send generated proxy calls through it. Each static factory wraps one session transport and
 * returns its proxy, created with Guid.Empty.
 */
using System;
using CentralServer;
using ControlPanels;
using VideoSharing;
using Ri.ProcessRpc;
using Ri.Rpc.Managed;

namespace Garvanex.Data
{
	public class RemoteCoreTransport : IRpcCoreTransport
	{
		private readonly IRpcTransport _remote;

		/// <summary>
		/// Private, so instances are only built by the static factories below.
		/// </summary>
		private RemoteCoreTransport(IRpcTransport remote)
		{
			_remote = remote;
		}

		public ReadOnlyMemory<byte> CallMethod(ReadOnlyMemory<byte> input)
		{
			return _remote.CallMethod(input);
		}

		public static IVideoSharingAdmin GetVideoSharingAdmin(AdminSession adminSession)
		{
			var core = new RpcRemoteCore(new RemoteCoreTransport(adminSession.GetSharedVideoManagementRpcTransport()));
			return Proxy_IVideoSharingAdmin.CreateProxy(Guid.Empty, core);
		}

		public static IControlPanelAdmin GetControlPanelAdmin(AdminSession adminSession)
		{
			var core = new RpcRemoteCore(new RemoteCoreTransport(adminSession.GetControlPanelAdminRpcTransport()));
			return Proxy_IControlPanelAdmin.CreateProxy(Guid.Empty, core);
		}
	}
}
