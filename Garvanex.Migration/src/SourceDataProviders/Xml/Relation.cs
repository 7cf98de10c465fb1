/*
 * Defines the XML shape of a parent-child link between two ids, plus the link's own Id.
 */
using System.Xml.Serialization;

namespace Garvanex.Migration.SourceDataProviders.Xml
{
  public class Relation
  {
    [XmlAttribute]
    public int Id { get; set; }

    [XmlAttribute]
    public int Parent { get; set; }

    [XmlAttribute]
    public int Child { get; set; }
  }
}
