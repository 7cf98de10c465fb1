/*
 * Defines the XML shape of a device: connection attributes (host, port and credentials), a nested
 * Model element, and its channels.
 */
using System.Collections.Generic;
using System.Xml.Serialization;

namespace Garvanex.Migration.SourceDataProviders.Xml
{
  public class Device
  {
    [XmlAttribute]
    public int Id { get; set; }

    [XmlAttribute]
    public string Title { get; set; }

    [XmlAttribute]
    public string Host { get; set; }

    [XmlAttribute]
    public int Port { get; set; }

    [XmlAttribute]
    public string Username { get; set; }

    [XmlAttribute]
    public string Password { get; set; }

    [XmlElement]
    public Model Model { get; set; }

    /// <summary>
    /// Channels appear as repeated Channel elements directly inside the device, with no wrapper
    /// element.
    /// </summary>
    [XmlElement(ElementName = "Channel")]
    public List<Channel> Channels { get; set; }
  }
}
