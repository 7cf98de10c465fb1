/*
 * Defines the XML shape of a channel, with all values stored as attributes. Enabled and SourceGuid
 * are typed properties hidden from the serializer; string twins read and write them under the same
 * attribute names.
 */
using System;
using System.ComponentModel;
using System.Xml.Serialization;

namespace Garvanex.Migration.SourceDataProviders.Xml
{
  public class Channel
  {
    [XmlAttribute]
    public int Id { get; set; }

    [XmlAttribute]
    public string Title { get; set; }

    [XmlIgnore]
    [XmlAttribute]
    public bool Enabled { get; set; }

    /// <summary>
    /// Because of DefaultValue "0", XmlSerializer leaves the attribute out for disabled channels.
    /// </summary>
    [XmlAttribute(AttributeName = "Enabled")]
    [DefaultValue("0")]
    public string EnabledString
    {
      get => Enabled ? "1" : "0";
      // "true" or any non-zero number enables the channel; blank or unparsable text disables it.
      set => Enabled = XmlHelper.ParseBool(value);
    }

    [XmlAttribute]
    public int Index { get; set; }

    [XmlIgnore]
    [XmlAttribute]
    public Guid SourceGuid { get; set; }

    [XmlAttribute(AttributeName = "SourceGuid")]
    [DefaultValue("00000000-0000-0000-0000-000000000000")]
    public string SourceGuidString
    {
      // Written in uppercase hex.
      get => SourceGuid.ToString().ToUpper();
      // Unparsable text becomes Guid.Empty instead of throwing.
      set => SourceGuid = Guid.TryParse(value, out var v) ? v : Guid.Empty;
    }
  }
}
