// Stands in for the VMS client library's connection to the central server: it reaches the in-process stand-in server (StandInServer) of the host name.
using System;
using System.Collections.Generic;
using System.Linq;
using CentralServer;
using CentralServer.Audit;
using CentralServer.StandIn;

namespace VMS
{
	/// <summary>
	/// What the connection tells its owner, in the order it happens.
	/// </summary>
	public interface IServerConnectionEventHandler
	{
		void OnConnecting();

		void OnConnected(string host);

		void OnAuthorized(string host);

		/// <returns>Whether to connect again.</returns>
		bool OnDisconnecting(ServerErrorCode result);

		void OnDisconnected(ServerErrorCode result, bool isReconnectionStopped);
	}

	/// <summary>
	/// Result codes of the server (HRESULTs); 0 is success.
	/// </summary>
	public enum ServerErrorCode
	{
		Success = 0,
		AccessDenied = unchecked((int)0x80070005),
		NotSupported = unchecked((int)0x80070032),
		InvalidArgument = unchecked((int)0x80070057),
		NotFound = unchecked((int)0x80070490),
		LogonFailure = unchecked((int)0x8007052E),
		HostNotFound = unchecked((int)0x80072AF9),
		NotConnected = unchecked((int)0x800708CA)
	}

	public enum CloudConnectionMode
	{
		Direct,
		Reverse
	}

	public class CloudConnectionData
	{
		public CloudConnectionMode Mode { get; set; }
		public string AccessToken { get; set; }
		public int ReverseConnectionExternalPort { get; set; }
		public int ReverseConnectionPort { get; set; }
		public string ServerIdentifier { get; set; }
	}

	/// <summary>
	/// A connection of a client to the central server and the user's sessions on it.
	/// </summary>
	public class ServerConnection : IDisposable
	{
		private readonly IServerConnectionEventHandler _handler;
		private readonly object _lock = new object();
		private StandInServer _server;
		private User _user;
		private int _connectionId;

		public ServerConnection(IServerConnectionEventHandler handler, bool skipInitializeHandlers)
		{
			_handler = handler;
		}

		public AdminSession AdminSession { get; private set; }

		public AuditJournal AuditJournal { get; private set; }

		/// <summary>
		/// Connects and logs the user in; a host without a server or a refused user ends in OnDisconnected with the reason.
		/// </summary>
		public void Connect(ConnectionArgs args)
		{
			_handler.OnConnecting();
			var server = StandInServer.Find(args.Host);
			if (server == null)
			{
				Drop(ServerErrorCode.HostNotFound);
				return;
			}
			lock (_lock)
			{
				_server = server;
			}
			_handler.OnConnected(args.Host);
			var code = server.LogIn(args.UserName, args.Password, out var user, out var connectionId);
			if (code != ServerErrorCode.Success)
			{
				Drop(code);
				return;
			}
			lock (_lock)
			{
				_user = user;
				_connectionId = connectionId;
			}
			if (args.AutoAuthorize)
				_handler.OnAuthorized(args.Host);
		}

		public void Disconnect()
		{
			lock (_lock)
			{
				if (_server == null)
					return;
			}
			Drop(ServerErrorCode.Success);
		}

		public void Dispose()
		{
			Disconnect();
		}

		/// <summary>
		/// Opens the admin session of the logged-in user; its handler hears of every configuration change.
		/// </summary>
		public ServerErrorCode CreateAdminSession(IAdminSessionEventHandler handler, string twoFactorToken)
		{
			lock (_lock)
			{
				if (_user == null)
					return ServerErrorCode.NotConnected;
				if (AdminSession != null)
					_server.Close(AdminSession);
				AdminSession = new AdminSession(_server, _user, _connectionId, handler);
				AuditJournal = new AuditJournal(_server);
				_server.Open(AdminSession);
				return ServerErrorCode.Success;
			}
		}

		/// <summary>
		/// The client of the logged-in user; null before the server has authorized the user.
		/// </summary>
		public CentralServerClient GetCentralServerClient()
		{
			lock (_lock)
			{
				return _user == null ? null : new CentralServerClient(_server);
			}
		}

		/// <summary>
		/// The OAuth 2.0 providers the server holds; null when not connected.
		/// </summary>
		public List<OAuth2ClientAuthData> GetOAuth2Clients(string redirectUrl)
		{
			StandInServer server;
			lock (_lock)
			{
				server = _server;
			}
			var request = new ObjectRequestEx();
			request.ObjectTypes.Add(CSObjectTypes.OAuth2AuthProvider);
			var providers = (List<OAuth2AuthProvider>)server?.GetObjects(request).ListDictionary[CSObjectTypes.OAuth2AuthProvider];
			return providers?.Select(x => new OAuth2ClientAuthData { Title = x.Title, RedirectUrl = redirectUrl }).ToList();
		}

		/// <summary>
		/// The stand-in has no OAuth 2.0 identity provider to ask: it refuses.
		/// </summary>
		public ServerErrorCode RequestCredentialsFromOAuth2AuthData(Dictionary<string, string> authParams, string resetToken, out Credentials credentials)
		{
			credentials = null;
			return ServerErrorCode.NotSupported;
		}

		/// <summary>
		/// Changes the password of the logged-in user on the server.
		/// </summary>
		public void UpdatePassword(string password)
		{
			lock (_lock)
			{
				_server?.ChangePassword(_user, _connectionId, password);
			}
		}

		public ServerVersionInfo GetServerVersionInfo()
		{
			lock (_lock)
			{
				return _server == null ? null : new ServerVersionInfo { Version = typeof(StandInServer).Assembly.GetName().Version };
			}
		}

		private void Drop(ServerErrorCode reason)
		{
			_handler.OnDisconnecting(reason);
			lock (_lock)
			{
				if (AdminSession != null)
					_server.Close(AdminSession);
				_server = null;
				_user = null;
				AdminSession = null;
				AuditJournal = null;
			}
			_handler.OnDisconnected(reason, true);
		}

		public class ConnectionArgs
		{
			public string Host { get; set; }
			public string UserName { get; set; }
			public string Password { get; set; }
			public bool AutoReconnect { get; set; }
			public bool UserPasswordRemember { get; set; }
			public bool AutoAuthorize { get; set; }
			public CloudConnectionData CloudConnectionData { get; set; }
		}
	}
}
