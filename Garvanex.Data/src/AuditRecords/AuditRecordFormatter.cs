/*
 * Describes, for each audit event type, which stored slots of an audit record are shown and under
 * which label and format kind, and turns one record into a map of labels and a map of display
 * values. FillFormat is a large switch that adds pairs of record slot and FieldFormat descriptor
 * into a dictionary the caller supplies. Every descriptor it adds comes from the private nested
 * FieldFormatType class, whose static fields pair a Resources label with a FormatType and, for
 * some fields, a Type. FormatNames and FormatValues read a per-event field list from
 * AuditEventHelpers.GetEventInfo, keyed by AuditRecordFieldType, so the two maps they return share
 * keys and can be joined. The class holds no instance state, so the single Default instance can
 * serve every caller.
 */
using CentralServer;
using CentralServer.Audit;
using Garvanex.Data.Properties;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Garvanex.Data.AuditRecords
{
    /// <summary>
    /// Neither instance method reads or writes any field of this class; each result depends only on
    /// its arguments and on what AuditEventHelpers and the passed helper return.
    /// </summary>
    public class AuditRecordFormatter : IAuditRecordFormatter
    {
        /// <summary>
        /// Shared instance typed as the interface, so callers holding Default reach only
        /// FormatNames and FormatValues; the static FillFormat is called through the class name
        /// instead.
        /// </summary>
        public static readonly IAuditRecordFormatter Default = new AuditRecordFormatter();

        /// <summary>
        /// Builds a map from each field slot listed for the record's event to that field's display
        /// name. Only auditRecord.EventId is read, so the record's stored values play no part here.
        /// An event whose field list is empty gives an empty map, and ToDictionary throws
        /// ArgumentException if the list yields the same key twice.
        /// </summary>
        public IDictionary<AuditRecordFieldType, string> FormatNames(AuditData.AuditRecord auditRecord)
        {
            return AuditEventHelpers.GetEventInfo(auditRecord.EventId).Fields.ToDictionary(
                x => x.Key,
                x => x.Value.FieldName);
        }

        /// <summary>
        /// Builds a map from each field slot listed for the record's event to that slot's value
        /// rendered as text. The keys come from the same EventId lookup that FormatNames uses, so a
        /// caller can pair each label with its value by AuditRecordFieldType.
        /// </summary>
        public IDictionary<AuditRecordFieldType, string> FormatValues(AuditData.AuditRecord auditRecord, IFormatterHelper helper)
        {
            // The event info is looked up again here instead of being passed in, so FormatValues
            // can be called without calling FormatNames first and in any order relative to it.
            return AuditEventHelpers.GetEventInfo(auditRecord.EventId).Fields.ToDictionary(
                x => x.Key,
                x => helper.FormatValue(AuditEventHelpers.GetValue(auditRecord, x.Key), x.Value.FormatType,
                    x.Value.ValueType));
        }

        /// <summary>
        /// Adds to format the slot-to-descriptor pairs that belong to one event type and never
        /// clears or removes entries, so the caller normally passes an empty dictionary.
        /// IDictionary.Add throws ArgumentException when the key already exists, so a dictionary
        /// that already holds any key the chosen branch adds makes the call fail partway, keeping
        /// the pairs added before the failing one. For the branch that adds nothing, format is not
        /// touched, so even a null dictionary passes through without error.
        /// </summary>
        public static void FillFormat(
            EventType eventType,
            IDictionary<AuditRecordFieldType, FieldFormat> format)
        {
            // Many event types share one branch through stacked case labels. Within every branch
            // each AuditRecordFieldType key is added at most once, which is what keeps Add from
            // throwing on a fresh dictionary. An event type not named in any case falls to
            // default, which adds all 19 generic slots.
            switch (eventType)
            {
                // Log-in branch: five entries, the user id and name plus the connection tail of
                // RemoteAddress, ConnectionType and ConnectionId. Example:
                // FillFormat(EventType.SharedClientLogIn, new empty dictionary) leaves exactly
                // those 5 keys, with no resource, text or date slot.
                case EventType.UserLogIn:
                case EventType.UserAuthorizationSucceeded:
                case EventType.SharedClientLogIn:
                    format.Add(AuditRecordFieldType.UserId, FieldFormatType.UserId);
                    format.Add(AuditRecordFieldType.UserName, FieldFormatType.UserName);
                    format.Add(AuditRecordFieldType.RemoteAddress, FieldFormatType.RemoteAddress);
                    format.Add(AuditRecordFieldType.ConnectionType, FieldFormatType.ConnectionType);
                    format.Add(AuditRecordFieldType.ConnectionId, FieldFormatType.ConnectionId);
                    break;
                // Log-out adds the same five entries as log-in plus Date1, shown under the
                // StartTime label with the Date format kind, giving six entries in all.
                case EventType.UserLogOut:
                    format.Add(AuditRecordFieldType.UserId, FieldFormatType.UserId);
                    format.Add(AuditRecordFieldType.UserName, FieldFormatType.UserName);
                    format.Add(AuditRecordFieldType.Date1, FieldFormatType.StartTime);
                    format.Add(AuditRecordFieldType.RemoteAddress, FieldFormatType.RemoteAddress);
                    format.Add(AuditRecordFieldType.ConnectionType, FieldFormatType.ConnectionType);
                    format.Add(AuditRecordFieldType.ConnectionId, FieldFormatType.ConnectionId);
                    break;
                // Camera-access branch: seven entries. The first resource pair is labelled as
                // channel id and channel title, and the id uses the ResourceId format kind instead
                // of Default.
                case EventType.UserAccessToCameraStarted:
                case EventType.UserAccessToCameraEnded:
                case EventType.UserAccessToCameraDenied:
                case EventType.CameraConfigurationChanged:
                case EventType.CameraPtzControlTaken:
                case EventType.CameraPtzControlReleased:
                    format.Add(AuditRecordFieldType.UserId, FieldFormatType.UserId);
                    format.Add(AuditRecordFieldType.UserName, FieldFormatType.UserName);
                    // ChannelId carries FormatType.ResourceId while ChannelTitle carries
                    // FormatType.Default, so the id and title of the same channel reach the
                    // formatter as different kinds.
                    format.Add(AuditRecordFieldType.ResourceId1, FieldFormatType.ChannelId);
                    format.Add(AuditRecordFieldType.ResourceTitle1, FieldFormatType.ChannelTitle);
                    format.Add(AuditRecordFieldType.RemoteAddress, FieldFormatType.RemoteAddress);
                    format.Add(AuditRecordFieldType.ConnectionType, FieldFormatType.ConnectionType);
                    format.Add(AuditRecordFieldType.ConnectionId, FieldFormatType.ConnectionId);
                    break;
                // Three entries and no UserId. The Result slot uses the ReasonCode descriptor,
                // which is formatted as an error code but labelled with the same Reason resource
                // as the plain-text Reason field.
                case EventType.ControlServiceStarted:
                    format.Add(AuditRecordFieldType.RemoteAddress, FieldFormatType.RemoteAddress);
                    format.Add(AuditRecordFieldType.UserName, FieldFormatType.UserName);
                    format.Add(AuditRecordFieldType.Result, FieldFormatType.ReasonCode);
                    break;
                // Six entries. The connection tail is cut down to RemoteAddress alone, since
                // ConnectionType and ConnectionId are not added in this branch.
                case EventType.ServerApprovalChanged:
                    format.Add(AuditRecordFieldType.UserId, FieldFormatType.UserId);
                    format.Add(AuditRecordFieldType.UserName, FieldFormatType.UserName);
                    format.Add(AuditRecordFieldType.ResourceId1, FieldFormatType.TargetServerId);
                    format.Add(AuditRecordFieldType.ResourceTitle1, FieldFormatType.TargetServerTitle);
                    // Text1 holds a version shown with the Default format kind; the same
                    // descriptor is used for ControlServiceConfigurationUpgraded below.
                    format.Add(AuditRecordFieldType.Text1, FieldFormatType.Version);
                    format.Add(AuditRecordFieldType.RemoteAddress, FieldFormatType.RemoteAddress);
                    break;
                // Two entries: Number1 as a session id in Default format, and the remote address.
                // ServerStartRegistrationRetried further down adds the identical pair, so all
                // three event types render alike.
                case EventType.ServerStartRegistration:
                case EventType.ServerRegistrationCompleted:
                    format.Add(AuditRecordFieldType.Number1, FieldFormatType.SessionId);
                    format.Add(AuditRecordFieldType.RemoteAddress, FieldFormatType.RemoteAddress);
                    break;
                // Five entries and no user or connection slots: the target server pair in
                // ResourceId1 and ResourceTitle1, the failover server pair in ResourceId2 and
                // ResourceTitle2, and Date1 under the generic Time label.
                case EventType.SwitchToMaster:
                case EventType.SwitchToSlave:
                    format.Add(AuditRecordFieldType.ResourceId1, FieldFormatType.TargetServerId);
                    format.Add(AuditRecordFieldType.ResourceTitle1, FieldFormatType.TargetServerTitle);
                    // The second resource pair is used here, so both numbered resource slots are
                    // filled in this branch, unlike most branches, which fill only the first.
                    format.Add(AuditRecordFieldType.ResourceId2, FieldFormatType.FailoverServerId);
                    format.Add(AuditRecordFieldType.ResourceTitle2, FieldFormatType.FailoverServerTitle);
                    format.Add(AuditRecordFieldType.Date1, FieldFormatType.Time);
                    break;
                // Two entries: Text1 as the restart reason and Date1 as the restart time with the
                // Date format kind.
                case EventType.ControlServiceRestartRequested:
                case EventType.ControlServiceRestarted:
                    format.Add(AuditRecordFieldType.Text1, FieldFormatType.RestartReason);
                    format.Add(AuditRecordFieldType.Date1, FieldFormatType.RestartTime);
                    break;
                // Four entries. Result goes through the ErrorCode descriptor, whose format kind is
                // Error, so the formatter receives it as an error code rather than a plain number.
                case EventType.ServerRegistrationRejected:
                case EventType.ServerRegistrationFailed:
                    format.Add(AuditRecordFieldType.ResourceId1, FieldFormatType.RecordingServerId);
                    format.Add(AuditRecordFieldType.ResourceTitle1, FieldFormatType.RecordingServerTitle);
                    format.Add(AuditRecordFieldType.RemoteAddress, FieldFormatType.RemoteAddress);
                    format.Add(AuditRecordFieldType.Result, FieldFormatType.ErrorCode);
                    break;
                // Same slot layout as the registration-rejected branch above, with the same four
                // keys, but the resource pair is labelled as the mirroring server.
                case EventType.MirroringProblemDetected:
                case EventType.MirroringProblemResolved:
                    format.Add(AuditRecordFieldType.ResourceId1, FieldFormatType.MirroringServerId);
                    format.Add(AuditRecordFieldType.ResourceTitle1, FieldFormatType.MirroringServerTitle);
                    format.Add(AuditRecordFieldType.RemoteAddress, FieldFormatType.RemoteAddress);
                    format.Add(AuditRecordFieldType.Result, FieldFormatType.ErrorCode);
                    break;
                // Twelve entries, filling every slot except Text3, Date3, the user slots and the
                // connection tail. Example: a fresh dictionary for EventType.AlarmRouted ends with
                // 12 keys: both resource pairs, Number1 to Number3, Text1, Text2, Date1, Date2 and
                // Result.
                case EventType.AlarmRaised:
                case EventType.AlarmRouted:
                    format.Add(AuditRecordFieldType.ResourceId1, FieldFormatType.SourceId);
                    format.Add(AuditRecordFieldType.ResourceTitle1, FieldFormatType.SourceTitle);
                    format.Add(AuditRecordFieldType.ResourceId2, FieldFormatType.ActionId);
                    format.Add(AuditRecordFieldType.ResourceTitle2, FieldFormatType.ActionTitle);
                    // Number1 and Number2 hold raw numbers, but their descriptors are Enum kinds
                    // carrying typeof(EventTypes) and typeof(ActionTypes), so the value type
                    // reaches the formatter together with the number.
                    format.Add(AuditRecordFieldType.Number1, FieldFormatType.EventType);
                    format.Add(AuditRecordFieldType.Number2, FieldFormatType.ActionType);
                    format.Add(AuditRecordFieldType.Text1, FieldFormatType.TargetId);
                    // The rule id sits in a text slot, yet its descriptor is the ObjectId kind
                    // with typeof(EventActionRule) rather than Default.
                    format.Add(AuditRecordFieldType.Text2, FieldFormatType.RuleId);
                    // Number3 is described with the ResourceId format kind, so an action parameter
                    // id is handled like the other resource ids instead of as a plain count.
                    format.Add(AuditRecordFieldType.Number3, FieldFormatType.ActionParameterId);
                    format.Add(AuditRecordFieldType.Date1, FieldFormatType.StartTime);
                    format.Add(AuditRecordFieldType.Date2, FieldFormatType.EndTime);
                    format.Add(AuditRecordFieldType.Result, FieldFormatType.ErrorCode);
                    break;
                // Four entries: the new and old data versions in Number1 and Number2, the load
                // duration, and Result as a result code.
                case EventType.DatabaseLoadFinished:
                case EventType.DatabaseReloadFinished:
                    format.Add(AuditRecordFieldType.Number1, FieldFormatType.DataVersion);
                    format.Add(AuditRecordFieldType.Number2, FieldFormatType.OldDataVersion);
                    // The Date1 slot here uses LoadingTime, whose format kind is TimeSpan, not
                    // Date, so this date slot reaches the formatter as a duration.
                    format.Add(AuditRecordFieldType.Date1, FieldFormatType.LoadingTime);
                    format.Add(AuditRecordFieldType.Result, FieldFormatType.ResultCode);
                    break;
                // Three entries: the server id in ResourceId1 with no title slot, and the new and
                // old status in Number1 and Number2. Both status descriptors are Enum kinds with
                // typeof(FailoverServerStatus).
                case EventType.FailoverServerStatusChanged:
                    format.Add(AuditRecordFieldType.ResourceId1, FieldFormatType.TargetServerId);
                    format.Add(AuditRecordFieldType.Number1, FieldFormatType.FailoverServerStatus);
                    format.Add(AuditRecordFieldType.Number2, FieldFormatType.OldFailoverServerStatus);
                    break;
                // Two entries: the recording server id in ResourceId1 without its title, and
                // Number1 as a configuration data version in Default format.
                case EventType.RecordingServerStatusChanged:
                    format.Add(AuditRecordFieldType.ResourceId1, FieldFormatType.RecordingServerId);
                    format.Add(AuditRecordFieldType.Number1, FieldFormatType.ConfigurationDataVersion);
                    break;
                // One entry, Text1 as a version in Default format.
                case EventType.ControlServiceConfigurationUpgraded:
                    format.Add(AuditRecordFieldType.Text1, FieldFormatType.Version);
                    break;
                // One entry, Text1 under the Message label; both load and reload problems use it.
                case EventType.DatabaseLoadProblemDetected:
                case EventType.DatabaseReloadProblemDetected:
                    format.Add(AuditRecordFieldType.Text1, FieldFormatType.Message);
                    break;
                // One entry, Date1 under the generic Time label with the Date format kind.
                // LicenseChanged is not here; it sits in the change group below and gets eight
                // entries.
                case EventType.LicenseReported:
                case EventType.LicenseExpired:
                    format.Add(AuditRecordFieldType.Date1, FieldFormatType.Time);
                    break;
                // Four entries. The group occupies the first resource pair and Result is an error
                // code.
                case EventType.GroupCreated:
                case EventType.GroupDeleted:
                case EventType.GroupLoginFailed:
                    format.Add(AuditRecordFieldType.ResourceId1, FieldFormatType.GroupId);
                    format.Add(AuditRecordFieldType.ResourceTitle1, FieldFormatType.GroupName);
                    // The user name is stored in Text1 under the UserName label; the UserName slot
                    // itself is not added in this branch, so it is not shown for these events.
                    format.Add(AuditRecordFieldType.Text1, FieldFormatType.UserName);
                    format.Add(AuditRecordFieldType.Result, FieldFormatType.ErrorCode);
                    break;
                // Two entries, both counts in Default format: Number1 as the maximum allowed and
                // Number2 as the number skipped.
                case EventType.SkippingUsersForMaximumExceeded:
                    format.Add(AuditRecordFieldType.Number1, FieldFormatType.MaximumAllowedUsers);
                    format.Add(AuditRecordFieldType.Number2, FieldFormatType.NumberOfSkippedUsers);
                    break;
                // Two entries: the backup file path in Text1 and Result as an error code.
                case EventType.BackupCompleted:
                    format.Add(AuditRecordFieldType.Text1, FieldFormatType.BackupFilePath);
                    format.Add(AuditRecordFieldType.Result, FieldFormatType.ErrorCode);
                    break;
                // Four entries. Besides Result, Number2 uses ProblemFileErrorCode with the Error
                // kind, so this branch passes two values to the formatter as error codes.
                case EventType.BackupFailed:
                    format.Add(AuditRecordFieldType.Text1, FieldFormatType.BackupFilePath);
                    format.Add(AuditRecordFieldType.Text2, FieldFormatType.ProblemFilePath);
                    // Number1 is left out; the problem file error code occupies Number2, and the
                    // Add order here has no effect on which slot is used.
                    format.Add(AuditRecordFieldType.Number2, FieldFormatType.ProblemFileErrorCode);
                    format.Add(AuditRecordFieldType.Result, FieldFormatType.ErrorCode);
                    break;
                // Two entries: the other server's id in ResourceId1 with the ResourceId kind, and
                // Result as an error code.
                case EventType.AnotherProcessModifiedDatabase:
                case EventType.AnotherProcessLockedDatabase:
                    format.Add(AuditRecordFieldType.ResourceId1, FieldFormatType.RemoteServerId);
                    format.Add(AuditRecordFieldType.Result, FieldFormatType.ErrorCode);
                    break;
                // The same two entries as the registration start and completion branch above.
                case EventType.ServerStartRegistrationRetried:
                    format.Add(AuditRecordFieldType.Number1, FieldFormatType.SessionId);
                    format.Add(AuditRecordFieldType.RemoteAddress, FieldFormatType.RemoteAddress);
                    break;
                // Five entries: the backup path in Text1, the account name in Text2, a file-group
                // value in Number1, Date1 as Time, and Result as an error code.
                case EventType.BackupStarted:
                case EventType.RestoreStarted:
                    format.Add(AuditRecordFieldType.Text1, FieldFormatType.BackupFilePath);
                    format.Add(AuditRecordFieldType.Text2, FieldFormatType.WindowsUsername);
                    // FileGroupMask is an Enum kind carrying typeof(BackupFileGroup), so the
                    // formatter receives the raw number together with that type.
                    format.Add(AuditRecordFieldType.Number1, FieldFormatType.FileGroupMask);
                    format.Add(AuditRecordFieldType.Date1, FieldFormatType.Time);
                    format.Add(AuditRecordFieldType.Result, FieldFormatType.ErrorCode);
                    break;
                // Three entries. Number2, not Number1, holds the notification type in Default
                // format, and Number1 is not shown for this event.
                case EventType.OpenVcaNotificationRaised:
                    format.Add(AuditRecordFieldType.Text1, FieldFormatType.OpenVcaNotificationMessage);
                    format.Add(AuditRecordFieldType.Number2, FieldFormatType.OpenVcaNotificationType);
                    format.Add(AuditRecordFieldType.Result, FieldFormatType.ErrorCode);
                    break;
                // Created and deleted group: seven entries. These are the user id and name, the
                // affected object in ResourceId1 and ResourceTitle1 under the generic ResourceId
                // and ResourceTitle labels, and the connection tail. A new created or deleted
                // event type added to this list gets these 7 keys; left out of every case, it
                // falls to default and gets 19.
                case EventType.SiteCreated:
                case EventType.SiteDeleted:
                case EventType.FederationCreated:
                case EventType.FederationDeleted:
                case EventType.ServerCreated:
                case EventType.ServerDeleted:
                case EventType.ChannelCreated:
                case EventType.ChannelDeleted:
                case EventType.DeviceCreated:
                case EventType.DeviceDeleted:
                case EventType.DeviceEnabled:
                case EventType.DeviceDisabled:
                case EventType.UserCreated:
                case EventType.UserDeleted:
                case EventType.UserGroupCreated:
                case EventType.UserGroupDeleted:
                case EventType.ProfileCreated:
                case EventType.ProfileDeleted:
                case EventType.ScheduleCreated:
                case EventType.ScheduleDeleted:
                case EventType.TimeProfileCreated:
                case EventType.TimeProfileDeleted:
                case EventType.LayoutCreated:
                case EventType.LayoutDeleted:
                case EventType.ViewCreated:
                case EventType.ViewDeleted:
                case EventType.TourCreated:
                case EventType.TourDeleted:
                case EventType.MapCreated:
                case EventType.MapDeleted:
                case EventType.SmartMapCreated:
                case EventType.SmartMapDeleted:
                case EventType.EventRuleCreated:
                case EventType.EventRuleDeleted:
                case EventType.ActionCreated:
                case EventType.ActionDeleted:
                case EventType.StorageCreated:
                case EventType.StorageDeleted:
                case EventType.StorageDirectoryCreated:
                case EventType.StorageDirectoryDeleted:
                case EventType.MonitorCreated:
                case EventType.MonitorDeleted:
                case EventType.VideoWallCreated:
                case EventType.VideoWallDeleted:
                case EventType.SalvoCreated:
                case EventType.SalvoDeleted:
                case EventType.SequenceCreated:
                case EventType.SequenceDeleted:
                case EventType.PtzPresetCreated:
                case EventType.PtzPresetDeleted:
                case EventType.PtzTourCreated:
                case EventType.PtzTourDeleted:
                case EventType.PrivacyMaskCreated:
                case EventType.PrivacyMaskDeleted:
                case EventType.InputCreated:
                case EventType.InputDeleted:
                case EventType.OutputCreated:
                case EventType.OutputDeleted:
                case EventType.AudioSourceCreated:
                case EventType.AudioSourceDeleted:
                case EventType.WorkstationCreated:
                case EventType.WorkstationDeleted:
                case EventType.FolderCreated:
                case EventType.FolderDeleted:
                // Moved and copied share this branch, so only one resource pair is recorded for
                // them; no second slot is added for a destination.
                case EventType.ResourceMoved:
                case EventType.ResourceCopied:
                case EventType.CertificateCreated:
                case EventType.CertificateDeleted:
                case EventType.PluginCreated:
                case EventType.PluginDeleted:
                case EventType.ScriptCreated:
                case EventType.ScriptDeleted:
                case EventType.ReportCreated:
                case EventType.ReportDeleted:
                case EventType.DashboardCreated:
                case EventType.DashboardDeleted:
                case EventType.TagCreated:
                case EventType.TagDeleted:
                case EventType.FilterCreated:
                case EventType.FilterDeleted:
                case EventType.IntegrationCreated:
                case EventType.IntegrationDeleted:
                case EventType.WebhookCreated:
                case EventType.WebhookDeleted:
                case EventType.ApiKeyCreated:
                case EventType.ApiKeyDeleted:
                case EventType.NotificationProviderCreated:
                case EventType.NotificationProviderDeleted:
                case EventType.NotificationChannelCreated:
                case EventType.NotificationChannelDeleted:
                case EventType.AccessControlSystemCreated:
                case EventType.AccessControlSystemDeleted:
                case EventType.NotePosted:
                case EventType.NoteDeleted:
                case EventType.BookmarkCreated:
                case EventType.BookmarkDeleted:
                case EventType.CaseCreated:
                case EventType.CaseDeleted:
                case EventType.DoorCreated:
                case EventType.DoorDeleted:
                case EventType.ReaderCreated:
                case EventType.ReaderDeleted:
                    // ResourceId here is the FormatType.ResourceId descriptor, which differs from
                    // the ResourceId1 descriptor used by default; that one has the Default kind
                    // and a generic label.
                    format.Add(AuditRecordFieldType.UserId, FieldFormatType.UserId);
                    format.Add(AuditRecordFieldType.UserName, FieldFormatType.UserName);
                    format.Add(AuditRecordFieldType.ResourceId1, FieldFormatType.ResourceId);
                    format.Add(AuditRecordFieldType.ResourceTitle1, FieldFormatType.ResourceTitle);
                    format.Add(AuditRecordFieldType.RemoteAddress, FieldFormatType.RemoteAddress);
                    format.Add(AuditRecordFieldType.ConnectionType, FieldFormatType.ConnectionType);
                    format.Add(AuditRecordFieldType.ConnectionId, FieldFormatType.ConnectionId);
                    break;
                // Nine entries: the user slots, a source pair in ResourceId1 and ResourceTitle1, a
                // target pair in ResourceId2 and ResourceTitle2, and the connection tail.
                // Reachability events share this layout with assignment events.
                case EventType.ResourceAssigned:
                case EventType.ResourceUnassigned:
                case EventType.ServerReachable:
                case EventType.ServerUnreachable:
                    format.Add(AuditRecordFieldType.UserId, FieldFormatType.UserId);
                    format.Add(AuditRecordFieldType.UserName, FieldFormatType.UserName);
                    format.Add(AuditRecordFieldType.ResourceId1, FieldFormatType.SourceId);
                    format.Add(AuditRecordFieldType.ResourceTitle1, FieldFormatType.SourceTitle);
                    format.Add(AuditRecordFieldType.ResourceId2, FieldFormatType.TargetId);
                    format.Add(AuditRecordFieldType.ResourceTitle2, FieldFormatType.TargetTitle);
                    format.Add(AuditRecordFieldType.RemoteAddress, FieldFormatType.RemoteAddress);
                    format.Add(AuditRecordFieldType.ConnectionType, FieldFormatType.ConnectionType);
                    format.Add(AuditRecordFieldType.ConnectionId, FieldFormatType.ConnectionId);
                    break;
                // Ten entries: the nine of the assignment branch plus a permissions entry.
                // Example: a fresh dictionary for EventType.UserPermissionsRemoved ends with 10
                // keys, one of them AuditRecordFieldType.None.
                case EventType.UserPermissionsChanged:
                case EventType.UserPermissionsRemoved:
                    format.Add(AuditRecordFieldType.UserId, FieldFormatType.UserId);
                    format.Add(AuditRecordFieldType.UserName, FieldFormatType.UserName);
                    format.Add(AuditRecordFieldType.ResourceId1, FieldFormatType.SourceId);
                    format.Add(AuditRecordFieldType.ResourceTitle1, FieldFormatType.SourceTitle);
                    format.Add(AuditRecordFieldType.ResourceId2, FieldFormatType.TargetId);
                    format.Add(AuditRecordFieldType.ResourceTitle2, FieldFormatType.TargetTitle);
                    // Permissions is keyed by AuditRecordFieldType.None rather than by a numbered
                    // slot. None is added once per branch, so Add does not collide, and the
                    // descriptor is EnumFlags with typeof(UserPermissions).
                    format.Add(AuditRecordFieldType.None, FieldFormatType.Permissions);
                    format.Add(AuditRecordFieldType.RemoteAddress, FieldFormatType.RemoteAddress);
                    format.Add(AuditRecordFieldType.ConnectionType, FieldFormatType.ConnectionType);
                    format.Add(AuditRecordFieldType.ConnectionId, FieldFormatType.ConnectionId);
                    break;
                // Changed group: the seven created and deleted entries plus Text1 as
                // UpdatedFields, giving eight. Each changed event type has its own branch here,
                // separate from its created and deleted partners, so adding an entity type means
                // touching both lists.
                case EventType.SiteChanged:
                case EventType.FederationChanged:
                case EventType.ServerChanged:
                case EventType.ChannelChanged:
                case EventType.DeviceChanged:
                case EventType.UserChanged:
                case EventType.UserGroupChanged:
                case EventType.ProfileChanged:
                case EventType.ScheduleChanged:
                case EventType.TimeProfileChanged:
                case EventType.LayoutChanged:
                case EventType.ViewChanged:
                case EventType.TourChanged:
                case EventType.LicenseChanged:
                case EventType.MapChanged:
                case EventType.SmartMapChanged:
                case EventType.EventRuleChanged:
                case EventType.ActionChanged:
                case EventType.StorageChanged:
                case EventType.StorageDirectoryChanged:
                case EventType.MonitorChanged:
                case EventType.VideoWallChanged:
                case EventType.SalvoChanged:
                case EventType.SequenceChanged:
                case EventType.PtzPresetChanged:
                case EventType.PtzTourChanged:
                case EventType.PrivacyMaskChanged:
                case EventType.InputChanged:
                case EventType.OutputChanged:
                case EventType.AudioSourceChanged:
                case EventType.WorkstationChanged:
                case EventType.FolderChanged:
                case EventType.CertificateChanged:
                case EventType.PluginChanged:
                case EventType.ScriptChanged:
                case EventType.ReportChanged:
                case EventType.DashboardChanged:
                case EventType.TagChanged:
                case EventType.FilterChanged:
                case EventType.IntegrationChanged:
                case EventType.WebhookChanged:
                case EventType.ApiKeyChanged:
                case EventType.NotificationProviderChanged:
                case EventType.NotificationChannelChanged:
                case EventType.AccessControlSystemChanged:
                case EventType.NoteUpdated:
                case EventType.BookmarkUpdated:
                case EventType.CaseUpdated:
                case EventType.DoorChanged:
                case EventType.ReaderChanged:
                    format.Add(AuditRecordFieldType.UserId, FieldFormatType.UserId);
                    format.Add(AuditRecordFieldType.UserName, FieldFormatType.UserName);
                    format.Add(AuditRecordFieldType.ResourceId1, FieldFormatType.ResourceId);
                    format.Add(AuditRecordFieldType.ResourceTitle1, FieldFormatType.ResourceTitle);
                    // UpdatedFields sits in Text1 with the Default kind, so the list of changed
                    // fields is passed as plain text.
                    format.Add(AuditRecordFieldType.Text1, FieldFormatType.UpdatedFields);
                    format.Add(AuditRecordFieldType.RemoteAddress, FieldFormatType.RemoteAddress);
                    format.Add(AuditRecordFieldType.ConnectionType, FieldFormatType.ConnectionType);
                    format.Add(AuditRecordFieldType.ConnectionId, FieldFormatType.ConnectionId);
                    break;
                // Ten entries: the nine-entry assignment layout plus Text1 as UpdatedFields.
                case EventType.ResourceAssignmentChanged:
                    format.Add(AuditRecordFieldType.UserId, FieldFormatType.UserId);
                    format.Add(AuditRecordFieldType.UserName, FieldFormatType.UserName);
                    format.Add(AuditRecordFieldType.ResourceId1, FieldFormatType.SourceId);
                    format.Add(AuditRecordFieldType.ResourceTitle1, FieldFormatType.SourceTitle);
                    format.Add(AuditRecordFieldType.ResourceId2, FieldFormatType.TargetId);
                    format.Add(AuditRecordFieldType.ResourceTitle2, FieldFormatType.TargetTitle);
                    format.Add(AuditRecordFieldType.Text1, FieldFormatType.UpdatedFields);
                    format.Add(AuditRecordFieldType.RemoteAddress, FieldFormatType.RemoteAddress);
                    format.Add(AuditRecordFieldType.ConnectionType, FieldFormatType.ConnectionType);
                    format.Add(AuditRecordFieldType.ConnectionId, FieldFormatType.ConnectionId);
                    break;
                // Nine entries. The channel sits in the first resource pair and the device in the
                // second, both ids with the ResourceId kind.
                case EventType.ChannelAssignedToDevice:
                case EventType.ChannelUnassignedFromDevice:
                    format.Add(AuditRecordFieldType.UserId, FieldFormatType.UserId);
                    format.Add(AuditRecordFieldType.UserName, FieldFormatType.UserName);
                    format.Add(AuditRecordFieldType.ResourceId1, FieldFormatType.ChannelId);
                    format.Add(AuditRecordFieldType.ResourceTitle1, FieldFormatType.ChannelTitle);
                    format.Add(AuditRecordFieldType.ResourceId2, FieldFormatType.DeviceId);
                    format.Add(AuditRecordFieldType.ResourceTitle2, FieldFormatType.DeviceTitle);
                    format.Add(AuditRecordFieldType.RemoteAddress, FieldFormatType.RemoteAddress);
                    format.Add(AuditRecordFieldType.ConnectionType, FieldFormatType.ConnectionType);
                    format.Add(AuditRecordFieldType.ConnectionId, FieldFormatType.ConnectionId);
                    break;
                // Nine entries: the user slots, the channel pair, Number1 as the item id, Text1 as
                // the item title, and the connection tail.
                case EventType.MediaItemExported:
                case EventType.MediaItemDownloaded:
                case EventType.MediaItemDeleted:
                case EventType.MediaItemProtected:
                case EventType.MediaItemUnprotected:
                case EventType.MediaItemShared:
                case EventType.MediaItemPrinted:
                    format.Add(AuditRecordFieldType.UserId, FieldFormatType.UserId);
                    format.Add(AuditRecordFieldType.UserName, FieldFormatType.UserName);
                    format.Add(AuditRecordFieldType.ResourceId1, FieldFormatType.ChannelId);
                    format.Add(AuditRecordFieldType.ResourceTitle1, FieldFormatType.ChannelTitle);
                    // ItemId has the Default kind, so this item id is passed as a plain number,
                    // unlike the channel id next to it, which uses the ResourceId kind.
                    format.Add(AuditRecordFieldType.Number1, FieldFormatType.ItemId);
                    format.Add(AuditRecordFieldType.Text1, FieldFormatType.ItemTitle);
                    format.Add(AuditRecordFieldType.RemoteAddress, FieldFormatType.RemoteAddress);
                    format.Add(AuditRecordFieldType.ConnectionType, FieldFormatType.ConnectionType);
                    format.Add(AuditRecordFieldType.ConnectionId, FieldFormatType.ConnectionId);
                    break;
                // Ten entries: the channel-access layout plus a stream type in Number1 and a time
                // range in Date1 and Date2.
                case EventType.UserAccessToCameraWithStreamStarted:
                case EventType.UserAccessToCameraWithStreamEnded:
                case EventType.UserAccessToCameraWithMediaRequested:
                case EventType.UserAccessToCameraWithMediaDenied:
                    format.Add(AuditRecordFieldType.UserId, FieldFormatType.UserId);
                    format.Add(AuditRecordFieldType.UserName, FieldFormatType.UserName);
                    format.Add(AuditRecordFieldType.ResourceId1, FieldFormatType.ChannelId);
                    format.Add(AuditRecordFieldType.ResourceTitle1, FieldFormatType.ChannelTitle);
                    // StreamType is an Enum kind with typeof(RecordingStreamTypes); the same
                    // descriptor appears in three other branches further down.
                    format.Add(AuditRecordFieldType.Number1, FieldFormatType.StreamType);
                    format.Add(AuditRecordFieldType.Date1, FieldFormatType.TimeFrom);
                    format.Add(AuditRecordFieldType.Date2, FieldFormatType.TimeTo);
                    format.Add(AuditRecordFieldType.RemoteAddress, FieldFormatType.RemoteAddress);
                    format.Add(AuditRecordFieldType.ConnectionType, FieldFormatType.ConnectionType);
                    format.Add(AuditRecordFieldType.ConnectionId, FieldFormatType.ConnectionId);
                    break;
                // Nine entries: the stream branch above without StreamType, so only the channel
                // and the time range are recorded.
                case EventType.UserAccessToMediaStarted:
                case EventType.UserAccessToMediaEnded:
                    format.Add(AuditRecordFieldType.UserId, FieldFormatType.UserId);
                    format.Add(AuditRecordFieldType.UserName, FieldFormatType.UserName);
                    format.Add(AuditRecordFieldType.ResourceId1, FieldFormatType.ChannelId);
                    format.Add(AuditRecordFieldType.ResourceTitle1, FieldFormatType.ChannelTitle);
                    format.Add(AuditRecordFieldType.Date1, FieldFormatType.TimeFrom);
                    format.Add(AuditRecordFieldType.Date2, FieldFormatType.TimeTo);
                    format.Add(AuditRecordFieldType.RemoteAddress, FieldFormatType.RemoteAddress);
                    format.Add(AuditRecordFieldType.ConnectionType, FieldFormatType.ConnectionType);
                    format.Add(AuditRecordFieldType.ConnectionId, FieldFormatType.ConnectionId);
                    break;
                // Twelve entries, the widest of the media-access branches. Text1 and Text2 hold
                // the item title and description, Number1 the item id, and Date1 and Date2 the
                // time range.
                case EventType.UserAccessToMediaRequested:
                    format.Add(AuditRecordFieldType.UserId, FieldFormatType.UserId);
                    format.Add(AuditRecordFieldType.UserName, FieldFormatType.UserName);
                    format.Add(AuditRecordFieldType.ResourceId1, FieldFormatType.ChannelId);
                    format.Add(AuditRecordFieldType.ResourceTitle1, FieldFormatType.ChannelTitle);
                    format.Add(AuditRecordFieldType.Text1, FieldFormatType.ItemTitle);
                    format.Add(AuditRecordFieldType.Text2, FieldFormatType.ItemDescription);
                    format.Add(AuditRecordFieldType.Number1, FieldFormatType.ItemId);
                    format.Add(AuditRecordFieldType.Date1, FieldFormatType.TimeFrom);
                    format.Add(AuditRecordFieldType.Date2, FieldFormatType.TimeTo);
                    format.Add(AuditRecordFieldType.RemoteAddress, FieldFormatType.RemoteAddress);
                    format.Add(AuditRecordFieldType.ConnectionType, FieldFormatType.ConnectionType);
                    format.Add(AuditRecordFieldType.ConnectionId, FieldFormatType.ConnectionId);
                    break;
                // Ten entries: like the media-requested branch but without the item description
                // and the item id.
                case EventType.UserAccessToMediaExported:
                    format.Add(AuditRecordFieldType.UserId, FieldFormatType.UserId);
                    format.Add(AuditRecordFieldType.UserName, FieldFormatType.UserName);
                    format.Add(AuditRecordFieldType.ResourceId1, FieldFormatType.ChannelId);
                    format.Add(AuditRecordFieldType.ResourceTitle1, FieldFormatType.ChannelTitle);
                    format.Add(AuditRecordFieldType.Text1, FieldFormatType.ItemTitle);
                    format.Add(AuditRecordFieldType.Date1, FieldFormatType.TimeFrom);
                    format.Add(AuditRecordFieldType.Date2, FieldFormatType.TimeTo);
                    format.Add(AuditRecordFieldType.RemoteAddress, FieldFormatType.RemoteAddress);
                    format.Add(AuditRecordFieldType.ConnectionType, FieldFormatType.ConnectionType);
                    format.Add(AuditRecordFieldType.ConnectionId, FieldFormatType.ConnectionId);
                    break;
                // Nine entries: item title and id, with no time range.
                case EventType.UserAccessToMediaDenied:
                    format.Add(AuditRecordFieldType.UserId, FieldFormatType.UserId);
                    format.Add(AuditRecordFieldType.UserName, FieldFormatType.UserName);
                    format.Add(AuditRecordFieldType.ResourceId1, FieldFormatType.ChannelId);
                    format.Add(AuditRecordFieldType.ResourceTitle1, FieldFormatType.ChannelTitle);
                    format.Add(AuditRecordFieldType.Text1, FieldFormatType.ItemTitle);
                    format.Add(AuditRecordFieldType.Number1, FieldFormatType.ItemId);
                    format.Add(AuditRecordFieldType.RemoteAddress, FieldFormatType.RemoteAddress);
                    format.Add(AuditRecordFieldType.ConnectionType, FieldFormatType.ConnectionType);
                    format.Add(AuditRecordFieldType.ConnectionId, FieldFormatType.ConnectionId);
                    break;
                // The same five entries as log-in: the user slots and the connection tail only,
                // with no resource.
                case EventType.ServerRestartSkipped:
                case EventType.MasterChanged:
                    format.Add(AuditRecordFieldType.UserId, FieldFormatType.UserId);
                    format.Add(AuditRecordFieldType.UserName, FieldFormatType.UserName);
                    format.Add(AuditRecordFieldType.RemoteAddress, FieldFormatType.RemoteAddress);
                    format.Add(AuditRecordFieldType.ConnectionType, FieldFormatType.ConnectionType);
                    format.Add(AuditRecordFieldType.ConnectionId, FieldFormatType.ConnectionId);
                    break;
                // Eight entries: the user slots, the resource pair, Text1 as the screen name, and
                // the connection tail.
                case EventType.UserScreenOpened:
                case EventType.UserScreenClosed:
                case EventType.UserScreenPrinted:
                case EventType.UserScreenCaptured:
                case EventType.UserScreenLocked:
                case EventType.UserScreenUnlocked:
                    format.Add(AuditRecordFieldType.UserId, FieldFormatType.UserId);
                    format.Add(AuditRecordFieldType.UserName, FieldFormatType.UserName);
                    format.Add(AuditRecordFieldType.ResourceId1, FieldFormatType.ResourceId);
                    format.Add(AuditRecordFieldType.ResourceTitle1, FieldFormatType.ResourceTitle);
                    format.Add(AuditRecordFieldType.Text1, FieldFormatType.Screen);
                    format.Add(AuditRecordFieldType.RemoteAddress, FieldFormatType.RemoteAddress);
                    format.Add(AuditRecordFieldType.ConnectionType, FieldFormatType.ConnectionType);
                    format.Add(AuditRecordFieldType.ConnectionId, FieldFormatType.ConnectionId);
                    break;
                // Ten entries: the screen layout above plus ResourceId2 and ResourceTitle2 as the
                // selected object, whose id uses the ResourceId kind.
                case EventType.UserScreenObjectSelected:
                    format.Add(AuditRecordFieldType.UserId, FieldFormatType.UserId);
                    format.Add(AuditRecordFieldType.UserName, FieldFormatType.UserName);
                    format.Add(AuditRecordFieldType.ResourceId1, FieldFormatType.ResourceId);
                    format.Add(AuditRecordFieldType.ResourceTitle1, FieldFormatType.ResourceTitle);
                    format.Add(AuditRecordFieldType.ResourceId2, FieldFormatType.ObjectId);
                    format.Add(AuditRecordFieldType.ResourceTitle2, FieldFormatType.ObjectTitle);
                    format.Add(AuditRecordFieldType.Text1, FieldFormatType.Screen);
                    format.Add(AuditRecordFieldType.RemoteAddress, FieldFormatType.RemoteAddress);
                    format.Add(AuditRecordFieldType.ConnectionType, FieldFormatType.ConnectionType);
                    format.Add(AuditRecordFieldType.ConnectionId, FieldFormatType.ConnectionId);
                    break;
                // Camera actions: the same seven-entry layout as the camera-access branch near the
                // top, with the channel in the first resource pair.
                case EventType.UserAccessToCameraAllowed:
                case EventType.UserAccessToCameraRequested:
                case EventType.CameraPtzMoved:
                case EventType.CameraPtzPresetRecalled:
                case EventType.CameraSnapshotTaken:
                case EventType.CameraAudioStarted:
                case EventType.CameraAudioStopped:
                case EventType.CameraRecordingStartedManually:
                case EventType.CameraRecordingStoppedManually:
                case EventType.CameraOutputTriggered:
                case EventType.CameraRebooted:
                case EventType.CameraFocusChanged:
                case EventType.CameraPrivacyModeEnabled:
                case EventType.CameraPrivacyModeDisabled:
                    format.Add(AuditRecordFieldType.UserId, FieldFormatType.UserId);
                    format.Add(AuditRecordFieldType.UserName, FieldFormatType.UserName);
                    format.Add(AuditRecordFieldType.ResourceId1, FieldFormatType.ChannelId);
                    format.Add(AuditRecordFieldType.ResourceTitle1, FieldFormatType.ChannelTitle);
                    format.Add(AuditRecordFieldType.RemoteAddress, FieldFormatType.RemoteAddress);
                    format.Add(AuditRecordFieldType.ConnectionType, FieldFormatType.ConnectionType);
                    format.Add(AuditRecordFieldType.ConnectionId, FieldFormatType.ConnectionId);
                    break;
                // Eight entries. ResourceId1 is shown with the ItemId descriptor, which has the
                // Default kind, so this resource slot is not formatted as a resource id.
                case EventType.ItemCommentAdded:
                    format.Add(AuditRecordFieldType.UserId, FieldFormatType.UserId);
                    format.Add(AuditRecordFieldType.UserName, FieldFormatType.UserName);
                    format.Add(AuditRecordFieldType.ResourceId1, FieldFormatType.ItemId);
                    format.Add(AuditRecordFieldType.ResourceTitle1, FieldFormatType.ItemTitle);
                    format.Add(AuditRecordFieldType.Text1, FieldFormatType.Comment);
                    format.Add(AuditRecordFieldType.RemoteAddress, FieldFormatType.RemoteAddress);
                    format.Add(AuditRecordFieldType.ConnectionType, FieldFormatType.ConnectionType);
                    format.Add(AuditRecordFieldType.ConnectionId, FieldFormatType.ConnectionId);
                    break;
                // Eight entries: the channel pair and Text1 holding the search criteria as plain
                // text.
                case EventType.ChannelSearchPerformed:
                    format.Add(AuditRecordFieldType.UserId, FieldFormatType.UserId);
                    format.Add(AuditRecordFieldType.UserName, FieldFormatType.UserName);
                    format.Add(AuditRecordFieldType.ResourceId1, FieldFormatType.ChannelId);
                    format.Add(AuditRecordFieldType.ResourceTitle1, FieldFormatType.ChannelTitle);
                    format.Add(AuditRecordFieldType.Text1, FieldFormatType.SearchCriteria);
                    format.Add(AuditRecordFieldType.RemoteAddress, FieldFormatType.RemoteAddress);
                    format.Add(AuditRecordFieldType.ConnectionType, FieldFormatType.ConnectionType);
                    format.Add(AuditRecordFieldType.ConnectionId, FieldFormatType.ConnectionId);
                    break;
                // Nine entries. Number1 holds the old value and Number2 the new, and both are
                // EnumFlag kinds typed as AdminPermissions.
                case EventType.UserProfileAdministrationPermissionsChanged:
                    format.Add(AuditRecordFieldType.UserId, FieldFormatType.UserId);
                    format.Add(AuditRecordFieldType.UserName, FieldFormatType.UserName);
                    format.Add(AuditRecordFieldType.ResourceId1, FieldFormatType.ResourceId);
                    format.Add(AuditRecordFieldType.ResourceTitle1, FieldFormatType.ResourceTitle);
                    // The Old and New descriptors are split across Number1 and Number2; a swapped
                    // pair here would also swap the labels, since the labels come from the
                    // descriptors.
                    format.Add(AuditRecordFieldType.Number1, FieldFormatType.UserProfileAdministrationPermissionsOld);
                    format.Add(AuditRecordFieldType.Number2, FieldFormatType.UserProfileAdministrationPermissionsNew);
                    format.Add(AuditRecordFieldType.RemoteAddress, FieldFormatType.RemoteAddress);
                    format.Add(AuditRecordFieldType.ConnectionType, FieldFormatType.ConnectionType);
                    format.Add(AuditRecordFieldType.ConnectionId, FieldFormatType.ConnectionId);
                    break;
                // Same layout as the administration-permissions branch, but the two descriptors
                // carry typeof(GlobalUserPermissions) and share the same Old and New labels.
                case EventType.UserProfileClientPermissionsChanged:
                    format.Add(AuditRecordFieldType.UserId, FieldFormatType.UserId);
                    format.Add(AuditRecordFieldType.UserName, FieldFormatType.UserName);
                    format.Add(AuditRecordFieldType.ResourceId1, FieldFormatType.ResourceId);
                    format.Add(AuditRecordFieldType.ResourceTitle1, FieldFormatType.ResourceTitle);
                    format.Add(AuditRecordFieldType.Number1, FieldFormatType.UserProfileClientPermissionsOld);
                    format.Add(AuditRecordFieldType.Number2, FieldFormatType.UserProfileClientPermissionsNew);
                    format.Add(AuditRecordFieldType.RemoteAddress, FieldFormatType.RemoteAddress);
                    format.Add(AuditRecordFieldType.ConnectionType, FieldFormatType.ConnectionType);
                    format.Add(AuditRecordFieldType.ConnectionId, FieldFormatType.ConnectionId);
                    break;
                // Twelve entries: a resource pair, a channel pair in the second resource slots,
                // the search criteria in Text1, and a time range.
                case EventType.ResourceChannelSearchPerformed:
                    format.Add(AuditRecordFieldType.UserId, FieldFormatType.UserId);
                    format.Add(AuditRecordFieldType.UserName, FieldFormatType.UserName);
                    format.Add(AuditRecordFieldType.ResourceId1, FieldFormatType.ResourceId);
                    format.Add(AuditRecordFieldType.ResourceTitle1, FieldFormatType.ResourceTitle);
                    format.Add(AuditRecordFieldType.ResourceId2, FieldFormatType.ChannelId);
                    format.Add(AuditRecordFieldType.ResourceTitle2, FieldFormatType.ChannelTitle);
                    format.Add(AuditRecordFieldType.Text1, FieldFormatType.SearchCriteria);
                    format.Add(AuditRecordFieldType.Date1, FieldFormatType.TimeFrom);
                    format.Add(AuditRecordFieldType.Date2, FieldFormatType.TimeTo);
                    format.Add(AuditRecordFieldType.RemoteAddress, FieldFormatType.RemoteAddress);
                    format.Add(AuditRecordFieldType.ConnectionType, FieldFormatType.ConnectionType);
                    format.Add(AuditRecordFieldType.ConnectionId, FieldFormatType.ConnectionId);
                    break;
                // Seven entries with no resource slots: Text1 lists the items and Text2 the file
                // path.
                case EventType.ItemsExported:
                    format.Add(AuditRecordFieldType.UserId, FieldFormatType.UserId);
                    format.Add(AuditRecordFieldType.UserName, FieldFormatType.UserName);
                    format.Add(AuditRecordFieldType.Text1, FieldFormatType.Items);
                    format.Add(AuditRecordFieldType.Text2, FieldFormatType.FilePath);
                    format.Add(AuditRecordFieldType.RemoteAddress, FieldFormatType.RemoteAddress);
                    format.Add(AuditRecordFieldType.ConnectionType, FieldFormatType.ConnectionType);
                    format.Add(AuditRecordFieldType.ConnectionId, FieldFormatType.ConnectionId);
                    break;
                // Six entries: the user slots, Text1 as the confirmation text, and the connection
                // tail.
                case EventType.UserConfirmationAccepted:
                    format.Add(AuditRecordFieldType.UserId, FieldFormatType.UserId);
                    format.Add(AuditRecordFieldType.UserName, FieldFormatType.UserName);
                    format.Add(AuditRecordFieldType.Text1, FieldFormatType.ConfirmationText);
                    format.Add(AuditRecordFieldType.RemoteAddress, FieldFormatType.RemoteAddress);
                    format.Add(AuditRecordFieldType.ConnectionType, FieldFormatType.ConnectionType);
                    format.Add(AuditRecordFieldType.ConnectionId, FieldFormatType.ConnectionId);
                    break;
                // Ten entries: the channel-search layout plus a time range in Date1 and Date2.
                case EventType.SmartSearchStarted:
                case EventType.SmartSearchCompleted:
                    format.Add(AuditRecordFieldType.UserId, FieldFormatType.UserId);
                    format.Add(AuditRecordFieldType.UserName, FieldFormatType.UserName);
                    format.Add(AuditRecordFieldType.ResourceId1, FieldFormatType.ChannelId);
                    format.Add(AuditRecordFieldType.ResourceTitle1, FieldFormatType.ChannelTitle);
                    format.Add(AuditRecordFieldType.Text1, FieldFormatType.SearchCriteria);
                    format.Add(AuditRecordFieldType.Date1, FieldFormatType.TimeFrom);
                    format.Add(AuditRecordFieldType.Date2, FieldFormatType.TimeTo);
                    format.Add(AuditRecordFieldType.RemoteAddress, FieldFormatType.RemoteAddress);
                    format.Add(AuditRecordFieldType.ConnectionType, FieldFormatType.ConnectionType);
                    format.Add(AuditRecordFieldType.ConnectionId, FieldFormatType.ConnectionId);
                    break;
                // Six entries with no user, title or connection slots. ResourceId1 keeps the
                // ChannelId descriptor, and Result is a result code with the Error kind.
                case EventType.ChannelDiagnosticsCompleted:
                    format.Add(AuditRecordFieldType.ResourceId1, FieldFormatType.ChannelId);
                    format.Add(AuditRecordFieldType.Text1, FieldFormatType.FilePath);
                    // Number2 is added before Number1; the Add order does not decide the slots,
                    // and IDictionary does not promise to keep insertion order, so nothing here
                    // depends on it.
                    format.Add(AuditRecordFieldType.Number2, FieldFormatType.Duration);
                    format.Add(AuditRecordFieldType.Number1, FieldFormatType.RepeatCount);
                    format.Add(AuditRecordFieldType.Text2, FieldFormatType.Statistics);
                    format.Add(AuditRecordFieldType.Result, FieldFormatType.ResultCode);
                    break;
                // Seven entries, like the media-requested branch without the user slots and the
                // connection tail.
                case EventType.MediaItemAutoExported:
                    format.Add(AuditRecordFieldType.ResourceId1, FieldFormatType.ChannelId);
                    format.Add(AuditRecordFieldType.ResourceTitle1, FieldFormatType.ChannelTitle);
                    format.Add(AuditRecordFieldType.Text1, FieldFormatType.ItemTitle);
                    format.Add(AuditRecordFieldType.Text2, FieldFormatType.ItemDescription);
                    format.Add(AuditRecordFieldType.Number1, FieldFormatType.ItemId);
                    format.Add(AuditRecordFieldType.Date1, FieldFormatType.TimeFrom);
                    format.Add(AuditRecordFieldType.Date2, FieldFormatType.TimeTo);
                    break;
                // Nine entries: the user slots, the affected resource, the target server in the
                // second resource pair, and the connection tail.
                case EventType.ServerResourceAccessed:
                case EventType.ServerChannelAdded:
                case EventType.ServerChannelRemoved:
                case EventType.ServerDeviceAdded:
                case EventType.ServerDeviceRemoved:
                case EventType.ServerChannelStarted:
                case EventType.ServerChannelStopped:
                case EventType.ServerStorageAdded:
                case EventType.ServerStorageRemoved:
                case EventType.ServerStorageMounted:
                case EventType.ServerStorageUnmounted:
                    format.Add(AuditRecordFieldType.UserId, FieldFormatType.UserId);
                    format.Add(AuditRecordFieldType.UserName, FieldFormatType.UserName);
                    format.Add(AuditRecordFieldType.ResourceId1, FieldFormatType.ResourceId);
                    format.Add(AuditRecordFieldType.ResourceTitle1, FieldFormatType.ResourceTitle);
                    format.Add(AuditRecordFieldType.ResourceId2, FieldFormatType.TargetServerId);
                    format.Add(AuditRecordFieldType.ResourceTitle2, FieldFormatType.TargetServerTitle);
                    format.Add(AuditRecordFieldType.RemoteAddress, FieldFormatType.RemoteAddress);
                    format.Add(AuditRecordFieldType.ConnectionType, FieldFormatType.ConnectionType);
                    format.Add(AuditRecordFieldType.ConnectionId, FieldFormatType.ConnectionId);
                    break;
                // Ten entries: the server-resource layout above plus Text1 as UpdatedFields.
                case EventType.ServerChannelChanged:
                case EventType.ServerDeviceChanged:
                case EventType.ServerStorageChanged:
                    format.Add(AuditRecordFieldType.UserId, FieldFormatType.UserId);
                    format.Add(AuditRecordFieldType.UserName, FieldFormatType.UserName);
                    format.Add(AuditRecordFieldType.ResourceId1, FieldFormatType.ResourceId);
                    format.Add(AuditRecordFieldType.ResourceTitle1, FieldFormatType.ResourceTitle);
                    format.Add(AuditRecordFieldType.ResourceId2, FieldFormatType.TargetServerId);
                    format.Add(AuditRecordFieldType.ResourceTitle2, FieldFormatType.TargetServerTitle);
                    format.Add(AuditRecordFieldType.Text1, FieldFormatType.UpdatedFields);
                    format.Add(AuditRecordFieldType.RemoteAddress, FieldFormatType.RemoteAddress);
                    format.Add(AuditRecordFieldType.ConnectionType, FieldFormatType.ConnectionType);
                    format.Add(AuditRecordFieldType.ConnectionId, FieldFormatType.ConnectionId);
                    break;
                // Five entries, the same shape as the master and slave switch, but the second pair
                // names a failover cluster.
                case EventType.FailoverClusterStatusChanged:
                    format.Add(AuditRecordFieldType.ResourceId1, FieldFormatType.TargetServerId);
                    format.Add(AuditRecordFieldType.ResourceTitle1, FieldFormatType.TargetServerTitle);
                    format.Add(AuditRecordFieldType.ResourceId2, FieldFormatType.FailoverClusterId);
                    format.Add(AuditRecordFieldType.ResourceTitle2, FieldFormatType.FailoverClusterTitle);
                    format.Add(AuditRecordFieldType.Date1, FieldFormatType.Time);
                    break;
                // Nine entries, with the access-control pair in ResourceId2 and ResourceTitle2
                // after the resource.
                case EventType.SetClientAccessControlChanges:
                case EventType.ClientAccessControlSecurityTokenIssued:
                    format.Add(AuditRecordFieldType.UserId, FieldFormatType.UserId);
                    format.Add(AuditRecordFieldType.UserName, FieldFormatType.UserName);
                    format.Add(AuditRecordFieldType.ResourceId1, FieldFormatType.ResourceId);
                    format.Add(AuditRecordFieldType.ResourceTitle1, FieldFormatType.ResourceTitle);
                    format.Add(AuditRecordFieldType.ResourceId2, FieldFormatType.AccessControlId);
                    format.Add(AuditRecordFieldType.ResourceTitle2, FieldFormatType.AccessControlTitle);
                    format.Add(AuditRecordFieldType.RemoteAddress, FieldFormatType.RemoteAddress);
                    format.Add(AuditRecordFieldType.ConnectionType, FieldFormatType.ConnectionType);
                    format.Add(AuditRecordFieldType.ConnectionId, FieldFormatType.ConnectionId);
                    break;
                // Ten entries: the layout above plus Text1 as UpdatedFields.
                case EventType.SetClientAccessControlCompleted:
                    format.Add(AuditRecordFieldType.UserId, FieldFormatType.UserId);
                    format.Add(AuditRecordFieldType.UserName, FieldFormatType.UserName);
                    format.Add(AuditRecordFieldType.ResourceId1, FieldFormatType.ResourceId);
                    format.Add(AuditRecordFieldType.ResourceTitle1, FieldFormatType.ResourceTitle);
                    format.Add(AuditRecordFieldType.ResourceId2, FieldFormatType.AccessControlId);
                    format.Add(AuditRecordFieldType.ResourceTitle2, FieldFormatType.AccessControlTitle);
                    format.Add(AuditRecordFieldType.Text1, FieldFormatType.UpdatedFields);
                    format.Add(AuditRecordFieldType.RemoteAddress, FieldFormatType.RemoteAddress);
                    format.Add(AuditRecordFieldType.ConnectionType, FieldFormatType.ConnectionType);
                    format.Add(AuditRecordFieldType.ConnectionId, FieldFormatType.ConnectionId);
                    break;
                // Eleven entries. The server is in the first resource pair, the storage in Number2
                // and Text2, and the storage directory in Number3 and Text3; Number1 and Text1
                // stay out.
                case EventType.StorageAddOubDeviceTypeStarted:
                case EventType.StorageAddOubDeviceTypeCompleted:
                    format.Add(AuditRecordFieldType.UserId, FieldFormatType.UserId);
                    format.Add(AuditRecordFieldType.UserName, FieldFormatType.UserName);
                    format.Add(AuditRecordFieldType.ResourceId1, FieldFormatType.ServerId);
                    format.Add(AuditRecordFieldType.ResourceTitle1, FieldFormatType.ServerTitle);
                    // StorageId has the ObjectId kind with typeof(ServerStorage), while the
                    // StorageDirectoryId in Number3 has only the Default kind.
                    format.Add(AuditRecordFieldType.Number2, FieldFormatType.StorageId);
                    format.Add(AuditRecordFieldType.Text2, FieldFormatType.StorageTitle);
                    format.Add(AuditRecordFieldType.Number3, FieldFormatType.StorageDirectoryId);
                    format.Add(AuditRecordFieldType.Text3, FieldFormatType.StorageDirectoryTitle);
                    format.Add(AuditRecordFieldType.RemoteAddress, FieldFormatType.RemoteAddress);
                    format.Add(AuditRecordFieldType.ConnectionType, FieldFormatType.ConnectionType);
                    format.Add(AuditRecordFieldType.ConnectionId, FieldFormatType.ConnectionId);
                    break;
                // Twelve entries: the eleven of the storage-add branch plus Text1 as
                // UpdatedFields, which is free in that layout.
                case EventType.StorageAddOubDeviceTypeDone:
                    format.Add(AuditRecordFieldType.UserId, FieldFormatType.UserId);
                    format.Add(AuditRecordFieldType.UserName, FieldFormatType.UserName);
                    format.Add(AuditRecordFieldType.ResourceId1, FieldFormatType.ServerId);
                    format.Add(AuditRecordFieldType.ResourceTitle1, FieldFormatType.ServerTitle);
                    format.Add(AuditRecordFieldType.Number2, FieldFormatType.StorageId);
                    format.Add(AuditRecordFieldType.Text2, FieldFormatType.StorageTitle);
                    format.Add(AuditRecordFieldType.Number3, FieldFormatType.StorageDirectoryId);
                    format.Add(AuditRecordFieldType.Text3, FieldFormatType.StorageDirectoryTitle);
                    format.Add(AuditRecordFieldType.Text1, FieldFormatType.UpdatedFields);
                    format.Add(AuditRecordFieldType.RemoteAddress, FieldFormatType.RemoteAddress);
                    format.Add(AuditRecordFieldType.ConnectionType, FieldFormatType.ConnectionType);
                    format.Add(AuditRecordFieldType.ConnectionId, FieldFormatType.ConnectionId);
                    break;
                // Nine entries. Here the storage directory sits in Number1 and Text1, not in
                // Number3 and Text3 as in the storage-add branch.
                case EventType.StorageBackupStarted:
                case EventType.StorageBackupCompleted:
                    format.Add(AuditRecordFieldType.UserId, FieldFormatType.UserId);
                    format.Add(AuditRecordFieldType.UserName, FieldFormatType.UserName);
                    format.Add(AuditRecordFieldType.ResourceId1, FieldFormatType.ServerId);
                    format.Add(AuditRecordFieldType.ResourceTitle1, FieldFormatType.ServerTitle);
                    format.Add(AuditRecordFieldType.Number1, FieldFormatType.StorageDirectoryId);
                    format.Add(AuditRecordFieldType.Text1, FieldFormatType.StorageDirectoryTitle);
                    format.Add(AuditRecordFieldType.RemoteAddress, FieldFormatType.RemoteAddress);
                    format.Add(AuditRecordFieldType.ConnectionType, FieldFormatType.ConnectionType);
                    format.Add(AuditRecordFieldType.ConnectionId, FieldFormatType.ConnectionId);
                    break;
                // Six entries: the user slots, Number1 as the object type, and the connection
                // tail.
                case EventType.ObjectsImported:
                case EventType.ObjectsExported:
                case EventType.ObjectsPurged:
                    format.Add(AuditRecordFieldType.UserId, FieldFormatType.UserId);
                    format.Add(AuditRecordFieldType.UserName, FieldFormatType.UserName);
                    // ObjectType uses the ObjectType format kind and carries no value Type, unlike
                    // the Enum descriptors.
                    format.Add(AuditRecordFieldType.Number1, FieldFormatType.ObjectType);
                    format.Add(AuditRecordFieldType.RemoteAddress, FieldFormatType.RemoteAddress);
                    format.Add(AuditRecordFieldType.ConnectionType, FieldFormatType.ConnectionType);
                    format.Add(AuditRecordFieldType.ConnectionId, FieldFormatType.ConnectionId);
                    break;
                // Nine entries with the storage in Number2 and Text2, matching the slots the
                // storage-add branch uses for storage.
                case EventType.StorageRestoreStarted:
                case EventType.StorageRestoreCompleted:
                    format.Add(AuditRecordFieldType.UserId, FieldFormatType.UserId);
                    format.Add(AuditRecordFieldType.UserName, FieldFormatType.UserName);
                    format.Add(AuditRecordFieldType.ResourceId1, FieldFormatType.ServerId);
                    format.Add(AuditRecordFieldType.ResourceTitle1, FieldFormatType.ServerTitle);
                    format.Add(AuditRecordFieldType.Number2, FieldFormatType.StorageId);
                    format.Add(AuditRecordFieldType.Text2, FieldFormatType.StorageTitle);
                    format.Add(AuditRecordFieldType.RemoteAddress, FieldFormatType.RemoteAddress);
                    format.Add(AuditRecordFieldType.ConnectionType, FieldFormatType.ConnectionType);
                    format.Add(AuditRecordFieldType.ConnectionId, FieldFormatType.ConnectionId);
                    break;
                // Ten entries: the restore layout plus Text1 as UpdatedFields.
                case EventType.StorageBackupDone:
                    format.Add(AuditRecordFieldType.UserId, FieldFormatType.UserId);
                    format.Add(AuditRecordFieldType.UserName, FieldFormatType.UserName);
                    format.Add(AuditRecordFieldType.ResourceId1, FieldFormatType.ServerId);
                    format.Add(AuditRecordFieldType.ResourceTitle1, FieldFormatType.ServerTitle);
                    format.Add(AuditRecordFieldType.Number2, FieldFormatType.StorageId);
                    format.Add(AuditRecordFieldType.Text2, FieldFormatType.StorageTitle);
                    format.Add(AuditRecordFieldType.Text1, FieldFormatType.UpdatedFields);
                    format.Add(AuditRecordFieldType.RemoteAddress, FieldFormatType.RemoteAddress);
                    format.Add(AuditRecordFieldType.ConnectionType, FieldFormatType.ConnectionType);
                    format.Add(AuditRecordFieldType.ConnectionId, FieldFormatType.ConnectionId);
                    break;
                // Nine entries: the user slots, a resource pair, Date1 and Date2 as TimeFrom and
                // TimeTo, and the connection tail.
                case EventType.AutoLogoutCreated:
                case EventType.AutoLogoutChanged:
                case EventType.AutoLogoutDeleted:
                case EventType.ScheduledAccessCreated:
                case EventType.ScheduledAccessChanged:
                case EventType.ScheduledAccessDeleted:
                case EventType.ScheduledAccessExpired:
                    format.Add(AuditRecordFieldType.UserId, FieldFormatType.UserId);
                    format.Add(AuditRecordFieldType.UserName, FieldFormatType.UserName);
                    format.Add(AuditRecordFieldType.ResourceId1, FieldFormatType.ResourceId);
                    format.Add(AuditRecordFieldType.ResourceTitle1, FieldFormatType.ResourceTitle);
                    format.Add(AuditRecordFieldType.Date1, FieldFormatType.TimeFrom);
                    format.Add(AuditRecordFieldType.Date2, FieldFormatType.TimeTo);
                    format.Add(AuditRecordFieldType.RemoteAddress, FieldFormatType.RemoteAddress);
                    format.Add(AuditRecordFieldType.ConnectionType, FieldFormatType.ConnectionType);
                    format.Add(AuditRecordFieldType.ConnectionId, FieldFormatType.ConnectionId);
                    break;
                // Six entries, with Text1 labelled Reason and shown in Default format. This
                // differs from ReasonCode, which renders the Result slot as an error code.
                case EventType.SharedClientLogOut:
                    format.Add(AuditRecordFieldType.UserId, FieldFormatType.UserId);
                    format.Add(AuditRecordFieldType.UserName, FieldFormatType.UserName);
                    format.Add(AuditRecordFieldType.Text1, FieldFormatType.Reason);
                    format.Add(AuditRecordFieldType.RemoteAddress, FieldFormatType.RemoteAddress);
                    format.Add(AuditRecordFieldType.ConnectionType, FieldFormatType.ConnectionType);
                    format.Add(AuditRecordFieldType.ConnectionId, FieldFormatType.ConnectionId);
                    break;
                // Two entries: the error text in Text1 and Result as an error code.
                case EventType.DatabaseMaintenanceFailed:
                case EventType.DatabaseCompactionFailed:
                    format.Add(AuditRecordFieldType.Text1, FieldFormatType.ErrorText);
                    format.Add(AuditRecordFieldType.Result, FieldFormatType.ErrorCode);
                    break;
                // Two entries: Number1 as a duration in seconds with the Default kind, and Date1
                // as the start time.
                case EventType.ServiceOutageDetected:
                    format.Add(AuditRecordFieldType.Number1, FieldFormatType.DurationInSeconds);
                    format.Add(AuditRecordFieldType.Date1, FieldFormatType.StartTime);
                    break;
                // Ten entries: the server-resource layout plus Number1 as a counter id in Default
                // format.
                case EventType.HealthCheckCountersReceived:
                    format.Add(AuditRecordFieldType.UserId, FieldFormatType.UserId);
                    format.Add(AuditRecordFieldType.UserName, FieldFormatType.UserName);
                    format.Add(AuditRecordFieldType.ResourceId1, FieldFormatType.ResourceId);
                    format.Add(AuditRecordFieldType.ResourceTitle1, FieldFormatType.ResourceTitle);
                    format.Add(AuditRecordFieldType.ResourceId2, FieldFormatType.TargetServerId);
                    format.Add(AuditRecordFieldType.ResourceTitle2, FieldFormatType.TargetServerTitle);
                    format.Add(AuditRecordFieldType.Number1, FieldFormatType.CounterId);
                    format.Add(AuditRecordFieldType.RemoteAddress, FieldFormatType.RemoteAddress);
                    format.Add(AuditRecordFieldType.ConnectionType, FieldFormatType.ConnectionType);
                    format.Add(AuditRecordFieldType.ConnectionId, FieldFormatType.ConnectionId);
                    break;
                // Thirteen entries. The access-control system is in the first resource pair and
                // the door resource in the second; Text1 holds a token, Number1 a command code,
                // Number2 a parameter count, and Result a result code.
                case EventType.AccessControlDoorCommandActionSent:
                    format.Add(AuditRecordFieldType.UserId, FieldFormatType.UserId);
                    format.Add(AuditRecordFieldType.UserName, FieldFormatType.UserName);
                    format.Add(AuditRecordFieldType.ResourceId1, FieldFormatType.AccessControlId);
                    format.Add(AuditRecordFieldType.ResourceTitle1, FieldFormatType.AccessControlTitle);
                    format.Add(AuditRecordFieldType.ResourceId2, FieldFormatType.ResourceId);
                    format.Add(AuditRecordFieldType.ResourceTitle2, FieldFormatType.ResourceTitle);
                    format.Add(AuditRecordFieldType.Text1, FieldFormatType.ActionToken);
                    // CommandCode is an Enum kind with typeof(AccessControlDoorActionCodes).
                    format.Add(AuditRecordFieldType.Number1, FieldFormatType.CommandCode);
                    format.Add(AuditRecordFieldType.Number2, FieldFormatType.ParameterCount);
                    format.Add(AuditRecordFieldType.RemoteAddress, FieldFormatType.RemoteAddress);
                    format.Add(AuditRecordFieldType.ConnectionType, FieldFormatType.ConnectionType);
                    format.Add(AuditRecordFieldType.ConnectionId, FieldFormatType.ConnectionId);
                    format.Add(AuditRecordFieldType.Result, FieldFormatType.ResultCode);
                    break;
                // Two entries. The user's identity is stored in ResourceId1 and ResourceTitle1,
                // not in the user slots, and is shown with the UserId and UserName descriptors.
                // The same is done for the door-not-connected and account-expiry branches.
                case EventType.NotificationSendRequested:
                    format.Add(AuditRecordFieldType.ResourceId1, FieldFormatType.UserId);
                    format.Add(AuditRecordFieldType.ResourceTitle1, FieldFormatType.UserName);
                    break;
                // Twelve entries: the user slots, the provider and channel pairs, Text1 as the
                // destination, the connection tail, Result as a result code, and Text2 as extra
                // information.
                case EventType.NotificationSendSucceeded:
                    format.Add(AuditRecordFieldType.UserId, FieldFormatType.UserId);
                    format.Add(AuditRecordFieldType.UserName, FieldFormatType.UserName);
                    format.Add(AuditRecordFieldType.ResourceId1, FieldFormatType.NotificationProviderId);
                    format.Add(AuditRecordFieldType.ResourceTitle1, FieldFormatType.NotificationProviderTitle);
                    format.Add(AuditRecordFieldType.ResourceId2, FieldFormatType.NotificationChannelId);
                    format.Add(AuditRecordFieldType.ResourceTitle2, FieldFormatType.NotificationChannelTitle);
                    format.Add(AuditRecordFieldType.Text1, FieldFormatType.Destination);
                    format.Add(AuditRecordFieldType.RemoteAddress, FieldFormatType.RemoteAddress);
                    format.Add(AuditRecordFieldType.ConnectionType, FieldFormatType.ConnectionType);
                    format.Add(AuditRecordFieldType.ConnectionId, FieldFormatType.ConnectionId);
                    format.Add(AuditRecordFieldType.Result, FieldFormatType.ResultCode);
                    format.Add(AuditRecordFieldType.Text2, FieldFormatType.AddInfo);
                    break;
                // Five entries: the user identity in the first resource pair, the device name in
                // Text1, extra information in Text2, and an error code.
                case EventType.AccessControlDoorNotConnected:
                    format.Add(AuditRecordFieldType.ResourceId1, FieldFormatType.UserId);
                    format.Add(AuditRecordFieldType.ResourceTitle1, FieldFormatType.UserName);
                    format.Add(AuditRecordFieldType.Text1, FieldFormatType.Device);
                    format.Add(AuditRecordFieldType.Text2, FieldFormatType.AddInfo);
                    format.Add(AuditRecordFieldType.Result, FieldFormatType.ErrorCode);
                    break;
                // Two entries, just the resource pair with the generic ResourceId and
                // ResourceTitle labels.
                case EventType.SiteSynchronized:
                case EventType.FederationSynchronized:
                case EventType.CloudConnectionEstablished:
                case EventType.NoteExpired:
                case EventType.CaseExpired:
                    format.Add(AuditRecordFieldType.ResourceId1, FieldFormatType.ResourceId);
                    format.Add(AuditRecordFieldType.ResourceTitle1, FieldFormatType.ResourceTitle);
                    break;
                // Three entries: the two of the synchronized branch above plus Result as an error
                // code.
                case EventType.SiteSynchronizationFailed:
                case EventType.FederationSynchronizationFailed:
                case EventType.CloudConnectionFailed:
                case EventType.NoteSynchronizationFailed:
                case EventType.NoteExpirationFailed:
                case EventType.CaseExpirationFailed:
                    format.Add(AuditRecordFieldType.ResourceId1, FieldFormatType.ResourceId);
                    format.Add(AuditRecordFieldType.ResourceTitle1, FieldFormatType.ResourceTitle);
                    format.Add(AuditRecordFieldType.Result, FieldFormatType.ErrorCode);
                    break;
                // Three entries: the user in the first resource pair and Date1 as the expiration
                // date.
                case EventType.UserAccountExpired:
                    format.Add(AuditRecordFieldType.ResourceId1, FieldFormatType.UserId);
                    format.Add(AuditRecordFieldType.ResourceTitle1, FieldFormatType.UserName);
                    format.Add(AuditRecordFieldType.Date1, FieldFormatType.ExpirationDate);
                    break;
                // Three entries like the expiry branch, but Date1 is labelled as the activation
                // date.
                case EventType.UserAccountActivated:
                    format.Add(AuditRecordFieldType.ResourceId1, FieldFormatType.UserId);
                    format.Add(AuditRecordFieldType.ResourceTitle1, FieldFormatType.UserName);
                    format.Add(AuditRecordFieldType.Date1, FieldFormatType.ActivationDate);
                    break;
                // Six entries: the database in the first pair, the data source in the second, an
                // error code and the error text.
                case EventType.DatabaseConnectionFailed:
                    format.Add(AuditRecordFieldType.ResourceId1, FieldFormatType.DatabaseId);
                    format.Add(AuditRecordFieldType.ResourceTitle1, FieldFormatType.DatabaseTitle);
                    format.Add(AuditRecordFieldType.ResourceId2, FieldFormatType.DataSourceId);
                    format.Add(AuditRecordFieldType.ResourceTitle2, FieldFormatType.DataSourceTitle);
                    format.Add(AuditRecordFieldType.Result, FieldFormatType.ErrorCode);
                    format.Add(AuditRecordFieldType.Text1, FieldFormatType.ErrorText);
                    break;
                // Four entries: the connection-failure layout without the data-source pair.
                case EventType.DatabaseQueryFailed:
                    format.Add(AuditRecordFieldType.ResourceId1, FieldFormatType.DatabaseId);
                    format.Add(AuditRecordFieldType.ResourceTitle1, FieldFormatType.DatabaseTitle);
                    format.Add(AuditRecordFieldType.Result, FieldFormatType.ErrorCode);
                    format.Add(AuditRecordFieldType.Text1, FieldFormatType.ErrorText);
                    break;
                // Two entries: the access-control system id and title.
                case EventType.AccessControlSystemDisconnected:
                    format.Add(AuditRecordFieldType.ResourceId1, FieldFormatType.AccessControlId);
                    format.Add(AuditRecordFieldType.ResourceTitle1, FieldFormatType.AccessControlTitle);
                    break;
                // Six entries. The account name, email and token sit in Text1 to Text3, all with
                // the Default kind, and the connection tail is cut down to RemoteAddress.
                case EventType.OAuth20AccountLinked:
                    format.Add(AuditRecordFieldType.UserId, FieldFormatType.UserId);
                    format.Add(AuditRecordFieldType.UserName, FieldFormatType.UserName);
                    format.Add(AuditRecordFieldType.Text1, FieldFormatType.OAuth20AccountName);
                    format.Add(AuditRecordFieldType.Text2, FieldFormatType.OAuth20AccountEmail);
                    format.Add(AuditRecordFieldType.Text3, FieldFormatType.SecurityToken);
                    format.Add(AuditRecordFieldType.RemoteAddress, FieldFormatType.RemoteAddress);
                    break;
                // Four entries: the account slots of the link branch without the user slots.
                case EventType.OAuth20LoginFailed:
                    format.Add(AuditRecordFieldType.Text1, FieldFormatType.OAuth20AccountName);
                    format.Add(AuditRecordFieldType.Text2, FieldFormatType.OAuth20AccountEmail);
                    format.Add(AuditRecordFieldType.Text3, FieldFormatType.SecurityToken);
                    format.Add(AuditRecordFieldType.RemoteAddress, FieldFormatType.RemoteAddress);
                    break;
                // Six entries, with Text1 as an event id in Default format.
                case EventType.ExternalEventReceived:
                    format.Add(AuditRecordFieldType.UserId, FieldFormatType.UserId);
                    format.Add(AuditRecordFieldType.UserName, FieldFormatType.UserName);
                    format.Add(AuditRecordFieldType.Text1, FieldFormatType.EventId);
                    format.Add(AuditRecordFieldType.RemoteAddress, FieldFormatType.RemoteAddress);
                    format.Add(AuditRecordFieldType.ConnectionType, FieldFormatType.ConnectionType);
                    format.Add(AuditRecordFieldType.ConnectionId, FieldFormatType.ConnectionId);
                    break;
                // Three entries: the recording server pair and the remote address.
                case EventType.RecordingServerConnected:
                    format.Add(AuditRecordFieldType.ResourceId1, FieldFormatType.RecordingServerId);
                    format.Add(AuditRecordFieldType.ResourceTitle1, FieldFormatType.RecordingServerTitle);
                    format.Add(AuditRecordFieldType.RemoteAddress, FieldFormatType.RemoteAddress);
                    break;
                // Four entries: the connected layout plus Result as an error code.
                case EventType.RecordingServerConnectionFailed:
                    format.Add(AuditRecordFieldType.ResourceId1, FieldFormatType.RecordingServerId);
                    format.Add(AuditRecordFieldType.ResourceTitle1, FieldFormatType.RecordingServerTitle);
                    format.Add(AuditRecordFieldType.RemoteAddress, FieldFormatType.RemoteAddress);
                    format.Add(AuditRecordFieldType.Result, FieldFormatType.ErrorCode);
                    break;
                // Three entries: the channel pair and an error code.
                case EventType.ChannelRecordingProblemDetected:
                    format.Add(AuditRecordFieldType.ResourceId1, FieldFormatType.ChannelId);
                    format.Add(AuditRecordFieldType.ResourceTitle1, FieldFormatType.ChannelTitle);
                    format.Add(AuditRecordFieldType.Result, FieldFormatType.ErrorCode);
                    break;
                // Two entries: the channel pair without a result.
                case EventType.ChannelRecordingResumed:
                    format.Add(AuditRecordFieldType.ResourceId1, FieldFormatType.ChannelId);
                    format.Add(AuditRecordFieldType.ResourceTitle1, FieldFormatType.ChannelTitle);
                    break;
                // Three entries: the directory title in Text1, StorageId in Number1 with the
                // ObjectId kind, and an error code.
                case EventType.StorageDirectoryProblemDetected:
                    format.Add(AuditRecordFieldType.Text1, FieldFormatType.StorageDirectoryTitle);
                    format.Add(AuditRecordFieldType.Number1, FieldFormatType.StorageId);
                    format.Add(AuditRecordFieldType.Result, FieldFormatType.ErrorCode);
                    break;
                // Four entries: the server pair, Number1 as a port in Default format, and an error
                // code.
                case EventType.StreamingMagnitudeThresholdExceeded:
                    format.Add(AuditRecordFieldType.ResourceId1, FieldFormatType.ServerId);
                    format.Add(AuditRecordFieldType.ResourceTitle1, FieldFormatType.ServerTitle);
                    format.Add(AuditRecordFieldType.Number1, FieldFormatType.Port);
                    format.Add(AuditRecordFieldType.Result, FieldFormatType.ErrorCode);
                    break;
                // Five entries: the server pair, HTTP and HTTPS error counts in Number1 and
                // Number2, and an error code.
                case EventType.NotesHealthCheckFailed:
                    format.Add(AuditRecordFieldType.ResourceId1, FieldFormatType.ServerId);
                    format.Add(AuditRecordFieldType.ResourceTitle1, FieldFormatType.ServerTitle);
                    format.Add(AuditRecordFieldType.Number1, FieldFormatType.NumberOfHttpErrors);
                    format.Add(AuditRecordFieldType.Number2, FieldFormatType.NumberOfHttpsErrors);
                    format.Add(AuditRecordFieldType.Result, FieldFormatType.ErrorCode);
                    break;
                // Two entries. Both dates use the DateUtc kind, unlike the expected and actual
                // times in the streaming-problem branch, which use Date.
                case EventType.DateTimeDriftTooLarge:
                    format.Add(AuditRecordFieldType.Date1, FieldFormatType.ExpectedTimeUtc);
                    format.Add(AuditRecordFieldType.Date2, FieldFormatType.ActualTimeUtc);
                    break;
                // Four entries: the channel pair and a start and end time.
                case EventType.StreamingForScheduledGetStreamingCapacityQuery:
                    format.Add(AuditRecordFieldType.ResourceId1, FieldFormatType.ChannelId);
                    format.Add(AuditRecordFieldType.ResourceTitle1, FieldFormatType.ChannelTitle);
                    format.Add(AuditRecordFieldType.Date1, FieldFormatType.StartTime);
                    format.Add(AuditRecordFieldType.Date2, FieldFormatType.EndTime);
                    break;
                // Five entries: the channel pair, the stream type, and the expected and actual
                // times with the plain Date kind.
                case EventType.StreamingProblemDetected:
                    format.Add(AuditRecordFieldType.ResourceId1, FieldFormatType.ChannelId);
                    format.Add(AuditRecordFieldType.ResourceTitle1, FieldFormatType.ChannelTitle);
                    format.Add(AuditRecordFieldType.Number1, FieldFormatType.StreamType);
                    format.Add(AuditRecordFieldType.Date1, FieldFormatType.ExpectedTime);
                    format.Add(AuditRecordFieldType.Date2, FieldFormatType.ActualTime);
                    break;
                // Nine entries: the user slots, the access-control pair, Text1 as the token, the
                // connection tail, and a result code.
                case EventType.UserAccessToDoorDenied:
                    format.Add(AuditRecordFieldType.UserId, FieldFormatType.UserId);
                    format.Add(AuditRecordFieldType.UserName, FieldFormatType.UserName);
                    format.Add(AuditRecordFieldType.ResourceId1, FieldFormatType.AccessControlId);
                    format.Add(AuditRecordFieldType.ResourceTitle1, FieldFormatType.AccessControlTitle);
                    format.Add(AuditRecordFieldType.Text1, FieldFormatType.ActionToken);
                    format.Add(AuditRecordFieldType.RemoteAddress, FieldFormatType.RemoteAddress);
                    format.Add(AuditRecordFieldType.ConnectionType, FieldFormatType.ConnectionType);
                    format.Add(AuditRecordFieldType.ConnectionId, FieldFormatType.ConnectionId);
                    format.Add(AuditRecordFieldType.Result, FieldFormatType.ResultCode);
                    break;
                // Two entries, the same directory title and storage id as the
                // storage-directory-problem branch but without Result.
                case EventType.NotesHealthCheckCompleted:
                    format.Add(AuditRecordFieldType.Text1, FieldFormatType.StorageDirectoryTitle);
                    format.Add(AuditRecordFieldType.Number1, FieldFormatType.StorageId);
                    break;
                // Twelve entries: the ten of the permissions-changed branch plus Date1 and Date2
                // as start and end times. Permissions is again keyed by AuditRecordFieldType.None.
                case EventType.UserAuthorizationGranted:
                case EventType.UserAuthorizationChanged:
                case EventType.UserAuthorizationRevoked:
                    format.Add(AuditRecordFieldType.UserId, FieldFormatType.UserId);
                    format.Add(AuditRecordFieldType.UserName, FieldFormatType.UserName);
                    format.Add(AuditRecordFieldType.ResourceId1, FieldFormatType.SourceId);
                    format.Add(AuditRecordFieldType.ResourceTitle1, FieldFormatType.SourceTitle);
                    format.Add(AuditRecordFieldType.ResourceId2, FieldFormatType.TargetId);
                    format.Add(AuditRecordFieldType.ResourceTitle2, FieldFormatType.TargetTitle);
                    format.Add(AuditRecordFieldType.None, FieldFormatType.Permissions);
                    format.Add(AuditRecordFieldType.Date1, FieldFormatType.StartTime);
                    format.Add(AuditRecordFieldType.Date2, FieldFormatType.EndTime);
                    format.Add(AuditRecordFieldType.RemoteAddress, FieldFormatType.RemoteAddress);
                    format.Add(AuditRecordFieldType.ConnectionType, FieldFormatType.ConnectionType);
                    format.Add(AuditRecordFieldType.ConnectionId, FieldFormatType.ConnectionId);
                    break;
                // Seven entries: the source and target pairs, permissions under the None key, and
                // a start and end time, with no user or connection slots.
                case EventType.TemporaryPermissionsExpired:
                    format.Add(AuditRecordFieldType.ResourceId1, FieldFormatType.SourceId);
                    format.Add(AuditRecordFieldType.ResourceTitle1, FieldFormatType.SourceTitle);
                    format.Add(AuditRecordFieldType.ResourceId2, FieldFormatType.TargetId);
                    format.Add(AuditRecordFieldType.ResourceTitle2, FieldFormatType.TargetTitle);
                    format.Add(AuditRecordFieldType.None, FieldFormatType.Permissions);
                    format.Add(AuditRecordFieldType.Date1, FieldFormatType.StartTime);
                    format.Add(AuditRecordFieldType.Date2, FieldFormatType.EndTime);
                    break;
                // Two entries: the channel pair only.
                case EventType.ChannelRecordingStarted:
                case EventType.ChannelRecordingStopped:
                    format.Add(AuditRecordFieldType.ResourceId1, FieldFormatType.ChannelId);
                    format.Add(AuditRecordFieldType.ResourceTitle1, FieldFormatType.ChannelTitle);
                    break;
                // Four entries. Number2 is described by EraserOperation, an Enum kind with
                // typeof(EraserOperationType), and StorageId in Number1 is an ObjectId kind.
                case EventType.GlobalNoteCreated:
                    format.Add(AuditRecordFieldType.Text1, FieldFormatType.FilePath);
                    format.Add(AuditRecordFieldType.Number1, FieldFormatType.StorageId);
                    format.Add(AuditRecordFieldType.Number2, FieldFormatType.EraserOperation);
                    format.Add(AuditRecordFieldType.Result, FieldFormatType.ErrorCode);
                    break;
                // Ten entries. The source is in the first pair and the rejected resource in the
                // second, followed by the connection tail and an error code.
                case EventType.UserAccessToResourceRejected:
                    format.Add(AuditRecordFieldType.UserId, FieldFormatType.UserId);
                    format.Add(AuditRecordFieldType.UserName, FieldFormatType.UserName);
                    format.Add(AuditRecordFieldType.ResourceId1, FieldFormatType.SourceId);
                    format.Add(AuditRecordFieldType.ResourceTitle1, FieldFormatType.SourceTitle);
                    format.Add(AuditRecordFieldType.ResourceId2, FieldFormatType.ResourceId);
                    format.Add(AuditRecordFieldType.ResourceTitle2, FieldFormatType.ResourceTitle);
                    format.Add(AuditRecordFieldType.RemoteAddress, FieldFormatType.RemoteAddress);
                    format.Add(AuditRecordFieldType.ConnectionType, FieldFormatType.ConnectionType);
                    format.Add(AuditRecordFieldType.ConnectionId, FieldFormatType.ConnectionId);
                    format.Add(AuditRecordFieldType.Result, FieldFormatType.ErrorCode);
                    break;
                // Eleven entries: the user slots, the channel pair, the stream type, a file
                // position, a time, the connection tail, and a result code.
                case EventType.RecordingFileCorruptionDetected:
                    format.Add(AuditRecordFieldType.UserId, FieldFormatType.UserId);
                    format.Add(AuditRecordFieldType.UserName, FieldFormatType.UserName);
                    format.Add(AuditRecordFieldType.ResourceId1, FieldFormatType.ChannelId);
                    format.Add(AuditRecordFieldType.ResourceTitle1, FieldFormatType.ChannelTitle);
                    format.Add(AuditRecordFieldType.Number1, FieldFormatType.StreamType);
                    // FilePosition is the one descriptor with the Hex format kind.
                    format.Add(AuditRecordFieldType.Number2, FieldFormatType.FilePosition);
                    format.Add(AuditRecordFieldType.Date1, FieldFormatType.Time);
                    format.Add(AuditRecordFieldType.RemoteAddress, FieldFormatType.RemoteAddress);
                    format.Add(AuditRecordFieldType.ConnectionType, FieldFormatType.ConnectionType);
                    format.Add(AuditRecordFieldType.ConnectionId, FieldFormatType.ConnectionId);
                    format.Add(AuditRecordFieldType.Result, FieldFormatType.ResultCode);
                    break;
                // Fifteen entries, filling every text, number and date slot. Date1 is the start,
                // Date2 the end and Date3 the expiration date.
                case EventType.ClipShared:
                    format.Add(AuditRecordFieldType.UserId, FieldFormatType.UserId);
                    format.Add(AuditRecordFieldType.UserName, FieldFormatType.UserName);
                    format.Add(AuditRecordFieldType.ResourceId1, FieldFormatType.ResourceId);
                    format.Add(AuditRecordFieldType.ResourceTitle1, FieldFormatType.ResourceTitle);
                    format.Add(AuditRecordFieldType.Text1, FieldFormatType.ArchiveId);
                    format.Add(AuditRecordFieldType.Text2, FieldFormatType.ClipData);
                    format.Add(AuditRecordFieldType.Text3, FieldFormatType.ClipId);
                    format.Add(AuditRecordFieldType.Number1, FieldFormatType.StreamType);
                    format.Add(AuditRecordFieldType.Number2, FieldFormatType.Flags);
                    format.Add(AuditRecordFieldType.Date1, FieldFormatType.StartTime);
                    format.Add(AuditRecordFieldType.Date2, FieldFormatType.EndTime);
                    format.Add(AuditRecordFieldType.Date3, FieldFormatType.ExpirationDate);
                    format.Add(AuditRecordFieldType.RemoteAddress, FieldFormatType.RemoteAddress);
                    format.Add(AuditRecordFieldType.ConnectionType, FieldFormatType.ConnectionType);
                    format.Add(AuditRecordFieldType.ConnectionId, FieldFormatType.ConnectionId);
                    break;
                // Ten entries with no UserId. The UserName slot is shown under the Email label,
                // and Number1 and Number2 are not added.
                case EventType.UserAuthorizationFailed:
                case EventType.ClipAccessDenied:
                    // The Email descriptor is attached to the UserName slot, so whatever that slot
                    // holds is labelled as an email for these two events.
                    format.Add(AuditRecordFieldType.UserName, FieldFormatType.Email);
                    format.Add(AuditRecordFieldType.ResourceId1, FieldFormatType.ResourceId);
                    format.Add(AuditRecordFieldType.ResourceTitle1, FieldFormatType.ResourceTitle);
                    format.Add(AuditRecordFieldType.Text1, FieldFormatType.ArchiveId);
                    format.Add(AuditRecordFieldType.Text2, FieldFormatType.ClipData);
                    format.Add(AuditRecordFieldType.Text3, FieldFormatType.ClipId);
                    format.Add(AuditRecordFieldType.Date1, FieldFormatType.StartTime);
                    format.Add(AuditRecordFieldType.Date2, FieldFormatType.EndTime);
                    format.Add(AuditRecordFieldType.Date3, FieldFormatType.ExpirationDate);
                    format.Add(AuditRecordFieldType.RemoteAddress, FieldFormatType.RemoteAddress);
                    break;
                // Fifteen entries. The dates are ordered differently from the clip-shared branch:
                // Date1 is the creation time, Date2 the expiration date and Date3 the start time.
                case EventType.SourceSecurityTokenIssued:
                    format.Add(AuditRecordFieldType.UserId, FieldFormatType.UserId);
                    format.Add(AuditRecordFieldType.UserName, FieldFormatType.UserName);
                    format.Add(AuditRecordFieldType.ResourceId1, FieldFormatType.ResourceId);
                    format.Add(AuditRecordFieldType.ResourceTitle1, FieldFormatType.ResourceTitle);
                    format.Add(AuditRecordFieldType.ResourceId2, FieldFormatType.ResourceId2);
                    format.Add(AuditRecordFieldType.ResourceTitle2, FieldFormatType.ResourceTitle2);
                    format.Add(AuditRecordFieldType.Text1, FieldFormatType.ArchiveId);
                    format.Add(AuditRecordFieldType.Text2, FieldFormatType.ClipData);
                    format.Add(AuditRecordFieldType.Text3, FieldFormatType.ClipId);
                    format.Add(AuditRecordFieldType.Date1, FieldFormatType.CreationTime);
                    format.Add(AuditRecordFieldType.Date2, FieldFormatType.ExpirationDate);
                    format.Add(AuditRecordFieldType.Date3, FieldFormatType.StartTime);
                    format.Add(AuditRecordFieldType.RemoteAddress, FieldFormatType.RemoteAddress);
                    format.Add(AuditRecordFieldType.ConnectionType, FieldFormatType.ConnectionType);
                    format.Add(AuditRecordFieldType.ConnectionId, FieldFormatType.ConnectionId);
                    break;
                // Ten entries: the security-token layout above without the user slots and the
                // connection tail.
                case EventType.UploadSecurityTokenIssued:
                    format.Add(AuditRecordFieldType.ResourceId1, FieldFormatType.ResourceId);
                    format.Add(AuditRecordFieldType.ResourceTitle1, FieldFormatType.ResourceTitle);
                    format.Add(AuditRecordFieldType.ResourceId2, FieldFormatType.ResourceId2);
                    format.Add(AuditRecordFieldType.ResourceTitle2, FieldFormatType.ResourceTitle2);
                    format.Add(AuditRecordFieldType.Text1, FieldFormatType.ArchiveId);
                    format.Add(AuditRecordFieldType.Text2, FieldFormatType.ClipData);
                    format.Add(AuditRecordFieldType.Text3, FieldFormatType.ClipId);
                    format.Add(AuditRecordFieldType.Date1, FieldFormatType.CreationTime);
                    format.Add(AuditRecordFieldType.Date2, FieldFormatType.ExpirationDate);
                    format.Add(AuditRecordFieldType.Date3, FieldFormatType.StartTime);
                    break;
                // Two entries, the old and new system times, both with the DateUtc kind.
                case EventType.SystemTimeChanged:
                    format.Add(AuditRecordFieldType.Date1, FieldFormatType.OldSystemTime);
                    format.Add(AuditRecordFieldType.Date2, FieldFormatType.NewSystemTime);
                    break;
                // Four entries: the file path, StorageId in Number1, the maximum write lag in
                // Number2, and the occurrence count in Number3.
                case EventType.StorageWriteLagDetected:
                    format.Add(AuditRecordFieldType.Text1, FieldFormatType.FilePath);
                    format.Add(AuditRecordFieldType.Number1, FieldFormatType.StorageId);
                    format.Add(AuditRecordFieldType.Number2, FieldFormatType.MaximumWriteLag);
                    format.Add(AuditRecordFieldType.Number3, FieldFormatType.Occurrences);
                    break;
                // These event types add nothing, so format is returned as it came in. This differs
                // from default, which would add 19 entries; taking a type out of this list gives
                // it the full generic layout.
                case EventType.ControlServiceHeartbeat:
                case EventType.DatabaseLoadStarted:
                case EventType.HealthCheckRequested:
                case EventType.DatabaseMaintenanceStarted:
                case EventType.DatabaseMaintenanceCompleted:
                case EventType.DatabaseIndexRebuildStarted:
                case EventType.DatabaseIndexRebuildCompleted:
                case EventType.DatabaseCompactionStarted:
                case EventType.SystemTimeSyncStarted:
                case EventType.SystemTimeSyncCompleted:
                    break;
                // Fallback layout: 19 entries covering every slot AuditRecordFieldType names in
                // this file except None. Example: a fresh dictionary for an event type not named
                // in any case ends with 19 keys.
                default:
                    format.Add(AuditRecordFieldType.UserId, FieldFormatType.UserId);
                    format.Add(AuditRecordFieldType.UserName, FieldFormatType.UserName);
                    // The resource slots here use the generic ResourceId1, ResourceId2,
                    // ResourceTitle1 and ResourceTitle2 descriptors, whose ids have the Default
                    // kind rather than the ResourceId kind.
                    format.Add(AuditRecordFieldType.ResourceId1, FieldFormatType.ResourceId1);
                    format.Add(AuditRecordFieldType.ResourceTitle1, FieldFormatType.ResourceTitle1);
                    format.Add(AuditRecordFieldType.ResourceId2, FieldFormatType.ResourceId2);
                    format.Add(AuditRecordFieldType.ResourceTitle2, FieldFormatType.ResourceTitle2);
                    format.Add(AuditRecordFieldType.Text1, FieldFormatType.Text1);
                    format.Add(AuditRecordFieldType.Text2, FieldFormatType.Text2);
                    format.Add(AuditRecordFieldType.Text3, FieldFormatType.Text3);
                    format.Add(AuditRecordFieldType.Number1, FieldFormatType.Number1);
                    format.Add(AuditRecordFieldType.Number2, FieldFormatType.Number2);
                    format.Add(AuditRecordFieldType.Number3, FieldFormatType.Number3);
                    format.Add(AuditRecordFieldType.Date1, FieldFormatType.Date1);
                    format.Add(AuditRecordFieldType.Date2, FieldFormatType.Date2);
                    format.Add(AuditRecordFieldType.Date3, FieldFormatType.Date3);
                    format.Add(AuditRecordFieldType.RemoteAddress, FieldFormatType.RemoteAddress);
                    format.Add(AuditRecordFieldType.ConnectionType, FieldFormatType.ConnectionType);
                    format.Add(AuditRecordFieldType.ConnectionId, FieldFormatType.ConnectionId);
                    // Result uses ResultCode, which has the Error kind, the same descriptor as the
                    // database-load branch.
                    format.Add(AuditRecordFieldType.Result, FieldFormatType.ResultCode);
                    break;
            }
        }

        /// <summary>
        /// Catalogue of read-only descriptors. Each pairs a Resources label with a FormatType and,
        /// for enum- and object-typed fields, a Type. The fields are static readonly, so they are
        /// built once before the class is first used, and the label text read then stays fixed. The
        /// class is private, so within this file FillFormat is its only user.
        /// </summary>
        private static class FieldFormatType
        {
            /// <summary>
            /// Used both in the first resource pair, for door commands, door access denial and
            /// disconnection, and in the second, for the client access-control branches.
            /// </summary>
            public static readonly FieldFormat AccessControlId
                = new FieldFormat(Resources.AuditFieldFormats_AccessControlId, FormatType.ResourceId);

            public static readonly FieldFormat AccessControlTitle
                = new FieldFormat(Resources.AuditFieldFormats_AccessControlTitle, FormatType.Default);

            public static readonly FieldFormat ActionId
                = new FieldFormat(Resources.AuditFieldFormats_ActionId, FormatType.ResourceId);

            public static readonly FieldFormat ActionTitle
                = new FieldFormat(Resources.AuditFieldFormats_ActionTitle, FormatType.Default);

            public static readonly FieldFormat ActionToken
                = new FieldFormat(Resources.AuditFieldFormats_ActionToken, FormatType.Default);

            /// <summary>
            /// Enum kind with typeof(ActionTypes); the alarm branch's Number2 is its only use.
            /// </summary>
            public static readonly FieldFormat ActionType
                = new FieldFormat(Resources.AuditFieldFormats_ActionType, FormatType.Enum, typeof(ActionTypes));

            public static readonly FieldFormat ActionParameterId
                = new FieldFormat(Resources.AuditFieldFormats_ActionParameterId, FormatType.ResourceId);

            public static readonly FieldFormat ActivationDate
                = new FieldFormat(Resources.AuditFieldFormats_ActivationDate, FormatType.Date);

            /// <summary>
            /// DateUtc kind, used only by the time-drift branch; ActualTime below is the Date-kind
            /// counterpart used by the streaming-problem branch.
            /// </summary>
            public static readonly FieldFormat ActualTimeUtc
                = new FieldFormat(Resources.AuditFieldFormats_ActualTimeUtc, FormatType.DateUtc);

            public static readonly FieldFormat ActualTime
                = new FieldFormat(Resources.AuditFieldFormats_ActualTime, FormatType.Date);

            public static readonly FieldFormat AddInfo
                = new FieldFormat(Resources.AuditFieldFormats_AddInfo, FormatType.Default);

            public static readonly FieldFormat ArchiveId
                = new FieldFormat(Resources.AuditFieldFormats_ArchiveId, FormatType.Default);

            public static readonly FieldFormat BackupFilePath
                = new FieldFormat(Resources.AuditFieldFormats_BackupFilePath, FormatType.Default);

            public static readonly FieldFormat ChannelId
                = new FieldFormat(Resources.AuditFieldFormats_ChannelId, FormatType.ResourceId);

            public static readonly FieldFormat ChannelTitle
                = new FieldFormat(Resources.AuditFieldFormats_ChannelTitle, FormatType.Default);

            public static readonly FieldFormat ClipData
                = new FieldFormat(Resources.AuditFieldFormats_ClipData, FormatType.Default);

            public static readonly FieldFormat ClipId
                = new FieldFormat(Resources.AuditFieldFormats_ClipId, FormatType.Default);

            public static readonly FieldFormat Comment
                = new FieldFormat(Resources.AuditFieldFormats_Comment, FormatType.Default);

            public static readonly FieldFormat ConfigurationDataVersion
                = new FieldFormat(Resources.AuditFieldFormats_ConfigurationDataVersion, FormatType.Default);

            public static readonly FieldFormat ConfirmationText
                = new FieldFormat(Resources.AuditFieldFormats_ConfirmationText, FormatType.Default);

            public static readonly FieldFormat ConnectionId
                = new FieldFormat(Resources.AuditFieldFormats_ConnectionId, FormatType.Default);

            /// <summary>
            /// Enum kind with typeof(UserConnectionTypes); it is part of the connection tail added
            /// by most user-initiated branches and by default.
            /// </summary>
            public static readonly FieldFormat ConnectionType
                = new FieldFormat(Resources.AuditFieldFormats_ConnectionType, FormatType.Enum, typeof(UserConnectionTypes));

            public static readonly FieldFormat CreationTime
                = new FieldFormat(Resources.AuditFieldFormats_CreationTime, FormatType.Date);

            public static readonly FieldFormat DatabaseId
                = new FieldFormat(Resources.AuditFieldFormats_DatabaseId, FormatType.ResourceId);

            public static readonly FieldFormat DatabaseTitle
                = new FieldFormat(Resources.AuditFieldFormats_DatabaseTitle, FormatType.Default);

            public static readonly FieldFormat DataSourceId
                = new FieldFormat(Resources.AuditFieldFormats_DataSourceId, FormatType.ResourceId);

            public static readonly FieldFormat DataSourceTitle
                = new FieldFormat(Resources.AuditFieldFormats_DataSourceTitle, FormatType.Default);

            public static readonly FieldFormat DataVersion
                = new FieldFormat(Resources.AuditFieldFormats_DataVersion, FormatType.Default);

            /// <summary>
            /// The generic date descriptors Date1 to Date3 are used only by the default branch.
            /// </summary>
            public static readonly FieldFormat Date1
                = new FieldFormat(Resources.AuditFieldFormats_Date1, FormatType.Date);

            public static readonly FieldFormat Date2
                = new FieldFormat(Resources.AuditFieldFormats_Date2, FormatType.Date);

            public static readonly FieldFormat Date3
                = new FieldFormat(Resources.AuditFieldFormats_Date3, FormatType.Date);

            public static readonly FieldFormat Destination
                = new FieldFormat(Resources.AuditFieldFormats_Destination, FormatType.Default);

            public static readonly FieldFormat Device
                = new FieldFormat(Resources.AuditFieldFormats_Device, FormatType.Default);

            public static readonly FieldFormat DeviceId
                = new FieldFormat(Resources.AuditFieldFormats_DeviceId, FormatType.ResourceId);

            public static readonly FieldFormat DeviceTitle
                = new FieldFormat(Resources.AuditFieldFormats_DeviceTitle, FormatType.Default);

            public static readonly FieldFormat DoorId
                = new FieldFormat(Resources.AuditFieldFormats_DoorId, FormatType.ResourceId);

            public static readonly FieldFormat DoorTitle
                = new FieldFormat(Resources.AuditFieldFormats_DoorTitle, FormatType.Default);

            public static readonly FieldFormat Duration
                = new FieldFormat(Resources.AuditFieldFormats_Duration, FormatType.Default);

            public static readonly FieldFormat DurationInSeconds
                = new FieldFormat(Resources.AuditFieldFormats_DurationInSeconds, FormatType.Default);

            public static readonly FieldFormat Email
                = new FieldFormat(Resources.AuditFieldFormats_Email, FormatType.Default);

            public static readonly FieldFormat EndTime
                = new FieldFormat(Resources.AuditFieldFormats_EndTime, FormatType.Date);

            /// <summary>
            /// Its label comes from the Operation resource, not from a resource named after this
            /// field.
            /// </summary>
            public static readonly FieldFormat EraserOperation
                = new FieldFormat(Resources.AuditFieldFormats_Operation, FormatType.Enum, typeof(EraserOperationType));

            /// <summary>
            /// Error kind. ProblemFileErrorCode, ReasonCode and ResultCode share this kind and
            /// differ only in their labels.
            /// </summary>
            public static readonly FieldFormat ErrorCode
                = new FieldFormat(Resources.AuditFieldFormats_ErrorCode, FormatType.Error);

            public static readonly FieldFormat ErrorText
                = new FieldFormat(Resources.AuditFieldFormats_ErrorText, FormatType.Default);

            public static readonly FieldFormat EventType
                = new FieldFormat(Resources.AuditFieldFormats_EventType, FormatType.Enum, typeof(EventTypes));

            public static readonly FieldFormat EventId
                = new FieldFormat(Resources.AuditFieldFormats_EventId, FormatType.Default);

            public static readonly FieldFormat ExpectedTime
                = new FieldFormat(Resources.AuditFieldFormats_ExpectedTime, FormatType.Date);

            public static readonly FieldFormat ExpectedTimeUtc
                = new FieldFormat(Resources.AuditFieldFormats_ExpectedTimeUtc, FormatType.DateUtc);

            public static readonly FieldFormat FailoverClusterId
                = new FieldFormat(Resources.AuditFieldFormats_FailoverClusterId, FormatType.ResourceId);

            public static readonly FieldFormat FailoverClusterTitle
                = new FieldFormat(Resources.AuditFieldFormats_FailoverClusterTitle, FormatType.Default);

            public static readonly FieldFormat FailoverServerId
                = new FieldFormat(Resources.AuditFieldFormats_FailoverServerId, FormatType.ResourceId);

            public static readonly FieldFormat FailoverServerStatus
                = new FieldFormat(Resources.AuditFieldFormats_FailoverServerStatus, FormatType.Enum, typeof(FailoverServerStatus));

            public static readonly FieldFormat FailoverServerTitle
                = new FieldFormat(Resources.AuditFieldFormats_FailoverServerTitle, FormatType.Default);

            /// <summary>
            /// Enum kind with typeof(BackupFileGroup), used by the backup-start and restore-start
            /// branch.
            /// </summary>
            public static readonly FieldFormat FileGroupMask
                = new FieldFormat(Resources.AuditFieldFormats_FileGroupMask, FormatType.Enum, typeof(BackupFileGroup));

            public static readonly FieldFormat FilePath
                = new FieldFormat(Resources.AuditFieldFormats_FilePath, FormatType.Default);

            /// <summary>
            /// Hex format kind, used only for the file position of the corruption branch.
            /// </summary>
            public static readonly FieldFormat FilePosition
                = new FieldFormat(Resources.AuditFieldFormats_FilePosition, FormatType.Hex);

            public static readonly FieldFormat Flags
                = new FieldFormat(Resources.AuditFieldFormats_Flags, FormatType.Default);

            public static readonly FieldFormat GroupId
                = new FieldFormat(Resources.AuditFieldFormats_GroupId, FormatType.ResourceId);

            public static readonly FieldFormat GroupName
                = new FieldFormat(Resources.AuditFieldFormats_GroupName, FormatType.Default);

            public static readonly FieldFormat Port
                = new FieldFormat(Resources.AuditFieldFormats_Port, FormatType.Default);

            public static readonly FieldFormat ItemId
                = new FieldFormat(Resources.AuditFieldFormats_ItemId, FormatType.Default);

            public static readonly FieldFormat Items
                = new FieldFormat(Resources.AuditFieldFormats_Items, FormatType.Default);

            public static readonly FieldFormat ItemTitle
                = new FieldFormat(Resources.AuditFieldFormats_ItemTitle, FormatType.Default);

            public static readonly FieldFormat ItemDescription
                = new FieldFormat(Resources.AuditFieldFormats_ItemDescription, FormatType.Default);

            /// <summary>
            /// TimeSpan kind, although FillFormat places it in the Date1 slot of the database-load
            /// branch.
            /// </summary>
            public static readonly FieldFormat LoadingTime
                = new FieldFormat(Resources.AuditFieldFormats_LoadingTime, FormatType.TimeSpan);

            public static readonly FieldFormat MaximumAllowedUsers
                = new FieldFormat(Resources.AuditFieldFormats_MaximumAllowedUsers, FormatType.Default);

            public static readonly FieldFormat MaximumWriteLag
                = new FieldFormat(Resources.AuditFieldFormats_MaximumWriteLag, FormatType.Default);

            public static readonly FieldFormat Message
                = new FieldFormat(Resources.AuditFieldFormats_Message, FormatType.Default);

            public static readonly FieldFormat MirroringServerId
                = new FieldFormat(Resources.AuditFieldFormats_MirroringServerId, FormatType.ResourceId);

            public static readonly FieldFormat MirroringServerTitle
                = new FieldFormat(Resources.AuditFieldFormats_MirroringServerTitle, FormatType.Default);

            public static readonly FieldFormat NewSystemTime
                = new FieldFormat(Resources.AuditFieldFormats_NewSystemTime, FormatType.DateUtc);

            public static readonly FieldFormat NotificationChannelId
                = new FieldFormat(Resources.AuditFieldFormats_NotificationChannelId, FormatType.ResourceId);

            public static readonly FieldFormat NotificationChannelTitle
                = new FieldFormat(Resources.AuditFieldFormats_NotficationChannelTitle, FormatType.Default);

            public static readonly FieldFormat NotificationProviderId
                = new FieldFormat(Resources.AuditFieldFormats_NotificationProviderId, FormatType.ResourceId);

            public static readonly FieldFormat NotificationProviderTitle
                = new FieldFormat(Resources.AuditFieldFormats_NotficationProviderTitle, FormatType.Default);

            public static readonly FieldFormat Number1
                = new FieldFormat(Resources.AuditFieldFormats_Number1, FormatType.Default);

            public static readonly FieldFormat Number2
                = new FieldFormat(Resources.AuditFieldFormats_Number2, FormatType.Default);

            public static readonly FieldFormat Number3
                = new FieldFormat(Resources.AuditFieldFormats_Number3, FormatType.Default);

            public static readonly FieldFormat NumberOfHttpErrors
                = new FieldFormat(Resources.AuditFieldFormats_NumberOfHttpErrors, FormatType.Default);

            public static readonly FieldFormat NumberOfHttpsErrors
                = new FieldFormat(Resources.AuditFieldFormats_NumberOfHttpsErrors, FormatType.Default);

            public static readonly FieldFormat NumberOfSkippedUsers
                = new FieldFormat(Resources.AuditFieldFormats_NumberOfSkippedUsers, FormatType.Default);

            public static readonly FieldFormat OAuth20AccountName
                = new FieldFormat(Resources.AuditFieldFormats_OAuth20AccountName, FormatType.Default);

            public static readonly FieldFormat OAuth20AccountEmail
                = new FieldFormat(Resources.AuditFieldFormats_OAuth20AccountEmail, FormatType.Default);

            public static readonly FieldFormat ObjectId
                = new FieldFormat(Resources.AuditFieldFormats_ObjectId, FormatType.ResourceId);

            public static readonly FieldFormat ObjectTitle
                = new FieldFormat(Resources.AuditFieldFormats_ObjectTitle, FormatType.Default);

            /// <summary>
            /// ObjectType format kind without a value Type, used for the objects import, export and
            /// purge branch.
            /// </summary>
            public static readonly FieldFormat ObjectType
                = new FieldFormat(Resources.AuditFieldFormats_ObjectType, FormatType.ObjectType);

            public static readonly FieldFormat Occurrences
                = new FieldFormat(Resources.AuditFieldFormats_Occurrences, FormatType.Default);

            public static readonly FieldFormat OldDataVersion
                = new FieldFormat(Resources.AuditFieldFormats_OldDataVersion, FormatType.Default);

            public static readonly FieldFormat OldSystemTime
                = new FieldFormat(Resources.AuditFieldFormats_OldSystemTime, FormatType.DateUtc);

            public static readonly FieldFormat OldFailoverServerStatus
                = new FieldFormat(Resources.AuditFieldFormats_OldFailoverServerStatus, FormatType.Enum, typeof(FailoverServerStatus));

            public static readonly FieldFormat OpenVcaNotificationMessage
                = new FieldFormat(Resources.AuditFieldFormats_OpenVcaNotificationMessage, FormatType.Default);

            public static readonly FieldFormat OpenVcaNotificationType
                = new FieldFormat(Resources.AuditFieldFormats_OpenVcaNotificationType, FormatType.Default);

            public static readonly FieldFormat ParameterCount
                = new FieldFormat(Resources.AuditFieldFormats_ParameterCount, FormatType.Default);

            /// <summary>
            /// EnumFlags kind with typeof(UserPermissions). It is keyed by
            /// AuditRecordFieldType.None in three branches: permissions changed, authorization
            /// granted, and temporary permissions expired.
            /// </summary>
            public static readonly FieldFormat Permissions
                = new FieldFormat(Resources.AuditFieldFormats_Permissions, FormatType.EnumFlags, typeof(UserPermissions));

            public static readonly FieldFormat ProblemFileErrorCode
                = new FieldFormat(Resources.AuditFieldFormats_ProblemFileErrorCode, FormatType.Error);

            public static readonly FieldFormat ProblemFilePath
                = new FieldFormat(Resources.AuditFieldFormats_ProblemFilePath, FormatType.Default);

            public static readonly FieldFormat Reason
                = new FieldFormat(Resources.AuditFieldFormats_Reason, FormatType.Default);

            /// <summary>
            /// Shares the Reason resource label with the Reason field above but has the Error kind;
            /// the control-service-started branch uses it for Result.
            /// </summary>
            public static readonly FieldFormat ReasonCode
                = new FieldFormat(Resources.AuditFieldFormats_Reason, FormatType.Error);

            public static readonly FieldFormat RecordingServerId
                = new FieldFormat(Resources.AuditFieldFormats_RecordingServerId, FormatType.ResourceId);

            public static readonly FieldFormat RecordingServerTitle
                = new FieldFormat(Resources.AuditFieldFormats_RecordingServerTitle, FormatType.Default);

            public static readonly FieldFormat RemoteAddress
                = new FieldFormat(Resources.AuditFieldFormats_RemoteAddress, FormatType.Default);

            public static readonly FieldFormat RemoteServerId
                = new FieldFormat(Resources.AuditFieldFormats_RemoteServerId, FormatType.ResourceId);

            public static readonly FieldFormat RepeatCount
                = new FieldFormat(Resources.AuditFieldFormats_RepeatCount, FormatType.Default);

            public static readonly FieldFormat ResourceId
                = new FieldFormat(Resources.AuditFieldFormats_ResourceId, FormatType.ResourceId);

            /// <summary>
            /// Generic id descriptors with the Default kind. Default uses ResourceId1 and
            /// ResourceId2, and the two security-token branches use ResourceId2 for their second
            /// resource.
            /// </summary>
            public static readonly FieldFormat ResourceId1
                = new FieldFormat(Resources.AuditFieldFormats_ResourceId1, FormatType.Default);

            public static readonly FieldFormat ResourceId2
                = new FieldFormat(Resources.AuditFieldFormats_ResourceId2, FormatType.Default);
            public static readonly FieldFormat ResourceTitle
                = new FieldFormat(Resources.AuditFieldFormats_ResourceTitle, FormatType.Default);

            public static readonly FieldFormat ResourceTitle1
                = new FieldFormat(Resources.AuditFieldFormats_ResourceTitle1, FormatType.Default);

            public static readonly FieldFormat ResourceTitle2
                = new FieldFormat(Resources.AuditFieldFormats_ResourceTitle2, FormatType.Default);

            public static readonly FieldFormat RestartReason
                = new FieldFormat(Resources.AuditFieldFormats_RestartReason, FormatType.Default);

            public static readonly FieldFormat RestartTime
                = new FieldFormat(Resources.AuditFieldFormats_RestartTime, FormatType.Date);

            public static readonly FieldFormat ResultCode
                = new FieldFormat(Resources.AuditFieldFormats_ResultCode, FormatType.Error);

            /// <summary>
            /// ObjectId kind with typeof(EventActionRule), placed in the alarm branch's Text2 slot.
            /// </summary>
            public static readonly FieldFormat RuleId
                = new FieldFormat(Resources.AuditFieldFormats_RuleId, FormatType.ObjectId, typeof(EventActionRule));

            public static readonly FieldFormat Screen
                = new FieldFormat(Resources.AuditFieldFormats_Screen, FormatType.Default);

            public static readonly FieldFormat SearchCriteria
                = new FieldFormat(Resources.AuditFieldFormats_SearchCriteria, FormatType.Default);

            public static readonly FieldFormat ServerId
                = new FieldFormat(Resources.AuditFieldFormats_ServerId, FormatType.ResourceId);

            public static readonly FieldFormat SecurityToken
                = new FieldFormat(Resources.AuditFieldFormats_SecurityToken, FormatType.Default);

            public static readonly FieldFormat ServerTitle
                = new FieldFormat(Resources.AuditFieldFormats_ServerTitle, FormatType.Default);

            public static readonly FieldFormat SessionId
                = new FieldFormat(Resources.AuditFieldFormats_SessionId, FormatType.Default);

            public static readonly FieldFormat SourceId
                = new FieldFormat(Resources.AuditFieldFormats_SourceId, FormatType.ResourceId);

            public static readonly FieldFormat SourceTitle
                = new FieldFormat(Resources.AuditFieldFormats_SourceTitle, FormatType.Default);

            public static readonly FieldFormat StartTime
                = new FieldFormat(Resources.AuditFieldFormats_StartTime, FormatType.Date);

            public static readonly FieldFormat Statistics
                = new FieldFormat(Resources.AuditFieldFormats_Statisctics, FormatType.Default);

            /// <summary>
            /// Default kind, so a storage directory id is passed as a plain value, while StorageId
            /// below carries a type.
            /// </summary>
            public static readonly FieldFormat StorageDirectoryId
                = new FieldFormat(Resources.AuditFieldFormats_StorageDirectoryId, FormatType.Default);

            public static readonly FieldFormat StorageDirectoryTitle
                = new FieldFormat(Resources.AuditFieldFormats_StorageDirectoryTitle, FormatType.Default);

            /// <summary>
            /// ObjectId kind with typeof(ServerStorage). Depending on the branch it sits in Number1
            /// or Number2.
            /// </summary>
            public static readonly FieldFormat StorageId
                = new FieldFormat(Resources.AuditFieldFormats_StorageId, FormatType.ObjectId, typeof(ServerStorage));

            public static readonly FieldFormat StorageTitle
                = new FieldFormat(Resources.AuditFieldFormats_StorageTitle, FormatType.Default);

            /// <summary>
            /// Enum kind with typeof(RecordingStreamTypes), used in four branches: camera access
            /// with stream, streaming problem, file corruption, and clip shared.
            /// </summary>
            public static readonly FieldFormat StreamType
                = new FieldFormat(Resources.AuditFieldFormats_StreamType, FormatType.Enum, typeof(RecordingStreamTypes));

            public static readonly FieldFormat TargetId
                = new FieldFormat(Resources.AuditFieldFormats_TargetId, FormatType.ResourceId);

            public static readonly FieldFormat TargetServerId
                = new FieldFormat(Resources.AuditFieldFormats_TargetServerId, FormatType.ResourceId);

            public static readonly FieldFormat TargetServerTitle
                = new FieldFormat(Resources.AuditFieldFormats_TargetServerTitle, FormatType.Default);

            public static readonly FieldFormat TargetTitle
                = new FieldFormat(Resources.AuditFieldFormats_TargetTitle, FormatType.Default);

            public static readonly FieldFormat Text1
                = new FieldFormat(Resources.AuditFieldFormats_Text1, FormatType.Default);

            public static readonly FieldFormat Text2
                = new FieldFormat(Resources.AuditFieldFormats_Text2, FormatType.Default);

            public static readonly FieldFormat Text3
                = new FieldFormat(Resources.AuditFieldFormats_Text3, FormatType.Default);

            public static readonly FieldFormat Time
                = new FieldFormat(Resources.AuditFieldFormats_Time, FormatType.Date);

            public static readonly FieldFormat TimeFrom
                = new FieldFormat(Resources.AuditFieldFormats_TimeFrom, FormatType.Date);

            public static readonly FieldFormat TimeTo
                = new FieldFormat(Resources.AuditFieldFormats_TimeTo, FormatType.Date);

            public static readonly FieldFormat UpdatedFields
                = new FieldFormat(Resources.AuditFieldFormats_UpdatedFields, FormatType.Default);

            /// <summary>
            /// ResourceId kind. Besides the UserId slot, it labels ResourceId1 in the
            /// notification-request, door-not-connected, account-expired and account-activated
            /// branches.
            /// </summary>
            public static readonly FieldFormat UserId
                = new FieldFormat(Resources.AuditFieldFormats_UserId, FormatType.ResourceId);

            public static readonly FieldFormat UserName
                = new FieldFormat(Resources.AuditFieldFormats_UserName, FormatType.Default);

            public static readonly FieldFormat ExpirationDate
                = new FieldFormat(Resources.AuditFieldFormats_ExpirationDate, FormatType.Date);

            /// <summary>
            /// EnumFlag kind with typeof(AdminPermissions). The NewPermissions and OldPermissions
            /// labels are shared with the client-permission descriptors, which carry
            /// typeof(GlobalUserPermissions) instead.
            /// </summary>
            public static readonly FieldFormat UserProfileAdministrationPermissionsNew
                = new FieldFormat(Resources.AuditFieldFormats_NewPermissions, FormatType.EnumFlag, typeof(AdminPermissions));

            public static readonly FieldFormat UserProfileAdministrationPermissionsOld
                = new FieldFormat(Resources.AuditFieldFormats_OldPermissions, FormatType.EnumFlag, typeof(AdminPermissions));

            public static readonly FieldFormat UserProfileClientPermissionsNew
                = new FieldFormat(Resources.AuditFieldFormats_NewPermissions, FormatType.EnumFlag, typeof(GlobalUserPermissions));

            public static readonly FieldFormat UserProfileClientPermissionsOld
                = new FieldFormat(Resources.AuditFieldFormats_OldPermissions, FormatType.EnumFlag, typeof(GlobalUserPermissions));

            public static readonly FieldFormat Version
                = new FieldFormat(Resources.AuditFieldFormats_Version, FormatType.Default);

            public static readonly FieldFormat WindowsUsername
                = new FieldFormat(Resources.AuditFieldFormats_WindowsUsername, FormatType.Default);

            public static readonly FieldFormat CounterId
                = new FieldFormat(Resources.AuditFieldFormats_CounterId, FormatType.Default);

            /// <summary>
            /// Enum kind with typeof(AccessControlDoorActionCodes), used only for Number1 of the
            /// door-command branch.
            /// </summary>
            public static readonly FieldFormat CommandCode
                = new FieldFormat(Resources.AuditFieldFormats_CommandCode, FormatType.Enum, typeof(AccessControlDoorActionCodes));
        }
    }
}
