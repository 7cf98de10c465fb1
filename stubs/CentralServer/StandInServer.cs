// Stands in for the central server (it commands the recording servers; not rebuilt): one server in this process that keeps users, configuration objects, audit records and shared clips in memory.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using AuditData;
using CentralServer.Audit;
using Ri.Rpc.Managed;
using VideoSharing;
using VMS;

namespace CentralServer.StandIn
{
	/// <summary>
	/// A central server in this process, reached through <see cref="ServerConnection"/> by the host name it was started
	/// with. It starts holding the built-in objects only; every change gets the next configuration version, an audit
	/// record (where the journal has an event for the object type) and a notice to the admin sessions.
	/// </summary>
	public class StandInServer
	{
		private static readonly Dictionary<string, StandInServer> Servers = new Dictionary<string, StandInServer>(StringComparer.OrdinalIgnoreCase);

		/// <summary>
		/// The class of each object type, as the contracts define them.
		/// </summary>
		private static readonly Dictionary<CSObjectTypes, Type> Classes = typeof(CSObject).Assembly.GetTypes()
			.Where(x => typeof(CSObject).IsAssignableFrom(x) && !x.IsAbstract && x.GetConstructor(Type.EmptyTypes) != null)
			.ToDictionary(x => ((ICSObject)Activator.CreateInstance(x)).ObjectType);

		private readonly object _lock = new object();
		private readonly Dictionary<int, (ICSObject Object, int Version)> _objects = new Dictionary<int, (ICSObject, int)>();
		private readonly List<(RemovedObject Object, int Version)> _removed = new List<(RemovedObject, int)>();
		private readonly List<AuditRecord> _records = new List<AuditRecord>();
		private readonly List<SharedClip> _clips = new List<SharedClip>();
		private readonly List<AdminSession> _sessions = new List<AdminSession>();
		private int _version = 1;
		private int _lastId = Specification.LastSystemObjectId;
		private int _lastConnectionId;

		private StandInServer(string host, string adminPassword)
		{
			Add(new Server { Id = BuiltInResources.CenralServerId, Title = host, SystemId = Guid.NewGuid().ToString() });
			Add(new User { Id = BuiltInResources.AdminUserId, Title = "admin", Password = adminPassword, Enabled = true });
			Add(new UserGroup { Id = BuiltInResources.AdminstratorsGroupId, Title = "Administrators" });
			Add(new User { Id = BuiltInResources.AnonymousUserId, Title = "anonymous" });
			Add(new ServerStorage { Id = BuiltInResources.DefaultStorageId, Title = "Default", ServerId = BuiltInResources.CenralServerId });
			Add(new ServerStorage { Id = BuiltInResources.DisabledStorageId, Title = "Disabled", ServerId = BuiltInResources.CenralServerId });
			Add(new ServerStorage { Id = BuiltInResources.FallbackStorageId, Title = "Fallback", ServerId = BuiltInResources.CenralServerId });
			Add(new ServerStorage { Id = BuiltInResources.ReadOnlyStorageId, Title = "Read only", ServerId = BuiltInResources.CenralServerId });
			Add(new Event { Id = BuiltInResources.GlobalEventId, Title = "Global event" });
			Add(new Event { Id = BuiltInResources.UserButtonEventId, Title = "User button clicked" });
			var core = new RpcLocalCore();
			core.RegisterStub(Guid.Empty, Stub_IVideoSharingAdmin.CreateStub(new VideoSharingAdmin(_clips)));
			VideoSharing = core;
		}

		/// <summary>
		/// The device models of the drivers the server has (none until the host adds them).
		/// </summary>
		public List<DeviceModel> DeviceModels { get; } = new List<DeviceModel>();

		internal IRpcTransport VideoSharing { get; }

		/// <summary>
		/// The control panel admin service; it hosts no interface (the first commit has no stub for it).
		/// </summary>
		internal IRpcTransport ControlPanels { get; } = new RpcLocalCore();

		/// <summary>
		/// Starts a server reached by the host name; its built-in user "admin" has the given password.
		/// </summary>
		public static StandInServer Start(string host, string adminPassword)
		{
			var server = new StandInServer(host, adminPassword);
			lock (Servers)
			{
				Servers[host] = server;
			}
			return server;
		}

		internal static StandInServer Find(string host)
		{
			lock (Servers)
			{
				return host != null && Servers.TryGetValue(host, out var server) ? server : null;
			}
		}

		/// <summary>
		/// Shares a clip, as a client sharing video would; the clip gets the next clip id.
		/// </summary>
		public void ShareClip(SharedClip clip)
		{
			lock (_clips)
			{
				clip.Id = _clips.Count == 0 ? 1 : _clips.Max(x => x.Id) + 1;
				_clips.Add(clip);
			}
		}

		internal Server GetCentralServer()
		{
			lock (_lock)
			{
				return (Server)_objects[BuiltInResources.CenralServerId].Object.Clone();
			}
		}

		internal ServerErrorCode LogIn(string userName, string password, out User user, out int connectionId)
		{
			lock (_lock)
			{
				connectionId = ++_lastConnectionId;
				user = _objects.Values.Select(x => x.Object).OfType<User>()
					.FirstOrDefault(x => x.Enabled && x.Title == userName && x.Password == password);
				var code = user == null ? ServerErrorCode.LogonFailure : ServerErrorCode.Success;
				Audit(user == null ? EventType.ServerUnsuccessfulLogin : EventType.UserLogIn, user, connectionId, user?.Id ?? 0, userName, (int)code);
				return code;
			}
		}

		internal void ChangePassword(User user, int connectionId, string password)
		{
			lock (_lock)
			{
				var held = (User)_objects[user.Id].Object;
				held.Password = password;
				_objects[user.Id] = (held, ++_version);
				Audit(EventType.ServerClientPasswordChanged, user, connectionId, user.Id, user.Title, 0);
			}
			Notify();
		}

		internal void Open(AdminSession session)
		{
			lock (_sessions)
			{
				_sessions.Add(session);
			}
		}

		internal void Close(AdminSession session)
		{
			lock (_sessions)
			{
				_sessions.Remove(session);
			}
		}

		/// <summary>
		/// The objects of the requested types changed after the version given for each, and those removed since.
		/// </summary>
		internal ObjectResult GetObjects(ObjectRequest request)
		{
			lock (_lock)
			{
				var result = new ObjectResult { Version = _version };
				foreach (var pair in request.Versions)
				{
					result.ListDictionary[pair.Key] = ToList(pair.Key, _objects.Values.Where(x => x.Object.ObjectType == pair.Key && x.Version > pair.Value).Select(x => x.Object));
					result.RemovedObjects.AddRange(_removed.Where(x => x.Object.Type == pair.Key && x.Version > pair.Value).Select(x => x.Object));
				}
				return result;
			}
		}

		/// <summary>
		/// The given resources themselves; with object types, the objects of those types that belong to the resources
		/// (their ResourceId); without resources, all objects of the types.
		/// </summary>
		internal ObjectResult GetObjects(ObjectRequestEx request)
		{
			lock (_lock)
			{
				var result = new ObjectResult { Version = _version };
				var ids = new HashSet<int>(request.Resources.Select(x => x.Id));
				var all = _objects.Values.Select(x => x.Object).ToList();
				if (request.ObjectTypes.Count == 0)
				{
					var found = all.Where(x => ids.Contains(x.Id) && request.Resources.Any(r => r.Id == x.Id && (r.ObjectType == x.ObjectType || r.ObjectType == CSObjectTypes.Resource)));
					foreach (var group in found.GroupBy(x => x.ObjectType))
						result.ListDictionary[group.Key] = ToList(group.Key, group);
					return result;
				}
				foreach (var type in request.ObjectTypes)
				{
					var ofType = all.Where(x => x.ObjectType == type);
					if (ids.Count > 0)
						ofType = ofType.Where(x => ids.Contains((int?)x.GetType().GetProperty("ResourceId")?.GetValue(x) ?? 0));
					result.ListDictionary[type] = ToList(type, ofType);
				}
				return result;
			}
		}

		/// <summary>
		/// Applies each request as a whole or not at all: creates (new ids for the temporary negative ones, also where
		/// other objects of the request refer to them), updates and deletes.
		/// </summary>
		internal List<UpdateResult> UpdateObjects(DatabaseType databaseType, List<UpdateRequest> requests, User user, int connectionId)
		{
			var results = new List<UpdateResult>();
			var changed = false;
			lock (_lock)
			{
				foreach (var request in requests)
				{
					var result = new UpdateResult { ErrorCode = (int)Check(request) };
					results.Add(result);
					if (result.ErrorCode != 0)
						continue;

					_version++;
					changed = true;
					foreach (var item in request.UpdateRequestObjects.Where(x => x.OperationType == RequestOperationType.Create))
						result.Map[item.CSObject.Id] = ++_lastId;
					foreach (var item in request.UpdateRequestObjects)
					{
						var id = result.Map.TryGetValue(item.CSObject.Id, out var newId) ? newId : item.CSObject.Id;
						if (item.OperationType == RequestOperationType.Delete)
						{
							var held = _objects[id].Object;
							_objects.Remove(id);
							_removed.Add((new RemovedObject { Id = id, Type = held.ObjectType }, _version));
							Audit(held, "Deleted", "Deleted", user, connectionId);
							continue;
						}
						var copy = (ICSObject)item.CSObject.Clone();
						copy.Id = id;
						copy.DatabaseType = databaseType;
						foreach (var property in copy.GetType().GetProperties().Where(x => x.PropertyType == typeof(int) && x.CanWrite && x.Name != "Id" && x.Name.EndsWith("Id")))
						{
							if (result.Map.TryGetValue((int)property.GetValue(copy), out var mapped))
								property.SetValue(copy, mapped);
						}
						_objects[id] = (copy, _version);
						if (item.OperationType == RequestOperationType.Create)
							Audit(copy, "Added", "Created", user, connectionId);
						else
							Audit(copy, "Modified", "Changed", user, connectionId);
					}
				}
			}
			if (changed)
				Notify();
			return results;
		}

		internal AuditRecordsResponse GetRecords(AuditRecordsRequest request)
		{
			lock (_lock)
			{
				return new AuditRecordsResponse { Records = _records.ToList() };
			}
		}

		private ServerErrorCode Check(UpdateRequest request)
		{
			foreach (var item in request.UpdateRequestObjects)
			{
				var csObject = item.CSObject;
				_objects.TryGetValue(csObject.Id, out var held);
				switch (item.OperationType)
				{
					case RequestOperationType.Create when csObject.Id >= 0:
						return ServerErrorCode.InvalidArgument;
					case RequestOperationType.Update when held.Object == null || held.Object.ObjectType != csObject.ObjectType:
					case RequestOperationType.Delete when held.Object == null || held.Object.ObjectType != csObject.ObjectType:
						return ServerErrorCode.NotFound;
					case RequestOperationType.Delete when held.Object.IsSystemObject:
						return ServerErrorCode.AccessDenied;
				}
				if (item.OperationType != RequestOperationType.Delete && (!Classes.TryGetValue(csObject.ObjectType, out var type) || !type.IsInstanceOfType(csObject)))
					return ServerErrorCode.InvalidArgument;
			}
			return ServerErrorCode.Success;
		}

		private void Add(ICSObject csObject)
		{
			_objects[csObject.Id] = (csObject, _version);
		}

		/// <exception cref="CSException">The server has no objects of the type.</exception>
		private static object ToList(CSObjectTypes type, IEnumerable<ICSObject> objects)
		{
			if (!Classes.TryGetValue(type, out var objectClass))
				throw new CSException((int)ServerErrorCode.InvalidArgument);
			var list = (IList)Activator.CreateInstance(typeof(List<>).MakeGenericType(objectClass));
			foreach (var csObject in objects)
				list.Add(csObject.Clone());
			return list;
		}

		/// <summary>
		/// Records a change of an object under the journal's event for its type ("ServerUserConfigurationAdded",
		/// else "UserCreated"); types the journal has no event for are not recorded.
		/// </summary>
		private void Audit(ICSObject csObject, string configurationVerb, string verb, User user, int connectionId)
		{
			var name = csObject.ObjectType.ToString();
			if (Enum.TryParse("Server" + name + "Configuration" + configurationVerb, out EventType eventType) || Enum.TryParse(name + verb, out eventType))
			{
				Audit(eventType, user, connectionId, csObject.Id, (csObject as IResource)?.Title, 0);
			}
		}

		private void Audit(EventType eventType, User user, int connectionId, int resourceId, string resourceTitle, int result)
		{
			_records.Add(new AuditRecord
			{
				EventId = (int)eventType,
				UserId = user?.Id ?? 0,
				UserName = user?.Title,
				ResourceId1 = resourceId,
				ResourceTitle1 = resourceTitle,
				Date1 = DateTime.UtcNow.ToOADate(),
				ConnectionId = connectionId,
				Result = result
			});
		}

		private void Notify()
		{
			int version;
			List<AdminSession> sessions;
			lock (_lock)
			{
				version = _version;
			}
			lock (_sessions)
			{
				sessions = _sessions.ToList();
			}
			foreach (var session in sessions)
				session.OnConfigurationChanged(version);
		}

		/// <summary>
		/// The video sharing service over the clips the server keeps.
		/// </summary>
		private sealed class VideoSharingAdmin : IVideoSharingAdmin
		{
			private readonly List<SharedClip> _clips;

			public VideoSharingAdmin(List<SharedClip> clips)
			{
				_clips = clips;
			}

			public void GetClips(int clipIdFrom, int maxCount, out List<SharedClip> clips, out bool countExceeded)
			{
				lock (_clips)
				{
					var from = _clips.Where(x => x.Id >= clipIdFrom).OrderBy(x => x.Id).ToList();
					clips = from.Take(maxCount).ToList();
					countExceeded = from.Count > maxCount;
				}
			}

			public void RemoveClips(List<int> idArray)
			{
				lock (_clips)
				{
					_clips.RemoveAll(x => idArray.Contains(x.Id));
				}
			}
		}
	}
}
