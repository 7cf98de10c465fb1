// Stands in for the central server's client API (AdminSession, CentralServerClient and what they return), answered by the in-process stand-in server (StandInServer).
using System;
using System.Collections.Generic;
using System.Linq;
using CentralServer.StandIn;
using Ri.Rpc.Managed;

namespace CentralServer
{
	/// <summary>
	/// Hears of the changes of the configuration made in any session.
	/// </summary>
	public interface IAdminSessionEventHandler
	{
		void OnConfigurationChanged(int version);
	}

	/// <summary>
	/// The administration session of a logged-in user: reads and changes the configuration.
	/// </summary>
	public class AdminSession
	{
		private readonly StandInServer _server;
		private readonly User _user;
		private readonly int _connectionId;
		private readonly IAdminSessionEventHandler _handler;

		internal AdminSession(StandInServer server, User user, int connectionId, IAdminSessionEventHandler handler)
		{
			_server = server;
			_user = user;
			_connectionId = connectionId;
			_handler = handler;
		}

		public ObjectResult GetObjects(ObjectRequest request) => _server.GetObjects(request);

		public ObjectResult GetObjects(ObjectRequestEx request) => _server.GetObjects(request);

		/// <returns>One result per request, in their order.</returns>
		public List<UpdateResult> UpdateObjects(DatabaseType databaseType, List<UpdateRequest> requests) => _server.UpdateObjects(databaseType, requests, _user, _connectionId);

		public IEnumerable<DeviceModel> GetDeviceModels() => _server.DeviceModels.Select(x => (DeviceModel)x.Clone()).ToList();

		public IRpcTransport GetSharedVideoManagementRpcTransport() => _server.VideoSharing;

		public IRpcTransport GetControlPanelAdminRpcTransport() => _server.ControlPanels;

		internal void OnConfigurationChanged(int version) => _handler.OnConfigurationChanged(version);
	}

	/// <summary>
	/// The client of a logged-in user.
	/// </summary>
	public class CentralServerClient
	{
		private readonly StandInServer _server;

		internal CentralServerClient(StandInServer server)
		{
			_server = server;
		}

		/// <summary>
		/// The version of the client the server offers to upgrade to: its own.
		/// </summary>
		public ClientUpgradeData GetClientUpgradeData() => new ClientUpgradeData { Version = typeof(StandInServer).Assembly.GetName().Version };

		/// <summary>
		/// The server connected to and the central server; the stand-in is both.
		/// </summary>
		public void GetCurrentServer(out Server connected, out Server central)
		{
			connected = _server.GetCentralServer();
			central = _server.GetCentralServer();
		}
	}

	public class ClientUpgradeData
	{
		public Version Version { get; set; }
	}

	public class ServerVersionInfo
	{
		public Version Version { get; set; }
	}

	public class OAuth2ClientAuthData
	{
		public string Title { get; set; }
		public string RedirectUrl { get; set; }
	}

	/// <summary>
	/// A user name and password an identity provider vouched for.
	/// </summary>
	public class Credentials
	{
	}
}
