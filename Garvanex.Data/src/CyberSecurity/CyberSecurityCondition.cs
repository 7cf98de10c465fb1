/*
 * Defines identifiers for single cyber-security settings and a four-step level scale.
 * CyberSecurityId values are grouped by thousands per area, and by hundreds within the 2000 server
 * range, so the number alone gives the block. For example, 2205 / 1000 = 2 and 2205 % 1000 / 100 =
 * 2 place it among the security-policy entries.
 */
using Garvanex.Infrastructure.Extensions;
using System.ComponentModel.DataAnnotations;

namespace Garvanex.Data.CyberSecurity
{
    /// <summary>
    /// Unknown is 0, so an unassigned CyberSecurityId field reads as Unknown.
    /// </summary>
    public enum CyberSecurityId
    {
        Unknown = 0,

        //Compound
        AutomatedBackupWizardModeEnabled = 1000,
        AutomatedBackupWizardInterval = 1001,
        AutomatedBackupWizardMaximumFilesToKeep = 1002,
        AutomatedBackupWizardDirectoryDoesNotMatchConfigDrive = 1003,
        AutomatedBackupWizardSecondaryLocation = 1004,
        AutomatedBackupWizardDatabasesAll = 1005,

        //Servers
        ServerConnectionsClientServerConnectionEncryption = 2000,
        ServerConnectionsHttps = 2001,

        ServerStorageEncryption = 2100,
        ServerStorageEncryptionPassword = 2101,

        ServerSecurityPolicyMinimumPasswordLength = 2200,
        ServerSecurityPolicyMinimumSpecialSymbols = 2201,
        ServerSecurityPolicyMinimumDigits = 2202,
        ServerSecurityPolicyMinimumUppercaseLetters = 2203,
        ServerSecurityPolicyMinimumLowercaseLetters = 2204,
        ServerSecurityPolicyNumberOfPasswordsToRemember = 2205,
        ServerSecurityPolicyMaxNumberOfDaysBetweenPasswordChange = 2206,
        ServerSecurityPolicyMaxNumberOfSimultaneousConnections = 2207,
        ServerSecurityPolicyMaxUnsuccessfulLoginAttempts = 2208,
        ServerSecurityPolicyDisconnectIfDisabled = 2209,
        ServerSecurityPolicyDisconnectIfPasswordChanged = 2210,
        ServerSecurityPolicyDisconnectIfExpired = 2211,
        ServerSecurityPolicyDisconnectIfAuthTokenReset = 2212,

        ServerAuthenticationPolicyTwoFactorEnabled = 2300,

        ServerAuditPolicyServerSecurityEnabled = 2400,

        ServerVideoSharingServiceSecureSharing = 2500,

        //User details
        UserDetailsPassword = 3000,
        UserDetailsPasswordNeverExpires = 3001,
        UserDetailsNeverLockAccountOnBadPassword = 3002,

        //Devices
        DeviceNetworkPassword = 4000,
    }

    /// <summary>
    /// The members have no explicit values, so None=0, Low=1, Medium=2 and High=3; a higher number
    /// means a higher level, and default(CyberSecurityLevel) is None.
    /// </summary>
    public enum CyberSecurityLevel
    {
        /// <summary>
        /// Display names are read from the Resources property named by nameof, so renaming a
        /// resource entry breaks the build instead of failing at run time.
        /// </summary>
        [Display(ResourceType = typeof(Properties.Resources), Name = nameof(Properties.Resources.CyberSecurityLevel_None))]
        None,
        [Display(ResourceType = typeof(Properties.Resources), Name = nameof(Properties.Resources.CyberSecurityLevel_Low))]
        Low,
        [Display(ResourceType = typeof(Properties.Resources), Name = nameof(Properties.Resources.CyberSecurityLevel_Medium))]
        Medium,
        [Display(ResourceType = typeof(Properties.Resources), Name = nameof(Properties.Resources.CyberSecurityLevel_High))]
        High,
    }
}
