using CentralServer;
using Garvanex.Data.Properties;

namespace Garvanex.Data;

/// <summary>
/// This class is used for defining a external database.
/// Such resources are not defined on the server, but are used as a
/// dummy resources in the application.
/// </summary>
public class DefaultExternalDatabase : ExternalDatabase, ICsObjectSurrogate
{
    /// <summary>
    /// Always enabled, titled with the localized none-resource name, always default, never shows an
    /// icon.
    /// </summary>
    public DefaultExternalDatabase()
    {
        Title = Resources.CSObjectTypes_NoneResource_Name;
        IsEnabled = true;
    }

    public bool IsDefault => true;
    public bool ShowIcon => false;
}
