using System;
using System.Xml.Serialization;

namespace Garvanex.D2D.Maps
{
    /// <summary>
    /// Maps.SceneItems.DataChannel UI data
    /// </summary>
    [Serializable, XmlRoot("CsDataChannelUiData")]
    public class DataChannelUiData :
        MapIconItemUiData
    {
    }
}
