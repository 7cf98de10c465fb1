/*
 * Defines the XML shape of a group whose member ids are written as one space-separated text
 * string, such as "3 7 12", which is parsed into MemberList.
 */
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;

namespace Garvanex.Migration.SourceDataProviders.Xml
{
  public class Group
  {
    [XmlAttribute]
    public int Id { get; set; }

    [XmlAttribute]
    public string Title { get; set; }

    [XmlIgnore]
    [XmlArray]
    [XmlArrayItem("Id")]
    public List<int> MemberList { get; set; }

    [XmlText]
    [XmlElement(ElementName = "Members")]
    public string MemberString
    {
      // A null MemberList is written as an empty string.
      get => string.Join(" ", MemberList ?? Enumerable.Empty<int>());
      // Blank parts from repeated spaces are skipped; a non-numeric token makes int.Parse throw.
      set => MemberList = value.Split(' ').Where(x => !string.IsNullOrWhiteSpace(x)).Select(int.Parse).ToList();
    }
  }
}
