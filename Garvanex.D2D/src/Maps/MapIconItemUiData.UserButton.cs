using System;
using System.Xml.Serialization;

namespace Garvanex.D2D.Maps
{
    /// <summary>
    /// User button UI data stored under XML root CsUserButtonUiData, with no fields of its own.
    /// </summary>
    [Serializable, XmlRoot("CsUserButtonUiData")]
    public class UserButtonUiData : MapIconItemUiData
    {
    }
}
