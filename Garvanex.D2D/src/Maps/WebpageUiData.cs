using System;
using System.Xml.Serialization;

namespace Garvanex.D2D.Maps
{
    /// <summary>
    /// Maps.SceneItems.Webpage UI data
    /// </summary>
    [Serializable, XmlRoot("CsWebpageUiData")]
    public class WebpageUiData :
        MapIconItemUiData
    {
    }
}
