/*
 * Defines the XML shape of a user account. FullName and LoginName are unserialized aliases for
 * Title and Name. Enabled is stored as "1"/"0" text.
 */
using System.ComponentModel;
using System.Xml.Serialization;

namespace Garvanex.Migration.SourceDataProviders.Xml
{
  public class User
  {
    [XmlAttribute]
    public int Id { get; set; }

    [XmlAttribute]
    public string Title { get; set; }

    [XmlAttribute]
    public string Name { get; set; }

    [XmlIgnore]
    public string FullName
    {
      get => Title;
      set => Title = value;
    }

    [XmlIgnore]
    public string LoginName
    {
      get => Name;
      set => Name = value;
    }

    [XmlAttribute]
    public string Email { get; set; }

    [XmlIgnore]
    [XmlAttribute]
    public bool Enabled { get; set; }

    [XmlAttribute(AttributeName = "Enabled")]
    [DefaultValue("0")]
    public string EnabledString
    {
      get => Enabled ? "1" : "0";
      // "true" or any non-zero number enables the user; blank or unparsable text disables it.
      set => Enabled = XmlHelper.ParseBool(value);
    }

    /// <summary>
    /// Because of DefaultValue, empty passwords are left out on write.
    /// </summary>
    [DefaultValue("")]
    [XmlAttribute]
    public string Password { get; set; }
  }
}
