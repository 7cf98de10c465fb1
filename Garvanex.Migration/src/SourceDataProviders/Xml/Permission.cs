/*
 * Defines the XML shape of a permission that links RecepientId to ResourceId with a Verbs value.
 * It also carries source and target type and title text.
 */
using System.ComponentModel;
using System.Xml.Serialization;

namespace Garvanex.Migration.SourceDataProviders.Xml
{
  public class Permission
  {
    /// <summary>
    /// DefaultValue lets XmlSerializer omit zero ids and empty strings when writing.
    /// </summary>
    [DefaultValue(0)]
    [XmlAttribute]
    public int Id { get; set; }

    [DefaultValue(0)]
    [XmlAttribute]
    public int RecepientId { get; set; }

    [DefaultValue(0)]
    [XmlAttribute]
    public int ResourceId { get; set; }

    [XmlIgnore]
    [XmlAttribute]
    public Verbs Verb { get; set; }

    /// <summary>
    /// SourceGuidString carries the Verb attribute, despite its name.
    /// </summary>
    [XmlAttribute(AttributeName = "Verb")]
    public string SourceGuidString
    {
      get => Verb.ToString();
      // The name is matched case-insensitively; unknown text becomes 0.
      set => Verb = System.Enum.TryParse(value, true, out Verbs v) ? v : 0;
    }

    [DefaultValue("")]
    [XmlAttribute]
    public string SourceType { get; set; }

    [DefaultValue("")]
    [XmlAttribute]
    public string SourceTitle { get; set; }

    [DefaultValue("")]
    [XmlAttribute]
    public string TargetType { get; set; }

    [DefaultValue("")]
    [XmlAttribute]
    public string TargetTitle { get; set; }
  }
}
