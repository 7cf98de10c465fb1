/*
 * Defines the root of the XML configuration document and ties the element classes together. It
 * holds the source server, devices with their channels, orphan channels, device, channel and user
 * groups, users and permissions.
 */
using System.Collections.Generic;
using System.Xml.Serialization;

namespace Garvanex.Migration.SourceDataProviders.Xml
{
  [XmlRoot(ElementName = "Configuration")]
  public class Configuration
  {
    /// <summary>
    /// XmlElement on a list makes each warning a repeated Warning element directly under the root,
    /// with no wrapper element.
    /// </summary>
    [XmlElement(ElementName = "Warning")]
    public List<Warning> Warnings { get; set; }

    [XmlElement]
    public Server SourceServer { get; set; }

    /// <summary>
    /// Unlike Warnings, each XmlArray list sits inside a wrapper element named as given, such as
    /// Devices.
    /// </summary>
    [XmlArray(ElementName = "Devices")]
    public List<Device> Devices { get; set; }

    [XmlArray(ElementName = "OrphanChannels")]
    public List<Channel> OrphanChannels { get; set; }

    [XmlArray(ElementName = "DeviceGroups")]
    public List<Group> DeviceGroups { get; set; }

    [XmlArray(ElementName = "ChannelGroups")]
    public List<Group> ChannelGroups { get; set; }

    [XmlArray(ElementName = "Users")]
    public List<User> Users { get; set; }

    [XmlArray(ElementName = "UserGroups")]
    public List<Group> UserGroups { get; set; }

    [XmlArray(ElementName = "Permissions")]
    public List<Permission> Permissions { get; set; }
  }
}
