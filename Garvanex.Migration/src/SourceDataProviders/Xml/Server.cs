/*
 * Defines the XML shape of the source server: Id and Title attributes.
 */
using System.Xml.Serialization;

namespace Garvanex.Migration.SourceDataProviders.Xml
{
  public class Server
  {
    [XmlAttribute]
    public int Id { get; set; }

    [XmlAttribute]
    public string Title { get; set; }
  }
}
