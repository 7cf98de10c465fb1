/*
 * Builds the per-kind metadata record for stored objects: CreateInfo maps each CSObjectTypes value
 * to a new CsObjectInfo holding its CLR type, icon, localized singular and plural names, database
 * placement and behaviour flags. The private constructor sets shared defaults, computes IsResource
 * by reflection and IsColorSource from the kind, and prepares a lazily built index list; the
 * factory's object initializers then override defaults for single kinds. CreateEntityMap later
 * closes EntityMap<> over the stored type and hands it that index list, which is built on first
 * use. GetEditViewType and GetEditViewModelType resolve UI types per object through optional
 * delegates, falling back to the configured defaults.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using CentralServer;
using Garvanex.Data.Properties;
using Action = CentralServer.Action;

namespace Garvanex.Data
{
	/// <summary>
	/// Instances can only be obtained through CreateInfo because the sole constructor is private;
	/// the factory returns a fresh object on every call, so two calls for the same kind give two
	/// distinct instances with separate lazy index lists.
	/// </summary>
	public class CsObjectInfo
	{
		/// <summary>
		/// Built at most once per instance, on the first CreateEntityMap call; after that the same
		/// list object is passed to every entity map this info creates.
		/// </summary>
		private readonly Lazy<IList<IIndexInfo>> _indexInfos;

		/// <summary>
		/// The initializer value is always overwritten in the constructor by CheckColorSource, so
		/// it is true only for the six kinds listed there.
		/// </summary>
		public bool IsColorSource { get; set; } = false;

		/// <summary>
		/// Never assigned in this class, so it stays null unless a caller sets it after CreateInfo.
		/// </summary>
		public List<CsObjectCreationParameters> CreationParameters { get; set; }
		/// <summary>
		/// Assigned in the constructor before the Enum.IsDefined check, but if that check fails the
		/// constructor throws and the object never reaches a caller.
		/// </summary>
		public CSObjectTypes CsObjectType { get; private set; }
		/// <summary>
		/// Most kinds get only Config; the Resource kind gets Config and Status, while Tag,
		/// SubjectLpr and SubjectFr get only Status.
		/// </summary>
		public DatabaseType[] DatabaseTypes { get; set; }
		/// <summary>
		/// Fallback returned by GetEditViewType when GetEditViewTypeDelegate is null or returns
		/// null; not set by the factory, so it is null until a caller assigns it.
		/// </summary>
		public Type DefaultViewType { get; set; }

		/// <summary>
		/// Fallback returned by GetEditViewModelType under the same rule as DefaultViewType; also
		/// left null by the factory.
		/// </summary>
		public Type DefaultViewModelType { get; set; }
		/// <summary>
		/// Optional per-object chooser; returning null is allowed and makes GetEditViewType use
		/// DefaultViewType.
		/// </summary>
		public Func<ICSObject, Type> GetEditViewTypeDelegate { get; set; }
		/// <summary>
		/// Optional per-object chooser for the view-model type; a null result falls back to
		/// DefaultViewModelType.
		/// </summary>
		public Func<ICSObject, Type> GetEditViewModelTypeDelegate { get; set; }
		public ImageType ImageType { get; set; }

		/// <summary>
		/// Set to true in the constructor, and no factory branch overrides it, so every info from
		/// CreateInfo starts cacheable.
		/// </summary>
		public bool IsCacheable { get; set; }
		/// <summary>
		/// True by default; the factory sets it false for EventScheduleItem, MapItem, BinaryData,
		/// DeviceModel, ChannelItem, OnvifServerChannel and ControlPanelItem.
		/// </summary>
		public bool IsRequestSupported { get; set; }
		/// <summary>
		/// Comes from the factory's isConfigDb argument: false for DeviceModel, Tag, SubjectLpr and
		/// SubjectFr, true for the rest. DeviceModel still lists Config in DatabaseTypes, so the
		/// two values are not kept in step.
		/// </summary>
		public bool IsConfigDb { get; private set; }
		/// <summary>
		/// True only where the factory passes isGroup, which it does for the group kinds such as
		/// ServerGroup, UserGroup, ClientUnitGroup and UserGroupLdap.
		/// </summary>
		public bool IsGroup { get; private set; }
		/// <summary>
		/// Defaults to IsResource; object initializers run after the constructor, so Layout is
		/// forced to false and ServerStorage and ExternalDatabase to true whatever IsResource is.
		/// </summary>
		public bool IsNewAllowed { get; set; }
		/// <summary>
		/// Get-only and fixed at construction from CheckResourceType, so the lazy index builder and
		/// IsNewAllowed see the same value.
		/// </summary>
		public bool IsResource { get; }
		/// <summary>
		/// Set only for UserGroup and UserGroupLdap, where it rejects the built-in administrator
		/// account; null for every other kind.
		/// </summary>
		public Func<IResource, bool> MemberPredicate { get; set; }
		/// <summary>
		/// Localized singular name taken from the resources; null for Policies.
		/// </summary>
		public string Name { get; private set; }
		public string NewItemCommandTitle { get; set; }
		/// <summary>
		/// Receives the plural resource string that the factory passes as tableName, not a
		/// separately defined name; null for Policies, and Relation, ResourceFolderRelation and
		/// UserFolderRelation all get the same value.
		/// </summary>
		public string TableName { get; private set; }
		/// <summary>
		/// Not always named like the kind: DeviceModel maps to DeviceModelWrapper, Counter to
		/// SoftwareCounter, Report to ReportConfig and ClientUnit_WebPage to ClientUnit.
		/// </summary>
		public Type Type { get; }
		/// <summary>
		/// Closes the open EntityMap&lt;&gt; over Type and calls the constructor that takes the
		/// index list, which forces the lazy builder on the first call. MakeGenericType throws if
		/// Type breaks EntityMap's generic constraints, and Activator throws MissingMethodException
		/// if no constructor accepts that argument.
		/// </summary>
		public IEntityMap CreateEntityMap()
		{
			var entityMapType = typeof(EntityMap<>).MakeGenericType(Type);
			return (IEntityMap)Activator.CreateInstance(entityMapType, _indexInfos.Value);
		}

		/// <summary>
		/// Reachable only from CreateInfo; it sets the shared defaults, and the factory's object
		/// initializers change single properties after it returns.
		/// </summary>
		private CsObjectInfo(CSObjectTypes csObjectTypes, Type type, ImageType imageType, string name, string tableName, bool isConfigDb, bool isGroup, DatabaseType[] databaseTypes)
		{
			CsObjectType = csObjectTypes;
			// Rejects a value not named in CSObjectTypes, such as an out-of-range integer cast to
			// the enum, with a plain Exception rather than an ArgumentException.
			if (!Enum.IsDefined(typeof(CSObjectTypes), csObjectTypes))
			{
				throw new Exception("Unsupported type");
			}
			Name = name;
			TableName = tableName;
			Type = type;
			// Must be set before IsNewAllowed below, which copies it, and before the lazy builder,
			// which reads it; because the property is get-only, a later change is impossible.
			IsResource = CheckResourceType(type);
			// These two defaults are written here so that the factory's object initializers, which
			// run afterwards, can switch them off per kind.
			IsCacheable = true;
			IsRequestSupported = true;
			ImageType = imageType;
			IsNewAllowed = IsResource;
			IsConfigDb = isConfigDb;
			IsGroup = isGroup;
			DatabaseTypes = databaseTypes;
			// Recomputed from the kind, so the property initializer's false only stands when
			// CheckColorSource returns false.
			IsColorSource = CheckColorSource(csObjectTypes);

			// The Lazy<T>(Func<T>) constructor uses thread-safe ExecutionAndPublication mode, so
			// concurrent first calls to CreateEntityMap run this builder once and share one list.
			_indexInfos = new Lazy<IList<IIndexInfo>>(() =>
				{
					var indexes = new List<IIndexInfo>();

					// Only resource types other than the base Resource class get an index. For
					// example, a type implementing IResource, such as Server if it does, gets one
					// Title index, while the Resource kind itself and non-resource kinds get an
					// empty list.
					if (IsResource && type != typeof(Resource))
					{
						// Declares an index named Title over IResource whose key for each entity
						// comes from its Title property; CreateIndex supplies a new Index<int,
						// string> each time it is invoked.
						indexes.Add(new IndexInfo<IResource, string>
						{
							Name = "Title",
							ValueGetter = x => x.Title,
							CreateIndex = () => new Index<int, string>()
						});
					}

					// Returns an empty list, not null, when no index applies, so EntityMap always
					// receives a list.
					return indexes;
				});
		}

		/// <summary>
		/// Each case passes its own enum constant to the constructor, so CsObjectType always
		/// matches the requested kind. A value with no case falls through to the final return null,
		/// and callers must check for it.
		/// </summary>
		public static CsObjectInfo CreateInfo(CSObjectTypes csObjectTypes)
		{
			switch (csObjectTypes)
			{
				case CSObjectTypes.Server:
					return new CsObjectInfo(CSObjectTypes.Server, typeof(Server), ImageType.Server,
						Resources.CSObjectTypes_Server_Name, Resources.Plurals_Servers, true, false, new DatabaseType[] { DatabaseType.Config });

				case CSObjectTypes.ServerGroup:
					return new CsObjectInfo(CSObjectTypes.ServerGroup, typeof(ServerGroup), ImageType.ServerGroup,
						Resources.CSObjectTypes_ServerGroup_Name, Resources.Plurals_Server_groups, true, true, new DatabaseType[] { DatabaseType.Config });

				case CSObjectTypes.User:
					return new CsObjectInfo(CSObjectTypes.User, typeof(User), ImageType.User,
						Resources.CSObjectTypes_User_Name, Resources.Plurals_Users, true, false, new DatabaseType[] { DatabaseType.Config });

				case CSObjectTypes.UserGroup:
					return new CsObjectInfo(CSObjectTypes.UserGroup, typeof(UserGroup), ImageType.UserGroup,
						Resources.CSObjectTypes_UserGroup_Name, Resources.Plurals_User_groups, true, true, new DatabaseType[] { DatabaseType.Config })
					{
						// Keeps every member except the built-in administrator account; the same
						// predicate is repeated for UserGroupLdap.
						MemberPredicate = x => x.Id != SystemId.BuiltInAdministratorAccount
					};

				case CSObjectTypes.DeviceChannel:
					return new CsObjectInfo(CSObjectTypes.DeviceChannel, typeof(DeviceChannel), ImageType.Channel,
						Resources.CSObjectTypes_DeviceChannel_Name, Resources.Plurals_Channels, true, false, new DatabaseType[] { DatabaseType.Config });

				case CSObjectTypes.DeviceChannelGroup:
					return new CsObjectInfo(CSObjectTypes.DeviceChannelGroup, typeof(DeviceChannelGroup), ImageType.ChannelGroup,
						Resources.CSObjectTypes_DeviceChannelGroup_Name, Resources.Plurals_Channel_groups, true, true, new DatabaseType[] { DatabaseType.Config });

				case CSObjectTypes.Device:
					return new CsObjectInfo(CSObjectTypes.Device, typeof(Device), ImageType.Device,
						Resources.CSObjectTypes_Device_Name, Resources.Plurals_Devices, true, false, new DatabaseType[] { DatabaseType.Config });

				case CSObjectTypes.DeviceGroup:
					return new CsObjectInfo(CSObjectTypes.DeviceGroup, typeof(DeviceGroup), ImageType.DeviceGroup,
						Resources.CSObjectTypes_DeviceGroup_Name, Resources.Plurals_Device_groups, true, true, new DatabaseType[] { DatabaseType.Config });

				case CSObjectTypes.RecordingProfile:
					return new CsObjectInfo(CSObjectTypes.RecordingProfile, typeof(RecordingProfile), ImageType.RecordingProfile,
						Resources.CSObjectTypes_RecordingProfile_Name, Resources.Plurals_Recording_profiles, true, false, new DatabaseType[] { DatabaseType.Config });

				case CSObjectTypes.RecordingConfig:
					return new CsObjectInfo(CSObjectTypes.RecordingConfig, typeof(RecordingConfig), ImageType.Recording,
						Resources.CSObjectTypes_RecordingConfig_Name, Resources.Plurals_Recording_configurations, true, false, new DatabaseType[] { DatabaseType.Config });

				case CSObjectTypes.RecordingSchedule:
					return new CsObjectInfo(CSObjectTypes.RecordingSchedule, typeof(RecordingSchedule), ImageType.RecordingSchedule,
						Resources.CSObjectTypes_RecordingSchedule_Name, Resources.Plurals_Recording_schedules, true, false, new DatabaseType[] { DatabaseType.Config });

				case CSObjectTypes.RecordingScheduleItem:
					return new CsObjectInfo(CSObjectTypes.RecordingScheduleItem, typeof(RecordingScheduleItem), ImageType.Nil,
						Resources.CSObjectTypes_RecordingScheduleItem_Name, Resources.Plurals_Recording_schedule_items, true, false, new DatabaseType[] { DatabaseType.Config });

				case CSObjectTypes.Layout:
					return new CsObjectInfo(CSObjectTypes.Layout, typeof(Layout), ImageType.Layout,
						Resources.CSObjectTypes_Layout_Name, Resources.Plurals_Layouts, true, false, new DatabaseType[] { DatabaseType.Config })
					{
						// Overrides the IsResource-based default, so new layouts cannot be created
						// through this metadata even if Layout is a resource.
						IsNewAllowed = false
					};

				case CSObjectTypes.LayoutGroup:
					return new CsObjectInfo(CSObjectTypes.LayoutGroup, typeof(LayoutGroup), ImageType.LayoutGroup,
						Resources.CSObjectTypes_LayoutGroup_Name, Resources.Plurals_Layout_groups, true, true, new DatabaseType[] { DatabaseType.Config });

				case CSObjectTypes.Event:
					return new CsObjectInfo(CSObjectTypes.Event, typeof(Event), ImageType.Event,
						Resources.CSObjectTypes_Event_Name, Resources.Plurals_Events, true, false, new DatabaseType[] { DatabaseType.Config });

				case CSObjectTypes.Action:
					return new CsObjectInfo(CSObjectTypes.Action, typeof(Action), ImageType.Action,
						Resources.CSObjectTypes_Action_Name, Resources.Plurals_Actions, true, false, new DatabaseType[] { DatabaseType.Config });

				case CSObjectTypes.EventCondition:
					return new CsObjectInfo(CSObjectTypes.EventCondition, typeof(EventCondition), ImageType.EventCondition,
						Resources.CSObjectTypes_EventCondition_Name, Resources.Plurals_Event_conditions, true, false, new DatabaseType[] { DatabaseType.Config });

				case CSObjectTypes.EventSchedule:
					return new CsObjectInfo(CSObjectTypes.EventSchedule, typeof(EventSchedule), ImageType.EventSchedule,
						Resources.CSObjectTypes_EventSchedule_Name, Resources.Plurals_Event_scheduels, true, false, new DatabaseType[] { DatabaseType.Config });

				case CSObjectTypes.EventScheduleItem:
					return new CsObjectInfo(CSObjectTypes.EventScheduleItem, typeof(EventScheduleItem), ImageType.Nil,
						Resources.CSObjectTypes_EventScheduleItem_Name, Resources.Plurals_Event_schedule_items, true, false, new DatabaseType[] { DatabaseType.Config })
					{
						// Same pattern as the other child-item kinds: the object stays storable
						// but IsRequestSupported is turned off.
						IsRequestSupported = false
					};

				case CSObjectTypes.GlobalEvent:
					return new CsObjectInfo(CSObjectTypes.GlobalEvent, typeof(GlobalEvent), ImageType.GlobalEvent,
						Resources.CSObjectTypes_GlobalEvent_Name, Resources.Plurals_Global_events, true, false, new DatabaseType[] { DatabaseType.Config });

				case CSObjectTypes.Map:
					return new CsObjectInfo(CSObjectTypes.Map, typeof(Map), ImageType.Map,
						Resources.CSObjectTypes_Map_Name, Resources.Plurals_Maps, true, false, new DatabaseType[] { DatabaseType.Config });

				case CSObjectTypes.GeoMap:
					return new CsObjectInfo(CSObjectTypes.GeoMap, typeof(GeoMap), ImageType.GeoMap,
						Resources.CSObjectTypes_GeoMap_Name, Resources.Plurals_GeoMaps, true, false, new DatabaseType[] { DatabaseType.Config });

				case CSObjectTypes.MapItem:
					return new CsObjectInfo(CSObjectTypes.MapItem, typeof(MapItem), ImageType.Nil,
						Resources.CSObjectTypes_MapItem_Name, Resources.Plurals_Map_items, true, false, new DatabaseType[] { DatabaseType.Config })
					{
						IsRequestSupported = false
					};

				case CSObjectTypes.MapGroup:
					return new CsObjectInfo(CSObjectTypes.MapGroup, typeof(MapGroup), ImageType.MapGroup,
						Resources.CSObjectTypes_MapGroup_Name, Resources.Plurals_Map_groups, true, true, new DatabaseType[] { DatabaseType.Config });

				case CSObjectTypes.BinaryData:
					return new CsObjectInfo(CSObjectTypes.BinaryData, typeof(BinaryData), ImageType.Nil,
						Resources.CSObjectTypes_BinaryData_Name, Resources.Plurals_Binary_data_objects, true, false, new DatabaseType[] { DatabaseType.Config })
					{
						IsRequestSupported = false
					};

				case CSObjectTypes.MailServer:
					return new CsObjectInfo(CSObjectTypes.MailServer, typeof(MailServer), ImageType.MailServer,
						Resources.CSObjectTypes_MailServer_Name, Resources.Plurals_Mail_servers, true, false, new DatabaseType[] { DatabaseType.Config });

				case CSObjectTypes.LayoutTemplate:
					return new CsObjectInfo(CSObjectTypes.LayoutTemplate, typeof(LayoutTemplate), ImageType.LayoutTemplate,
						Resources.CSObjectTypes_LayoutTemplate_Name, Resources.Plurals_Layout_templates, true, false, new DatabaseType[] { DatabaseType.Config });

				case CSObjectTypes.FailoverCluster:
					return new CsObjectInfo(CSObjectTypes.FailoverCluster, typeof(FailoverCluster), ImageType.FailoverCluster,
						Resources.CSObjectTypes_FailoverCluster_Name, Resources.Plurals_FailoverClusters, true, false, new DatabaseType[] { DatabaseType.Config });

				case CSObjectTypes.Network:
					return new CsObjectInfo(CSObjectTypes.Network, typeof(Network), ImageType.Network,
						Resources.CSObjectTypes_Network_Name, Resources.Plurals_Networks, true, false, new DatabaseType[] { DatabaseType.Config });

				case CSObjectTypes.VisualGroup:
					return new CsObjectInfo(CSObjectTypes.VisualGroup, typeof(VisualGroup), ImageType.VisualGroup,
						Resources.CSObjectTypes_VisualGroup_Name, Resources.Plurals_VisualGroups, true, true, new DatabaseType[] { DatabaseType.Config });

				case CSObjectTypes.VideoWall:
					return new CsObjectInfo(CSObjectTypes.VideoWall, typeof(VideoWall), ImageType.VideoWall,
						Resources.CSObjectTypes_VideoWall_Name, Resources.Plurals_Videowalls, true, false, new DatabaseType[] { DatabaseType.Config });

				case CSObjectTypes.VideoWallGroup:
					return new CsObjectInfo(CSObjectTypes.VideoWallGroup, typeof(VideoWallGroup), ImageType.VideoWallGroup,
						Resources.CSObjectTypes_VideoWallGroup_Name, Resources.Plurals_Videowall_groups, true, true, new DatabaseType[] { DatabaseType.Config });

				case CSObjectTypes.UserButton:
					return new CsObjectInfo(CSObjectTypes.UserButton, typeof(UserButton), ImageType.UserButton,
						Resources.CSObjectTypes_UserButton_Name, Resources.Plurals_User_buttons, true, false, new DatabaseType[] { DatabaseType.Config });

				case CSObjectTypes.UserButtonGroup:
					return new CsObjectInfo(CSObjectTypes.UserButtonGroup, typeof(UserButtonGroup), ImageType.UserButtonGroup,
						Resources.CSObjectTypes_UserButtonGroup_Name, Resources.Plurals_User_button_groups, true, true, new DatabaseType[] { DatabaseType.Config });

				case CSObjectTypes.Resource:
					// The only kind stored in both Config and Status; because its type is Resource
					// itself, the lazy builder gives it no Title index.
					return new CsObjectInfo(CSObjectTypes.Resource, typeof(Resource), ImageType.Nil,
						Resources.CSObjectTypes_Resource_Name, Resources.Plurals_Resources, true, false, new DatabaseType[] { DatabaseType.Config, DatabaseType.Status });

				case CSObjectTypes.Relation:
					return new CsObjectInfo(CSObjectTypes.Relation, typeof(Relation), ImageType.Nil,
						Resources.CSObjectTypes_Relation_Name, Resources.Plurals_Relations, true, false, new DatabaseType[] { DatabaseType.Config });

				case CSObjectTypes.Permission:
					return new CsObjectInfo(CSObjectTypes.Permission, typeof(Permission), ImageType.Nil,
						Resources.CSObjectTypes_Permission_Name, Resources.Plurals_Permissions, true, false, new DatabaseType[] { DatabaseType.Config });

				case CSObjectTypes.Connection:
					return new CsObjectInfo(CSObjectTypes.Connection, typeof(Connection), ImageType.Nil,
						Resources.CSObjectTypes_Connection_Name, Resources.Plurals_Connections, true, false, new DatabaseType[] { DatabaseType.Config });

				case CSObjectTypes.DeviceModel:
					// Passes isConfigDb false while still listing DatabaseType.Config, and also
					// disables requests; it is the only non-config kind that is not Status-only.
					return new CsObjectInfo(CSObjectTypes.DeviceModel, typeof(DeviceModelWrapper), ImageType.Device,
						Resources.CSObjectTypes_DeviceModel_Name, Resources.Plurals_DeviceModels, false, false, new DatabaseType[] { DatabaseType.Config })
					{
						IsRequestSupported = false
					};

				case CSObjectTypes.EventActionRule:
					return new CsObjectInfo(CSObjectTypes.EventActionRule, typeof(EventActionRule), ImageType.Rule,
						Resources.CSObjectTypes_EventActionRule_Name, Resources.Plurals_Rules, true, false, new DatabaseType[] { DatabaseType.Config });

				case CSObjectTypes.ServerStorage:
					return new CsObjectInfo(CSObjectTypes.ServerStorage, typeof(ServerStorage), ImageType.ServerStorage,
						Resources.CSObjectTypes_ServerStorage_Name, Resources.Plurals_ServerStorages, true, false, new DatabaseType[] { DatabaseType.Config })
					{
						// Forced to true after the constructor, so new items are allowed even if
						// ServerStorage does not implement IResource.
						IsNewAllowed = true
					};

				case CSObjectTypes.UserGroupLdap:
					return new CsObjectInfo(CSObjectTypes.UserGroupLdap, typeof(UserGroupLdap), ImageType.UserGroupLdap,
						Resources.CSObjectTypes_UserGroupLdap_Name, Resources.Plurals_UserGroupLdaps, true, true, new DatabaseType[] { DatabaseType.Config })
					{
						// Same exclusion as UserGroup, so the built-in administrator account is
						// filtered out of LDAP group members too.
						MemberPredicate = x => x.Id != SystemId.BuiltInAdministratorAccount
					};

				case CSObjectTypes.ExternalService:
					return new CsObjectInfo(CSObjectTypes.ExternalService, typeof(ExternalService), ImageType.ExternalService,
						Resources.CSObjectTypes_ExternalService_Name, Resources.Plurals_ExternalServices, true, false, new DatabaseType[] { DatabaseType.Config });

				case CSObjectTypes.ExternalServiceGroup:
					return new CsObjectInfo(CSObjectTypes.ExternalServiceGroup, typeof(ExternalServiceGroup), ImageType.ExternalServiceGroup,
						Resources.CSObjectTypes_ExternalServiceGroup_Name, Resources.Plurals_ExternalServiceGroups, true, true, new DatabaseType[] { DatabaseType.Config });

				case CSObjectTypes.Policies:
					// Has no localized names: Name and TableName both stay null, so code that
					// displays or looks up by them must handle null here.
					return new CsObjectInfo(CSObjectTypes.Policies, typeof(Policies), ImageType.Nil,
						null, null, true, false, new DatabaseType[] { DatabaseType.Config });

				case CSObjectTypes.SharedChannel:
					return new CsObjectInfo(CSObjectTypes.SharedChannel, typeof(SharedChannel), ImageType.SharedChannel,
						Resources.CSObjectTypes_SharedChannel_Name, Resources.Plurals_SharedChannels, true, false, new DatabaseType[] { DatabaseType.Config });

				case CSObjectTypes.DataSource:
					return new CsObjectInfo(CSObjectTypes.DataSource, typeof(DataSource), ImageType.DataSource,
						Resources.CSObjectTypes_DataSource_Name, Resources.Plurals_DataSources, true, false, new DatabaseType[] { DatabaseType.Config });

				case CSObjectTypes.DataSourceProfile:
					return new CsObjectInfo(CSObjectTypes.DataSourceProfile, typeof(DataSourceProfile), ImageType.DataSourceProfile,
						Resources.CSObjectTypes_DataSourceProfile_Name, Resources.Plurals_DataSourceProfiles, true, false, new DatabaseType[] { DatabaseType.Config });

				case CSObjectTypes.UserProfile:
					return new CsObjectInfo(CSObjectTypes.UserProfile, typeof(UserProfile), ImageType.UserProfile,
						Resources.CSObjectTypes_UserProfile_Name, Resources.Plurals_UserProfiles, true, false, new DatabaseType[] { DatabaseType.Config });

				case CSObjectTypes.Counter:
					// The kind is Counter but the stored type is SoftwareCounter; VcaCounter below
					// keeps a matching type name.
					return new CsObjectInfo(CSObjectTypes.Counter, typeof(SoftwareCounter), ImageType.Counter,
						Resources.CSObjectTypes_Counter_Name, Resources.Plurals_Counters, true, false, new DatabaseType[] { DatabaseType.Config });

				case CSObjectTypes.VcaCounter:
					return new CsObjectInfo(CSObjectTypes.VcaCounter, typeof(VcaCounter), ImageType.VcaCounter,
						Resources.CSObjectTypes_VcaCounter_Name, Resources.Plurals_VcaCounters, true, false, new DatabaseType[] { DatabaseType.Config });

				case CSObjectTypes.Report:
					return new CsObjectInfo(CSObjectTypes.Report, typeof(ReportConfig), ImageType.Report,
						Resources.CSObjectTypes_Report_Name, Resources.Plurals_Reports, true, false, new DatabaseType[] { DatabaseType.Config });

				case CSObjectTypes.AccessControlConfig:
					return new CsObjectInfo(CSObjectTypes.AccessControlConfig, typeof(AccessControlConfig), ImageType.AccessControl,
						Resources.CSObjectTypes_AccessControlConfig_Name, Resources.Plurals_AccessControlConfigurations, true, false, new DatabaseType[] { DatabaseType.Config });

				case CSObjectTypes.DoorConfig:
					return new CsObjectInfo(CSObjectTypes.DoorConfig, typeof(DoorConfig), ImageType.Door,
						Resources.CSObjectTypes_Door_Name, Resources.Plurals_Doors, true, false, new DatabaseType[] { DatabaseType.Config });
				case CSObjectTypes.SecurityZoneConfig:
					return new CsObjectInfo(CSObjectTypes.SecurityZoneConfig, typeof(SecurityZoneConfig), ImageType.Zone,
						Resources.CSObjectTypes_Zone_Name, Resources.Plurals_Zones, true, false, new DatabaseType[] { DatabaseType.Config });
				case CSObjectTypes.SecurityPartitionConfig:
					return new CsObjectInfo(CSObjectTypes.SecurityPartitionConfig, typeof(SecurityPartitionConfig), ImageType.Partition,
						Resources.CSObjectTypes_Partition_Name, Resources.Plurals_Partitions, true, false, new DatabaseType[] { DatabaseType.Config });
				case CSObjectTypes.SecurityOutputConfig:
					return new CsObjectInfo(CSObjectTypes.SecurityOutputConfig, typeof(SecurityOutputConfig), ImageType.Output,
						Resources.CSObjectTypes_Output_Name, Resources.Plurals_Outputs, true, false, new DatabaseType[] { DatabaseType.Config });

				case CSObjectTypes.BolidOrionConfig:
					// Reuses the AccessControl icon, but unlike AccessControlConfig it is not in
					// CheckColorSource, so IsColorSource is false.
					return new CsObjectInfo(CSObjectTypes.BolidOrionConfig, typeof(BolidOrionConfig), ImageType.AccessControl,
						Resources.CSObjectTypes_BolidOrionConfig_Name, Resources.Plurals_BolidOrionConfigurations, true, false, new DatabaseType[] { DatabaseType.Config });

				case CSObjectTypes.OpcClientConfig:
					return new CsObjectInfo(CSObjectTypes.OpcClientConfig, typeof(OpcClientConfig), ImageType.Opc,
						Resources.CSObjectTypes_OpcClientConfig_Name, Resources.Plurals_OpcClientConfigurations, true, false, new DatabaseType[] { DatabaseType.Config });

				case CSObjectTypes.HttpsCertificate:
					return new CsObjectInfo(CSObjectTypes.HttpsCertificate, typeof(HttpsCertificate), ImageType.Certificate,
						Resources.CSObjectTypes_HttpsCertificate_Name, Resources.Plurals_HttpsCertificates, true, false, new DatabaseType[] { DatabaseType.Config });

				case CSObjectTypes.StorageDirectory:
					return new CsObjectInfo(CSObjectTypes.StorageDirectory, typeof(StorageDirectory), ImageType.Folder,
						Resources.CSObjectTypes_StorageDirectory_Name, Resources.Plurals_StorageDirectories, true, false, new DatabaseType[] { DatabaseType.Config });

				case CSObjectTypes.ChannelItem:
					return new CsObjectInfo(CSObjectTypes.ChannelItem, typeof(ChannelItem), ImageType.Channel,
						Resources.CSObjectTypes_ChannelItem_Name, Resources.Plurals_Channel_items, true, false, new DatabaseType[] { DatabaseType.Config })
					{
						IsRequestSupported = false
					};

				case CSObjectTypes.Indicator:
					return new CsObjectInfo(CSObjectTypes.Indicator, typeof(Indicator), ImageType.Indicator,
						Resources.CSObjectTypes_Indicator_Name, Resources.Plurals_Indicators, true, false, new DatabaseType[] { DatabaseType.Config });

				case CSObjectTypes.Variable:
					return new CsObjectInfo(CSObjectTypes.Variable, typeof(Variable), ImageType.Variable,
						Resources.CSObjectTypes_Variable_Name, Resources.Plurals_Variables, true, false, new DatabaseType[] { DatabaseType.Config });

				case CSObjectTypes.ExternalDatabase:
					return new CsObjectInfo(CSObjectTypes.ExternalDatabase, typeof(ExternalDatabase), ImageType.Database,
						Resources.CSObjectTypes_ExternalDatabase_Name, Resources.Plurals_ExternalDatabases, true, false, new DatabaseType[] { DatabaseType.Config })
					{
						// Forced to true in the same way as ServerStorage, independent of
						// IsResource.
						IsNewAllowed = true
					};

				case CSObjectTypes.ClientUnit_WebPage:
					return new CsObjectInfo(CSObjectTypes.ClientUnit_WebPage, typeof(ClientUnit), ImageType.ClientUnit,
						Resources.CSObjectTypes_ClientUnit_WebPage_Name, Resources.Plurals_WebPages, true, false, new DatabaseType[] { DatabaseType.Config });

				case CSObjectTypes.Tag:
					// Tag, SubjectLpr and SubjectFr are the only kinds stored only in the Status
					// database and marked as not config.
					return new CsObjectInfo(CSObjectTypes.Tag, typeof(Tag), ImageType.Tag,
						Resources.CSObjectTypes_Tag_Name, Resources.Plurals_Tags, false, false, new DatabaseType[] { DatabaseType.Status });

				case CSObjectTypes.SubjectLpr:
					return new CsObjectInfo(CSObjectTypes.SubjectLpr, typeof(SubjectLpr), ImageType.SubjectLpr,
						Resources.CSObjectTypes_SubjectLpr_Name, Resources.Plurals_SubjectsLpr, false, false, new DatabaseType[] { DatabaseType.Status });

				case CSObjectTypes.SubjectFr:
					return new CsObjectInfo(CSObjectTypes.SubjectFr, typeof(SubjectFr), ImageType.SubjectFr,
						Resources.CSObjectTypes_SubjectFr_Name, Resources.Plurals_SubjectsFr, false, false, new DatabaseType[] { DatabaseType.Status });

				case CSObjectTypes.AuthNotification:
					return new CsObjectInfo(CSObjectTypes.AuthNotification, typeof(AuthNotification), ImageType.AuthNotification,
						Resources.CSObjectTypes_AuthNotification_Name, Resources.Plurals_AuthNotifications, true, false, new DatabaseType[] { DatabaseType.Config });

				case CSObjectTypes.OAuth2AuthProvider:
					// Shares the AuthNotification icon with the previous case but has its own
					// names.
					return new CsObjectInfo(CSObjectTypes.OAuth2AuthProvider, typeof(OAuth2AuthProvider), ImageType.AuthNotification,
						Resources.CSObjectTypes_OAuthAuthenticationProvider_Name, Resources.Plurals_AuthProviders, true, false, new DatabaseType[] { DatabaseType.Config });

				case CSObjectTypes.GsmModem:
					return new CsObjectInfo(CSObjectTypes.GsmModem, typeof(GsmModem), ImageType.GsmModem,
						Resources.CSObjectTypes_GsmModem_Name, Resources.Plurals_GsmModems, true, false, new DatabaseType[] { DatabaseType.Config });

				case CSObjectTypes.MqttClient:
					return new CsObjectInfo(CSObjectTypes.MqttClient, typeof(MqttClient), ImageType.MqttClient,
						Resources.CSObjectTypes_MqttClient_Name, Resources.Plurals_MqttClients, true, false, new DatabaseType[] { DatabaseType.Config });

				case CSObjectTypes.ModbusClient:
					return new CsObjectInfo(CSObjectTypes.ModbusClient, typeof(ModbusClient), ImageType.Modbus,
						Resources.CSObjectTypes_ModbusClient_Name, Resources.Plurals_ModbusClients, true, false, new DatabaseType[] { DatabaseType.Config });

				case CSObjectTypes.TimeSeriesDatabase:
					return new CsObjectInfo(CSObjectTypes.TimeSeriesDatabase, typeof(TimeSeriesDatabase), ImageType.TimeSeriesDatabase,
						Resources.CSObjectTypes_TimeSeriesDatabase_Name, Resources.Plurals_TimeSeriesDatabases, true, false, new DatabaseType[] { DatabaseType.Config });

				case CSObjectTypes.DataChannel:
					return new CsObjectInfo(CSObjectTypes.DataChannel, typeof(DataChannel), ImageType.DataChannel,
						Resources.CSObjectTypes_DataChannel_Name, Resources.Plurals_DataChannels, true, false, new DatabaseType[] { DatabaseType.Config });

				case CSObjectTypes.DataChannelGroup:
					return new CsObjectInfo(CSObjectTypes.DataChannelGroup, typeof(DataChannelGroup), ImageType.DataChannelGroup,
						Resources.CSObjectTypes_DataChannelGroup_Name, Resources.Plurals_DataChannelGroups, true, true, new DatabaseType[] { DatabaseType.Config });

				case CSObjectTypes.UserCalendar:
					return new CsObjectInfo(CSObjectTypes.UserCalendar, typeof(UserCalendar), ImageType.UserCalendar,
						Resources.CSObjectTypes_UserCalendar_Name, Resources.Plurals_UserCalendars, true, false, new DatabaseType[] { DatabaseType.Config });

				case CSObjectTypes.QuickAccessItem:
					return new CsObjectInfo(CSObjectTypes.QuickAccessItem, typeof(QuickAccessItem), ImageType.QuickAccessItem,
						Resources.CSObjectTypes_QuickAccessItem_Name, Resources.Plurals_QuickAccessItems, true, false, new DatabaseType[] { DatabaseType.Config });

				case CSObjectTypes.OnvifServer:
					return new CsObjectInfo(CSObjectTypes.OnvifServer, typeof(OnvifServer), ImageType.OnvifServer,
						Resources.CSObjectTypes_OnvifServer_Name, Resources.Plurals_OnvifServers, true, false, new DatabaseType[] { DatabaseType.Config });

				case CSObjectTypes.OnvifServerChannel:
					return new CsObjectInfo(CSObjectTypes.OnvifServerChannel, typeof(OnvifServerChannel), ImageType.Channel,
						Resources.CSObjectTypes_OnvifServerChannel_Name, Resources.Plurals_OnvifServerChannels, true, false, new DatabaseType[] { DatabaseType.Config })
					{
						IsRequestSupported = false
					};

				case CSObjectTypes.ResourceIcon:
					return new CsObjectInfo(CSObjectTypes.ResourceIcon, typeof(ResourceIcon), ImageType.Nil,
						Resources.CSObjectTypes_ResourceIcon_Name, Resources.Plurals_ResourceIcons, true, false, new DatabaseType[] { DatabaseType.Config });

				case CSObjectTypes.ControlPanel:
					return new CsObjectInfo(CSObjectTypes.ControlPanel, typeof(ControlPanel), ImageType.ControlPanel,
						Resources.CSObjectTypes_ControlPanel_Name, Resources.Plurals_ControlPanels, true, false, new DatabaseType[] { DatabaseType.Config });

				case CSObjectTypes.ControlPanelItem:
					return new CsObjectInfo(CSObjectTypes.ControlPanelItem, typeof(ControlPanelItem), ImageType.Nil,
						Resources.CSObjectTypes_ControlPanelItem_Name, Resources.Plurals_ControlPanel_items, true, false, new DatabaseType[] { DatabaseType.Config })
					{
						IsRequestSupported = false
					};

				case CSObjectTypes.ControlPanelGroup:
					return new CsObjectInfo(CSObjectTypes.ControlPanelGroup, typeof(ControlPanelGroup), ImageType.ControlPanelGroup,
						Resources.CSObjectTypes_ControlPanelGroup_Name, Resources.Plurals_ControlPanel_groups, true, true, new DatabaseType[] { DatabaseType.Config });

				case CSObjectTypes.ClientUnitGroup:
					// Uses the Crosslink group resource strings for its names rather than
					// ClientUnit ones.
					return new CsObjectInfo(CSObjectTypes.ClientUnitGroup, typeof(ClientUnitGroup), ImageType.ClientUnitGroup,
						Resources.CSObjectTypes_CrosslinkGroup_Name, Resources.Plurals_Crosslink_groups, true, true, new DatabaseType[] { DatabaseType.Config });

				case CSObjectTypes.Folder:
					return new CsObjectInfo(CSObjectTypes.Folder, typeof(Folder), ImageType.ResourceFolder,
						Resources.CSObjectTypes_Folder_Name, Resources.Plurals_Folders, true, false, new DatabaseType[] { DatabaseType.Config });

				case CSObjectTypes.ResourceFolderRelation:
					// Shares both resource strings with Relation, so Name and TableName cannot
					// tell these relation kinds apart; use CsObjectType instead.
					return new CsObjectInfo(CSObjectTypes.ResourceFolderRelation, typeof(ResourceFolderRelation), ImageType.Nil,
						Resources.CSObjectTypes_Relation_Name, Resources.Plurals_Relations, true, false, new DatabaseType[] { DatabaseType.Config });

				case CSObjectTypes.UserFolderRelation:
					return new CsObjectInfo(CSObjectTypes.UserFolderRelation, typeof(UserFolderRelation), ImageType.Nil,
						Resources.CSObjectTypes_Relation_Name, Resources.Plurals_Relations, true, false, new DatabaseType[] { DatabaseType.Config });

				case CSObjectTypes.ScheduledPermission:
					return new CsObjectInfo(CSObjectTypes.ScheduledPermission, typeof(ScheduledPermission), ImageType.ScheduledPermission,
						Resources.CSObjectTypes_ScheduledPermission_Name, Resources.Plurals_ScheduledPermissions, true, false, new DatabaseType[] { DatabaseType.Config });
			}

			// Reached for any value with no case above, including those that pass Enum.IsDefined,
			// so a newly added enum member yields null until a case is written.
			return null;
		}

		/// <summary>
		/// Asks the delegate first; a null delegate or a null result gives DefaultViewType, and if
		/// both are unset the result is null.
		/// </summary>
		public Type GetEditViewType(ICSObject csObject)
		{
			return GetEditViewTypeDelegate?.Invoke(csObject) ?? DefaultViewType;
		}

		/// <summary>
		/// Same fallback order as GetEditViewType, using the view-model delegate and
		/// DefaultViewModelType.
		/// </summary>
		public Type GetEditViewModelType(ICSObject csObject)
		{
			return GetEditViewModelTypeDelegate?.Invoke(csObject) ?? DefaultViewModelType;
		}

		/// <summary>
		/// GetInterfaces includes interfaces inherited from base types and other interfaces, so
		/// indirect implementers count. Passing typeof(IResource) itself returns false, because an
		/// interface's GetInterfaces does not list the interface, and a null type throws
		/// NullReferenceException.
		/// </summary>
		public static bool CheckResourceType(Type type)
		{
			return type.GetInterfaces().Contains(typeof(IResource));
		}

		/// <summary>
		/// Returns true for exactly six kinds: DoorConfig, AccessControlConfig, Indicator,
		/// SecurityZoneConfig, SecurityPartitionConfig and SecurityOutputConfig; every other kind,
		/// including unnamed values, gets false.
		/// </summary>
		public static bool CheckColorSource(CSObjectTypes csObjectType)
		{
			switch (csObjectType)
			{
				case CSObjectTypes.DoorConfig:
				case CSObjectTypes.AccessControlConfig:
				case CSObjectTypes.Indicator:
				case CSObjectTypes.SecurityZoneConfig:
				case CSObjectTypes.SecurityPartitionConfig:
				case CSObjectTypes.SecurityOutputConfig:
					{
						return true;
					}
			}

			// Reached for every kind not matched above, so a new color-source kind must be added
			// to the case list to be marked.
			return false;
		}
	}
}
