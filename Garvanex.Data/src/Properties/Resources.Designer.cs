namespace Garvanex.Data.Properties {
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "15.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    public class Resources {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal Resources() {
        }
        
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public static global::System.Resources.ResourceManager ResourceManager {
            get {
                if ((resourceMan == null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("Garvanex.Data.Properties.Resources", typeof(Resources).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }
        
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public static global::System.Globalization.CultureInfo Culture {
            get {
                return resourceCulture;
            }
            set {
                resourceCulture = value;
            }
        }
        
        public static string AccessControlItem {
            get {
                return ResourceManager.GetString("AccessControlItem", resourceCulture);
            }
        }
        
        public static string ActionTypes_Activate_PTZ_preset_Name {
            get {
                return ResourceManager.GetString("ActionTypes_Activate_PTZ_preset_Name", resourceCulture);
            }
        }
        
        public static string ActionTypes_Activate_recording_profile_Name {
            get {
                return ResourceManager.GetString("ActionTypes_Activate_recording_profile_Name", resourceCulture);
            }
        }
        
        public static string ActionTypes_Activate_recording_profile_substream_Name {
            get {
                return ResourceManager.GetString("ActionTypes_Activate_recording_profile_substream_Name", resourceCulture);
            }
        }
        
        public static string ActionTypes_Control_digital_output_Name {
            get {
                return ResourceManager.GetString("ActionTypes_Control_digital_output_Name", resourceCulture);
            }
        }
        
        public static string ActionTypes_Generate_alarm_Name {
            get {
                return ResourceManager.GetString("ActionTypes_Generate_alarm_Name", resourceCulture);
            }
        }
        
        public static string ActionTypes_Generate_alarm_substream_Name {
            get {
                return ResourceManager.GetString("ActionTypes_Generate_alarm_substream_Name", resourceCulture);
            }
        }
        
        public static string ActionTypes_HighlightOnMap_Name {
            get {
                return ResourceManager.GetString("ActionTypes_HighlightOnMap_Name", resourceCulture);
            }
        }
        
        public static string ActionTypes_PopupObject_Name {
            get {
                return ResourceManager.GetString("ActionTypes_PopupObject_Name", resourceCulture);
            }
        }
        
        public static string ActionTypes_Run_program_Name {
            get {
                return ResourceManager.GetString("ActionTypes_Run_program_Name", resourceCulture);
            }
        }
        
        public static string ActionTypes_Send_global_event_Name {
            get {
                return ResourceManager.GetString("ActionTypes_Send_global_event_Name", resourceCulture);
            }
        }
        
        public static string ActionTypes_Send_mail_Name {
            get {
                return ResourceManager.GetString("ActionTypes_Send_mail_Name", resourceCulture);
            }
        }
        
        public static string ActionTypes_SendHttpRequest_Name {
            get {
                return ResourceManager.GetString("ActionTypes_SendHttpRequest_Name", resourceCulture);
            }
        }
        
        public static string ActionTypes_Set_condition_Name {
            get {
                return ResourceManager.GetString("ActionTypes_Set_condition_Name", resourceCulture);
            }
        }
        
        public static string ActionTypes_SnpmTrap_Name {
            get {
                return ResourceManager.GetString("ActionTypes_SnpmTrap_Name", resourceCulture);
            }
        }
        
        public static string ActionTypes_Unknown_Name {
            get {
                return ResourceManager.GetString("ActionTypes_Unknown_Name", resourceCulture);
            }
        }
        
        public static string ActionTypes_Unset_condition_Name {
            get {
                return ResourceManager.GetString("ActionTypes_Unset_condition_Name", resourceCulture);
            }
        }
        
        public static string ActionTypes_Write_to_application_log_Name {
            get {
                return ResourceManager.GetString("ActionTypes_Write_to_application_log_Name", resourceCulture);
            }
        }
        
        public static string ActionTypes_Write_to_audit_log_Name {
            get {
                return ResourceManager.GetString("ActionTypes_Write_to_audit_log_Name", resourceCulture);
            }
        }
        
        public static string AuditEventGroups_AccessControl {
            get {
                return ResourceManager.GetString("AuditEventGroups_AccessControl", resourceCulture);
            }
        }
        
        public static string AuditEventGroups_ControlPanelEvents {
            get {
                return ResourceManager.GetString("AuditEventGroups_ControlPanelEvents", resourceCulture);
            }
        }
        
        public static string AuditEventGroups_EA {
            get {
                return ResourceManager.GetString("AuditEventGroups_EA", resourceCulture);
            }
        }
        
        public static string AuditEventGroups_ExternalServices {
            get {
                return ResourceManager.GetString("AuditEventGroups_ExternalServices", resourceCulture);
            }
        }
        
        public static string AuditEventGroups_FailoverManagement {
            get {
                return ResourceManager.GetString("AuditEventGroups_FailoverManagement", resourceCulture);
            }
        }
        
        public static string AuditEventGroups_Installation {
            get {
                return ResourceManager.GetString("AuditEventGroups_Installation", resourceCulture);
            }
        }
        
        public static string AuditEventGroups_InternalServerEvents {
            get {
                return ResourceManager.GetString("AuditEventGroups_InternalServerEvents", resourceCulture);
            }
        }
        
        public static string AuditEventGroups_Recording {
            get {
                return ResourceManager.GetString("AuditEventGroups_Recording", resourceCulture);
            }
        }
        
        public static string AuditEventGroups_ResourceAccess {
            get {
                return ResourceManager.GetString("AuditEventGroups_ResourceAccess", resourceCulture);
            }
        }
        
        public static string AuditEventGroups_ResourceAdministration {
            get {
                return ResourceManager.GetString("AuditEventGroups_ResourceAdministration", resourceCulture);
            }
        }
        
        public static string AuditEventGroups_ServerSecurity {
            get {
                return ResourceManager.GetString("AuditEventGroups_ServerSecurity", resourceCulture);
            }
        }
        
        public static string AuditEventGroups_Uncategorized {
            get {
                return ResourceManager.GetString("AuditEventGroups_Uncategorized", resourceCulture);
            }
        }
        
        public static string AuditEventSubgroups_Archive {
            get {
                return ResourceManager.GetString("AuditEventSubgroups_Archive", resourceCulture);
            }
        }
        
        public static string AuditEventSubgroups_Channels {
            get {
                return ResourceManager.GetString("AuditEventSubgroups_Channels", resourceCulture);
            }
        }
        
        public static string AuditEventSubgroups_Counters {
            get {
                return ResourceManager.GetString("AuditEventSubgroups_Counters", resourceCulture);
            }
        }
        
        public static string AuditEventSubgroups_Databases {
            get {
                return ResourceManager.GetString("AuditEventSubgroups_Databases", resourceCulture);
            }
        }
        
        public static string AuditEventSubgroups_DataChannels {
            get {
                return ResourceManager.GetString("AuditEventSubgroups_DataChannels", resourceCulture);
            }
        }
        
        public static string AuditEventSubgroups_DataSources {
            get {
                return ResourceManager.GetString("AuditEventSubgroups_DataSources", resourceCulture);
            }
        }
        
        public static string AuditEventSubgroups_Devices {
            get {
                return ResourceManager.GetString("AuditEventSubgroups_Devices", resourceCulture);
            }
        }
        
        public static string AuditEventSubgroups_Folders {
            get {
                return ResourceManager.GetString("AuditEventSubgroups_Folders", resourceCulture);
            }
        }
        
        public static string AuditEventSubgroups_GsmModems {
            get {
                return ResourceManager.GetString("AuditEventSubgroups_GsmModems", resourceCulture);
            }
        }
        
        public static string AuditEventSubgroups_LayoutsAndLayoutTemplates {
            get {
                return ResourceManager.GetString("AuditEventSubgroups_LayoutsAndLayoutTemplates", resourceCulture);
            }
        }
        
        public static string AuditEventSubgroups_Live {
            get {
                return ResourceManager.GetString("AuditEventSubgroups_Live", resourceCulture);
            }
        }
        
        public static string AuditEventSubgroups_LivePodcasts {
            get {
                return ResourceManager.GetString("AuditEventSubgroups_LivePodcasts", resourceCulture);
            }
        }
        
        public static string AuditEventSubgroups_LiveView {
            get {
                return ResourceManager.GetString("AuditEventSubgroups_LiveView", resourceCulture);
            }
        }
        
        public static string AuditEventSubgroups_MailServers {
            get {
                return ResourceManager.GetString("AuditEventSubgroups_MailServers", resourceCulture);
            }
        }
        
        public static string AuditEventSubgroups_Maps {
            get {
                return ResourceManager.GetString("AuditEventSubgroups_Maps", resourceCulture);
            }
        }
        
        public static string AuditEventSubgroups_MQTTClients {
            get {
                return ResourceManager.GetString("AuditEventSubgroups_MQTTClients", resourceCulture);
            }
        }
        
        public static string AuditEventSubgroups_Networks {
            get {
                return ResourceManager.GetString("AuditEventSubgroups_Networks", resourceCulture);
            }
        }
        
        public static string AuditEventSubgroups_Ptz {
            get {
                return ResourceManager.GetString("AuditEventSubgroups_Ptz", resourceCulture);
            }
        }
        
        public static string AuditEventSubgroups_RuleModifiers {
            get {
                return ResourceManager.GetString("AuditEventSubgroups_RuleModifiers", resourceCulture);
            }
        }
        
        public static string AuditEventSubgroups_Servers {
            get {
                return ResourceManager.GetString("AuditEventSubgroups_Servers", resourceCulture);
            }
        }
        
        public static string AuditEventSubgroups_SoftwareCounters {
            get {
                return ResourceManager.GetString("AuditEventSubgroups_SoftwareCounters", resourceCulture);
            }
        }
        
        public static string AuditEventSubgroups_UserButtons {
            get {
                return ResourceManager.GetString("AuditEventSubgroups_UserButtons", resourceCulture);
            }
        }
        
        public static string AuditEventSubgroups_UserDefined {
            get {
                return ResourceManager.GetString("AuditEventSubgroups_UserDefined", resourceCulture);
            }
        }
        
        public static string AuditEventSubgroups_VideoWalls {
            get {
                return ResourceManager.GetString("AuditEventSubgroups_VideoWalls", resourceCulture);
            }
        }
        
        public static string AuditEventSubgroups_VisualGroups {
            get {
                return ResourceManager.GetString("AuditEventSubgroups_VisualGroups", resourceCulture);
            }
        }
        
        public static string AuditFieldFormats_AccessControlId {
            get {
                return ResourceManager.GetString("AuditFieldFormats_AccessControlId", resourceCulture);
            }
        }
        
        public static string AuditFieldFormats_AccessControlTitle {
            get {
                return ResourceManager.GetString("AuditFieldFormats_AccessControlTitle", resourceCulture);
            }
        }
        
        public static string AuditFieldFormats_ActionId {
            get {
                return ResourceManager.GetString("AuditFieldFormats_ActionId", resourceCulture);
            }
        }
        
        public static string AuditFieldFormats_ActionParameterId {
            get {
                return ResourceManager.GetString("AuditFieldFormats_ActionParameterId", resourceCulture);
            }
        }
        
        public static string AuditFieldFormats_ActionTitle {
            get {
                return ResourceManager.GetString("AuditFieldFormats_ActionTitle", resourceCulture);
            }
        }
        
        public static string AuditFieldFormats_ActionToken {
            get {
                return ResourceManager.GetString("AuditFieldFormats_ActionToken", resourceCulture);
            }
        }
        
        public static string AuditFieldFormats_ActionType {
            get {
                return ResourceManager.GetString("AuditFieldFormats_ActionType", resourceCulture);
            }
        }
        
        public static string AuditFieldFormats_ActivationDate {
            get {
                return ResourceManager.GetString("AuditFieldFormats_ActivationDate", resourceCulture);
            }
        }
        
        public static string AuditFieldFormats_ActualTime {
            get {
                return ResourceManager.GetString("AuditFieldFormats_ActualTime", resourceCulture);
            }
        }
        
        public static string AuditFieldFormats_ActualTimeUtc {
            get {
                return ResourceManager.GetString("AuditFieldFormats_ActualTimeUtc", resourceCulture);
            }
        }
        
        public static string AuditFieldFormats_AddInfo {
            get {
                return ResourceManager.GetString("AuditFieldFormats_AddInfo", resourceCulture);
            }
        }
        
        public static string AuditFieldFormats_ArchiveId {
            get {
                return ResourceManager.GetString("AuditFieldFormats_ArchiveId", resourceCulture);
            }
        }
        
        public static string AuditFieldFormats_BackupFilePath {
            get {
                return ResourceManager.GetString("AuditFieldFormats_BackupFilePath", resourceCulture);
            }
        }
        
        public static string AuditFieldFormats_BookmarkId {
            get {
                return ResourceManager.GetString("AuditFieldFormats_BookmarkId", resourceCulture);
            }
        }
        
        public static string AuditFieldFormats_ChannelId {
            get {
                return ResourceManager.GetString("AuditFieldFormats_ChannelId", resourceCulture);
            }
        }
        
        public static string AuditFieldFormats_ChannelTitle {
            get {
                return ResourceManager.GetString("AuditFieldFormats_ChannelTitle", resourceCulture);
            }
        }
        
        public static string AuditFieldFormats_ClipData {
            get {
                return ResourceManager.GetString("AuditFieldFormats_ClipData", resourceCulture);
            }
        }
        
        public static string AuditFieldFormats_ClipId {
            get {
                return ResourceManager.GetString("AuditFieldFormats_ClipId", resourceCulture);
            }
        }
        
        public static string AuditFieldFormats_CommandCode {
            get {
                return ResourceManager.GetString("AuditFieldFormats_CommandCode", resourceCulture);
            }
        }
        
        public static string AuditFieldFormats_Comment {
            get {
                return ResourceManager.GetString("AuditFieldFormats_Comment", resourceCulture);
            }
        }
        
        public static string AuditFieldFormats_ConfigurationDataVersion {
            get {
                return ResourceManager.GetString("AuditFieldFormats_ConfigurationDataVersion", resourceCulture);
            }
        }
        
        public static string AuditFieldFormats_ConfirmationText {
            get {
                return ResourceManager.GetString("AuditFieldFormats_ConfirmationText", resourceCulture);
            }
        }
        
        public static string AuditFieldFormats_ConnectionId {
            get {
                return ResourceManager.GetString("AuditFieldFormats_ConnectionId", resourceCulture);
            }
        }
        
        public static string AuditFieldFormats_ConnectionType {
            get {
                return ResourceManager.GetString("AuditFieldFormats_ConnectionType", resourceCulture);
            }
        }
        
        public static string AuditFieldFormats_CounterId {
            get {
                return ResourceManager.GetString("AuditFieldFormats_CounterId", resourceCulture);
            }
        }
        
        public static string AuditFieldFormats_CreationTime {
            get {
                return ResourceManager.GetString("AuditFieldFormats_CreationTime", resourceCulture);
            }
        }
        
        public static string AuditFieldFormats_DatabaseId {
            get {
                return ResourceManager.GetString("AuditFieldFormats_DatabaseId", resourceCulture);
            }
        }
        
        public static string AuditFieldFormats_DatabaseTitle {
            get {
                return ResourceManager.GetString("AuditFieldFormats_DatabaseTitle", resourceCulture);
            }
        }
        
        public static string AuditFieldFormats_DataSourceId {
            get {
                return ResourceManager.GetString("AuditFieldFormats_DataSourceId", resourceCulture);
            }
        }
        
        public static string AuditFieldFormats_DataSourceTitle {
            get {
                return ResourceManager.GetString("AuditFieldFormats_DataSourceTitle", resourceCulture);
            }
        }
        
        public static string AuditFieldFormats_DataVersion {
            get {
                return ResourceManager.GetString("AuditFieldFormats_DataVersion", resourceCulture);
            }
        }
        
        public static string AuditFieldFormats_Date1 {
            get {
                return ResourceManager.GetString("AuditFieldFormats_Date1", resourceCulture);
            }
        }
        
        public static string AuditFieldFormats_Date2 {
            get {
                return ResourceManager.GetString("AuditFieldFormats_Date2", resourceCulture);
            }
        }
        
        public static string AuditFieldFormats_Date3 {
            get {
                return ResourceManager.GetString("AuditFieldFormats_Date3", resourceCulture);
            }
        }
        
        public static string AuditFieldFormats_Destination {
            get {
                return ResourceManager.GetString("AuditFieldFormats_Destination", resourceCulture);
            }
        }
        
        public static string AuditFieldFormats_Device {
            get {
                return ResourceManager.GetString("AuditFieldFormats_Device", resourceCulture);
            }
        }
        
        public static string AuditFieldFormats_DeviceId {
            get {
                return ResourceManager.GetString("AuditFieldFormats_DeviceId", resourceCulture);
            }
        }
        
        public static string AuditFieldFormats_DeviceTitle {
            get {
                return ResourceManager.GetString("AuditFieldFormats_DeviceTitle", resourceCulture);
            }
        }
        
        public static string AuditFieldFormats_DoorId {
            get {
                return ResourceManager.GetString("AuditFieldFormats_DoorId", resourceCulture);
            }
        }
        
        public static string AuditFieldFormats_DoorTitle {
            get {
                return ResourceManager.GetString("AuditFieldFormats_DoorTitle", resourceCulture);
            }
        }
        
        public static string AuditFieldFormats_Duration {
            get {
                return ResourceManager.GetString("AuditFieldFormats_Duration", resourceCulture);
            }
        }
        
        public static string AuditFieldFormats_DurationInSeconds {
            get {
                return ResourceManager.GetString("AuditFieldFormats_DurationInSeconds", resourceCulture);
            }
        }
        
        public static string AuditFieldFormats_Email {
            get {
                return ResourceManager.GetString("AuditFieldFormats_Email", resourceCulture);
            }
        }
        
        public static string AuditFieldFormats_EndTime {
            get {
                return ResourceManager.GetString("AuditFieldFormats_EndTime", resourceCulture);
            }
        }
        
        public static string AuditFieldFormats_ErrorCode {
            get {
                return ResourceManager.GetString("AuditFieldFormats_ErrorCode", resourceCulture);
            }
        }
        
        public static string AuditFieldFormats_ErrorText {
            get {
                return ResourceManager.GetString("AuditFieldFormats_ErrorText", resourceCulture);
            }
        }
        
        public static string AuditFieldFormats_EventId {
            get {
                return ResourceManager.GetString("AuditFieldFormats_EventId", resourceCulture);
            }
        }
        
        public static string AuditFieldFormats_EventType {
            get {
                return ResourceManager.GetString("AuditFieldFormats_EventType", resourceCulture);
            }
        }
        
        public static string AuditFieldFormats_ExpectedTime {
            get {
                return ResourceManager.GetString("AuditFieldFormats_ExpectedTime", resourceCulture);
            }
        }
        
        public static string AuditFieldFormats_ExpectedTimeUtc {
            get {
                return ResourceManager.GetString("AuditFieldFormats_ExpectedTimeUtc", resourceCulture);
            }
        }
        
        public static string AuditFieldFormats_ExpirationDate {
            get {
                return ResourceManager.GetString("AuditFieldFormats_ExpirationDate", resourceCulture);
            }
        }
        
        public static string AuditFieldFormats_FailoverClusterId {
            get {
                return ResourceManager.GetString("AuditFieldFormats_FailoverClusterId", resourceCulture);
            }
        }
        
        public static string AuditFieldFormats_FailoverClusterTitle {
            get {
                return ResourceManager.GetString("AuditFieldFormats_FailoverClusterTitle", resourceCulture);
            }
        }
        
        public static string AuditFieldFormats_FailoverServerId {
            get {
                return ResourceManager.GetString("AuditFieldFormats_FailoverServerId", resourceCulture);
            }
        }
        
        public static string AuditFieldFormats_FailoverServerStatus {
            get {
                return ResourceManager.GetString("AuditFieldFormats_FailoverServerStatus", resourceCulture);
            }
        }
        
        public static string AuditFieldFormats_FailoverServerTitle {
            get {
                return ResourceManager.GetString("AuditFieldFormats_FailoverServerTitle", resourceCulture);
            }
        }
        
        public static string AuditFieldFormats_FileGroupMask {
            get {
                return ResourceManager.GetString("AuditFieldFormats_FileGroupMask", resourceCulture);
            }
        }
        
        public static string AuditFieldFormats_FilePath {
            get {
                return ResourceManager.GetString("AuditFieldFormats_FilePath", resourceCulture);
            }
        }
        
        public static string AuditFieldFormats_FilePosition {
            get {
                return ResourceManager.GetString("AuditFieldFormats_FilePosition", resourceCulture);
            }
        }
        
        public static string AuditFieldFormats_Flags {
            get {
                return ResourceManager.GetString("AuditFieldFormats_Flags", resourceCulture);
            }
        }
        
        public static string AuditFieldFormats_GroupId {
            get {
                return ResourceManager.GetString("AuditFieldFormats_GroupId", resourceCulture);
            }
        }
        
        public static string AuditFieldFormats_GroupName {
            get {
                return ResourceManager.GetString("AuditFieldFormats_GroupName", resourceCulture);
            }
        }
        
        public static string AuditFieldFormats_ItemDescription {
            get {
                return ResourceManager.GetString("AuditFieldFormats_ItemDescription", resourceCulture);
            }
        }
        
        public static string AuditFieldFormats_ItemId {
            get {
                return ResourceManager.GetString("AuditFieldFormats_ItemId", resourceCulture);
            }
        }
        
        public static string AuditFieldFormats_Items {
            get {
                return ResourceManager.GetString("AuditFieldFormats_Items", resourceCulture);
            }
        }
        
        public static string AuditFieldFormats_ItemTitle {
            get {
                return ResourceManager.GetString("AuditFieldFormats_ItemTitle", resourceCulture);
            }
        }
        
        public static string AuditFieldFormats_LoadingTime {
            get {
                return ResourceManager.GetString("AuditFieldFormats_LoadingTime", resourceCulture);
            }
        }
        
        public static string AuditFieldFormats_MaximumAllowedUsers {
            get {
                return ResourceManager.GetString("AuditFieldFormats_MaximumAllowedUsers", resourceCulture);
            }
        }
        
        public static string AuditFieldFormats_MaximumWriteLag {
            get {
                return ResourceManager.GetString("AuditFieldFormats_MaximumWriteLag", resourceCulture);
            }
        }
        
        public static string AuditFieldFormats_Message {
            get {
                return ResourceManager.GetString("AuditFieldFormats_Message", resourceCulture);
            }
        }
        
        public static string AuditFieldFormats_MirroringServerId {
            get {
                return ResourceManager.GetString("AuditFieldFormats_MirroringServerId", resourceCulture);
            }
        }
        
        public static string AuditFieldFormats_MirroringServerTitle {
            get {
                return ResourceManager.GetString("AuditFieldFormats_MirroringServerTitle", resourceCulture);
            }
        }
        
        public static string AuditFieldFormats_NewPermissions {
            get {
                return ResourceManager.GetString("AuditFieldFormats_NewPermissions", resourceCulture);
            }
        }
        
        public static string AuditFieldFormats_NewSystemTime {
            get {
                return ResourceManager.GetString("AuditFieldFormats_NewSystemTime", resourceCulture);
            }
        }
        
        public static string AuditFieldFormats_NotficationChannelTitle {
            get {
                return ResourceManager.GetString("AuditFieldFormats_NotficationChannelTitle", resourceCulture);
            }
        }
        
        public static string AuditFieldFormats_NotficationProviderTitle {
            get {
                return ResourceManager.GetString("AuditFieldFormats_NotficationProviderTitle", resourceCulture);
            }
        }
        
        public static string AuditFieldFormats_NotificationChannelId {
            get {
                return ResourceManager.GetString("AuditFieldFormats_NotificationChannelId", resourceCulture);
            }
        }
        
        public static string AuditFieldFormats_NotificationProviderId {
            get {
                return ResourceManager.GetString("AuditFieldFormats_NotificationProviderId", resourceCulture);
            }
        }
        
        public static string AuditFieldFormats_Number1 {
            get {
                return ResourceManager.GetString("AuditFieldFormats_Number1", resourceCulture);
            }
        }
        
        public static string AuditFieldFormats_Number2 {
            get {
                return ResourceManager.GetString("AuditFieldFormats_Number2", resourceCulture);
            }
        }
        
        public static string AuditFieldFormats_Number3 {
            get {
                return ResourceManager.GetString("AuditFieldFormats_Number3", resourceCulture);
            }
        }
        
        public static string AuditFieldFormats_NumberOfHttpErrors {
            get {
                return ResourceManager.GetString("AuditFieldFormats_NumberOfHttpErrors", resourceCulture);
            }
        }
        
        public static string AuditFieldFormats_NumberOfHttpsErrors {
            get {
                return ResourceManager.GetString("AuditFieldFormats_NumberOfHttpsErrors", resourceCulture);
            }
        }
        
        public static string AuditFieldFormats_NumberOfSkippedUsers {
            get {
                return ResourceManager.GetString("AuditFieldFormats_NumberOfSkippedUsers", resourceCulture);
            }
        }
        
        public static string AuditFieldFormats_OAuth20AccountEmail {
            get {
                return ResourceManager.GetString("AuditFieldFormats_OAuth20AccountEmail", resourceCulture);
            }
        }
        
        public static string AuditFieldFormats_OAuth20AccountName {
            get {
                return ResourceManager.GetString("AuditFieldFormats_OAuth20AccountName", resourceCulture);
            }
        }
        
        public static string AuditFieldFormats_ObjectId {
            get {
                return ResourceManager.GetString("AuditFieldFormats_ObjectId", resourceCulture);
            }
        }
        
        public static string AuditFieldFormats_ObjectTitle {
            get {
                return ResourceManager.GetString("AuditFieldFormats_ObjectTitle", resourceCulture);
            }
        }
        
        public static string AuditFieldFormats_ObjectType {
            get {
                return ResourceManager.GetString("AuditFieldFormats_ObjectType", resourceCulture);
            }
        }
        
        public static string AuditFieldFormats_Occurrences {
            get {
                return ResourceManager.GetString("AuditFieldFormats_Occurrences", resourceCulture);
            }
        }
        
        public static string AuditFieldFormats_OldDataVersion {
            get {
                return ResourceManager.GetString("AuditFieldFormats_OldDataVersion", resourceCulture);
            }
        }
        
        public static string AuditFieldFormats_OldFailoverServerStatus {
            get {
                return ResourceManager.GetString("AuditFieldFormats_OldFailoverServerStatus", resourceCulture);
            }
        }
        
        public static string AuditFieldFormats_OldPermissions {
            get {
                return ResourceManager.GetString("AuditFieldFormats_OldPermissions", resourceCulture);
            }
        }
        
        public static string AuditFieldFormats_OldSystemTime {
            get {
                return ResourceManager.GetString("AuditFieldFormats_OldSystemTime", resourceCulture);
            }
        }
        
        public static string AuditFieldFormats_OpenVcaNotificationMessage {
            get {
                return ResourceManager.GetString("AuditFieldFormats_OpenVcaNotificationMessage", resourceCulture);
            }
        }
        
        public static string AuditFieldFormats_OpenVcaNotificationType {
            get {
                return ResourceManager.GetString("AuditFieldFormats_OpenVcaNotificationType", resourceCulture);
            }
        }
        
        public static string AuditFieldFormats_Operation {
            get {
                return ResourceManager.GetString("AuditFieldFormats_Operation", resourceCulture);
            }
        }
        
        public static string AuditFieldFormats_ParameterCount {
            get {
                return ResourceManager.GetString("AuditFieldFormats_ParameterCount", resourceCulture);
            }
        }
        
        public static string AuditFieldFormats_ParentTitle {
            get {
                return ResourceManager.GetString("AuditFieldFormats_ParentTitle", resourceCulture);
            }
        }
        
        public static string AuditFieldFormats_Permissions {
            get {
                return ResourceManager.GetString("AuditFieldFormats_Permissions", resourceCulture);
            }
        }
        
        public static string AuditFieldFormats_Port {
            get {
                return ResourceManager.GetString("AuditFieldFormats_Port", resourceCulture);
            }
        }
        
        public static string AuditFieldFormats_ProblemFileErrorCode {
            get {
                return ResourceManager.GetString("AuditFieldFormats_ProblemFileErrorCode", resourceCulture);
            }
        }
        
        public static string AuditFieldFormats_ProblemFilePath {
            get {
                return ResourceManager.GetString("AuditFieldFormats_ProblemFilePath", resourceCulture);
            }
        }
        
        public static string AuditFieldFormats_Reason {
            get {
                return ResourceManager.GetString("AuditFieldFormats_Reason", resourceCulture);
            }
        }
        
        public static string AuditFieldFormats_RecordingServerId {
            get {
                return ResourceManager.GetString("AuditFieldFormats_RecordingServerId", resourceCulture);
            }
        }
        
        public static string AuditFieldFormats_RecordingServerTitle {
            get {
                return ResourceManager.GetString("AuditFieldFormats_RecordingServerTitle", resourceCulture);
            }
        }
        
        public static string AuditFieldFormats_RemoteAddress {
            get {
                return ResourceManager.GetString("AuditFieldFormats_RemoteAddress", resourceCulture);
            }
        }
        
        public static string AuditFieldFormats_RemoteServerId {
            get {
                return ResourceManager.GetString("AuditFieldFormats_RemoteServerId", resourceCulture);
            }
        }
        
        public static string AuditFieldFormats_RepeatCount {
            get {
                return ResourceManager.GetString("AuditFieldFormats_RepeatCount", resourceCulture);
            }
        }
        
        public static string AuditFieldFormats_ResourceId {
            get {
                return ResourceManager.GetString("AuditFieldFormats_ResourceId", resourceCulture);
            }
        }
        
        public static string AuditFieldFormats_ResourceId1 {
            get {
                return ResourceManager.GetString("AuditFieldFormats_ResourceId1", resourceCulture);
            }
        }
        
        public static string AuditFieldFormats_ResourceId2 {
            get {
                return ResourceManager.GetString("AuditFieldFormats_ResourceId2", resourceCulture);
            }
        }
        
        public static string AuditFieldFormats_ResourceTitle {
            get {
                return ResourceManager.GetString("AuditFieldFormats_ResourceTitle", resourceCulture);
            }
        }
        
        public static string AuditFieldFormats_ResourceTitle1 {
            get {
                return ResourceManager.GetString("AuditFieldFormats_ResourceTitle1", resourceCulture);
            }
        }
        
        public static string AuditFieldFormats_ResourceTitle2 {
            get {
                return ResourceManager.GetString("AuditFieldFormats_ResourceTitle2", resourceCulture);
            }
        }
        
        public static string AuditFieldFormats_RestartReason {
            get {
                return ResourceManager.GetString("AuditFieldFormats_RestartReason", resourceCulture);
            }
        }
        
        public static string AuditFieldFormats_RestartTime {
            get {
                return ResourceManager.GetString("AuditFieldFormats_RestartTime", resourceCulture);
            }
        }
        
        public static string AuditFieldFormats_ResultCode {
            get {
                return ResourceManager.GetString("AuditFieldFormats_ResultCode", resourceCulture);
            }
        }
        
        public static string AuditFieldFormats_RuleId {
            get {
                return ResourceManager.GetString("AuditFieldFormats_RuleId", resourceCulture);
            }
        }
        
        public static string AuditFieldFormats_Screen {
            get {
                return ResourceManager.GetString("AuditFieldFormats_Screen", resourceCulture);
            }
        }
        
        public static string AuditFieldFormats_SearchCriteria {
            get {
                return ResourceManager.GetString("AuditFieldFormats_SearchCriteria", resourceCulture);
            }
        }
        
        public static string AuditFieldFormats_SecurityToken {
            get {
                return ResourceManager.GetString("AuditFieldFormats_SecurityToken", resourceCulture);
            }
        }
        
        public static string AuditFieldFormats_ServerId {
            get {
                return ResourceManager.GetString("AuditFieldFormats_ServerId", resourceCulture);
            }
        }
        
        public static string AuditFieldFormats_ServerTitle {
            get {
                return ResourceManager.GetString("AuditFieldFormats_ServerTitle", resourceCulture);
            }
        }
        
        public static string AuditFieldFormats_SessionId {
            get {
                return ResourceManager.GetString("AuditFieldFormats_SessionId", resourceCulture);
            }
        }
        
        public static string AuditFieldFormats_SourceId {
            get {
                return ResourceManager.GetString("AuditFieldFormats_SourceId", resourceCulture);
            }
        }
        
        public static string AuditFieldFormats_SourceTitle {
            get {
                return ResourceManager.GetString("AuditFieldFormats_SourceTitle", resourceCulture);
            }
        }
        
        public static string AuditFieldFormats_StartTime {
            get {
                return ResourceManager.GetString("AuditFieldFormats_StartTime", resourceCulture);
            }
        }
        
        public static string AuditFieldFormats_Statisctics {
            get {
                return ResourceManager.GetString("AuditFieldFormats_Statisctics", resourceCulture);
            }
        }
        
        public static string AuditFieldFormats_StorageDirectoryId {
            get {
                return ResourceManager.GetString("AuditFieldFormats_StorageDirectoryId", resourceCulture);
            }
        }
        
        public static string AuditFieldFormats_StorageDirectoryTitle {
            get {
                return ResourceManager.GetString("AuditFieldFormats_StorageDirectoryTitle", resourceCulture);
            }
        }
        
        public static string AuditFieldFormats_StorageId {
            get {
                return ResourceManager.GetString("AuditFieldFormats_StorageId", resourceCulture);
            }
        }
        
        public static string AuditFieldFormats_StorageTitle {
            get {
                return ResourceManager.GetString("AuditFieldFormats_StorageTitle", resourceCulture);
            }
        }
        
        public static string AuditFieldFormats_StreamType {
            get {
                return ResourceManager.GetString("AuditFieldFormats_StreamType", resourceCulture);
            }
        }
        
        public static string AuditFieldFormats_TargetId {
            get {
                return ResourceManager.GetString("AuditFieldFormats_TargetId", resourceCulture);
            }
        }
        
        public static string AuditFieldFormats_TargetServerId {
            get {
                return ResourceManager.GetString("AuditFieldFormats_TargetServerId", resourceCulture);
            }
        }
        
        public static string AuditFieldFormats_TargetServerTitle {
            get {
                return ResourceManager.GetString("AuditFieldFormats_TargetServerTitle", resourceCulture);
            }
        }
        
        public static string AuditFieldFormats_TargetTitle {
            get {
                return ResourceManager.GetString("AuditFieldFormats_TargetTitle", resourceCulture);
            }
        }
        
        public static string AuditFieldFormats_Text1 {
            get {
                return ResourceManager.GetString("AuditFieldFormats_Text1", resourceCulture);
            }
        }
        
        public static string AuditFieldFormats_Text2 {
            get {
                return ResourceManager.GetString("AuditFieldFormats_Text2", resourceCulture);
            }
        }
        
        public static string AuditFieldFormats_Text3 {
            get {
                return ResourceManager.GetString("AuditFieldFormats_Text3", resourceCulture);
            }
        }
        
        public static string AuditFieldFormats_Time {
            get {
                return ResourceManager.GetString("AuditFieldFormats_Time", resourceCulture);
            }
        }
        
        public static string AuditFieldFormats_TimeFrom {
            get {
                return ResourceManager.GetString("AuditFieldFormats_TimeFrom", resourceCulture);
            }
        }
        
        public static string AuditFieldFormats_TimeTo {
            get {
                return ResourceManager.GetString("AuditFieldFormats_TimeTo", resourceCulture);
            }
        }
        
        public static string AuditFieldFormats_UpdatedFields {
            get {
                return ResourceManager.GetString("AuditFieldFormats_UpdatedFields", resourceCulture);
            }
        }
        
        public static string AuditFieldFormats_UserId {
            get {
                return ResourceManager.GetString("AuditFieldFormats_UserId", resourceCulture);
            }
        }
        
        public static string AuditFieldFormats_UserName {
            get {
                return ResourceManager.GetString("AuditFieldFormats_UserName", resourceCulture);
            }
        }
        
        public static string AuditFieldFormats_Version {
            get {
                return ResourceManager.GetString("AuditFieldFormats_Version", resourceCulture);
            }
        }
        
        public static string AuditFieldFormats_WindowsUsername {
            get {
                return ResourceManager.GetString("AuditFieldFormats_WindowsUsername", resourceCulture);
            }
        }
        
        public static string AuditJournal_Database_Auto {
            get {
                return ResourceManager.GetString("AuditJournal_Database_Auto", resourceCulture);
            }
        }
        
        public static string AuditJournal_Database_External {
            get {
                return ResourceManager.GetString("AuditJournal_Database_External", resourceCulture);
            }
        }
        
        public static string AuditJournal_Database_Internal {
            get {
                return ResourceManager.GetString("AuditJournal_Database_Internal", resourceCulture);
            }
        }
        
        public static string AuditJournal_Database_Local {
            get {
                return ResourceManager.GetString("AuditJournal_Database_Local", resourceCulture);
            }
        }
        
        public static string GarvanexConnection_Connection_failed {
            get {
                return ResourceManager.GetString("GarvanexConnection_Connection_failed", resourceCulture);
            }
        }
        
        public static string CSObjectTypes_AccessControlConfig_Name {
            get {
                return ResourceManager.GetString("CSObjectTypes_AccessControlConfig_Name", resourceCulture);
            }
        }
        
        public static string CSObjectTypes_Action_Name {
            get {
                return ResourceManager.GetString("CSObjectTypes_Action_Name", resourceCulture);
            }
        }
        
        public static string CSObjectTypes_AuthNotification_Name {
            get {
                return ResourceManager.GetString("CSObjectTypes_AuthNotification_Name", resourceCulture);
            }
        }
        
        public static string CSObjectTypes_BinaryData_Name {
            get {
                return ResourceManager.GetString("CSObjectTypes_BinaryData_Name", resourceCulture);
            }
        }
        
        public static string CSObjectTypes_BolidOrionConfig_Name {
            get {
                return ResourceManager.GetString("CSObjectTypes_BolidOrionConfig_Name", resourceCulture);
            }
        }
        
        public static string CSObjectTypes_ChannelItem_Name {
            get {
                return ResourceManager.GetString("CSObjectTypes_ChannelItem_Name", resourceCulture);
            }
        }
        
        public static string CSObjectTypes_ClientUnit_WebPage_Name {
            get {
                return ResourceManager.GetString("CSObjectTypes_ClientUnit_WebPage_Name", resourceCulture);
            }
        }
        
        public static string CSObjectTypes_Connection_Name {
            get {
                return ResourceManager.GetString("CSObjectTypes_Connection_Name", resourceCulture);
            }
        }
        
        public static string CSObjectTypes_ControlPanel_Name {
            get {
                return ResourceManager.GetString("CSObjectTypes_ControlPanel_Name", resourceCulture);
            }
        }
        
        public static string CSObjectTypes_ControlPanelGroup_Name {
            get {
                return ResourceManager.GetString("CSObjectTypes_ControlPanelGroup_Name", resourceCulture);
            }
        }
        
        public static string CSObjectTypes_ControlPanelItem_Name {
            get {
                return ResourceManager.GetString("CSObjectTypes_ControlPanelItem_Name", resourceCulture);
            }
        }
        
        public static string CSObjectTypes_Counter_Name {
            get {
                return ResourceManager.GetString("CSObjectTypes_Counter_Name", resourceCulture);
            }
        }
        
        public static string CSObjectTypes_CrosslinkGroup_Name {
            get {
                return ResourceManager.GetString("CSObjectTypes_CrosslinkGroup_Name", resourceCulture);
            }
        }
        
        public static string CSObjectTypes_DataChannel_Name {
            get {
                return ResourceManager.GetString("CSObjectTypes_DataChannel_Name", resourceCulture);
            }
        }
        
        public static string CSObjectTypes_DataChannelGroup_Name {
            get {
                return ResourceManager.GetString("CSObjectTypes_DataChannelGroup_Name", resourceCulture);
            }
        }
        
        public static string CSObjectTypes_DataSource_Name {
            get {
                return ResourceManager.GetString("CSObjectTypes_DataSource_Name", resourceCulture);
            }
        }
        
        public static string CSObjectTypes_DataSourceProfile_Name {
            get {
                return ResourceManager.GetString("CSObjectTypes_DataSourceProfile_Name", resourceCulture);
            }
        }
        
        public static string CSObjectTypes_Device_Name {
            get {
                return ResourceManager.GetString("CSObjectTypes_Device_Name", resourceCulture);
            }
        }
        
        public static string CSObjectTypes_DeviceChannel_Name {
            get {
                return ResourceManager.GetString("CSObjectTypes_DeviceChannel_Name", resourceCulture);
            }
        }
        
        public static string CSObjectTypes_DeviceChannelGroup_Name {
            get {
                return ResourceManager.GetString("CSObjectTypes_DeviceChannelGroup_Name", resourceCulture);
            }
        }
        
        public static string CSObjectTypes_DeviceGroup_Name {
            get {
                return ResourceManager.GetString("CSObjectTypes_DeviceGroup_Name", resourceCulture);
            }
        }
        
        public static string CSObjectTypes_DeviceModel_Name {
            get {
                return ResourceManager.GetString("CSObjectTypes_DeviceModel_Name", resourceCulture);
            }
        }
        
        public static string CSObjectTypes_Door_Name {
            get {
                return ResourceManager.GetString("CSObjectTypes_Door_Name", resourceCulture);
            }
        }
        
        public static string CSObjectTypes_Event_Name {
            get {
                return ResourceManager.GetString("CSObjectTypes_Event_Name", resourceCulture);
            }
        }
        
        public static string CSObjectTypes_EventActionRule_Name {
            get {
                return ResourceManager.GetString("CSObjectTypes_EventActionRule_Name", resourceCulture);
            }
        }
        
        public static string CSObjectTypes_EventCondition_Name {
            get {
                return ResourceManager.GetString("CSObjectTypes_EventCondition_Name", resourceCulture);
            }
        }
        
        public static string CSObjectTypes_EventSchedule_Name {
            get {
                return ResourceManager.GetString("CSObjectTypes_EventSchedule_Name", resourceCulture);
            }
        }
        
        public static string CSObjectTypes_EventScheduleItem_Name {
            get {
                return ResourceManager.GetString("CSObjectTypes_EventScheduleItem_Name", resourceCulture);
            }
        }
        
        public static string CSObjectTypes_ExternalDatabase_Name {
            get {
                return ResourceManager.GetString("CSObjectTypes_ExternalDatabase_Name", resourceCulture);
            }
        }
        
        public static string CSObjectTypes_ExternalService_Name {
            get {
                return ResourceManager.GetString("CSObjectTypes_ExternalService_Name", resourceCulture);
            }
        }
        
        public static string CSObjectTypes_ExternalServiceGroup_Name {
            get {
                return ResourceManager.GetString("CSObjectTypes_ExternalServiceGroup_Name", resourceCulture);
            }
        }
        
        public static string CSObjectTypes_FailoverCluster_Name {
            get {
                return ResourceManager.GetString("CSObjectTypes_FailoverCluster_Name", resourceCulture);
            }
        }
        
        public static string CSObjectTypes_Folder_Name {
            get {
                return ResourceManager.GetString("CSObjectTypes_Folder_Name", resourceCulture);
            }
        }
        
        public static string CSObjectTypes_GeoMap_Name {
            get {
                return ResourceManager.GetString("CSObjectTypes_GeoMap_Name", resourceCulture);
            }
        }
        
        public static string CSObjectTypes_GlobalEvent_Name {
            get {
                return ResourceManager.GetString("CSObjectTypes_GlobalEvent_Name", resourceCulture);
            }
        }
        
        public static string CSObjectTypes_GsmModem_Name {
            get {
                return ResourceManager.GetString("CSObjectTypes_GsmModem_Name", resourceCulture);
            }
        }
        
        public static string CSObjectTypes_HttpsCertificate_Name {
            get {
                return ResourceManager.GetString("CSObjectTypes_HttpsCertificate_Name", resourceCulture);
            }
        }
        
        public static string CSObjectTypes_Indicator_Name {
            get {
                return ResourceManager.GetString("CSObjectTypes_Indicator_Name", resourceCulture);
            }
        }
        
        public static string CSObjectTypes_Layout_Name {
            get {
                return ResourceManager.GetString("CSObjectTypes_Layout_Name", resourceCulture);
            }
        }
        
        public static string CSObjectTypes_LayoutGroup_Name {
            get {
                return ResourceManager.GetString("CSObjectTypes_LayoutGroup_Name", resourceCulture);
            }
        }
        
        public static string CSObjectTypes_LayoutTemplate_Name {
            get {
                return ResourceManager.GetString("CSObjectTypes_LayoutTemplate_Name", resourceCulture);
            }
        }
        
        public static string CSObjectTypes_MailServer_Name {
            get {
                return ResourceManager.GetString("CSObjectTypes_MailServer_Name", resourceCulture);
            }
        }
        
        public static string CSObjectTypes_Map_Name {
            get {
                return ResourceManager.GetString("CSObjectTypes_Map_Name", resourceCulture);
            }
        }
        
        public static string CSObjectTypes_MapGroup_Name {
            get {
                return ResourceManager.GetString("CSObjectTypes_MapGroup_Name", resourceCulture);
            }
        }
        
        public static string CSObjectTypes_MapItem_Name {
            get {
                return ResourceManager.GetString("CSObjectTypes_MapItem_Name", resourceCulture);
            }
        }
        
        public static string CSObjectTypes_ModbusClient_Name {
            get {
                return ResourceManager.GetString("CSObjectTypes_ModbusClient_Name", resourceCulture);
            }
        }
        
        public static string CSObjectTypes_MqttClient_Name {
            get {
                return ResourceManager.GetString("CSObjectTypes_MqttClient_Name", resourceCulture);
            }
        }
        
        public static string CSObjectTypes_Network_Name {
            get {
                return ResourceManager.GetString("CSObjectTypes_Network_Name", resourceCulture);
            }
        }
        
        public static string CSObjectTypes_NoneResource_Name {
            get {
                return ResourceManager.GetString("CSObjectTypes_NoneResource_Name", resourceCulture);
            }
        }
        
        public static string CSObjectTypes_OAuthAuthenticationProvider_Name {
            get {
                return ResourceManager.GetString("CSObjectTypes_OAuthAuthenticationProvider_Name", resourceCulture);
            }
        }
        
        public static string CSObjectTypes_OnvifServer_Name {
            get {
                return ResourceManager.GetString("CSObjectTypes_OnvifServer_Name", resourceCulture);
            }
        }
        
        public static string CSObjectTypes_OnvifServerChannel_Name {
            get {
                return ResourceManager.GetString("CSObjectTypes_OnvifServerChannel_Name", resourceCulture);
            }
        }
        
        public static string CSObjectTypes_OpcClientConfig_Name {
            get {
                return ResourceManager.GetString("CSObjectTypes_OpcClientConfig_Name", resourceCulture);
            }
        }
        
        public static string CSObjectTypes_Output_Name {
            get {
                return ResourceManager.GetString("CSObjectTypes_Output_Name", resourceCulture);
            }
        }
        
        public static string CSObjectTypes_Partition_Name {
            get {
                return ResourceManager.GetString("CSObjectTypes_Partition_Name", resourceCulture);
            }
        }
        
        public static string CSObjectTypes_Permission_Name {
            get {
                return ResourceManager.GetString("CSObjectTypes_Permission_Name", resourceCulture);
            }
        }
        
        public static string CSObjectTypes_QuickAccessItem_Name {
            get {
                return ResourceManager.GetString("CSObjectTypes_QuickAccessItem_Name", resourceCulture);
            }
        }
        
        public static string CSObjectTypes_RecordingConfig_Name {
            get {
                return ResourceManager.GetString("CSObjectTypes_RecordingConfig_Name", resourceCulture);
            }
        }
        
        public static string CSObjectTypes_RecordingProfile_Name {
            get {
                return ResourceManager.GetString("CSObjectTypes_RecordingProfile_Name", resourceCulture);
            }
        }
        
        public static string CSObjectTypes_RecordingSchedule_Name {
            get {
                return ResourceManager.GetString("CSObjectTypes_RecordingSchedule_Name", resourceCulture);
            }
        }
        
        public static string CSObjectTypes_RecordingScheduleItem_Name {
            get {
                return ResourceManager.GetString("CSObjectTypes_RecordingScheduleItem_Name", resourceCulture);
            }
        }
        
        public static string CSObjectTypes_Relation_Name {
            get {
                return ResourceManager.GetString("CSObjectTypes_Relation_Name", resourceCulture);
            }
        }
        
        public static string CSObjectTypes_Report_Name {
            get {
                return ResourceManager.GetString("CSObjectTypes_Report_Name", resourceCulture);
            }
        }
        
        public static string CSObjectTypes_Resource_Name {
            get {
                return ResourceManager.GetString("CSObjectTypes_Resource_Name", resourceCulture);
            }
        }
        
        public static string CSObjectTypes_ResourceIcon_Name {
            get {
                return ResourceManager.GetString("CSObjectTypes_ResourceIcon_Name", resourceCulture);
            }
        }

        public static string CSObjectTypes_ScheduledPermission_Name {
            get {
                return ResourceManager.GetString("CSObjectTypes_ScheduledPermission_Name", resourceCulture);
            }
        }
        
        public static string CSObjectTypes_Server_Name {
            get {
                return ResourceManager.GetString("CSObjectTypes_Server_Name", resourceCulture);
            }
        }
        
        public static string CSObjectTypes_ServerGroup_Name {
            get {
                return ResourceManager.GetString("CSObjectTypes_ServerGroup_Name", resourceCulture);
            }
        }
        
        public static string CSObjectTypes_ServerStorage_Name {
            get {
                return ResourceManager.GetString("CSObjectTypes_ServerStorage_Name", resourceCulture);
            }
        }
        
        public static string CSObjectTypes_SharedChannel_Name {
            get {
                return ResourceManager.GetString("CSObjectTypes_SharedChannel_Name", resourceCulture);
            }
        }
        
        public static string CSObjectTypes_StorageDirectory_Name {
            get {
                return ResourceManager.GetString("CSObjectTypes_StorageDirectory_Name", resourceCulture);
            }
        }
        
        public static string CSObjectTypes_SubjectFr_Name {
            get {
                return ResourceManager.GetString("CSObjectTypes_SubjectFr_Name", resourceCulture);
            }
        }
        
        public static string CSObjectTypes_SubjectLpr_Name {
            get {
                return ResourceManager.GetString("CSObjectTypes_SubjectLpr_Name", resourceCulture);
            }
        }

        public static string CSObjectTypes_Tag_Name {
            get {
                return ResourceManager.GetString("CSObjectTypes_Tag_Name", resourceCulture);
            }
        }
        
        public static string CSObjectTypes_TimeSeriesDatabase_Name {
            get {
                return ResourceManager.GetString("CSObjectTypes_TimeSeriesDatabase_Name", resourceCulture);
            }
        }
        
        public static string CSObjectTypes_User_Name {
            get {
                return ResourceManager.GetString("CSObjectTypes_User_Name", resourceCulture);
            }
        }
        
        public static string CSObjectTypes_UserButton_Name {
            get {
                return ResourceManager.GetString("CSObjectTypes_UserButton_Name", resourceCulture);
            }
        }
        
        public static string CSObjectTypes_UserButtonGroup_Name {
            get {
                return ResourceManager.GetString("CSObjectTypes_UserButtonGroup_Name", resourceCulture);
            }
        }
        
        public static string CSObjectTypes_UserCalendar_Name {
            get {
                return ResourceManager.GetString("CSObjectTypes_UserCalendar_Name", resourceCulture);
            }
        }
        
        public static string CSObjectTypes_UserGroup_Name {
            get {
                return ResourceManager.GetString("CSObjectTypes_UserGroup_Name", resourceCulture);
            }
        }
        
        public static string CSObjectTypes_UserGroupLdap_Name {
            get {
                return ResourceManager.GetString("CSObjectTypes_UserGroupLdap_Name", resourceCulture);
            }
        }
        
        public static string CSObjectTypes_UserProfile_Name {
            get {
                return ResourceManager.GetString("CSObjectTypes_UserProfile_Name", resourceCulture);
            }
        }
        
        public static string CSObjectTypes_Variable_Name {
            get {
                return ResourceManager.GetString("CSObjectTypes_Variable_Name", resourceCulture);
            }
        }
        
        public static string CSObjectTypes_VcaCounter_Name {
            get {
                return ResourceManager.GetString("CSObjectTypes_VcaCounter_Name", resourceCulture);
            }
        }
        
        public static string CSObjectTypes_VideoWall_Name {
            get {
                return ResourceManager.GetString("CSObjectTypes_VideoWall_Name", resourceCulture);
            }
        }
        
        public static string CSObjectTypes_VideoWallGroup_Name {
            get {
                return ResourceManager.GetString("CSObjectTypes_VideoWallGroup_Name", resourceCulture);
            }
        }
        
        public static string CSObjectTypes_VisualGroup_Name {
            get {
                return ResourceManager.GetString("CSObjectTypes_VisualGroup_Name", resourceCulture);
            }
        }
        
        public static string CSObjectTypes_Zone_Name {
            get {
                return ResourceManager.GetString("CSObjectTypes_Zone_Name", resourceCulture);
            }
        }
        
        public static string CyberSecurityLevel_High {
            get {
                return ResourceManager.GetString("CyberSecurityLevel_High", resourceCulture);
            }
        }
        
        public static string CyberSecurityLevel_Low {
            get {
                return ResourceManager.GetString("CyberSecurityLevel_Low", resourceCulture);
            }
        }
        
        public static string CyberSecurityLevel_Medium {
            get {
                return ResourceManager.GetString("CyberSecurityLevel_Medium", resourceCulture);
            }
        }
        
        public static string CyberSecurityLevel_None {
            get {
                return ResourceManager.GetString("CyberSecurityLevel_None", resourceCulture);
            }
        }
        
        public static string Error_Caption {
            get {
                return ResourceManager.GetString("Error_Caption", resourceCulture);
            }
        }
        
        public static string EventTypes_CentralServerConnected_Name {
            get {
                return ResourceManager.GetString("EventTypes_CentralServerConnected_Name", resourceCulture);
            }
        }
        
        public static string EventTypes_CentralServerDisonnected_Name {
            get {
                return ResourceManager.GetString("EventTypes_CentralServerDisonnected_Name", resourceCulture);
            }
        }
        
        public static string EventTypes_Digital_input_Name {
            get {
                return ResourceManager.GetString("EventTypes_Digital_input_Name", resourceCulture);
            }
        }
        
        public static string EventTypes_Disk_excluding_Name {
            get {
                return ResourceManager.GetString("EventTypes_Disk_excluding_Name", resourceCulture);
            }
        }
        
        public static string EventTypes_FallbackActivating_Name {
            get {
                return ResourceManager.GetString("EventTypes_FallbackActivating_Name", resourceCulture);
            }
        }
        
        public static string EventTypes_Global_event_Name {
            get {
                return ResourceManager.GetString("EventTypes_Global_event_Name", resourceCulture);
            }
        }
        
        public static string EventTypes_Motion_Name {
            get {
                return ResourceManager.GetString("EventTypes_Motion_Name", resourceCulture);
            }
        }
        
        public static string EventTypes_Motion_started_Name {
            get {
                return ResourceManager.GetString("EventTypes_Motion_started_Name", resourceCulture);
            }
        }
        
        public static string EventTypes_Motion_stoppped_Name {
            get {
                return ResourceManager.GetString("EventTypes_Motion_stoppped_Name", resourceCulture);
            }
        }
        
        public static string EventTypes_MotionStarted_Name {
            get {
                return ResourceManager.GetString("EventTypes_MotionStarted_Name", resourceCulture);
            }
        }
        
        public static string EventTypes_Recording_error_Name {
            get {
                return ResourceManager.GetString("EventTypes_Recording_error_Name", resourceCulture);
            }
        }
        
        public static string EventTypes_Unknown_Name {
            get {
                return ResourceManager.GetString("EventTypes_Unknown_Name", resourceCulture);
            }
        }
        
        public static string EventTypes_UserButton_Name {
            get {
                return ResourceManager.GetString("EventTypes_UserButton_Name", resourceCulture);
            }
        }
        
        public static string EventTypes_VCA_Name {
            get {
                return ResourceManager.GetString("EventTypes_VCA_Name", resourceCulture);
            }
        }
        
        public static string EventTypes_Video_lost_Name {
            get {
                return ResourceManager.GetString("EventTypes_Video_lost_Name", resourceCulture);
            }
        }
        
        public static string EventTypes_Video_restored_Name {
            get {
                return ResourceManager.GetString("EventTypes_Video_restored_Name", resourceCulture);
            }
        }
        
        public static string EventTypes_VideoStarted_Name {
            get {
                return ResourceManager.GetString("EventTypes_VideoStarted_Name", resourceCulture);
            }
        }
        
        public static string EventTypes_VideoStopped_Name {
            get {
                return ResourceManager.GetString("EventTypes_VideoStopped_Name", resourceCulture);
            }
        }
        
        public static string LicenseTypes_Unknown {
            get {
                return ResourceManager.GetString("LicenseTypes_Unknown", resourceCulture);
            }
        }
        
        public static string MigrationObjecstGridView_Action_Column {
            get {
                return ResourceManager.GetString("MigrationObjecstGridView_Action_Column", resourceCulture);
            }
        }
        
        public static string MigrationObjecstGridView_Source_Id_Column {
            get {
                return ResourceManager.GetString("MigrationObjecstGridView_Source_Id_Column", resourceCulture);
            }
        }
        
        public static string MigrationObjecstGridView_Source_refs_Column {
            get {
                return ResourceManager.GetString("MigrationObjecstGridView_Source_refs_Column", resourceCulture);
            }
        }
        
        public static string MigrationObjecstGridView_Source_title_Column {
            get {
                return ResourceManager.GetString("MigrationObjecstGridView_Source_title_Column", resourceCulture);
            }
        }
        
        public static string MigrationObjecstGridView_Target_Id_Column {
            get {
                return ResourceManager.GetString("MigrationObjecstGridView_Target_Id_Column", resourceCulture);
            }
        }
        
        public static string MigrationObjecstGridView_Target_refs_Column {
            get {
                return ResourceManager.GetString("MigrationObjecstGridView_Target_refs_Column", resourceCulture);
            }
        }
        
        public static string MigrationObjecstGridView_Target_title_Column {
            get {
                return ResourceManager.GetString("MigrationObjecstGridView_Target_title_Column", resourceCulture);
            }
        }
        
        public static string MigrationObjecstGridView_Type_Column {
            get {
                return ResourceManager.GetString("MigrationObjecstGridView_Type_Column", resourceCulture);
            }
        }
        
        public static string None {
            get {
                return ResourceManager.GetString("None", resourceCulture);
            }
        }
        
        public static string Plurals_AccessControlConfigurations {
            get {
                return ResourceManager.GetString("Plurals_AccessControlConfigurations", resourceCulture);
            }
        }
        
        public static string Plurals_Actions {
            get {
                return ResourceManager.GetString("Plurals_Actions", resourceCulture);
            }
        }
        
        public static string Plurals_AuthNotifications {
            get {
                return ResourceManager.GetString("Plurals_AuthNotifications", resourceCulture);
            }
        }
        
        public static string Plurals_AuthProviders {
            get {
                return ResourceManager.GetString("Plurals_AuthProviders", resourceCulture);
            }
        }
        
        public static string Plurals_Binary_data_objects {
            get {
                return ResourceManager.GetString("Plurals_Binary_data_objects", resourceCulture);
            }
        }
        
        public static string Plurals_BolidOrionConfigurations {
            get {
                return ResourceManager.GetString("Plurals_BolidOrionConfigurations", resourceCulture);
            }
        }
        
        public static string Plurals_Channel_groups {
            get {
                return ResourceManager.GetString("Plurals_Channel_groups", resourceCulture);
            }
        }
        
        public static string Plurals_Channel_items {
            get {
                return ResourceManager.GetString("Plurals_Channel_items", resourceCulture);
            }
        }
        
        public static string Plurals_Channels {
            get {
                return ResourceManager.GetString("Plurals_Channels", resourceCulture);
            }
        }
        
        public static string Plurals_Connections {
            get {
                return ResourceManager.GetString("Plurals_Connections", resourceCulture);
            }
        }
        
        public static string Plurals_ControlPanel_groups {
            get {
                return ResourceManager.GetString("Plurals_ControlPanel_groups", resourceCulture);
            }
        }
        
        public static string Plurals_ControlPanel_items {
            get {
                return ResourceManager.GetString("Plurals_ControlPanel_items", resourceCulture);
            }
        }
        
        public static string Plurals_ControlPanels {
            get {
                return ResourceManager.GetString("Plurals_ControlPanels", resourceCulture);
            }
        }
        
        public static string Plurals_Counters {
            get {
                return ResourceManager.GetString("Plurals_Counters", resourceCulture);
            }
        }
        
        public static string Plurals_Crosslink_groups {
            get {
                return ResourceManager.GetString("Plurals_Crosslink_groups", resourceCulture);
            }
        }
        
        public static string Plurals_DataChannelGroups {
            get {
                return ResourceManager.GetString("Plurals_DataChannelGroups", resourceCulture);
            }
        }
        
        public static string Plurals_DataChannels {
            get {
                return ResourceManager.GetString("Plurals_DataChannels", resourceCulture);
            }
        }
        
        public static string Plurals_DataSourceProfiles {
            get {
                return ResourceManager.GetString("Plurals_DataSourceProfiles", resourceCulture);
            }
        }
        
        public static string Plurals_DataSources {
            get {
                return ResourceManager.GetString("Plurals_DataSources", resourceCulture);
            }
        }
        
        public static string Plurals_Device_groups {
            get {
                return ResourceManager.GetString("Plurals_Device_groups", resourceCulture);
            }
        }
        
        public static string Plurals_DeviceModels {
            get {
                return ResourceManager.GetString("Plurals_DeviceModels", resourceCulture);
            }
        }
        
        public static string Plurals_Devices {
            get {
                return ResourceManager.GetString("Plurals_Devices", resourceCulture);
            }
        }
        
        public static string Plurals_Doors {
            get {
                return ResourceManager.GetString("Plurals_Doors", resourceCulture);
            }
        }
        
        public static string Plurals_Event_conditions {
            get {
                return ResourceManager.GetString("Plurals_Event_conditions", resourceCulture);
            }
        }
        
        public static string Plurals_Event_scheduels {
            get {
                return ResourceManager.GetString("Plurals_Event_scheduels", resourceCulture);
            }
        }
        
        public static string Plurals_Event_schedule_items {
            get {
                return ResourceManager.GetString("Plurals_Event_schedule_items", resourceCulture);
            }
        }
        
        public static string Plurals_Events {
            get {
                return ResourceManager.GetString("Plurals_Events", resourceCulture);
            }
        }
        
        public static string Plurals_ExternalDatabases {
            get {
                return ResourceManager.GetString("Plurals_ExternalDatabases", resourceCulture);
            }
        }
        
        public static string Plurals_ExternalServiceGroups {
            get {
                return ResourceManager.GetString("Plurals_ExternalServiceGroups", resourceCulture);
            }
        }
        
        public static string Plurals_ExternalServices {
            get {
                return ResourceManager.GetString("Plurals_ExternalServices", resourceCulture);
            }
        }
        
        public static string Plurals_FailoverClusters {
            get {
                return ResourceManager.GetString("Plurals_FailoverClusters", resourceCulture);
            }
        }
        
        public static string Plurals_Folders {
            get {
                return ResourceManager.GetString("Plurals_Folders", resourceCulture);
            }
        }
        
        public static string Plurals_GeoMaps {
            get {
                return ResourceManager.GetString("Plurals_GeoMaps", resourceCulture);
            }
        }
        
        public static string Plurals_Global_events {
            get {
                return ResourceManager.GetString("Plurals_Global_events", resourceCulture);
            }
        }
        
        public static string Plurals_GsmModems {
            get {
                return ResourceManager.GetString("Plurals_GsmModems", resourceCulture);
            }
        }
        
        public static string Plurals_HttpsCertificates {
            get {
                return ResourceManager.GetString("Plurals_HttpsCertificates", resourceCulture);
            }
        }
        
        public static string Plurals_Indicators {
            get {
                return ResourceManager.GetString("Plurals_Indicators", resourceCulture);
            }
        }
        
        public static string Plurals_Layout_groups {
            get {
                return ResourceManager.GetString("Plurals_Layout_groups", resourceCulture);
            }
        }
        
        public static string Plurals_Layout_templates {
            get {
                return ResourceManager.GetString("Plurals_Layout_templates", resourceCulture);
            }
        }
        
        public static string Plurals_Layouts {
            get {
                return ResourceManager.GetString("Plurals_Layouts", resourceCulture);
            }
        }
        
        public static string Plurals_Mail_servers {
            get {
                return ResourceManager.GetString("Plurals_Mail_servers", resourceCulture);
            }
        }
        
        public static string Plurals_Map_groups {
            get {
                return ResourceManager.GetString("Plurals_Map_groups", resourceCulture);
            }
        }
        
        public static string Plurals_Map_items {
            get {
                return ResourceManager.GetString("Plurals_Map_items", resourceCulture);
            }
        }
        
        public static string Plurals_Maps {
            get {
                return ResourceManager.GetString("Plurals_Maps", resourceCulture);
            }
        }
        
        public static string Plurals_ModbusClients {
            get {
                return ResourceManager.GetString("Plurals_ModbusClients", resourceCulture);
            }
        }
        
        public static string Plurals_MqttClients {
            get {
                return ResourceManager.GetString("Plurals_MqttClients", resourceCulture);
            }
        }
        
        public static string Plurals_Networks {
            get {
                return ResourceManager.GetString("Plurals_Networks", resourceCulture);
            }
        }
        
        public static string Plurals_OnvifServerChannels {
            get {
                return ResourceManager.GetString("Plurals_OnvifServerChannels", resourceCulture);
            }
        }
        
        public static string Plurals_OnvifServers {
            get {
                return ResourceManager.GetString("Plurals_OnvifServers", resourceCulture);
            }
        }
        
        public static string Plurals_OpcClientConfigurations {
            get {
                return ResourceManager.GetString("Plurals_OpcClientConfigurations", resourceCulture);
            }
        }
        
        public static string Plurals_Outputs {
            get {
                return ResourceManager.GetString("Plurals_Outputs", resourceCulture);
            }
        }
        
        public static string Plurals_Partitions {
            get {
                return ResourceManager.GetString("Plurals_Partitions", resourceCulture);
            }
        }
        
        public static string Plurals_Permissions {
            get {
                return ResourceManager.GetString("Plurals_Permissions", resourceCulture);
            }
        }
        
        public static string Plurals_QuickAccessItems {
            get {
                return ResourceManager.GetString("Plurals_QuickAccessItems", resourceCulture);
            }
        }
        
        public static string Plurals_Recording_configurations {
            get {
                return ResourceManager.GetString("Plurals_Recording_configurations", resourceCulture);
            }
        }
        
        public static string Plurals_Recording_profiles {
            get {
                return ResourceManager.GetString("Plurals_Recording_profiles", resourceCulture);
            }
        }
        
        public static string Plurals_Recording_schedule_items {
            get {
                return ResourceManager.GetString("Plurals_Recording_schedule_items", resourceCulture);
            }
        }
        
        public static string Plurals_Recording_schedules {
            get {
                return ResourceManager.GetString("Plurals_Recording_schedules", resourceCulture);
            }
        }
        
        public static string Plurals_Relations {
            get {
                return ResourceManager.GetString("Plurals_Relations", resourceCulture);
            }
        }
        
        public static string Plurals_Reports {
            get {
                return ResourceManager.GetString("Plurals_Reports", resourceCulture);
            }
        }
        
        public static string Plurals_ResourceIcons {
            get {
                return ResourceManager.GetString("Plurals_ResourceIcons", resourceCulture);
            }
        }
        
        public static string Plurals_Resources {
            get {
                return ResourceManager.GetString("Plurals_Resources", resourceCulture);
            }
        }
        
        public static string Plurals_Rules {
            get {
                return ResourceManager.GetString("Plurals_Rules", resourceCulture);
            }
        }
        
        public static string Plurals_ScheduledPermissions {
            get {
                return ResourceManager.GetString("Plurals_ScheduledPermissions", resourceCulture);
            }
        }
        
        public static string Plurals_Server_groups {
            get {
                return ResourceManager.GetString("Plurals_Server_groups", resourceCulture);
            }
        }
        
        public static string Plurals_Servers {
            get {
                return ResourceManager.GetString("Plurals_Servers", resourceCulture);
            }
        }
        
        public static string Plurals_ServerStorages {
            get {
                return ResourceManager.GetString("Plurals_ServerStorages", resourceCulture);
            }
        }
        
        public static string Plurals_SharedChannels {
            get {
                return ResourceManager.GetString("Plurals_SharedChannels", resourceCulture);
            }
        }
        
        public static string Plurals_StorageDirectories {
            get {
                return ResourceManager.GetString("Plurals_StorageDirectories", resourceCulture);
            }
        }
        
        public static string Plurals_Subjects {
            get {
                return ResourceManager.GetString("Plurals_Subjects", resourceCulture);
            }
        }
        
        public static string Plurals_SubjectsFr {
            get {
                return ResourceManager.GetString("Plurals_SubjectsFr", resourceCulture);
            }
        }
        
        public static string Plurals_SubjectsLpr {
            get {
                return ResourceManager.GetString("Plurals_SubjectsLpr", resourceCulture);
            }
        }
        
        public static string Plurals_Tags {
            get {
                return ResourceManager.GetString("Plurals_Tags", resourceCulture);
            }
        }
        
        public static string Plurals_TimeSeriesDatabases {
            get {
                return ResourceManager.GetString("Plurals_TimeSeriesDatabases", resourceCulture);
            }
        }
        
        public static string Plurals_User_button_groups {
            get {
                return ResourceManager.GetString("Plurals_User_button_groups", resourceCulture);
            }
        }
        
        public static string Plurals_User_buttons {
            get {
                return ResourceManager.GetString("Plurals_User_buttons", resourceCulture);
            }
        }
        
        public static string Plurals_User_groups {
            get {
                return ResourceManager.GetString("Plurals_User_groups", resourceCulture);
            }
        }
        
        public static string Plurals_UserCalendars {
            get {
                return ResourceManager.GetString("Plurals_UserCalendars", resourceCulture);
            }
        }
        
        public static string Plurals_UserGroupLdaps {
            get {
                return ResourceManager.GetString("Plurals_UserGroupLdaps", resourceCulture);
            }
        }
        
        public static string Plurals_UserProfiles {
            get {
                return ResourceManager.GetString("Plurals_UserProfiles", resourceCulture);
            }
        }
        
        public static string Plurals_Users {
            get {
                return ResourceManager.GetString("Plurals_Users", resourceCulture);
            }
        }
        
        public static string Plurals_Variables {
            get {
                return ResourceManager.GetString("Plurals_Variables", resourceCulture);
            }
        }
        
        public static string Plurals_VcaCounters {
            get {
                return ResourceManager.GetString("Plurals_VcaCounters", resourceCulture);
            }
        }
        
        public static string Plurals_Videowall_groups {
            get {
                return ResourceManager.GetString("Plurals_Videowall_groups", resourceCulture);
            }
        }
        
        public static string Plurals_Videowalls {
            get {
                return ResourceManager.GetString("Plurals_Videowalls", resourceCulture);
            }
        }
        
        public static string Plurals_VisualGroups {
            get {
                return ResourceManager.GetString("Plurals_VisualGroups", resourceCulture);
            }
        }
        
        public static string Plurals_WebPages {
            get {
                return ResourceManager.GetString("Plurals_WebPages", resourceCulture);
            }
        }
        
        public static string Plurals_Zones {
            get {
                return ResourceManager.GetString("Plurals_Zones", resourceCulture);
            }
        }

        public static string RemoteUpdateRequestedAuditRecordFormatter_FormatProperties_Text1 {
            get {
                return ResourceManager.GetString("RemoteUpdateRequestedAuditRecordFormatter_FormatProperties_Text1", resourceCulture);
            }
        }

        public static string ResourceNamingStrategy_GetNextItem_Format {
            get {
                return ResourceManager.GetString("ResourceNamingStrategy_GetNextItem_Format", resourceCulture);
            }
        }

        public static string Select_1_ControlPanel_item {
            get {
                return ResourceManager.GetString("Select_1_ControlPanel_item", resourceCulture);
            }
        }
        
        public static string ServerDataExtensions_GetDisplayTitle_Format {
            get {
                return ResourceManager.GetString("ServerDataExtensions_GetDisplayTitle_Format", resourceCulture);
            }
        }
        
        public static string ServerDataExtensions_GetDisplayTitle_Unknown {
            get {
                return ResourceManager.GetString("ServerDataExtensions_GetDisplayTitle_Unknown", resourceCulture);
            }
        }
        
        public static string ServerSetupWizardViewModel_Initialize_Database_upgrade {
            get {
                return ResourceManager.GetString("ServerSetupWizardViewModel_Initialize_Database_upgrade", resourceCulture);
            }
        }
        
        public static string ServerSetupWizardViewModel_Initialize_Upgrading_database {
            get {
                return ResourceManager.GetString("ServerSetupWizardViewModel_Initialize_Upgrading_database", resourceCulture);
            }
        }
        
        public static string ServerStorage_Default {
            get {
                return ResourceManager.GetString("ServerStorage_Default", resourceCulture);
            }
        }
        
        public static string ServerStorage_Disabled {
            get {
                return ResourceManager.GetString("ServerStorage_Disabled", resourceCulture);
            }
        }
        
        public static string ServerStorage_Fallback {
            get {
                return ResourceManager.GetString("ServerStorage_Fallback", resourceCulture);
            }
        }
        
        public static string ServerStorage_Readonly {
            get {
                return ResourceManager.GetString("ServerStorage_Readonly", resourceCulture);
            }
        }
        
        public static string UnknownResource_Title {
            get {
                return ResourceManager.GetString("UnknownResource_Title", resourceCulture);
            }
        }
    }
}
