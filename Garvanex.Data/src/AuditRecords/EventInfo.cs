/*
 * Describes one audit event type for display. The constructor stores the event's type, class,
 * category, subcategory and group, and reads the severity from the EventAttribute on the EventType
 * value. It then hands an empty map from AuditRecordFieldType to FieldFormat to
 * AuditRecordFormatter.FillFormat to fill for that event type. Every property is set once in the
 * constructor and is read-only after that, though the Fields dictionary itself can still be
 * changed.
 */
using Garvanex.Infrastructure.Extensions;
using CentralServer.Audit;
using System.Collections.Generic;
using System.Linq;

namespace Garvanex.Data.AuditRecords
{
	public class EventInfo
	{
		/// <summary>
		/// Each group has an explicit number from 0 to 125, so adding or reordering members does
		/// not change the stored integers; None (0) is what the constructor uses when no group is
		/// passed.
		/// </summary>
		public enum EventGroup
		{
			None = 0,
			UserAuthentication = 1,
			UserAdministerDevice = 2,
			UserNavigateDevice = 3,
			UserReceiveDataFromDevice = 4,
			UserPasswordChanged = 5,
			UserUnsuccessfulLogin = 6,
			RemoteUpdateRequested = 7,
			UserVcaDataReceived = 8,
			UserMotionDataReceived = 9,
			UserExternalDataReceived = 10,
			CentralServer = 11,
			FailoverActivating = 12,
			ServerRestartedByWatchdog = 13,
			RecordingServer = 14,
			MirrorServer = 15,
			ServerAction = 16,
			ServerConfigurationLoaded = 17,
			ServerFailoverStatusChanged = 18,
			SyncronizationCompleted = 19,
			UpdatedConfigurationSaved = 20,
			RemoteUpdateInitiated = 21,
			UserDefined = 22,
			Server = 23,
			ExternalUsers = 24,
			AutoBackup = 25,
			ServerConfig = 26,
			ConfigReset = 27,
			OpenVcaNotificationReceived = 28,
			UserServer = 29,
			UserDevice = 30,
			UserChannel = 31,
			UserNetwork = 32,
			UserOrganisation = 33,
			UserUser = 34,
			UserUserGroup = 35,
			UserUserGroupLdap = 36,
			UserServerGroup = 37,
			UserDeviceGroup = 38,
			UserDeviceChannelGroup = 39,
			UserConnection = 40,
			UserRecordingGroup = 41,
			UserRecordingProfile = 42,
			UserRecordingSchedule = 43,
			UserRecordingScheduleItem = 44,
			UserMapGroup = 45,
			UserLayoutGroup = 46,
			UserVisualGroup = 47,
			UserVideoWallGroup = 48,
			UserUserButtonGroup = 49,
			UserLayout = 50,
			UserLayoutTemplate = 51,
			UserVideoWall = 52,
			UserUserButton = 53,
			UserMap = 54,
			UserMapItem = 55,
			UserExternalServiceGroup = 56,
			UserExternalService = 57,
			UserSharedChannel = 58,
			UserGeoMap = 59,
			UserDataSource = 60,
			UserDataSourceProfile = 61,
			UserPolicies = 62,
			UserFailoverCluster = 63,
			UserEvent = 64,
			UserAction = 65,
			UserEventCondition = 66,
			UserEventSchedule = 67,
			UserGlobalEvent = 68,
			UserEventActionRule = 69,
			UserEventScheduleItem = 70,
			UserMailServer = 71,
			UserRelation = 72,
			UserPermissions = 73,
			UserPtzPreset = 74,
			UserPtzTour = 75,
			UserAudioInput = 76,
			UserAudioOutput = 77,
			UserArchiveDataDisplay = 78,
			UserArchiveDataExport = 79,
			UserBookmark = 80,
			UserAuditLog = 81,
			UserMonitoringData = 82,
			UserPtzPanTilt = 83,
			UserPtzZoom = 84,
			UserPtzFocus = 85,
			UserPtzIris = 86,
			UserPtzAutoFocus = 87,
			UserPtzAutoIris = 88,
			UserArchive = 89,
			UserArchiveDataReplication = 90,
			UserArchiveDataSearch = 91,
			UserArchiveDataTimeline = 92,
			UserVideoWallLayoutSequence = 93,
			UserVideoWallLayoutSequenceCurrent = 94,
			UserVideoWallLayout = 95,
			UserVideoWallObject = 96,
			UserVideoWallViewport = 97,
			UserBookmarkPopup = 98,
			UserBookmarkSearch = 99,
			UserArchiveDataExportSnapshot = 100,
			UserProfileAdminPermissions = 101,
			UserProfileGlobalUserPermissions = 102,
			UserExternalServiceSearch = 103,
			UserCopiedExportedItems = 104,
			UserConfirmedServerWarningNotification = 105,
			UserVcaSearch = 106,
			UserExternalDataSearch = 107,
			UserLiveExportSnapshot = 108,
			UserDesktopInput = 109,
			ServerAudioOutputAction = 110,
			ServerBookmark = 111,
			UserDoor = 112,
			UserAccessControl = 113,
			UserOpcClient = 114,
			Https = 115,
			Storage = 116,
			UserGeneric = 117,
			UserGsmModem = 118,
			UserMqttClient = 119,
			UserModbusClient = 120,
			UserDataChannel = 121,
			UserDataChannelGroup = 122,
			UserTimeSeriesDatabase = 123,
			UserCalendar = 124,
			UserControlPanel = 125
		}

		/// <summary>
		/// subgroup is stored as Subcategory and may be null, its default; category and the enum
		/// values are stored as given, with no checks.
		/// </summary>
		public EventInfo(EventType eventType, EventClass eventClass, string category, string subgroup = null, EventGroup eventGroup = EventGroup.None)
		{
			Category = category;
			Subcategory = subgroup;
			EventClass = eventClass;
			EventType = eventType;
			Group = eventGroup;
			// The dictionary has to exist before FillFormat runs, because that same instance is
			// passed to it below and becomes Fields.
			Fields = new Dictionary<AuditRecordFieldType, FieldFormat>();

			// The null-conditional guards against a null attribute list; if the value has no
			// EventAttribute, Severity keeps default(Severity), and if it has several, only the
			// first counts.
			var attributes = eventType.GetEnumAttributes<EventAttribute>();
			var attribute = attributes?.FirstOrDefault();
			if (attribute != null)
			{
				Severity = attribute.Severity;
			}

			AuditRecordFormatter.FillFormat(eventType, Fields);
		}

		public EventType EventType { get; }
		/// <summary>
		/// EventTypeId and EventClassId are the underlying integers of the enum values, recomputed
		/// on each read.
		/// </summary>
		public int EventTypeId { get { return (int)EventType; } }
		public EventClass EventClass { get; }
		public int EventClassId { get { return (int)EventClass; } }
		public string Category { get; }
		public string Subcategory { get; }
		public EventGroup Group { get; }
		public Severity Severity { get; }
		public IDictionary<AuditRecordFieldType, FieldFormat> Fields { get; }
	}
}
