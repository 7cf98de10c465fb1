/*
 * XML form of a warning, its text kept in a Text attribute.
 */
using System.Xml.Serialization;

namespace Garvanex.Migration.SourceDataProviders.Xml
{
  public class Warning
  {
    [XmlAttribute]
    public string Text { get; set; }
  }
}
