/*
 * Classifies audit event types and reads single fields out of audit records. When the class is
 * first touched, the static constructor walks every value of the EventType enum, builds an
 * EventInfo for each through CreateEventInfo, and stores it in EventInfoMap. After that, the large
 * switch has already run once per enum value. Both GetEventInfo overloads read from that map and
 * call CreateEventInfo again only for a value with no named enum member, which gets the
 * uncategorized default. GetValue does not use the map; it turns an AuditRecordFieldType selector
 * into the matching property of an AuditData.AuditRecord.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using Garvanex.Data.Properties;
using CentralServer.Audit;

namespace Garvanex.Data.AuditRecords
{
    using Resources = Garvanex.Data.Properties.Resources;

    /// <summary>
    /// The class has no instance state. Its only shared state is EventInfoMap. The runtime runs the
    /// static constructor once, before the first use of any static member, including a direct read
    /// of the public field. Any caller therefore sees a map already filled with one entry per enum
    /// value, unless the constructor itself threw. The readonly modifier fixes only the field's
    /// reference, so entries that other code adds or replaces in the dictionary are seen by both
    /// GetEventInfo overloads.
    /// </summary>
    public static class AuditEventHelpers
    {
        #region Public Fields

        /// <summary>
        /// Provides access to the infomation on all event types.
        /// The Dictionary is keyed on the event type.
        /// </summary>
        public static readonly Dictionary<EventType, EventInfo> EventInfoMap = new Dictionary<EventType, EventInfo>();
        
        #endregion

        #region Constructors

        /// <summary>
        /// Fills EventInfoMap eagerly, calling CreateEventInfo once per value of EventType. The
        /// cost of the large switch is paid during type initialization. Later lookups are plain
        /// dictionary reads that return the same EventInfo instance for a given mapped type on
        /// every call. Named members that the switch does not list are still added, carrying the
        /// uncategorized default from its last branch. A new enum member therefore gets an entry
        /// even before anyone writes a case for it.
        /// </summary>
        static AuditEventHelpers()
        {
            // Build a map of all possible events
            foreach (var v in Enum.GetValues(typeof(EventType)).Cast<EventType>())
            {
                // Dictionary.Add throws on a key that is already present, unlike the indexer, so
                // this loop relies on each value that Enum.GetValues yields being distinct. An
                // exception thrown here escapes the static constructor as a
                // TypeInitializationException. After that, every later use of any static member of
                // this class fails with that exception for the rest of the process, not just the
                // call that triggered initialization.
                EventInfoMap.Add(v, CreateEventInfo(v));
            }
        }

        #endregion

        #region Public Method

        /// <summary>
        /// Gets info on the specified eventType.
        /// </summary>
        /// <param name="eventType">
        /// The event type.
        /// </param>
        public static EventInfo GetEventInfo(EventType eventType)
        {
            // Once the static constructor has run, the map holds an entry for every named
            // EventType member. TryGetValue therefore misses only for a value with no named
            // member, such as one produced by casting an arbitrary integer. On a miss,
            // CreateEventInfo falls through to its default branch and returns a fresh
            // uncategorized EventInfo. That result is not stored in the map, so repeated calls
            // with the same unknown value each build a new instance.
            EventInfo eventInfo;
            // If there isn't one already, then create one (that indicates that the eventType hasn't been mapped).
            if (EventInfoMap.TryGetValue(eventType, out eventInfo) == false)
            {
                // Seemingly not yet mapped.
                return CreateEventInfo(eventType);
            }
            // A mapped type returns the instance built during type initialization rather than a
            // new one. Two calls for the same mapped type therefore give the same reference, while
            // two calls for the same unmapped value give different objects with equal contents.
            return eventInfo;
        }


        /// <summary>
        /// Gets information relating to a single event.
        /// </summary>
        /// <param name="eventTypeId">
        /// The event Type Id.
        /// </param>
        public static EventInfo GetEventInfo(int eventTypeId)
        {
            // Casting an int to an enum does no range check. For example, 20001, which the switch
            // comments list beside ServerClientStarted, becomes that member and finds its cached
            // entry. An integer that matches no named member is still accepted as-is and carries
            // its raw numeric value into the lookup and, from there, into the EventInfo that is
            // returned.
            var eventType = (EventType)eventTypeId;
            EventInfo eventInfo;
            // This follows the same miss rule as the EventType overload, because both read the
            // same map after the cast. Only ids without a named member reach CreateEventInfo here.
            // Its default branch gives EventClass.Unspecified, the uncategorized group text and
            // EventGroup.None, and keeps the raw number as the event type.
            if (EventInfoMap.TryGetValue(eventType, out eventInfo) == false)
            {
                // Seemingly not yet mapped.
                return CreateEventInfo(eventType);
            }
            // An integer id that names a member shares its cached instance with the EventType
            // overload. GetEventInfo(20001) and GetEventInfo(EventType.ServerClientStarted)
            // therefore return the same object.
            return eventInfo;
        }

        /// <summary>
        /// Gets the value of the specified field within the record.
        /// </summary>
        /// <param name="record">
        /// The record to be interrogated.
        /// </param>
        /// <param name="fieldType">
        /// The field type.
        /// </param>
        public static object GetValue(AuditData.AuditRecord record, AuditRecordFieldType fieldType)
        {
            // Maps a field selector onto exactly one property of the record by direct access,
            // without reflection. The return type is object, so any value-type property comes back
            // boxed. Callers comparing two results should use Equals rather than ==, because == on
            // two object references compares identity, not value. A null record is passed straight
            // to the property read; this method does no null check of its own.
            switch (fieldType)
            {
                // None is the only selector that does not pick a property. It returns the record
                // itself, so a caller asking for no particular field gets the whole record back as
                // an object.
                case AuditRecordFieldType.None:
                    return record;
                // UserId and UserName are separate selectors. A caller that needs both must call
                // GetValue once for each.
                case AuditRecordFieldType.UserId:
                    return record.UserId;
                case AuditRecordFieldType.UserName:
                    return record.UserName;
                // Resources come in two numbered slots, each with an id and a title: ResourceId1
                // goes with ResourceTitle1, and ResourceId2 with ResourceTitle2. Nothing here
                // checks whether a record actually filled a slot, so an unused slot yields
                // whatever the property holds, for example null or a type default.
                case AuditRecordFieldType.ResourceId1:
                    return record.ResourceId1;
                case AuditRecordFieldType.ResourceTitle1:
                    return record.ResourceTitle1;
                case AuditRecordFieldType.ResourceId2:
                    return record.ResourceId2;
                case AuditRecordFieldType.ResourceTitle2:
                    return record.ResourceTitle2;
                // Text1 to Text3 are returned exactly as the record stores them, with no trimming,
                // formatting or conversion.
                case AuditRecordFieldType.Text1:
                    return record.Text1;
                case AuditRecordFieldType.Text2:
                    return record.Text2;
                case AuditRecordFieldType.Text3:
                    return record.Text3;
                // Number1 to Number3 follow the same pattern. The runtime type of the result is
                // whatever the property declares; no widening or parsing happens here.
                case AuditRecordFieldType.Number1:
                    return record.Number1;
                case AuditRecordFieldType.Number2:
                    return record.Number2;
                case AuditRecordFieldType.Number3:
                    return record.Number3;
                // Date1 to Date3 likewise come back in the property's own type. No time zone
                // adjustment or string formatting is done in this method.
                case AuditRecordFieldType.Date1:
                    return record.Date1;
                case AuditRecordFieldType.Date2:
                    return record.Date2;
                case AuditRecordFieldType.Date3:
                    return record.Date3;
                // ConnectionId and ConnectionType are independent selectors, each read straight
                // from the record.
                case AuditRecordFieldType.ConnectionId:
                    return record.ConnectionId;
                case AuditRecordFieldType.ConnectionType:
                    return record.ConnectionType;
                // Result and RemoteAddress are the last mapped selectors. Any further
                // AuditRecordFieldType member needs its own case in this switch; otherwise it
                // reaches the default branch and throws instead of returning a value.
                case AuditRecordFieldType.Result:
                    return record.Result;
                case AuditRecordFieldType.RemoteAddress:
                    return record.RemoteAddress;
                default:
                    // Any selector without a case lands here, including an integer cast to
                    // AuditRecordFieldType that matches no member. The exception names the
                    // parameter "fieldType" and carries the offending value in ActualValue. No
                    // custom message is supplied.
                    throw new ArgumentOutOfRangeException("fieldType", fieldType, null);
            }
        }
        #endregion

        #region Private Methods


        /// <summary>
        /// Creates an EventInfo record for a specified eventType.
        /// </summary>
        /// <param name="eventType">
        /// The event Type.
        /// </param>
        private static EventInfo CreateEventInfo(EventType eventType)
        {
            // This switch is the single place where event types are classified. Each branch
            // returns a new EventInfo built from the event type, an EventClass, a localized group
            // string from Resources, an optional localized subgroup string and an
            // EventInfo.EventGroup. C# matches case labels by value, so their order in the source
            // has no effect, and two labels with the same constant value would be a compile error.
            // The numbers in the trailing comments are notes only; the compiler uses the enum
            // members. Example: GetEventInfo(EventType.DomainFtvlPtzZoom) reads the entry built
            // here as Audit, resource access, the PTZ subgroup and UserPtzZoom.
            switch (eventType)
            {
                // Client start and finish both fall under the server security group with
                // EventGroup.UserAuthentication and no subgroup. Where a call passes four
                // positional arguments and names eventGroup, the subgroup argument is left out, so
                // whatever default the EventInfo constructor declares for it applies.
                case EventType.ServerClientStarted: // EventType = 20001,
                    return new EventInfo(eventType, EventClass.Audit, Resources.AuditEventGroups_ServerSecurity, eventGroup: EventInfo.EventGroup.UserAuthentication);

                case EventType.ServerClientFinished: // EventType = 20002,
                    return new EventInfo(eventType, EventClass.Audit, Resources.AuditEventGroups_ServerSecurity, eventGroup: EventInfo.EventGroup.UserAuthentication);

                // A five-argument call passes the subgroup positionally and the EventGroup last.
                // Here, adding a device to the server is classed as resource administration under
                // the devices subgroup, with EventGroup.UserAdministerDevice.
                case EventType.DomainFtvlAddToServer: // EventType = 20003,
                    return new EventInfo(eventType, EventClass.Audit, Resources.AuditEventGroups_ResourceAdministration, Resources.AuditEventSubgroups_Devices, EventInfo.EventGroup.UserAdministerDevice);

                // Navigation is resource access under the PTZ subgroup. The data, VCA, motion and
                // external data requests that follow all use the live subgroup but keep distinct
                // EventGroup values. A filter on EventGroup can therefore separate them even
                // though their group and subgroup strings match.
                case EventType.DomainFtvlNavigate: // EventType = 20005,
                    return new EventInfo(eventType, EventClass.Audit, Resources.AuditEventGroups_ResourceAccess, Resources.AuditEventSubgroups_Ptz, EventInfo.EventGroup.UserNavigateDevice);

                case EventType.DomainFtvlGetData: // EventType = 20006,
                    return new EventInfo(eventType, EventClass.Audit, Resources.AuditEventGroups_ResourceAccess, Resources.AuditEventSubgroups_Live, EventInfo.EventGroup.UserReceiveDataFromDevice);

                // Password change and unsuccessful login both sit in server security with no
                // subgroup. Each has a dedicated EventGroup, so they are not merged with the
                // authentication events above.
                case EventType.ServerClientPasswordChanged: // EventType = 20007,
                    return new EventInfo(eventType, EventClass.Audit, Resources.AuditEventGroups_ServerSecurity, eventGroup: EventInfo.EventGroup.UserPasswordChanged);

                case EventType.ServerUnsuccessfulLogin: // EventType = 20009,
                    return new EventInfo(eventType, EventClass.Audit, Resources.AuditEventGroups_ServerSecurity, eventGroup: EventInfo.EventGroup.UserUnsuccessfulLogin);

                // Remote update requests are the only case in the switch that uses the
                // installation group. The related GeneralRemoteUpdateStarted further down is a
                // Restricted event in the internal server events group. As a result, requesting an
                // update and starting it are filed under different groups and classes.
                case EventType.RemoteUpdateRequested: // EventType = 20010,
                    return new EventInfo(eventType, EventClass.Audit, Resources.AuditEventGroups_Installation, eventGroup: EventInfo.EventGroup.RemoteUpdateRequested);

                // VCA, motion and external data receipt all map to live-subgroup resource access,
                // in the same shape as DomainFtvlGetData above, each with its own EventGroup.
                case EventType.DomainFtvlGetVcaData: // EventType = 20011,
                    return new EventInfo(eventType, EventClass.Audit, Resources.AuditEventGroups_ResourceAccess, Resources.AuditEventSubgroups_Live, EventInfo.EventGroup.UserVcaDataReceived);

                case EventType.DomainFtvlGetMotionData: // EventType = 20012,
                    return new EventInfo(eventType, EventClass.Audit, Resources.AuditEventGroups_ResourceAccess, Resources.AuditEventSubgroups_Live, EventInfo.EventGroup.UserMotionDataReceived);

                case EventType.DomainFtvlGetExternalData: // EventType = 20013,
                    return new EventInfo(eventType, EventClass.Audit, Resources.AuditEventGroups_ResourceAccess, Resources.AuditEventSubgroups_Live, EventInfo.EventGroup.UserExternalDataReceived);

                // From here the General* server lifecycle events switch to EventClass.Restricted,
                // with the internal server events group and no subgroup. Start and stop share
                // EventGroup.CentralServer, so telling them apart needs the event type, not the
                // group.
                case EventType.GeneralStarted: // EventType = 20116,
                    return new EventInfo(eventType, EventClass.Restricted, Resources.AuditEventGroups_InternalServerEvents, eventGroup: EventInfo.EventGroup.CentralServer);

                case EventType.GeneralStopped: // EventType = 20117,
                    return new EventInfo(eventType, EventClass.Restricted, Resources.AuditEventGroups_InternalServerEvents, eventGroup: EventInfo.EventGroup.CentralServer);

                // Standby activation and watchdog restarts get EventGroup values of their own.
                // GeneralStandbyRecordingServerActivated and
                // GeneralStandbyMirrorClusterServerActivated, further down, reuse
                // FailoverActivating.
                case EventType.GeneralStandbyServerActivating: // EventType = 20120,
                    return new EventInfo(eventType, EventClass.Restricted, Resources.AuditEventGroups_InternalServerEvents, eventGroup: EventInfo.EventGroup.FailoverActivating);

                case EventType.GeneralServerRestartedByWatchdog: // EventType = 20121,
                    return new EventInfo(eventType, EventClass.Restricted, Resources.AuditEventGroups_InternalServerEvents, eventGroup: EventInfo.EventGroup.ServerRestartedByWatchdog);

                // The recording server start and stop pair shares EventGroup.RecordingServer,
                // following the pattern of the general start and stop pair above.
                case EventType.GeneralRecordingServerStarted: // EventType = 20122,
                    return new EventInfo(eventType, EventClass.Restricted, Resources.AuditEventGroups_InternalServerEvents, eventGroup: EventInfo.EventGroup.RecordingServer);

                case EventType.GeneralRecordingServerStopped: // EventType = 20123,
                    return new EventInfo(eventType, EventClass.Restricted, Resources.AuditEventGroups_InternalServerEvents, eventGroup: EventInfo.EventGroup.RecordingServer);

                // The mirror server start and stop pair shares EventGroup.MirrorServer in the same
                // way.
                case EventType.GeneralMirrorServerStarted: // EventType = 20124,
                    return new EventInfo(eventType, EventClass.Restricted, Resources.AuditEventGroups_InternalServerEvents, eventGroup: EventInfo.EventGroup.MirrorServer);

                case EventType.GeneralMirrorServerStopped: // EventType = 20125,
                    return new EventInfo(eventType, EventClass.Restricted, Resources.AuditEventGroups_InternalServerEvents, eventGroup: EventInfo.EventGroup.MirrorServer);

                // Server action start and end share EventGroup.ServerAction, so only the event
                // type records which end of the action was reached.
                case EventType.GeneralServerActionStarted: // EventType = 20126,
                    return new EventInfo(eventType, EventClass.Restricted, Resources.AuditEventGroups_InternalServerEvents, eventGroup: EventInfo.EventGroup.ServerAction);

                case EventType.GeneralServerActionEnded: // EventType = 20127,
                    return new EventInfo(eventType, EventClass.Restricted, Resources.AuditEventGroups_InternalServerEvents, eventGroup: EventInfo.EventGroup.ServerAction);

                // Configuration loading, failover status changes and mirror sync completion are
                // Restricted internal events, each with one EventGroup of its own.
                case EventType.GeneralConfigurationLoaded: // EventType = 20301,
                    return new EventInfo(eventType, EventClass.Restricted, Resources.AuditEventGroups_InternalServerEvents, eventGroup: EventInfo.EventGroup.ServerConfigurationLoaded);

                case EventType.GeneralFailoverStatusChanged: // EventType = 20302,
                    return new EventInfo(eventType, EventClass.Restricted, Resources.AuditEventGroups_InternalServerEvents, eventGroup: EventInfo.EventGroup.ServerFailoverStatusChanged);

                case EventType.GeneralMirrorSyncCompleted: // EventType = 20303,
                    return new EventInfo(eventType, EventClass.Restricted, Resources.AuditEventGroups_InternalServerEvents, eventGroup: EventInfo.EventGroup.SyncronizationCompleted);

                // ServerConfigurationLoaded is a different member from GeneralConfigurationLoaded
                // above and maps to a different EventGroup, UpdatedConfigurationSaved. Moving a
                // label between the two cases would change which group such records are counted
                // under.
                case EventType.ServerConfigurationLoaded: // EventType = 20304,
                    return new EventInfo(eventType, EventClass.Restricted, Resources.AuditEventGroups_InternalServerEvents, eventGroup: EventInfo.EventGroup.UpdatedConfigurationSaved);

                // Starting a remote update is an internal Restricted event, separate from the
                // Audit-class request case near the top of the switch.
                case EventType.GeneralRemoteUpdateStarted: // EventType = 20305,
                    return new EventInfo(eventType, EventClass.Restricted, Resources.AuditEventGroups_InternalServerEvents, eventGroup: EventInfo.EventGroup.RemoteUpdateInitiated);

                // Two stacked labels share one return. Both the user-defined event and the
                // event-triggered type map to EventGroup.UserDefined, with the user-defined
                // resource string passed as their group.
                case EventType.ServerUserDefinedEvent: // EventType = 20306,
                case EventType.ServerDomainFtvlEventTriggered: // EventType = 20313,
                    return new EventInfo(eventType, EventClass.Restricted, Resources.AuditEventSubgroups_UserDefined, eventGroup: EventInfo.EventGroup.UserDefined);

                // File start and stop are Restricted with the generic EventGroup.Server. Many
                // unrelated internal events further down also use that group, so EventGroup.Server
                // alone does not identify the source.
                case EventType.ServerFileStart: // EventType = 20307,
                    return new EventInfo(eventType, EventClass.Restricted, Resources.AuditEventGroups_InternalServerEvents, eventGroup: EventInfo.EventGroup.Server);

                case EventType.ServerFileStop: // EventType = 20308,
                    return new EventInfo(eventType, EventClass.Restricted, Resources.AuditEventGroups_InternalServerEvents, eventGroup: EventInfo.EventGroup.Server);

                // The four external connection outcomes (connected, disconnected, rejected, killed
                // or dropped) share EventGroup.ExternalUsers. ExternalConnectionLimitReached, near
                // the end, goes to EventGroup.Server instead.
                case EventType.ExternalConnected: // EventType = 20401,
                    return new EventInfo(eventType, EventClass.Restricted, Resources.AuditEventGroups_InternalServerEvents, eventGroup: EventInfo.EventGroup.ExternalUsers);

                case EventType.ExternalDisconnected: // EventType = 20402,
                    return new EventInfo(eventType, EventClass.Restricted, Resources.AuditEventGroups_InternalServerEvents, eventGroup: EventInfo.EventGroup.ExternalUsers);

                case EventType.ExternalRejected: // EventType = 20403,
                    return new EventInfo(eventType, EventClass.Restricted, Resources.AuditEventGroups_InternalServerEvents, eventGroup: EventInfo.EventGroup.ExternalUsers);

                case EventType.ExternalKilledOrDropped: // EventType = 20404,
                    return new EventInfo(eventType, EventClass.Restricted, Resources.AuditEventGroups_InternalServerEvents, eventGroup: EventInfo.EventGroup.ExternalUsers);

                // Attended and non-attended backups both map to EventGroup.AutoBackup in the
                // internal server events group.
                case EventType.BackupAttended: // EventType = 20501,
                    return new EventInfo(eventType, EventClass.Restricted, Resources.AuditEventGroups_InternalServerEvents, eventGroup: EventInfo.EventGroup.AutoBackup);

                case EventType.BackupNonAttended: // EventType = 20502,
                    return new EventInfo(eventType, EventClass.Restricted, Resources.AuditEventGroups_InternalServerEvents, eventGroup: EventInfo.EventGroup.AutoBackup);

                // A server configuration update and the client-requested restart just below are
                // both Audit-class resource administration under the servers subgroup, with
                // EventGroup.ServerConfig.
                case EventType.ServerServerConfigurationUpdated: // EventType = 20503,
                    return new EventInfo(eventType, EventClass.Audit, Resources.AuditEventGroups_ResourceAdministration, Resources.AuditEventSubgroups_Servers, eventGroup:EventInfo.EventGroup.ServerConfig);

                // The three mirror config reset variants fall through to one Restricted EventInfo
                // with EventGroup.ConfigReset. Adding another reset variant only needs one more
                // label in this stack.
                case EventType.ServerMirrorConfigReset: // EventType = 20504,
                case EventType.ServerMirrorConfigResetNoRestart: // EventType = 20505,
                case EventType.ServerMirrorConfigResetRestoreSettings: // EventType = 20506,
                    return new EventInfo(eventType, EventClass.Restricted, Resources.AuditEventGroups_InternalServerEvents, eventGroup: EventInfo.EventGroup.ConfigReset);

                case EventType.ServerClientServerRestart: // EventType = 20507,
                    return new EventInfo(eventType, EventClass.Audit, Resources.AuditEventGroups_ResourceAdministration, Resources.AuditEventSubgroups_Servers, eventGroup: EventInfo.EventGroup.ServerConfig);

                // A received OpenVca notification is an internal Restricted event with its own
                // EventGroup.
                case EventType.ServerOpenVcaNotificationReceived: // EventType = 20601,
                    return new EventInfo(eventType, EventClass.Restricted, Resources.AuditEventGroups_InternalServerEvents, eventGroup: EventInfo.EventGroup.OpenVcaNotificationReceived);

                // This starts the configuration change block. Many object kinds from here onward
                // come as Added, Modified and Deleted triples stacked on one return, so all three
                // operations share group, subgroup and EventGroup, and only the event type tells
                // them apart. Server configuration changes map to EventGroup.UserServer under the
                // servers subgroup.
                case EventType.ServerServerConfigurationAdded: // EventType = 20701,
                case EventType.ServerServerConfigurationModified: // EventType = 20702,
                case EventType.ServerServerConfigurationDeleted: // EventType = 20703,
                    return new EventInfo(eventType, EventClass.Audit, Resources.AuditEventGroups_ResourceAdministration, Resources.AuditEventSubgroups_Servers, eventGroup: EventInfo.EventGroup.UserServer);
                // Devices and, further down, device groups share the devices subgroup but use
                // UserDevice and UserDeviceGroup respectively.
                case EventType.ServerDeviceConfigurationAdded: // EventType = 20704,
                case EventType.ServerDeviceConfigurationModified: // EventType = 20705,
                case EventType.ServerDeviceConfigurationDeleted: // EventType = 20706,
                    return new EventInfo(eventType, EventClass.Audit, Resources.AuditEventGroups_ResourceAdministration, Resources.AuditEventSubgroups_Devices, eventGroup: EventInfo.EventGroup.UserDevice);
                // Seven channel labels share one result: the three plain operations, the three
                // LocalRSC variants and the generic Changed event. All of them map to the channels
                // subgroup with EventGroup.UserChannel.
                case EventType.ServerChannelConfigurationAdded: // EventType = 20707,
                case EventType.ServerChannelConfigurationModified: // EventType = 20708,
                case EventType.ServerChannelConfigurationDeleted: // EventType = 20709,
                case EventType.ServerChannelConfigurationAddedForLocalRSC: // EventType = 20710,
                case EventType.ServerChannelConfigurationModifiedForLocalRSC: // EventType = 20711,
                case EventType.ServerChannelConfigurationDeletedForLocalRSC: // EventType = 20712,
                case EventType.ServerChannelConfigurationChanged: // EventType = 20713,
                    return new EventInfo(eventType, EventClass.Audit, Resources.AuditEventGroups_ResourceAdministration, Resources.AuditEventSubgroups_Channels, eventGroup: EventInfo.EventGroup.UserChannel);
                // Networks get their own subgroup and EventGroup.UserNetwork.
                case EventType.ServerNetworkConfigurationAdded: // EventType = 20714,
                case EventType.ServerNetworkConfigurationModified: // EventType = 20715,
                case EventType.ServerNetworkConfigurationDeleted: // EventType = 20716,
                    return new EventInfo(eventType, EventClass.Audit, Resources.AuditEventGroups_ResourceAdministration, Resources.AuditEventSubgroups_Networks, eventGroup: EventInfo.EventGroup.UserNetwork);
                // The organisation triple is shown under the folders subgroup text, with
                // EventGroup.UserOrganisation.
                case EventType.ServerOrganisationConfigurationAdded: // EventType = 20717,
                case EventType.ServerOrganisationConfigurationModified: // EventType = 20718,
                case EventType.ServerOrganisationConfigurationDeleted: // EventType = 20719,
                    return new EventInfo(eventType, EventClass.Audit, Resources.AuditEventGroups_ResourceAdministration, Resources.AuditEventSubgroups_Folders, eventGroup: EventInfo.EventGroup.UserOrganisation);
                // User, user group and LDAP user group changes sit in server security with no
                // subgroup. Each triple has its own EventGroup.
                case EventType.ServerUserConfigurationAdded: // EventType = 20720,
                case EventType.ServerUserConfigurationModified: // EventType = 20721,
                case EventType.ServerUserConfigurationDeleted: // EventType = 20722,
                    return new EventInfo(eventType, EventClass.Audit, Resources.AuditEventGroups_ServerSecurity, eventGroup: EventInfo.EventGroup.UserUser);
                case EventType.ServerUserGroupConfigurationAdded: // EventType = 20723,
                case EventType.ServerUserGroupConfigurationModified: // EventType = 20724,
                case EventType.ServerUserGroupConfigurationDeleted: // EventType = 20725,
                    return new EventInfo(eventType, EventClass.Audit, Resources.AuditEventGroups_ServerSecurity, eventGroup: EventInfo.EventGroup.UserUserGroup);
                case EventType.ServerUserGroupLdapConfigurationAdded: // EventType = 20726,
                case EventType.ServerUserGroupLdapConfigurationModified: // EventType = 20727,
                case EventType.ServerUserGroupLdapConfigurationDeleted: // EventType = 20728,
                    return new EventInfo(eventType, EventClass.Audit, Resources.AuditEventGroups_ServerSecurity, eventGroup: EventInfo.EventGroup.UserUserGroupLdap);
                // Server groups reuse the servers subgroup of resource administration with
                // EventGroup.UserServerGroup.
                case EventType.ServerServerGroupConfigurationAdded: // EventType = 20729,
                case EventType.ServerServerGroupConfigurationModified: // EventType = 20730,
                case EventType.ServerServerGroupConfigurationDeleted: // EventType = 20731,
                    return new EventInfo(eventType, EventClass.Audit, Resources.AuditEventGroups_ResourceAdministration, Resources.AuditEventSubgroups_Servers, eventGroup: EventInfo.EventGroup.UserServerGroup);
                case EventType.ServerDeviceGroupConfigurationAdded: // EventType = 20732,
                case EventType.ServerDeviceGroupConfigurationModified: // EventType = 20733,
                case EventType.ServerDeviceGroupConfigurationDeleted: // EventType = 20734,
                    return new EventInfo(eventType, EventClass.Audit, Resources.AuditEventGroups_ResourceAdministration, Resources.AuditEventSubgroups_Devices, eventGroup: EventInfo.EventGroup.UserDeviceGroup);
                // Channel group changes use the channels subgroup with
                // EventGroup.UserDeviceChannelGroup.
                case EventType.ServerChannelGroupConfigurationAdded: // EventType = 20735,
                case EventType.ServerChannelGroupConfigurationModified: // EventType = 20736,
                case EventType.ServerChannelGroupConfigurationDeleted: // EventType = 20737,
                    return new EventInfo(eventType, EventClass.Audit, Resources.AuditEventGroups_ResourceAdministration, Resources.AuditEventSubgroups_Channels, eventGroup: EventInfo.EventGroup.UserDeviceChannelGroup);

                // Connection configuration has a single Modified case in this switch, mapped to
                // the servers subgroup with EventGroup.UserConnection.
                case EventType.ServerConnectionConfigurationModified: // EventType = 20739,
                    return new EventInfo(eventType, EventClass.Audit, Resources.AuditEventGroups_ResourceAdministration, Resources.AuditEventSubgroups_Servers, eventGroup: EventInfo.EventGroup.UserConnection);

                // The four recording triples (group, profile, schedule and schedule item) use the
                // recording group with no subgroup and one EventGroup each.
                case EventType.ServerRecordingGroupConfigurationAdded: // EventType = 20741,
                case EventType.ServerRecordingGroupConfigurationModified: // EventType = 20742,
                case EventType.ServerRecordingGroupConfigurationDeleted: // EventType = 20743,
                    return new EventInfo(eventType, EventClass.Audit, Resources.AuditEventGroups_Recording, eventGroup: EventInfo.EventGroup.UserRecordingGroup);
                case EventType.ServerRecordingProfileConfigurationAdded: // EventType = 20744,
                case EventType.ServerRecordingProfileConfigurationModified: // EventType = 20745,
                case EventType.ServerRecordingProfileConfigurationDeleted: // EventType = 20746,
                    return new EventInfo(eventType, EventClass.Audit, Resources.AuditEventGroups_Recording, eventGroup: EventInfo.EventGroup.UserRecordingProfile);
                case EventType.ServerRecordingScheduleConfigurationAdded: // EventType = 20747,
                case EventType.ServerRecordingScheduleConfigurationModified: // EventType = 20748,
                case EventType.ServerRecordingScheduleConfigurationDeleted: // EventType = 20749,
                    return new EventInfo(eventType, EventClass.Audit, Resources.AuditEventGroups_Recording, eventGroup: EventInfo.EventGroup.UserRecordingSchedule);
                case EventType.ServerRecordingScheduleItemConfigurationAdded: // EventType = 20750,
                case EventType.ServerRecordingScheduleItemConfigurationModified: // EventType = 20751,
                case EventType.ServerRecordingScheduleItemConfigurationDeleted: // EventType = 20752,
                    return new EventInfo(eventType, EventClass.Audit, Resources.AuditEventGroups_Recording, eventGroup: EventInfo.EventGroup.UserRecordingScheduleItem);

                // Map groups, maps, map items and geo maps further down all share the maps
                // subgroup and are told apart by EventGroup.
                case EventType.ServerMapGroupConfigurationAdded: // EventType = 20753,
                case EventType.ServerMapGroupConfigurationModified: // EventType = 20754,
                case EventType.ServerMapGroupConfigurationDeleted: // EventType = 20755,
                    return new EventInfo(eventType, EventClass.Audit, Resources.AuditEventGroups_ResourceAdministration, Resources.AuditEventSubgroups_Maps, eventGroup: EventInfo.EventGroup.UserMapGroup);

                // Layout groups and layout templates share the layouts and layout templates
                // subgroup. Plain layouts, a few cases below, are classed under resource access
                // and the live subgroup instead.
                case EventType.ServerLayoutGroupConfigurationAdded: // EventType = 20756,
                case EventType.ServerLayoutGroupConfigurationModified: // EventType = 20757,
                case EventType.ServerLayoutGroupConfigurationDeleted: // EventType = 20758,
                    return new EventInfo(eventType, EventClass.Audit, Resources.AuditEventGroups_ResourceAdministration, Resources.AuditEventSubgroups_LayoutsAndLayoutTemplates, eventGroup: EventInfo.EventGroup.UserLayoutGroup);

                // Visual groups and video wall groups each have their own subgroup and EventGroup.
                case EventType.ServerVisualGroupConfigurationAdded: // EventType = 20759,
                case EventType.ServerVisualGroupConfigurationModified: // EventType = 20760,
                case EventType.ServerVisualGroupConfigurationDeleted: // EventType = 20761,
                    return new EventInfo(eventType, EventClass.Audit, Resources.AuditEventGroups_ResourceAdministration, Resources.AuditEventSubgroups_VisualGroups, eventGroup: EventInfo.EventGroup.UserVisualGroup);

                case EventType.ServerVideoWallGroupConfigurationAdded: // EventType = 20762,
                case EventType.ServerVideoWallGroupConfigurationModified: // EventType = 20763,
                case EventType.ServerVideoWallGroupConfigurationDeleted: // EventType = 20764,
                    return new EventInfo(eventType, EventClass.Audit, Resources.AuditEventGroups_ResourceAdministration, Resources.AuditEventSubgroups_VideoWalls, eventGroup: EventInfo.EventGroup.UserVideoWallGroup);

                // User button group Added and Modified are stacked on one return under the user
                // buttons subgroup.
                case EventType.ServerUserButtonGroupConfigurationAdded: // EventType = 20765,
                case EventType.ServerUserButtonGroupConfigurationModified: // EventType = 20766,
                    return new EventInfo(eventType, EventClass.Audit, Resources.AuditEventGroups_ResourceAdministration, Resources.AuditEventSubgroups_UserButtons, eventGroup: EventInfo.EventGroup.UserUserButtonGroup);
                case EventType.ServerUserButtonGroupConfigurationDeleted: // EventType = 20767,
                    return new EventInfo(eventType, EventClass.Audit, Resources.AuditEventGroups_ResourceAdministration, Resources.AuditEventSubgroups_UserButtons, eventGroup: EventInfo.EventGroup.UserLayout);

                // Layout changes are resource access rather than administration, under the live
                // subgroup with EventGroup.UserLayout.
                case EventType.ServerLayoutConfigurationAdded: // EventType = 20768,
                case EventType.ServerLayoutConfigurationModified: // EventType = 20769,
                case EventType.ServerLayoutConfigurationDeleted: // EventType = 20770,
                    return new EventInfo(eventType, EventClass.Audit, Resources.AuditEventGroups_ResourceAccess, Resources.AuditEventSubgroups_Live, eventGroup: EventInfo.EventGroup.UserLayout);

                // Layout templates go back to resource administration and share the subgroup used
                // by layout groups.
                case EventType.ServerLayoutTemplateConfigurationAdded: // EventType = 20771,
                case EventType.ServerLayoutTemplateConfigurationModified: // EventType = 20772,
                case EventType.ServerLayoutTemplateConfigurationDeleted: // EventType = 20773,
                    return new EventInfo(eventType, EventClass.Audit, Resources.AuditEventGroups_ResourceAdministration, Resources.AuditEventSubgroups_LayoutsAndLayoutTemplates, eventGroup: EventInfo.EventGroup.UserLayoutTemplate);

                // Video walls follow the triple pattern with EventGroup.UserVideoWall under the
                // video walls subgroup.
                case EventType.ServerVideoWallConfigurationAdded: // EventType = 20774,
                case EventType.ServerVideoWallConfigurationModified: // EventType = 20775,
                case EventType.ServerVideoWallConfigurationDeleted: // EventType = 20776,
                    return new EventInfo(eventType, EventClass.Audit, Resources.AuditEventGroups_ResourceAdministration, Resources.AuditEventSubgroups_VideoWalls, eventGroup: EventInfo.EventGroup.UserVideoWall);

                // User buttons use the user buttons subgroup with EventGroup.UserUserButton.
                case EventType.ServerUserButtonConfigurationAdded: // EventType = 20777,
                case EventType.ServerUserButtonConfigurationModified: // EventType = 20778,
                case EventType.ServerUserButtonConfigurationDeleted: // EventType = 20779,
                    return new EventInfo(eventType, EventClass.Audit, Resources.AuditEventGroups_ResourceAdministration, Resources.AuditEventSubgroups_UserButtons, eventGroup: EventInfo.EventGroup.UserUserButton);

                // Maps and map items below keep the maps subgroup with EventGroup.UserMap and
                // UserMapItem.
                case EventType.ServerMapConfigurationAdded: // EventType = 20780,
                case EventType.ServerMapConfigurationModified: // EventType = 20781,
                case EventType.ServerMapConfigurationDeleted: // EventType = 20782,
                    return new EventInfo(eventType, EventClass.Audit, Resources.AuditEventGroups_ResourceAdministration, Resources.AuditEventSubgroups_Maps, eventGroup: EventInfo.EventGroup.UserMap);

                case EventType.ServerMapItemConfigurationAdded: // EventType = 20783,
                case EventType.ServerMapItemConfigurationModified: // EventType = 20784,
                case EventType.ServerMapItemConfigurationDeleted: // EventType = 20785,
                    return new EventInfo(eventType, EventClass.Audit, Resources.AuditEventGroups_ResourceAdministration, Resources.AuditEventSubgroups_Maps, eventGroup: EventInfo.EventGroup.UserMapItem);

                // External service groups and external services use the external services group
                // with no subgroup, split by EventGroup.
                case EventType.ServerExternalServiceGroupConfigurationAdded: // EventType = 20786,
                case EventType.ServerExternalServiceGroupConfigurationModified: // EventType = 20787,
                case EventType.ServerExternalServiceGroupConfigurationDeleted: // EventType = 20788,
                    return new EventInfo(eventType, EventClass.Audit, Resources.AuditEventGroups_ExternalServices, eventGroup: EventInfo.EventGroup.UserExternalServiceGroup);

                case EventType.ServerExternalServiceConfigurationAdded: // EventType = 20789,
                case EventType.ServerExternalServiceConfigurationModified: // EventType = 20790,
                case EventType.ServerExternalServiceConfigurationDeleted: // EventType = 20791,
                    return new EventInfo(eventType, EventClass.Audit, Resources.AuditEventGroups_ExternalServices, eventGroup: EventInfo.EventGroup.UserExternalService);

                // Shared channel groups and shared channels both end up under the live podcasts
                // subgroup with EventGroup.UserSharedChannel, so the two kinds cannot be separated
                // by EventGroup.
                case EventType.ServerSharedChannelGroupConfigurationAdded: // EventType = 20792,
                case EventType.ServerSharedChannelGroupConfigurationModified: // EventType = 20793,
                case EventType.ServerSharedChannelGroupConfigurationDeleted: // EventType = 20794,
                    return new EventInfo(eventType, EventClass.Audit, Resources.AuditEventGroups_ResourceAdministration, Resources.AuditEventSubgroups_LivePodcasts, eventGroup: EventInfo.EventGroup.UserSharedChannel);

                case EventType.ServerSharedChannelConfigurationAdded: // EventType = 20795,
                case EventType.ServerSharedChannelConfigurationModified: // EventType = 20796,
                    return new EventInfo(eventType, EventClass.Audit, Resources.AuditEventGroups_ResourceAdministration, Resources.AuditEventSubgroups_LivePodcasts, eventGroup: EventInfo.EventGroup.UserSharedChannel);

                // Geo maps join the other map kinds in the maps subgroup with
                // EventGroup.UserGeoMap.
                case EventType.ServerGeoMapConfigurationAdded: // EventType = 20797,
                case EventType.ServerGeoMapConfigurationModified: // EventType = 20798,
                case EventType.ServerGeoMapConfigurationDeleted: // EventType = 20799,
                    return new EventInfo(eventType, EventClass.Audit, Resources.AuditEventGroups_ResourceAdministration, Resources.AuditEventSubgroups_Maps, eventGroup: EventInfo.EventGroup.UserGeoMap);

                // Data sources and data source profiles share the data sources subgroup and differ
                // only in EventGroup.
                case EventType.ServerDataSourceConfigurationAdded: // EventType = 20800,
                case EventType.ServerDataSourceConfigurationModified: // EventType = 20801,
                case EventType.ServerDataSourceConfigurationDeleted: // EventType = 20802,
                    return new EventInfo(eventType, EventClass.Audit, Resources.AuditEventGroups_ResourceAdministration, Resources.AuditEventSubgroups_DataSources, eventGroup: EventInfo.EventGroup.UserDataSource);

                case EventType.ServerDataSourceProfileConfigurationAdded: // EventType = 20803,
                case EventType.ServerDataSourceProfileConfigurationModified: // EventType = 20804,
                case EventType.ServerDataSourceProfileConfigurationDeleted: // EventType = 20805,
                    return new EventInfo(eventType, EventClass.Audit, Resources.AuditEventGroups_ResourceAdministration, Resources.AuditEventSubgroups_DataSources, eventGroup: EventInfo.EventGroup.UserDataSourceProfile);

                // Policy group changes are server security with EventGroup.UserPolicies.
                case EventType.ServerPolicyGroupConfigurationAdded: // EventType = 20806,
                case EventType.ServerPolicyGroupConfigurationModified: // EventType = 20807,
                case EventType.ServerPolicyGroupConfigurationDeleted: // EventType = 20808,
                    return new EventInfo(eventType, EventClass.Audit, Resources.AuditEventGroups_ServerSecurity, eventGroup: EventInfo.EventGroup.UserPolicies);

                // Failover cluster changes are the only cases that use the failover management
                // group.
                case EventType.ServerFailoverClusterConfigurationAdded: // EventType = 20809,
                case EventType.ServerFailoverClusterConfigurationModified: // EventType = 20810,
                case EventType.ServerFailoverClusterConfigurationDeleted: // EventType = 20811,
                    return new EventInfo(eventType, EventClass.Audit, Resources.AuditEventGroups_FailoverManagement, eventGroup: EventInfo.EventGroup.UserFailoverCluster);

                // The event and action configuration triples use the EA group with no subgroup.
                // Conditions, schedules and schedule items below add the rule modifiers subgroup;
                // global events and event-action rules do not.
                case EventType.ServerEventConfigurationAdded: // EventType = 20812,
                case EventType.ServerEventConfigurationModified: // EventType = 20813,
                case EventType.ServerEventConfigurationDeleted: // EventType = 20814,
                    return new EventInfo(eventType, EventClass.Audit, Resources.AuditEventGroups_EA, eventGroup: EventInfo.EventGroup.UserEvent);

                case EventType.ServerActionConfigurationAdded: // EventType = 20815,
                case EventType.ServerActionConfigurationModified: // EventType = 20816,
                case EventType.ServerActionConfigurationDeleted: // EventType = 20817,
                    return new EventInfo(eventType, EventClass.Audit, Resources.AuditEventGroups_EA, eventGroup: EventInfo.EventGroup.UserAction);

                case EventType.ServerEventConditionConfigurationAdded: // EventType = 20818,
                case EventType.ServerEventConditionConfigurationModified: // EventType = 20819,
                case EventType.ServerEventConditionConfigurationDeleted: // EventType = 20820,
                    return new EventInfo(eventType, EventClass.Audit, Resources.AuditEventGroups_EA, Resources.AuditEventSubgroups_RuleModifiers, EventInfo.EventGroup.UserEventCondition);

                case EventType.ServerEventScheduleConfigurationAdded: // EventType = 20821,
                case EventType.ServerEventScheduleConfigurationModified: // EventType = 20822,
                case EventType.ServerEventScheduleConfigurationDeleted: // EventType = 20823,
                    return new EventInfo(eventType, EventClass.Audit, Resources.AuditEventGroups_EA, Resources.AuditEventSubgroups_RuleModifiers, EventInfo.EventGroup.UserEventSchedule);

                case EventType.ServerGlobalEventConfigurationAdded: // EventType = 20824,
                case EventType.ServerGlobalEventConfigurationModified: // EventType = 20825,
                case EventType.ServerGlobalEventConfigurationDeleted: // EventType = 20826,
                    return new EventInfo(eventType, EventClass.Audit, Resources.AuditEventGroups_EA, eventGroup: EventInfo.EventGroup.UserGlobalEvent);

                case EventType.ServerEventActionRuleConfigurationAdded: // EventType = 20827,
                case EventType.ServerEventActionRuleConfigurationModified: // EventType = 20828,
                case EventType.ServerEventActionRuleConfigurationDeleted: // EventType = 20829,
                    return new EventInfo(eventType, EventClass.Audit, Resources.AuditEventGroups_EA, eventGroup: EventInfo.EventGroup.UserEventActionRule);

                case EventType.ServerEventScheduleItemConfigurationAdded: // EventType = 20830,
                case EventType.ServerEventScheduleItemConfigurationModified: // EventType = 20831,
                case EventType.ServerEventScheduleItemConfigurationDeleted: // EventType = 20832,
                    return new EventInfo(eventType, EventClass.Audit, Resources.AuditEventGroups_EA, Resources.AuditEventSubgroups_RuleModifiers, EventInfo.EventGroup.UserEventScheduleItem);

                // Mail servers get their own subgroup under resource administration.
                case EventType.ServerMailServerConfigurationAdded: // EventType = 20833,
                case EventType.ServerMailServerConfigurationModified: // EventType = 20834,
                case EventType.ServerMailServerConfigurationDeleted: // EventType = 20835,
                    return new EventInfo(eventType, EventClass.Audit, Resources.AuditEventGroups_ResourceAdministration, Resources.AuditEventSubgroups_MailServers, eventGroup: EventInfo.EventGroup.UserMailServer);

                // Relation Added and Modified map to EventGroup.UserRelation in server security.
                case EventType.ServerRelationConfigurationAdded: // EventType = 20836,
                case EventType.ServerRelationConfigurationModified: // EventType = 20837,
                    return new EventInfo(eventType, EventClass.Audit, Resources.AuditEventGroups_ServerSecurity, eventGroup: EventInfo.EventGroup.UserRelation);

                // Permission changes map to EventGroup.UserPermissions, which the external client
                // permission cases near the end also use.
                case EventType.ServerPermissionsConfigurationModified: // EventType = 20838,
                case EventType.ServerRelationConfigurationDeleted: // EventType = 20840,
                    return new EventInfo(eventType, EventClass.Audit, Resources.AuditEventGroups_ServerSecurity, eventGroup: EventInfo.EventGroup.UserPermissions);

                // Preset move, set and clear share EventGroup.UserPtzPreset. The four tour
                // operations below share UserPtzTour. All seven are under the PTZ subgroup.
                case EventType.DomainFtvlMoveToPreset: // EventType = 20841,
                case EventType.DomainFtvlSetPreset: // EventType = 20842,
                case EventType.DomainFtvlClearPreset: // EventType = 20843,
                    return new EventInfo(eventType, EventClass.Audit, Resources.AuditEventGroups_ResourceAccess, Resources.AuditEventSubgroups_Ptz, EventInfo.EventGroup.UserPtzPreset);

                case EventType.DomainFtvlGetTourInfo: // EventType = 20844,
                case EventType.DomainFtvlStartTour: // EventType = 20845,
                case EventType.DomainFtvlStopTour: // EventType = 20846,
                case EventType.DomainFtvlPauseTour: // EventType = 20847,
                    return new EventInfo(eventType, EventClass.Audit, Resources.AuditEventGroups_ResourceAccess, Resources.AuditEventSubgroups_Ptz, EventInfo.EventGroup.UserPtzTour);

                // Audio input and audio output are separate EventGroups within the live subgroup.
                case EventType.DomainFtvlGetAudioIn: // EventType = 20848,
                    return new EventInfo(eventType, EventClass.Audit, Resources.AuditEventGroups_ResourceAccess, Resources.AuditEventSubgroups_Live, EventInfo.EventGroup.UserAudioInput);

                case EventType.DomainFtvlStartAudioOut: // EventType = 20849,
                    return new EventInfo(eventType, EventClass.Audit, Resources.AuditEventGroups_ResourceAccess, Resources.AuditEventSubgroups_Live, EventInfo.EventGroup.UserAudioOutput);

                // Archive display and clip export are both archive-subgroup resource access but
                // are split into display and export EventGroups.
                case EventType.DomainFtvlGetArchivedData: // EventType = 20850,
                    return new EventInfo(eventType, EventClass.Audit, Resources.AuditEventGroups_ResourceAccess, Resources.AuditEventSubgroups_Archive, EventInfo.EventGroup.UserArchiveDataDisplay);

                case EventType.DomainFtvlGetArchivedDataAsClip: // EventType = 20851,
                    return new EventInfo(eventType, EventClass.Audit, Resources.AuditEventGroups_ResourceAccess, Resources.AuditEventSubgroups_Archive, EventInfo.EventGroup.UserArchiveDataExport);

                // Three bookmark labels share one result even though their trailing comments give
                // values that are not contiguous (20852, 20853, 20930). Stacking works on
                // individual values, not ranges.
                case EventType.DomainFtvlArchiveBookmark: // EventType = 20852,
                case EventType.DomainFtvlUpdateBookmark: // EventType = 20853,
                case EventType.DomainFtvlGetBookmark: // EventType = 20930,
                    return new EventInfo(eventType, EventClass.Audit, Resources.AuditEventGroups_ResourceAccess, Resources.AuditEventSubgroups_Archive, EventInfo.EventGroup.UserBookmark);

                // Retrieving the audit log and requesting monitoring data are server security
                // events. Reading the audit log is therefore itself recorded as an Audit-class
                // event.
                case EventType.ServerAuditRetrieved: // EventType = 20854,
                    return new EventInfo(eventType, EventClass.Audit, Resources.AuditEventGroups_ServerSecurity, eventGroup: EventInfo.EventGroup.UserAuditLog);

                case EventType.ServerMonitoringDataRequested: // EventType = 20855,
                    return new EventInfo(eventType, EventClass.Audit, Resources.AuditEventGroups_ServerSecurity, eventGroup: EventInfo.EventGroup.UserMonitoringData);

                // The PTZ block pairs each discrete operation with its continuous variant under
                // one EventGroup: pan/tilt, zoom, focus and iris. Auto focus and auto iris have
                // groups of their own.
                case EventType.DomainFtvlPtzPanTilt: // EventType = 20856,
                    return new EventInfo(eventType, EventClass.Audit, Resources.AuditEventGroups_ResourceAccess, Resources.AuditEventSubgroups_Ptz, EventInfo.EventGroup.UserPtzPanTilt);

                case EventType.DomainFtvlContinuousPtzPanTilt: // EventType = 20857,
                    return new EventInfo(eventType, EventClass.Audit, Resources.AuditEventGroups_ResourceAccess, Resources.AuditEventSubgroups_Ptz, EventInfo.EventGroup.UserPtzPanTilt);

                case EventType.DomainFtvlPtzZoom: // EventType = 20858,
                    return new EventInfo(eventType, EventClass.Audit, Resources.AuditEventGroups_ResourceAccess, Resources.AuditEventSubgroups_Ptz, EventInfo.EventGroup.UserPtzZoom);

                case EventType.DomainFtvlContinuousPtzZoom: // EventType = 20859,
                    return new EventInfo(eventType, EventClass.Audit, Resources.AuditEventGroups_ResourceAccess, Resources.AuditEventSubgroups_Ptz, EventInfo.EventGroup.UserPtzZoom);

                case EventType.DomainFtvlPtzFocus: // EventType = 20860,
                    return new EventInfo(eventType, EventClass.Audit, Resources.AuditEventGroups_ResourceAccess, Resources.AuditEventSubgroups_Ptz, EventInfo.EventGroup.UserPtzFocus);

                // The iris case sits before ContinuousPtzFocus even though the trailing numbers
                // run the other way. Placement has no effect, because labels match by value.
                case EventType.DomainFtvlPtzIris: // EventType = 20862,
                    return new EventInfo(eventType, EventClass.Audit, Resources.AuditEventGroups_ResourceAccess, Resources.AuditEventSubgroups_Ptz, EventInfo.EventGroup.UserPtzIris);

                case EventType.DomainFtvlContinuousPtzFocus: // EventType = 20861,
                    return new EventInfo(eventType, EventClass.Audit, Resources.AuditEventGroups_ResourceAccess, Resources.AuditEventSubgroups_Ptz, EventInfo.EventGroup.UserPtzFocus);

                case EventType.DomainFtvlContinuousPtzIris: // EventType = 20863,
                    return new EventInfo(eventType, EventClass.Audit, Resources.AuditEventGroups_ResourceAccess, Resources.AuditEventSubgroups_Ptz, EventInfo.EventGroup.UserPtzIris);

                case EventType.DomainFtvlPtzAutoFocus: // EventType = 20864,
                    return new EventInfo(eventType, EventClass.Audit, Resources.AuditEventGroups_ResourceAccess, Resources.AuditEventSubgroups_Ptz, EventInfo.EventGroup.UserPtzAutoFocus);

                case EventType.DomainFtvlPtzAutoIris: // EventType = 20865,
                    return new EventInfo(eventType, EventClass.Audit, Resources.AuditEventGroups_ResourceAccess, Resources.AuditEventSubgroups_Ptz, EventInfo.EventGroup.UserPtzAutoIris);

                // Replication start and archive search are archive-subgroup access, each with its
                // own EventGroup.
                case EventType.DomainFtvlDataReplicationStart: // EventType = 20866,
                    return new EventInfo(eventType, EventClass.Audit, Resources.AuditEventGroups_ResourceAccess, Resources.AuditEventSubgroups_Archive, EventInfo.EventGroup.UserArchiveDataReplication);

                case EventType.DomainFtvlArchiveSearch: // EventType = 20867,
                    return new EventInfo(eventType, EventClass.Audit, Resources.AuditEventGroups_ResourceAccess, Resources.AuditEventSubgroups_Archive, EventInfo.EventGroup.UserArchiveDataSearch);

                case EventType.DomainFtvlGetArchiveData: // EventType = 20869,
                    return new EventInfo(eventType, EventClass.Audit, Resources.AuditEventGroups_ResourceAccess, Resources.AuditEventSubgroups_VideoWalls, EventInfo.EventGroup.UserVideoWallLayoutSequence);

                case EventType.DomainFtvlSetArchiveData: // EventType = 20870,
                    return new EventInfo(eventType, EventClass.Audit, Resources.AuditEventGroups_ResourceAccess, Resources.AuditEventSubgroups_VideoWalls, EventInfo.EventGroup.UserVideoWallLayoutSequence);

                case EventType.DomainFtvlGetArchiveDataPosition: // EventType = 20871,
                    return new EventInfo(eventType, EventClass.Audit, Resources.AuditEventGroups_ResourceAccess, Resources.AuditEventSubgroups_VideoWalls, EventInfo.EventGroup.UserVideoWallLayoutSequenceCurrent);

                case EventType.DomainFtvlPurgeArchiveData: // EventType = 20872,
                    return new EventInfo(eventType, EventClass.Audit, Resources.AuditEventGroups_ResourceAccess, Resources.AuditEventSubgroups_VideoWalls, EventInfo.EventGroup.UserVideoWallLayoutSequence);
                // Layout operations and layout object and viewport queries are resource access
                // under the video walls subgroup, with one EventGroup each.
                case EventType.ServerLayoutOperation: // EventType = 20874,
                    return new EventInfo(eventType, EventClass.Audit, Resources.AuditEventGroups_ResourceAccess, Resources.AuditEventSubgroups_VideoWalls, EventInfo.EventGroup.UserVideoWallLayout);
                case EventType.DomainFtvlLayoutGetObjectInfo: // EventType = 20875,
                    return new EventInfo(eventType, EventClass.Audit, Resources.AuditEventGroups_ResourceAccess, Resources.AuditEventSubgroups_VideoWalls, EventInfo.EventGroup.UserVideoWallObject);
                case EventType.DomainFtvlLayoutViewport: // EventType = 20876,
                    return new EventInfo(eventType, EventClass.Audit, Resources.AuditEventGroups_ResourceAccess, Resources.AuditEventSubgroups_VideoWalls, EventInfo.EventGroup.UserVideoWallViewport);

                // Bookmark popup, bookmark search and archive snapshot export all sit in the
                // archive subgroup.
                case EventType.DomainFtvlBookmarkPopup: // EventType = 20877,
                    return new EventInfo(eventType, EventClass.Audit, Resources.AuditEventGroups_ResourceAccess, Resources.AuditEventSubgroups_Archive, EventInfo.EventGroup.UserBookmarkPopup);
                case EventType.DomainFtvlBookmarkSearch: // EventType = 20878,
                    return new EventInfo(eventType, EventClass.Audit, Resources.AuditEventGroups_ResourceAccess, Resources.AuditEventSubgroups_Archive, EventInfo.EventGroup.UserBookmarkSearch);

                case EventType.DomainFtvlExportSnapshot: // EventType = 20879,
                    return new EventInfo(eventType, EventClass.Audit, Resources.AuditEventGroups_ResourceAccess, Resources.AuditEventSubgroups_Archive, EventInfo.EventGroup.UserArchiveDataExportSnapshot);
                        
                // Profile privilege changes for admins and for global users go to server security
                // with one EventGroup each. These cases are out of numeric order, which the switch
                // ignores.
                case EventType.ServerProfileAdminPrivilegesModified: // EventType = 20883,
                    return new EventInfo(eventType, EventClass.Audit, Resources.AuditEventGroups_ServerSecurity, eventGroup: EventInfo.EventGroup.UserProfileAdminPermissions);
                case EventType.ServerProfileGlobalUserPrivilegesModified: // EventType = 20884,
                    return new EventInfo(eventType, EventClass.Audit, Resources.AuditEventGroups_ServerSecurity, eventGroup: EventInfo.EventGroup.UserProfileGlobalUserPermissions);
                // External service pulls, copied exported items, VCA search and external data
                // search are resource access with no subgroup, unlike the archive and live cases
                // above.
                case EventType.DomainFtvlExternalServicePull: // EventType = 20880,
                    return new EventInfo(eventType, EventClass.Audit, Resources.AuditEventGroups_ResourceAccess, eventGroup: EventInfo.EventGroup.UserExternalServiceSearch);
                case EventType.ServerCopiedExportedItems: // EventType = 20881,
                    return new EventInfo(eventType, EventClass.Audit, Resources.AuditEventGroups_ResourceAccess, eventGroup: EventInfo.EventGroup.UserCopiedExportedItems);
                // Confirming a server warning notification is recorded under server security.
                case EventType.ServerConfirmedWarningNotification: // EventType = 20882,
                    return new EventInfo(eventType, EventClass.Audit, Resources.AuditEventGroups_ServerSecurity, eventGroup: EventInfo.EventGroup.UserConfirmedServerWarningNotification);
                case EventType.DomainFtvlVcaSearch: // EventType = 20885,
                    return new EventInfo(eventType, EventClass.Audit, Resources.AuditEventGroups_ResourceAccess, eventGroup: EventInfo.EventGroup.UserVcaSearch);
                case EventType.DomainFtvlExternalDataSearch: // EventType = 20886,
                    return new EventInfo(eventType, EventClass.Audit, Resources.AuditEventGroups_ResourceAccess, eventGroup: EventInfo.EventGroup.UserExternalDataSearch);
                // Live snapshot export keeps the live subgroup, while the archive snapshot export
                // above uses the archive subgroup.
                case EventType.DomainFtvlLiveExportSnapshot: // EventType = 20887,
                    return new EventInfo(eventType, EventClass.Audit, Resources.AuditEventGroups_ResourceAccess, Resources.AuditEventSubgroups_Live, EventInfo.EventGroup.UserLiveExportSnapshot);

                // Audio output actions are Restricted internal events with
                // EventGroup.ServerAudioOutputAction.
                case EventType.GeneralAudioOutputActionStarted: // EventType = 20309,
                    return new EventInfo(eventType, EventClass.Restricted, Resources.AuditEventGroups_InternalServerEvents, eventGroup: EventInfo.EventGroup.ServerAudioOutputAction);

                // A bookmark created by the server is Restricted but is still placed in resource
                // access under the archive subgroup. This call mixes a positional subgroup with a
                // named eventGroup.
                case EventType.ServerBookmarkCreated: // EventType = 20888,
                    return new EventInfo(eventType, EventClass.Restricted, Resources.AuditEventGroups_ResourceAccess, Resources.AuditEventSubgroups_Archive, eventGroup: EventInfo.EventGroup.ServerBookmark);

                // Software counter changes form a triple under the software counters subgroup of
                // resource administration.
                case EventType.ServerClientSoftwareCountersAdded: // EventType = 20889,
                case EventType.ServerClientSoftwareCountersModified: // EventType = 20890,
                case EventType.ServerClientSoftwareCountersDeleted: // EventType = 20891,
                    return new EventInfo(eventType, EventClass.Audit, Resources.AuditEventGroups_ResourceAdministration, Resources.AuditEventSubgroups_SoftwareCounters, EventInfo.EventGroup.UserUser);

                // Two more standby activations share FailoverActivating with
                // GeneralStandbyServerActivating above.
                case EventType.GeneralStandbyRecordingServerActivated: // EventType = 20128,
                    return new EventInfo(eventType, EventClass.Restricted, Resources.AuditEventGroups_InternalServerEvents, eventGroup: EventInfo.EventGroup.FailoverActivating);                    
                case EventType.GeneralStandbyMirrorClusterServerActivated: // EventType = 20129,
                    return new EventInfo(eventType, EventClass.Restricted, Resources.AuditEventGroups_InternalServerEvents, eventGroup: EventInfo.EventGroup.FailoverActivating);                    

                // Access control server add, remove, connect, disconnect and information change
                // all map to EventGroup.UserAccessControl. Door lock or unlock, relay operation
                // and threat level changes below map to EventGroup.UserDoor. All use the access
                // control group with no subgroup, and each label has its own return.
                case EventType.DomainFtvlAddToAccessControlServer: // EventType = 20892,
                    return new EventInfo(eventType, EventClass.Audit, Resources.AuditEventGroups_AccessControl, eventGroup: EventInfo.EventGroup.UserAccessControl);
                case EventType.DomainFtvlRemoveFromAccessControlServer: // EventType = 20893,
                    return new EventInfo(eventType, EventClass.Audit, Resources.AuditEventGroups_AccessControl, eventGroup: EventInfo.EventGroup.UserAccessControl);
                case EventType.DomainFtvlAccessControlServerConnected: // EventType = 20894,
                    return new EventInfo(eventType, EventClass.Audit, Resources.AuditEventGroups_AccessControl, eventGroup: EventInfo.EventGroup.UserAccessControl);              
                case EventType.DomainFtvlAccessControlServerDisconnected: // EventType = 20895,
                    return new EventInfo(eventType, EventClass.Audit, Resources.AuditEventGroups_AccessControl, eventGroup: EventInfo.EventGroup.UserAccessControl);
                case EventType.DomainFtvlAccessControlServerInformationChanged: // EventType = 20896,
                    return new EventInfo(eventType, EventClass.Audit, Resources.AuditEventGroups_AccessControl, eventGroup: EventInfo.EventGroup.UserAccessControl);
                case EventType.DomainFtvlAccessControlLockUnlockDoor: // EventType = 20897,
                    return new EventInfo(eventType, EventClass.Audit, Resources.AuditEventGroups_AccessControl, eventGroup: EventInfo.EventGroup.UserDoor);
                case EventType.DomainFtvlAccessControlOperateRelay: // EventType = 20898,
                    return new EventInfo(eventType, EventClass.Audit, Resources.AuditEventGroups_AccessControl, eventGroup: EventInfo.EventGroup.UserDoor);
                case EventType.DomainFtvlAccessControlThreatLevelChanged: // EventType = 20899,
                    return new EventInfo(eventType, EventClass.Audit, Resources.AuditEventGroups_AccessControl, eventGroup: EventInfo.EventGroup.UserDoor);
                // Door forced, listed as 24101 in its comment, is grouped with
                // EventGroup.UserAccessControl.
                case EventType.DomainFtvlAccessControlDoorForced: // EventType = 24101,
                    return new EventInfo(eventType, EventClass.Audit, Resources.AuditEventGroups_AccessControl, eventGroup: EventInfo.EventGroup.UserAccessControl);

                // Each OPC client operation (add, modify, arm, disarm and delete) has its own
                // label and return, yet all five build the same classification with
                // EventGroup.UserOpcClient.
                case EventType.ServerOpcClientAdded: // EventType = 20900,
                    return new EventInfo(eventType, EventClass.Audit, Resources.AuditEventGroups_ResourceAdministration, eventGroup: EventInfo.EventGroup.UserOpcClient);
                case EventType.ServerOpcClientModified:
                    return new EventInfo(eventType, EventClass.Audit, Resources.AuditEventGroups_ResourceAdministration, eventGroup: EventInfo.EventGroup.UserOpcClient);
                case EventType.ServerOpcClientArmed:
                    return new EventInfo(eventType, EventClass.Audit, Resources.AuditEventGroups_ResourceAdministration, eventGroup: EventInfo.EventGroup.UserOpcClient);
                case EventType.ServerOpcClientDisarmed:
                    return new EventInfo(eventType, EventClass.Audit, Resources.AuditEventGroups_ResourceAdministration, eventGroup: EventInfo.EventGroup.UserOpcClient);
                case EventType.ServerOpcClientDeleted:
                    return new EventInfo(eventType, EventClass.Audit, Resources.AuditEventGroups_ResourceAdministration, eventGroup: EventInfo.EventGroup.UserOpcClient);
                // The HTTPS client add, modify and delete cases all map to EventGroup.Https in
                // resource administration.
                case EventType.ServerHttpsClientAdded: // EventType = 20905,
                    return new EventInfo(eventType, EventClass.Audit, Resources.AuditEventGroups_ResourceAdministration, eventGroup: EventInfo.EventGroup.Https);
                case EventType.ServerHttpsClientModified:
                    return new EventInfo(eventType, EventClass.Audit, Resources.AuditEventGroups_ResourceAdministration, eventGroup: EventInfo.EventGroup.Https);
                case EventType.ServerHttpsClientDeleted:
                    return new EventInfo(eventType, EventClass.Audit, Resources.AuditEventGroups_ResourceAdministration, eventGroup: EventInfo.EventGroup.Https);
                // The five storage client operations all map to EventGroup.Storage in resource
                // administration.
                case EventType.ServerStorageClientAdded: // EventType = 20908,
                    return new EventInfo(eventType, EventClass.Audit, Resources.AuditEventGroups_ResourceAdministration, eventGroup: EventInfo.EventGroup.Storage);
                case EventType.ServerStorageClientModified:
                    return new EventInfo(eventType, EventClass.Audit, Resources.AuditEventGroups_ResourceAdministration, eventGroup: EventInfo.EventGroup.Storage);
                case EventType.ServerStorageClientArmed:
                    return new EventInfo(eventType, EventClass.Audit, Resources.AuditEventGroups_ResourceAdministration, eventGroup: EventInfo.EventGroup.Storage);
                case EventType.ServerStorageClientDisarmed:
                    return new EventInfo(eventType, EventClass.Audit, Resources.AuditEventGroups_ResourceAdministration, eventGroup: EventInfo.EventGroup.Storage);
                case EventType.ServerStorageClientDeleted:
                    return new EventInfo(eventType, EventClass.Audit, Resources.AuditEventGroups_ResourceAdministration, eventGroup: EventInfo.EventGroup.Storage);
                // Generic client add, modify and delete all map to EventGroup.UserGeneric.
                case EventType.ServerGenericClientAdded: // EventType = 20913,
                    return new EventInfo(eventType, EventClass.Audit, Resources.AuditEventGroups_ResourceAdministration, eventGroup: EventInfo.EventGroup.UserGeneric);
                case EventType.ServerGenericClientModified:
                    return new EventInfo(eventType, EventClass.Audit, Resources.AuditEventGroups_ResourceAdministration, eventGroup: EventInfo.EventGroup.UserGeneric);
                case EventType.ServerGenericClientDeleted:
                    return new EventInfo(eventType, EventClass.Audit, Resources.AuditEventGroups_ResourceAdministration, eventGroup: EventInfo.EventGroup.UserGeneric);
                case EventType.ServerMQTTClientAdded: // EventType = 20916,
                    return new EventInfo(eventType, EventClass.Audit, Resources.AuditEventGroups_ResourceAdministration, eventGroup: EventInfo.EventGroup.Storage);
                case EventType.ServerMQTTClientModified: 
                    return new EventInfo(eventType, EventClass.Audit, Resources.AuditEventGroups_ResourceAdministration, eventGroup: EventInfo.EventGroup.Storage);
                case EventType.ServerMQTTClientDeleted: 
                    return new EventInfo(eventType, EventClass.Audit, Resources.AuditEventGroups_ResourceAdministration, eventGroup: EventInfo.EventGroup.Storage);

                // Two-factor enable, disable and failure reuse UserAuthentication, the group used
                // by the client start and finish events at the top of the switch.
                case EventType.ServerTwoFactorAuthenticationEnabled: // EventType = 24001,
                case EventType.ServerTwoFactorAuthenticationDisabled: // EventType = 24002,
                case EventType.ServerTwoFactorAuthenticationFailed: // EventType = 24003,
                    return new EventInfo(eventType, EventClass.Audit, Resources.AuditEventGroups_ServerSecurity, eventGroup: EventInfo.EventGroup.UserAuthentication);

                case EventType.ServerUserAccountLocked: // EventType = 20008,
                    return new EventInfo(eventType, EventClass.Audit, Resources.AuditEventGroups_EA, eventGroup: EventInfo.EventGroup.UserUser);

                case EventType.ServerCounterConfigurationModified: // EventType = 20919,
                    return new EventInfo(eventType, EventClass.Audit, Resources.AuditEventGroups_ResourceAdministration, Resources.AuditEventSubgroups_Counters, EventInfo.EventGroup.UserUser);

                // The seven archive recording state and data protection events form one stack with
                // EventGroup.UserArchive in the recording group.
                case EventType.ArchiveRecordingStarted: // EventType = 22001,
                case EventType.ArchiveRecordingStopped: // EventType = 22002,
                case EventType.ArchiveRecordingPaused: // EventType = 22003,
                case EventType.ArchiveRecordingResumed: // EventType = 22004,
                case EventType.ArchiveDataDeleted: // EventType = 22005,
                case EventType.ArchiveDataProtected: // EventType = 22006,
                case EventType.ArchiveDataUnprotected: // EventType = 22007,
                    return new EventInfo(eventType, EventClass.Audit, Resources.AuditEventGroups_Recording, eventGroup: EventInfo.EventGroup.UserArchive);

                // A large stack of recording connectivity, license, connection limit, health check
                // and event processing failures all collapse to one Restricted result with
                // EventGroup.Server. These can only be told apart by event type.
                case EventType.GeneralRecordingDisconnected: // EventType = 20131,
                case EventType.GeneralRecordingReconnected: // EventType = 20132,
                case EventType.GeneralLicenseExpiring: // EventType = 21001,
                case EventType.GeneralLicenseExpired: // EventType = 21002,
                case EventType.GeneralLicenseInvalid: // EventType = 21003,
                case EventType.GeneralLicenseUpdated: // EventType = 21004,
                case EventType.GeneralLicenseLimitReached: // EventType = 21005,
                case EventType.GeneralLicenseRestored: // EventType = 21006,
                case EventType.GeneralLicenseServerUnavailable: // EventType = 21007,
                case EventType.ExternalConnectionLimitReached: // EventType = 20405,
                case EventType.ServerClientHealthCheckFailed: // EventType = 20920,
                case EventType.GeneralEventProcessingFailed: // EventType = 20311,
                    return new EventInfo(eventType, EventClass.Restricted, Resources.AuditEventGroups_InternalServerEvents, eventGroup: EventInfo.EventGroup.Server);

                // Desktop input start and stop use the PTZ subgroup with
                // EventGroup.UserDesktopInput.
                case EventType.DomainFtvlDesktopInputStarted: // EventType = 24201,
                case EventType.DomainFtvlDesktopInputStopped: // EventType = 24202,
                    return new EventInfo(eventType, EventClass.Audit, Resources.AuditEventGroups_ResourceAccess, Resources.AuditEventSubgroups_Ptz, EventInfo.EventGroup.UserDesktopInput);

                // GSM modem add, modify and delete each have their own return but the same
                // classification, under the GSM modems subgroup.
                case EventType.ServerGsmModemAdded: // EventType = 20136,
                    return new EventInfo(eventType, EventClass.Audit, Resources.AuditEventGroups_ResourceAdministration, Resources.AuditEventSubgroups_GsmModems, EventInfo.EventGroup.UserGsmModem);
                case EventType.ServerGsmModemModified: // EventType = 20137,
                    return new EventInfo(eventType, EventClass.Audit, Resources.AuditEventGroups_ResourceAdministration, Resources.AuditEventSubgroups_GsmModems, EventInfo.EventGroup.UserGsmModem);
                case EventType.ServerGsmModemDeleted: // EventType = 20138,
                    return new EventInfo(eventType, EventClass.Audit, Resources.AuditEventGroups_ResourceAdministration, Resources.AuditEventSubgroups_GsmModems, EventInfo.EventGroup.UserGsmModem);

                // Bridge Service Module
                case EventType.ServerHeartbeatFailedStarting: // EventType = 20150,
                    // The three heartbeat failure cases in the bridge service block are
                    // Audit-class resource administration under the MQTT clients subgroup, with
                    // EventGroup.UserMqttClient.
                    return new EventInfo(eventType, EventClass.Audit, Resources.AuditEventGroups_ResourceAdministration, Resources.AuditEventSubgroups_MQTTClients, EventInfo.EventGroup.UserMqttClient);
                case EventType.ServerHeartbeatFailedAsleep: // EventType = 20151,
                    return new EventInfo(eventType, EventClass.Audit, Resources.AuditEventGroups_ResourceAdministration, Resources.AuditEventSubgroups_MQTTClients, EventInfo.EventGroup.UserMqttClient);
                case EventType.ServerHeartbeatFailedRestarted: // EventType = 20152,
                    return new EventInfo(eventType, EventClass.Audit, Resources.AuditEventGroups_ResourceAdministration, Resources.AuditEventSubgroups_MQTTClients, EventInfo.EventGroup.UserMqttClient);

                // General server and bridge start and stop events are Restricted internal events
                // under EventGroup.Server.
                case EventType.GeneralServerStarted: // EventType = 20139,
                    return new EventInfo(eventType, EventClass.Restricted, Resources.AuditEventGroups_InternalServerEvents, eventGroup: EventInfo.EventGroup.Server);
                case EventType.GeneralServerStopped: // EventType = 20140,
                    return new EventInfo(eventType, EventClass.Restricted, Resources.AuditEventGroups_InternalServerEvents, eventGroup: EventInfo.EventGroup.Server);
                case EventType.GeneralBridgeSmStarted: // EventType = 20153,                
                    return new EventInfo(eventType, EventClass.Restricted, Resources.AuditEventGroups_InternalServerEvents, eventGroup: EventInfo.EventGroup.Server);
                case EventType.GeneralBridgeSmStopped: // EventType = 20154,
                    return new EventInfo(eventType, EventClass.Restricted, Resources.AuditEventGroups_InternalServerEvents, eventGroup: EventInfo.EventGroup.Server);

                // Data channels and data channel groups share the data channels subgroup. Each
                // operation has its own return.
                case EventType.ServerDataChannelConfigurationAdded: // EventType = 24301,
                    return new EventInfo(eventType, EventClass.Audit, Resources.AuditEventGroups_ResourceAdministration, Resources.AuditEventSubgroups_DataChannels, EventInfo.EventGroup.UserDataChannel);
                case EventType.ServerDataChannelConfigurationModified: // EventType = 24302,
                    return new EventInfo(eventType, EventClass.Audit, Resources.AuditEventGroups_ResourceAdministration, Resources.AuditEventSubgroups_DataChannels, EventInfo.EventGroup.UserDataChannel);
                case EventType.ServerDataChannelConfigurationDeleted: // EventType = 24303,
                    return new EventInfo(eventType, EventClass.Audit, Resources.AuditEventGroups_ResourceAdministration, Resources.AuditEventSubgroups_DataChannels, EventInfo.EventGroup.UserDataChannel);

                case EventType.ServerDataChannelGroupConfigurationAdded: // EventType = 24304,
                    return new EventInfo(eventType, EventClass.Audit, Resources.AuditEventGroups_ResourceAdministration, Resources.AuditEventSubgroups_DataChannels, EventInfo.EventGroup.UserDataChannelGroup);
                case EventType.ServerDataChannelGroupConfigurationModified: // EventType = 24305,
                    return new EventInfo(eventType, EventClass.Audit, Resources.AuditEventGroups_ResourceAdministration, Resources.AuditEventSubgroups_DataChannels, EventInfo.EventGroup.UserDataChannelGroup);
                case EventType.ServerDataChannelGroupConfigurationDeleted: // EventType = 24306,
                    return new EventInfo(eventType, EventClass.Audit, Resources.AuditEventGroups_ResourceAdministration, Resources.AuditEventSubgroups_DataChannels, EventInfo.EventGroup.UserDataChannelGroup);
                // Time series database configuration changes use the databases subgroup with
                // EventGroup.UserTimeSeriesDatabase.
                case EventType.ServerTimeSeriesDataConfigurationAdded: // EventType = 24401,
                    return new EventInfo(eventType, EventClass.Audit, Resources.AuditEventGroups_ResourceAdministration, Resources.AuditEventSubgroups_Databases, EventInfo.EventGroup.UserTimeSeriesDatabase);

                case EventType.ServerTimeSeriesDataConfigurationModified: // EventType = 24402,
                    return new EventInfo(eventType, EventClass.Audit, Resources.AuditEventGroups_ResourceAdministration, Resources.AuditEventSubgroups_Databases, EventInfo.EventGroup.UserTimeSeriesDatabase);

                case EventType.ServerTimeSeriesDataConfigurationDeleted: // EventType = 24403,
                    return new EventInfo(eventType, EventClass.Audit, Resources.AuditEventGroups_ResourceAdministration, Resources.AuditEventSubgroups_Databases, EventInfo.EventGroup.UserTimeSeriesDatabase);

                // Digital Transformation Service Module
                case EventType.DigitalTransformationServerNotAvailable: // EventType = 24501,
                    // Digital transformation availability is Restricted but filed under server
                    // security, both for "not available" here and for "available" further down.
                    // Its start and stop use the internal server events group.
                    return new EventInfo(eventType, EventClass.Restricted, Resources.AuditEventGroups_ServerSecurity, eventGroup: EventInfo.EventGroup.Server);
                case EventType.DigitalTransformationStarted: // EventType = 24404,
                    return new EventInfo(eventType, EventClass.Restricted, Resources.AuditEventGroups_InternalServerEvents, eventGroup: EventInfo.EventGroup.Server);
                case EventType.DigitalTransformationStopped: // EventType = 24405,
                    return new EventInfo(eventType, EventClass.Restricted, Resources.AuditEventGroups_InternalServerEvents, eventGroup: EventInfo.EventGroup.Server);

                // HealthProviders Service Module

                case EventType.ServiceHealthProviderStarted: // EventType = 24601,
                    // Health provider start is the only case under its heading, a Restricted
                    // internal event.
                    return new EventInfo(eventType, EventClass.Restricted, Resources.AuditEventGroups_InternalServerEvents, eventGroup: EventInfo.EventGroup.Server);

                // Application Client messages
                case EventType.ApplicationAccessErrorEvent: // EventType = 24701,
                    // Application access errors and forced closes are recorded as authentication
                    // events in server security.
                    return new EventInfo(eventType, EventClass.Audit, Resources.AuditEventGroups_ServerSecurity, eventGroup: EventInfo.EventGroup.UserAuthentication);
                case EventType.ApplicationForcedClose: // EventType = 24702,
                    return new EventInfo(eventType, EventClass.Audit, Resources.AuditEventGroups_ServerSecurity, eventGroup: EventInfo.EventGroup.UserAuthentication);
                case EventType.ServerUserFailedLoginDueToPassword: // EventType = 20940,
                    return new EventInfo(eventType, EventClass.Audit, Resources.AuditEventGroups_EA, eventGroup: EventInfo.EventGroup.UserEvent);
                // The application extension message and the calendar configuration and item
                // changes share EventGroup.UserCalendar in resource administration.
                case EventType.ServerApplicationExtensionMessage: // EventType = 24801,
                    return new EventInfo(eventType, EventClass.Audit, Resources.AuditEventGroups_ResourceAdministration, eventGroup: EventInfo.EventGroup.UserCalendar);
                case EventType.ServerApplicationExtensionCalendarConfigModified: // EventType = 24802,
                    return new EventInfo(eventType, EventClass.Audit, Resources.AuditEventGroups_ResourceAdministration, eventGroup: EventInfo.EventGroup.UserCalendar);
                case EventType.ServerApplicationExtensionCalendarItemModified: // EventType = 24803,
                    return new EventInfo(eventType, EventClass.Audit, Resources.AuditEventGroups_ResourceAdministration, eventGroup: EventInfo.EventGroup.UserCalendar);

                // C2S Service
                case EventType.C2sStarted: // EventType = 20160,
                    // C2s start and stop are Restricted internal events with EventGroup.Server.
                    return new EventInfo(eventType, EventClass.Restricted, Resources.AuditEventGroups_InternalServerEvents, eventGroup: EventInfo.EventGroup.Server);
                case EventType.C2sStopped: // EventType = 20161,
                    return new EventInfo(eventType, EventClass.Restricted, Resources.AuditEventGroups_InternalServerEvents, eventGroup: EventInfo.EventGroup.Server);

                // These two standby activating cases map to EventGroup.RecordingServer, not to the
                // FailoverActivating group used by the other standby cases above.
                case EventType.GeneralStandbyClusterMirrorServerActivating: // EventType = 20109,
                case EventType.GeneralStandbyRecordingServerActivating: // EventType = 20108,
                    return new EventInfo(eventType, EventClass.Restricted, Resources.AuditEventGroups_InternalServerEvents, eventGroup: EventInfo.EventGroup.RecordingServer);

                case EventType.GeneralPlatformExceptionOccurred: // EventType = 20100,
                    return new EventInfo(eventType, EventClass.Restricted, Resources.AuditEventGroups_InternalServerEvents, eventGroup: EventInfo.EventGroup.ServerRestartedByWatchdog);

                case EventType.DigitalTransformationServerAvailable: // EventType = 24502,
                    return new EventInfo(eventType, EventClass.Restricted, Resources.AuditEventGroups_ServerSecurity, eventGroup: EventInfo.EventGroup.Server);

                // The three Modbus client cases share EventGroup.UserModbusClient. Their trailing
                // comments give 24923 to 24925.
                case EventType.ServerModbusClientValueChanged: //EventType = 24923
                case EventType.ServerModbusClientLegacyMapping: //EventType = 24924
                case EventType.ServerModbusClientHealthFailedStarting: //EventType = 24925
                    return new EventInfo(eventType, EventClass.Audit, Resources.AuditEventGroups_ResourceAdministration, eventGroup: EventInfo.EventGroup.UserModbusClient);

                // Bookmark update, archive and export by the server map to UserArchiveDataExport
                // under archive access.
                case EventType.ServerBookmarkUpdated: // EventType = 25290
                case EventType.ServerBookmarkArchived: // EventType = 25291
                case EventType.ServerBookmarkExported: // EventType = 25292
                    return new EventInfo(eventType, EventClass.Audit, Resources.AuditEventGroups_ResourceAccess, Resources.AuditEventSubgroups_Archive, EventInfo.EventGroup.UserArchiveDataExport);

                // Cleaning up bookmarks for deleted databases uses the same EventGroup but is
                // filed under resource administration.
                case EventType.ServerBookmarkCleanedUpDeletedDatabases: // EventType = 25293
                    return new EventInfo(eventType, EventClass.Audit, Resources.AuditEventGroups_ResourceAdministration, Resources.AuditEventSubgroups_Archive, EventInfo.EventGroup.UserArchiveDataExport);

                // The access control integration change joins the access control group with
                // EventGroup.UserAccessControl.
                case EventType.ServerAccessControlIntegrationModified: // EventType = 24105
                    return new EventInfo(eventType, EventClass.Audit, Resources.AuditEventGroups_AccessControl, eventGroup: EventInfo.EventGroup.UserAccessControl);

                // External client permission modify, delete and request share UserPermissions in
                // server security.
                case EventType.ServerExternalClientPermissionModified: // EventType = 24451
                case EventType.ServerExternalClientPermissionDeleted:  // EventType = 24452
                case EventType.ServerExternalClientPermissionRequested: // EventType = 24453
                    return new EventInfo(eventType, EventClass.Audit, Resources.AuditEventGroups_ServerSecurity, eventGroup: EventInfo.EventGroup.UserPermissions);

                // This is a catch-all stack for internal failures and status changes across
                // modules; every label here returns the same Restricted internal event with
                // EventGroup.Server. A new internal failure type can be classified the same way by
                // adding its label to this stack, as long as that value has no label elsewhere in
                // the switch.
                case EventType.GeneralStandbyMirrorClusterServerActivating: // EventType = 20312,
                case EventType.GeneralStandbyModuleServerActivating_DEPRECATED: // EventType = 20114,
                case EventType.GeneralMirrorIsMirroringAgain: // EventType = 20115,
                case EventType.GeneralRecordingConnected: // EventType = 20130,
                case EventType.DigitalTransformationExecuteTaskFailed: // EventType = 24900,
                case EventType.DigitalTransformationPostRequestFailed: // EventType = 24901,
                case EventType.DigitalTransformationDeviceNotAvailable: // EventType = 24902,
                case EventType.ExternalServiceApplicationExtConnected: // EventType = 25000,
                case EventType.ExternalServiceApplicationExtDisconnected: // EventType = 25001,
                case EventType.ExternalServiceMessageReceived: // EventType = 20144,
                case EventType.DataChannelConfigModuleSubscriptionFailed: //EventType = 24920
                case EventType.DataChannelConfigModuleDataValidationFailure: //EventType = 24921
                case EventType.TimeSeriesDataModuleInsertMetricsFailed: // EventType = 25100
                case EventType.TimeSeriesDataModuleTriggerModuleSubscriptionFailed: // EventType = 25300
                case EventType.TimeSeriesDataModuleGetAsyncMetricsFailed: // EventType = 25101
                case EventType.ServerBookmarkExportProcessUnhandledError: // EventType = 25294
                case EventType.HealthProvidersStarterSubscriptionFailed: // EventType = 25400
                case EventType.TimeSeriesDataModuleGetTimeSeriesDataFailed: // EventType = 20250
                case EventType.GeneralStorageDeviceNotAccessible: // EventType = 20180
                case EventType.GeneralGsmModemRetriesExpired: // EventType = 20102
                case EventType.GeneralStorageDeviceMissing: // EventType = 20103
                case EventType.TimeSeriesModuleUpdateResourceStateFailed: // EventType = 20251
                case EventType.HealthMetricsStoreOutcomingMetricsFailure: // EventType = 25301
                             
                    return new EventInfo(eventType, EventClass.Restricted, Resources.AuditEventGroups_InternalServerEvents, eventGroup: EventInfo.EventGroup.Server);

                // Control panel export is the only case that uses the control panel events group,
                // as an Audit-class event.
                case EventType.ControlPanelExport: // EventType = 20014,
                    return new EventInfo(eventType, EventClass.Audit, Resources.AuditEventGroups_ControlPanelEvents, eventGroup: EventInfo.EventGroup.UserControlPanel);

                // Control panel template export and page load, by contrast, are Restricted
                // internal events under EventGroup.Server.
                case EventType.ControlPanelTemplateExport: // EventType = 25401,
                case EventType.ServerControlPanelPageLoaded: // EventType = 25402,
                    return new EventInfo(eventType, EventClass.Restricted, Resources.AuditEventGroups_InternalServerEvents, eventGroup: EventInfo.EventGroup.Server);
                
                // This branch receives every EventType member without a case, and any cast integer
                // with no named member. It returns EventClass.Unspecified, the uncategorized group
                // text, no subgroup and EventGroup.None. The static constructor stores this
                // default for unlisted named members, so a missing case for a new member produces
                // an uncategorized entry rather than an exception.
                default:
                    return new EventInfo(eventType, EventClass.Unspecified, Resources.AuditEventGroups_Uncategorized, eventGroup: EventInfo.EventGroup.None);
            }
        }
        #endregion
    }
}
