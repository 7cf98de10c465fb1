/*
 * Defines the concrete configuration objects, each of which only passes its own CSObjectTypes
 * value to the base constructor. Classes on CSResource also get title, folder and version, while
 * those on CSObject are plain items kept by id. The added properties are mostly ids that link to
 * other objects, such as ServerId, ParentId or ResourceId. Because CSObject serializes every
 * instance field by reflection, a property added here enters the byte form with no further code.
 */
using System;

namespace CentralServer
{
	/// <summary>
	/// SystemId and Key are strings, so a Clone shares them, but since strings are immutable a
	/// change to one object never shows in the other.
	/// </summary>
	public class Server : CSResource
	{
		public Server() : base(CSObjectTypes.Server)
		{
		}

		public string SystemId { get; set; }

		public string Key { get; set; }
	}

	public class ServerGroup : CSResource
	{
		public ServerGroup() : base(CSObjectTypes.ServerGroup)
		{
		}
	}

	/// <summary>
	/// A user is a resource: Title, FolderId and the version come from CSResource, and the rest is
	/// added here. Password is a plain string field and is written with the other fields by
	/// SerializeToByteArray.
	/// </summary>
	public class User : CSResource
	{
		public User() : base(CSObjectTypes.User)
		{
		}

		public string EMail { get; set; }

		public bool Enabled { get; set; }

		public string FullName { get; set; }

		public string Password { get; set; }
	}

	public class UserGroup : CSResource
	{
		public UserGroup() : base(CSObjectTypes.UserGroup)
		{
		}
	}

	public class UserGroupLdap : CSResource
	{
		public UserGroupLdap() : base(CSObjectTypes.UserGroupLdap)
		{
		}
	}

	/// <summary>
	/// Every field here is a value type or a string, so the shallow Clone gives a fully independent
	/// copy.
	/// </summary>
	public class Device : CSResource
	{
		public Device() : base(CSObjectTypes.Device)
		{
		}

		public int ParentId { get; set; }

		public int ModelId { get; set; }

		public string Host { get; set; }

		public int Port { get; set; }

		public string Username { get; set; }

		public string Password { get; set; }

		/// <summary>
		/// ConfigFlags is an enum, so serialization writes it as its text form rather than its
		/// number.
		/// </summary>
		public DeviceModelCapabilities ConfigFlags { get; set; }
	}

	public class DeviceGroup : CSResource
	{
		public DeviceGroup() : base(CSObjectTypes.DeviceGroup)
		{
		}
	}

	/// <summary>
	/// A channel keeps both ServerId and ParentId; neither of them, nor Index, is checked here, so
	/// any int, even 0 or a negative one, is accepted.
	/// </summary>
	public class DeviceChannel : CSResource
	{
		public DeviceChannel() : base(CSObjectTypes.DeviceChannel)
		{
		}

		public int ServerId { get; set; }

		public int ParentId { get; set; }

		public int Index { get; set; }

		public bool IsEnabled { get; set; }

		/// <summary>
		/// The Guid goes through the default arm of Write and is stored as its string form.
		/// </summary>
		public Guid SourceGuid { get; set; }

		/// <summary>
		/// Three separate storage ids, one each for the main, sub and edge stream; each is a plain
		/// int and no link is checked here.
		/// </summary>
		public int MainStorageId { get; set; }

		public int SubStreamStorageId { get; set; }

		public int EdgeStreamStorageId { get; set; }
	}

	public class DeviceChannelGroup : CSResource
	{
		public DeviceChannelGroup() : base(CSObjectTypes.DeviceChannelGroup)
		{
		}
	}

	public class RecordingProfile : CSResource
	{
		public RecordingProfile() : base(CSObjectTypes.RecordingProfile)
		{
		}
	}

	/// <summary>
	/// RecordingConfig links a recording profile and a schedule only by their ids.
	/// </summary>
	public class RecordingConfig : CSResource
	{
		public RecordingConfig() : base(CSObjectTypes.RecordingConfig)
		{
		}

		public int RecordingProfileId { get; set; }

		public int ScheduleId { get; set; }
	}

	/// <summary>
	/// RecordingSchedule and EventSchedule each point at a UserCalendar through UserCalendarId.
	/// </summary>
	public class RecordingSchedule : CSResource
	{
		public RecordingSchedule() : base(CSObjectTypes.RecordingSchedule)
		{
		}

		public int UserCalendarId { get; set; }
	}

	/// <summary>
	/// A CSObject, not a resource: it has no title or folder and is tied to its owner only through
	/// ResourceId.
	/// </summary>
	public class RecordingScheduleItem : CSObject
	{
		public RecordingScheduleItem() : base(CSObjectTypes.RecordingScheduleItem)
		{
		}

		public int ResourceId { get; set; }

		public int RecordingProfileResourceId { get; set; }
	}

	public class Layout : CSResource
	{
		public Layout() : base(CSObjectTypes.Layout)
		{
		}
	}

	public class LayoutGroup : CSResource
	{
		public LayoutGroup() : base(CSObjectTypes.LayoutGroup)
		{
		}
	}

	public class LayoutTemplate : CSResource
	{
		public LayoutTemplate() : base(CSObjectTypes.LayoutTemplate)
		{
		}
	}

	/// <summary>
	/// Event and Action both carry a ResourceParameterId int, and EventActionRule below refers to
	/// both of them by id.
	/// </summary>
	public class Event : CSResource
	{
		public Event() : base(CSObjectTypes.Event)
		{
		}

		public int SourceId { get; set; }

		public int ResourceParameterId { get; set; }
	}

	public class Action : CSResource
	{
		public Action() : base(CSObjectTypes.Action)
		{
		}

		public ActionTypes ActionType { get; set; }

		public int TargetId { get; set; }

		public int ResourceParameterId { get; set; }
	}

	/// <summary>
	/// A plain CSObject made only of int ids naming a server, source, target, event, action, action
	/// parameter, condition and schedule; it holds no object references, so Clone copies it fully.
	/// </summary>
	public class EventActionRule : CSObject
	{
		public EventActionRule() : base(CSObjectTypes.EventActionRule)
		{
		}

		public int ServerId { get; set; }

		public int SourceId { get; set; }

		public int TargetId { get; set; }

		public int EventId { get; set; }

		public int ActionId { get; set; }

		public int ActionParameterId { get; set; }

		public int ConditionId { get; set; }

		public int ScheduleId { get; set; }
	}

	public class EventCondition : CSResource
	{
		public EventCondition() : base(CSObjectTypes.EventCondition)
		{
		}

		public int ServerId { get; set; }
	}

	public class EventSchedule : CSResource
	{
		public EventSchedule() : base(CSObjectTypes.EventSchedule)
		{
		}

		public int UserCalendarId { get; set; }
	}

	public class EventScheduleItem : CSObject
	{
		public EventScheduleItem() : base(CSObjectTypes.EventScheduleItem)
		{
		}

		public int ResourceId { get; set; }
	}

	public class GlobalEvent : CSResource
	{
		public GlobalEvent() : base(CSObjectTypes.GlobalEvent)
		{
		}
	}

	public class Map : CSResource
	{
		public Map() : base(CSObjectTypes.Map)
		{
		}
	}

	public class GeoMap : CSResource
	{
		public GeoMap() : base(CSObjectTypes.GeoMap)
		{
		}
	}

	public class MapGroup : CSResource
	{
		public MapGroup() : base(CSObjectTypes.MapGroup)
		{
		}
	}

	/// <summary>
	/// MapItem holds two resource ids, ResourceId and LinkedResourceId, and as a CSObject it has no
	/// title of its own.
	/// </summary>
	public class MapItem : CSObject
	{
		public MapItem() : base(CSObjectTypes.MapItem)
		{
		}

		public int ResourceId { get; set; }

		public int LinkedResourceId { get; set; }
	}

	public class MailServer : CSResource
	{
		public MailServer() : base(CSObjectTypes.MailServer)
		{
		}
	}

	public class FailoverCluster : CSResource
	{
		public FailoverCluster() : base(CSObjectTypes.FailoverCluster)
		{
		}
	}

	public class Network : CSResource
	{
		public Network() : base(CSObjectTypes.Network)
		{
		}
	}

	public class VisualGroup : CSResource
	{
		public VisualGroup() : base(CSObjectTypes.VisualGroup)
		{
		}
	}

	public class VideoWall : CSResource
	{
		public VideoWall() : base(CSObjectTypes.VideoWall)
		{
		}
	}

	public class VideoWallGroup : CSResource
	{
		public VideoWallGroup() : base(CSObjectTypes.VideoWallGroup)
		{
		}
	}

	public class UserButton : CSResource
	{
		public UserButton() : base(CSObjectTypes.UserButton)
		{
		}
	}

	public class UserButtonGroup : CSResource
	{
		public UserButtonGroup() : base(CSObjectTypes.UserButtonGroup)
		{
		}
	}

	/// <summary>
	/// Relation links two objects by ParentId and ChildId and carries nothing else of its own.
	/// </summary>
	public class Relation : CSObject
	{
		public Relation() : base(CSObjectTypes.Relation)
		{
		}

		public int ParentId { get; set; }

		public int ChildId { get; set; }
	}

	public class Connection : CSObject
	{
		public Connection() : base(CSObjectTypes.Connection)
		{
		}
	}

	public class ExternalService : CSResource
	{
		public ExternalService() : base(CSObjectTypes.ExternalService)
		{
		}

		public int ParentId { get; set; }
	}

	public class ExternalServiceGroup : CSResource
	{
		public ExternalServiceGroup() : base(CSObjectTypes.ExternalServiceGroup)
		{
		}
	}

	/// <summary>
	/// Its Type property is a SharedChannelTypes value of its own; the object's kind is still
	/// ObjectType from the base.
	/// </summary>
	public class SharedChannel : CSObject
	{
		public SharedChannel() : base(CSObjectTypes.SharedChannel)
		{
		}

		public int SourceId { get; set; }

		public SharedChannelTypes Type { get; set; }
	}

	public class DataSource : CSResource
	{
		public DataSource() : base(CSObjectTypes.DataSource)
		{
		}

		public int ServerId { get; set; }

		public int ProfileId { get; set; }
	}

	/// <summary>
	/// DataSourceProfile points at a database by DatabaseId, and DataSource points at a server and
	/// a profile.
	/// </summary>
	public class DataSourceProfile : CSResource
	{
		public DataSourceProfile() : base(CSObjectTypes.DataSourceProfile)
		{
		}

		public int DatabaseId { get; set; }
	}

	public class UserProfile : CSObject
	{
		public UserProfile() : base(CSObjectTypes.UserProfile)
		{
		}

		public int ResourceId { get; set; }
	}

	/// <summary>
	/// The class name and the type differ: a SoftwareCounter reports CSObjectTypes.Counter, and its
	/// resource Type is that value cast.
	/// </summary>
	public class SoftwareCounter : CSResource
	{
		public SoftwareCounter() : base(CSObjectTypes.Counter)
		{
		}

		public int ServerId { get; set; }
	}

	public class VcaCounter : CSResource
	{
		public VcaCounter() : base(CSObjectTypes.VcaCounter)
		{
		}

		public int ParentId { get; set; }
	}

	public class ReportConfig : CSResource
	{
		/// <summary>
		/// Likewise reports CSObjectTypes.Report, not a type named after the class.
		/// </summary>
		public ReportConfig() : base(CSObjectTypes.Report)
		{
		}
	}

	public class AccessControlConfig : CSResource
	{
		public AccessControlConfig() : base(CSObjectTypes.AccessControlConfig)
		{
		}

		public int ServerId { get; set; }
	}

	/// <summary>
	/// DoorConfig refers to an AccessControlConfig through AccessControlId, and that config in turn
	/// names its server.
	/// </summary>
	public class DoorConfig : CSResource
	{
		public DoorConfig() : base(CSObjectTypes.DoorConfig)
		{
		}

		public int AccessControlId { get; set; }
	}

	public class SecurityZoneConfig : CSResource
	{
		public SecurityZoneConfig() : base(CSObjectTypes.SecurityZoneConfig)
		{
		}
	}

	public class SecurityPartitionConfig : CSResource
	{
		public SecurityPartitionConfig() : base(CSObjectTypes.SecurityPartitionConfig)
		{
		}
	}

	public class SecurityOutputConfig : CSResource
	{
		public SecurityOutputConfig() : base(CSObjectTypes.SecurityOutputConfig)
		{
		}
	}

	public class BolidOrionConfig : CSResource
	{
		public BolidOrionConfig() : base(CSObjectTypes.BolidOrionConfig)
		{
		}
	}

	public class OpcClientConfig : CSResource
	{
		public OpcClientConfig() : base(CSObjectTypes.OpcClientConfig)
		{
		}

		public int ServerId { get; set; }
	}

	public class HttpsCertificate : CSObject
	{
		public HttpsCertificate() : base(CSObjectTypes.HttpsCertificate)
		{
		}
	}

	public class StorageDirectory : CSObject
	{
		public StorageDirectory() : base(CSObjectTypes.StorageDirectory)
		{
		}
	}

	public class ChannelItem : CSObject
	{
		public ChannelItem() : base(CSObjectTypes.ChannelItem)
		{
		}
	}

	public class Indicator : CSResource
	{
		public Indicator() : base(CSObjectTypes.Indicator)
		{
		}

		public int ServerId { get; set; }
	}

	/// <summary>
	/// Variable, like VcaCounter and ExternalService, keeps only a ParentId beyond the resource
	/// fields.
	/// </summary>
	public class Variable : CSResource
	{
		public Variable() : base(CSObjectTypes.Variable)
		{
		}

		public int ParentId { get; set; }
	}

	public class ClientUnit : CSResource
	{
		/// <summary>
		/// Every ClientUnit reports ClientUnit_WebPage, since the type is fixed here and ObjectType
		/// has no setter.
		/// </summary>
		public ClientUnit() : base(CSObjectTypes.ClientUnit_WebPage)
		{
		}
	}

	public class ClientUnitGroup : CSResource
	{
		public ClientUnitGroup() : base(CSObjectTypes.ClientUnitGroup)
		{
		}
	}

	public class Tag : CSObject
	{
		public Tag() : base(CSObjectTypes.Tag)
		{
		}
	}

	public class SubjectLpr : CSObject
	{
		public SubjectLpr() : base(CSObjectTypes.SubjectLpr)
		{
		}
	}

	public class SubjectFr : CSObject
	{
		public SubjectFr() : base(CSObjectTypes.SubjectFr)
		{
		}
	}

	public class AuthNotification : CSResource
	{
		public AuthNotification() : base(CSObjectTypes.AuthNotification)
		{
		}
	}

	public class OAuth2AuthProvider : CSResource
	{
		public OAuth2AuthProvider() : base(CSObjectTypes.OAuth2AuthProvider)
		{
		}
	}

	/// <summary>
	/// MqttClient and ModbusClient each belong to a server through ServerId, as GsmModem and
	/// OpcClientConfig do.
	/// </summary>
	public class MqttClient : CSResource
	{
		public MqttClient() : base(CSObjectTypes.MqttClient)
		{
		}

		public int ServerId { get; set; }
	}

	public class ModbusClient : CSResource
	{
		public ModbusClient() : base(CSObjectTypes.ModbusClient)
		{
		}

		public int ServerId { get; set; }
	}

	public class TimeSeriesDatabase : CSResource
	{
		public TimeSeriesDatabase() : base(CSObjectTypes.TimeSeriesDatabase)
		{
		}
	}

	public class DataChannel : CSResource
	{
		public DataChannel() : base(CSObjectTypes.DataChannel)
		{
		}
	}

	public class DataChannelGroup : CSResource
	{
		public DataChannelGroup() : base(CSObjectTypes.DataChannelGroup)
		{
		}
	}

	public class UserCalendar : CSResource
	{
		public UserCalendar() : base(CSObjectTypes.UserCalendar)
		{
		}
	}

	public class QuickAccessItem : CSObject
	{
		public QuickAccessItem() : base(CSObjectTypes.QuickAccessItem)
		{
		}
	}

	public class OnvifServer : CSResource
	{
		public OnvifServer() : base(CSObjectTypes.OnvifServer)
		{
		}
	}

	public class OnvifServerChannel : CSObject
	{
		public OnvifServerChannel() : base(CSObjectTypes.OnvifServerChannel)
		{
		}
	}

	public class ResourceIcon : CSObject
	{
		public ResourceIcon() : base(CSObjectTypes.ResourceIcon)
		{
		}
	}

	public class ControlPanel : CSResource
	{
		public ControlPanel() : base(CSObjectTypes.ControlPanel)
		{
		}
	}

	public class ControlPanelItem : CSObject
	{
		public ControlPanelItem() : base(CSObjectTypes.ControlPanelItem)
		{
		}
	}

	public class ControlPanelGroup : CSResource
	{
		public ControlPanelGroup() : base(CSObjectTypes.ControlPanelGroup)
		{
		}
	}

	/// <summary>
	/// Folder is a resource like the others, so it has a FolderId of its own.
	/// </summary>
	public class Folder : CSResource
	{
		public Folder() : base(CSObjectTypes.Folder)
		{
		}
	}

	/// <summary>
	/// Both folder relation classes are plain CSObjects with no fields beyond id, type and
	/// database.
	/// </summary>
	public class UserFolderRelation : CSObject
	{
		public UserFolderRelation() : base(CSObjectTypes.UserFolderRelation)
		{
		}
	}

	public class ResourceFolderRelation : CSObject
	{
		public ResourceFolderRelation() : base(CSObjectTypes.ResourceFolderRelation)
		{
		}
	}
}
