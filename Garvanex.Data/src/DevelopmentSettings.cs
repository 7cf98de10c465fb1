using System;

namespace Garvanex.Data;

/// <summary>
///     Configures a development settings to enable or disable basic features of GARVANEX.
/// </summary>
[Serializable]
public class DevelopmentSettings
{
    /// <summary>
    ///     All features are allowed by default.
    ///     You can enable only specific set of features by setting this value.
    ///     Example: "AutomationFeature" (enable Automation feature only) or "AutomationFeature,ApplicationSettingsFeature" (enable only Automation and ApplicationSettings features).
    ///     If you set value for "AllowedFeatures", value for "DisabledFeatures" is obsolete.
    /// </summary>
    public string? AllowedFeatures { get; set; }

    /// <summary>
    ///     All features are allowed by default.
    ///     You can disable only specific set of features by setting this value.
    ///     Example: "AutomationFeature" (disable Automation feature only) or "AutomationFeature,ApplicationSettingsFeature" (disable Automation and ApplicationSettings features).
    ///     If you set value for "AllowedFeatures", value for "DisabledFeatures" is obsolete.
    /// </summary>
    public string? DisabledFeatures { get; set; }
}
