/*
 * Turns a loaded configuration into migration objects and hands them to the migration context.
 * Fill first records the source server, then ReadSource builds one list: a temporary server, each
 * device with a model object of its own, and then the channels, groups, users and group-membership
 * relations. New IDs come from the context's shared IdGenerator, so the order in which the list is
 * built decides which ID each object gets. GetWarnings, HasWarnings and HasResources only read the
 * configuration.
 */
using System.Collections.Generic;
using System.Linq;
using Garvanex.Data;
using Garvanex.Migration.SourceObjects;
using CentralServer;

namespace Garvanex.Migration.SourceDataProviders.Xml
{
	public class XmlSourceDataProvider : ISourceDataProvider
	{
		private readonly Configuration _configuration;
		private readonly MigrationContext _migrationContext;

		public XmlSourceDataProvider(MigrationContext migrationContext, Configuration configuration)
		{
			_migrationContext = migrationContext;
			_configuration = configuration;
		}

		/// <summary>
		/// The source server is stored before any objects are added, and ReadSource finishes the
		/// whole list before the first AddSource call.
		/// </summary>
		public void Fill()
		{
			_migrationContext.MigrationData.SourceServer = GetSourceServer();

			foreach (var source in ReadSource())
			{
				_migrationContext.AddSource(source);
			}
		}

		private IList<ICSObject> ReadSource()
		{
			var result = new List<ICSObject>();

			// Every device is parented to this temporary server. Its generated ID is mapped to the
			// current session's server ID in TargetServerMap, so it stands for the target server.
			var tempServer = new CentralServer.Server
				{
					Id = _migrationContext.IdGenerator.GetNextId(),
					Title = "Temp server"
				};

			_migrationContext.TargetServerMap[tempServer.Id] = _migrationContext.Session.Server.Id;
			result.Add(tempServer);

			foreach (var sourceDevice in GetDevices())
			{
				sourceDevice.Device.ParentId = tempServer.Id;
			
				// Each device gets a new model object with a freshly generated ID, even when
				// several devices share the same source model. The source model's own Id is not
				// copied here.
				var deviceModel = new DeviceModelWrapper(_migrationContext.IdGenerator.GetNextId(),
					sourceDevice.SourceModelInfo.Title, sourceDevice.SourceModelInfo.Driver, sourceDevice.SourceModelInfo.Vendor, 0, 0);

				sourceDevice.Device.ModelId = deviceModel.Id;

				result.Add(sourceDevice.Device);
				result.Add(deviceModel);
			}

			// AddRange enumerates the lazy iterators in this order. Relation IDs are therefore
			// generated after all device and model IDs.
			result.AddRange(GetChannels());
			result.AddRange(GetDeviceGroups());
			result.AddRange(GetChannelGroups());
			result.AddRange(GetUsers());
			result.AddRange(GetUserGroups());

			result.AddRange(GetRelations());
			result.AddRange(GetPermissions());

			return result;
		}

		public CentralServer.Server GetSourceServer()
		{
			var cfgServer = _configuration.SourceServer;
			// If the configuration has no source server, the result is null, and Fill stores that
			// null.
			if (cfgServer == null) return null;
			return new CentralServer.Server
				{
					Id = cfgServer.Id,
					Title = cfgServer.Title
				};
		}

		private IEnumerable<SourceDevice> GetDevices()
		{
			foreach (var device in _configuration.Devices)
			{
				yield return new SourceDevice()
				{
					Device = new CentralServer.Device()
						{
							Id = device.Id,
							Title = device.Title,

							Host = device.Host,
							Port = device.Port,
							Username = device.Username,
							Password = device.Password
						},
					SourceModelInfo = new SourceModelInfo()
						{
							Id = device.Model.Id,
							Title = device.Model.Title,
							Driver = device.Model.Driver,
							Vendor = device.Model.Vendor
						}
				};
			}
		}

		private IEnumerable<DeviceChannel> GetChannels()
		{
			foreach (var device in _configuration.Devices)
			{
				foreach (var channel in device.Channels)
				{
					yield return new DeviceChannel()
						{
							Id = channel.Id,
							Title = channel.Title,

							Index = channel.Index,

							ParentId = device.Id,
							IsEnabled = channel.Enabled,
							SourceGuid = channel.SourceGuid
						};
				}
			}

			// Orphan channels keep the default ParentId because they have no device to point at.
			foreach (var channel in _configuration.OrphanChannels)
			{
				yield return new DeviceChannel()
					{
						Id = channel.Id,
						Title = channel.Title,

						Index = channel.Index,

						IsEnabled = channel.Enabled,
						SourceGuid = channel.SourceGuid
					};
			}
		}

		private IEnumerable<DeviceGroup> GetDeviceGroups()
		{
			foreach (var group in _configuration.DeviceGroups)
			{
				yield return new DeviceGroup
				{
					Id = group.Id,
					Title = group.Title,
				};
			}
		}

		private IEnumerable<DeviceChannelGroup> GetChannelGroups()
		{
			foreach (var group in _configuration.ChannelGroups)
			{
				yield return new DeviceChannelGroup
					{
						Id = group.Id,
						Title = group.Title,
					};
			}
		}

		private IEnumerable<CentralServer.User> GetUsers()
		{
			foreach (var user in _configuration.Users)
			{
				// The user's login name becomes the Title.
				yield return new CentralServer.User
				{
					Id = user.Id,
					Title = user.LoginName,
					EMail = user.Email,
					Enabled = user.Enabled,
					FullName = user.FullName,
					Password = user.Password,
				};
			}
		}

		private IEnumerable<UserGroup> GetUserGroups()
		{
			foreach (var group in _configuration.UserGroups)
			{
				yield return new UserGroup
				{
					Id = group.Id,
					Title = group.Title,
				};
			}
		}

		private IEnumerable<CentralServer.Relation> GetRelations()
		{
			// SelectMany takes the Group overload of GetRelations as a method group. Device
			// groups, channel groups and user groups are expanded in that order.
			foreach (var relation in _configuration.DeviceGroups.SelectMany(GetRelations))
				yield return relation;

			foreach (var relation in _configuration.ChannelGroups.SelectMany(GetRelations))
				yield return relation;

			foreach (var relation in _configuration.UserGroups.SelectMany(GetRelations))
				yield return relation;
		}

		private IEnumerable<CentralServer.Permission> GetPermissions()
		{
			yield break;
		}

		/// <summary>
		/// Yields one relation for each member ID in the order listed. For example, group 5 with
		/// members [7, 9] yields (5→7) and (5→9), each with a new generated ID. A null MemberList
		/// yields nothing.
		/// </summary>
		private IEnumerable<CentralServer.Relation> GetRelations(Group group)
		{
			if (group.MemberList != null)
				foreach (int childId in group.MemberList)
					yield return new CentralServer.Relation {	ParentId = group.Id, ChildId = childId, Id = _migrationContext.IdGenerator.GetNextId() };
		}

		public IEnumerable<SourceWarning> GetWarnings()
		{
			// A warning is raised whenever the configuration holds any permissions.
			if (_configuration.Permissions.Any())
			{
				yield return new SourceWarning { Text = "All user permissions will be ignored during the import. You will have to setup all permissions after the import." };
			}

			foreach (var warning in _configuration.Warnings)
			{
				yield return new SourceWarning { Text = warning.Text };
			}
		}

		public bool HasWarnings()
		{
			// Any stops at the first warning it finds, so the remaining configuration warnings are
			// not read.
			return GetWarnings().Any();
		}

		public bool HasResources()
		{
			// Returns true as soon as any collection it checks is non-empty. The order of the
			// checks does not change the result.
			if (_configuration.Devices.Any()) return true;
			if (_configuration.DeviceGroups.Any()) return true;
			if (_configuration.OrphanChannels.Any()) return true;
			
			if (_configuration.DeviceGroups.Any()) return true;
			if (_configuration.ChannelGroups.Any()) return true;
			
			if (_configuration.Users.Any()) return true;
			if (_configuration.UserGroups.Any()) return true;
			
			return false;
		}
	}
}
