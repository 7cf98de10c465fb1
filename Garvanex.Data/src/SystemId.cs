/*
 * Fixed integer ids for built-in system objects, grouped by name prefix: actions, built-in
 * accounts and groups, storages, events, and recording configurations and profiles. Some ids are
 * literals, and the rest are read from CentralServer.BuiltInResources or
 * CentralServer.Specification when the type initializes. The fields are static readonly rather
 * than const, so they cannot appear in switch case labels or attribute arguments. Values taken
 * from the other assembly are read at run time instead of being embedded at compile time.
 */
namespace Garvanex.Data
{
    public static class SystemId
    {
        /// <summary>
        /// The action ids are the literals 43 through 46.
        /// </summary>
        public static readonly int ActionGenerateAlert = 46;
        public static readonly int ActionSendGlobalEvent = 43;
        public static readonly int ActionSetCondition = 44;
        public static readonly int ActionUnsetCondition = 45;
        /// <summary>
        /// The account, group and server ids are not literals; each comes from BuiltInResources.
        /// </summary>
        public static readonly int BuiltInAdministratorAccount = CentralServer.BuiltInResources.AdminUserId;
        public static readonly int BuiltInAdministratorsGroup = CentralServer.BuiltInResources.AdminstratorsGroupId;
        public static readonly int BuiltInAnonymousAccount = CentralServer.BuiltInResources.AnonymousUserId;
        public static readonly int BuiltInCentralServerId = CentralServer.BuiltInResources.CenralServerId;
        public static readonly int DefaultStorageId = CentralServer.BuiltInResources.DefaultStorageId;
        public static readonly int DisabledStorageId = CentralServer.BuiltInResources.DisabledStorageId;
        public static readonly int FallbackStorageId = CentralServer.BuiltInResources.FallbackStorageId;
        public static readonly int ReadonlyStorageId = CentralServer.BuiltInResources.ReadOnlyStorageId;
        /// <summary>
        /// This id is read from Specification, while the ids around it come from BuiltInResources
        /// or are literals.
        /// </summary>
        public static readonly int LastSystemObjectId = CentralServer.Specification.LastSystemObjectId;
        /// <summary>
        /// The event ids mix the literals 40, 41, 47 to 50 and 53 with ids taken from
        /// BuiltInResources.
        /// </summary>
        public static readonly int EventCentralServerConnected = 49;
        public static readonly int EventCentralServerDisconnected = 50;
        public static readonly int EventDiskExcluding = 48;
        public static readonly int EventGlobalEvent = CentralServer.BuiltInResources.GlobalEventId;
        public static readonly int EventMotionStarted = 53;
        public static readonly int EventRecordingError = 47;
        public static readonly int EventUserButtonClicked = CentralServer.BuiltInResources.UserButtonEventId;
        public static readonly int EventVideoLost = 40;
        public static readonly int EventVideoRestored = 41;
        /// <summary>
        /// Configurations and profiles follow the same order: no recording, continuous, then by
        /// motion, as 31, 32, 33 and 21, 22, 23.
        /// </summary>
        public static readonly int RecordingConfigContinuousRecording = 32;
        public static readonly int RecordingConfigNoRecording = 31;
        public static readonly int RecordingConfigRecordingByMotion = 33;
        public static readonly int RecordingProfileContinuousRecording = 22;
        public static readonly int RecordingProfileNoRecording = 21;
        public static readonly int RecordingProfileRecordingByMotion = 23;
    }
}
