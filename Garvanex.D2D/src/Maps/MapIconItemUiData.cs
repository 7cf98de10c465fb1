/*
 * Holds an icon's persisted display settings as public fields that XmlSerializer writes. Each
 * ShouldSerialize method follows the serializer's naming convention, so a false result drops that
 * field from the output. IconScale, TextScale and RelativeLocation have no such method and are
 * always written.
 */
using System.Drawing;
using System.Xml.Serialization;
using Garvanex.Infrastructure.Annotations;

namespace Garvanex.D2D.Maps
{
  public abstract class MapIconItemUiData
  {
    public string IconColor;

    public string IconId;

    public string IconOutlineColor;

    public double IconScale;

    public PointF RelativeLocation;

    public double TextScale;

    public string TitleColor;

    public string TitleOutlineColor;

    public TitlePlacement TitlePlacement;

    /// <summary>
    /// XmlSerializer finds these methods through reflection, hence UsedImplicitly. A null string
    /// means the element is omitted.
    /// </summary>
    [UsedImplicitly]
    public bool ShouldSerializeIconColor()
    {
      return IconColor != null;
    }

    [UsedImplicitly]
    public bool ShouldSerializeIconId()
    {
      return IconId != null;
    }

    [UsedImplicitly]
    public bool ShouldSerializeIconOutlineColor()
    {
      return IconOutlineColor != null;
    }

    [UsedImplicitly]
    public bool ShouldSerializeTitleColor()
    {
      return TitleColor != null;
    }

    [UsedImplicitly]
    public bool ShouldSerializeTitleOutlineColor()
    {
      return TitleOutlineColor != null;
    }

    [UsedImplicitly]
    public bool ShouldSerializeTitlePlacement()
    {
      // The default placement, value 0, is not written, so it deserializes back to the default.
      return TitlePlacement != 0;
    }
	}
}
