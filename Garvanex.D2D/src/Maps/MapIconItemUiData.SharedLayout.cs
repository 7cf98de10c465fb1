using System;
using System.Xml.Serialization;

namespace Garvanex.D2D.Maps
{
    /// <summary>
    /// Shared layout UI data stored under XML root CsSharedLayoutUiData, with no fields of its own.
    /// </summary>
    [Serializable, XmlRoot("CsSharedLayoutUiData")]
    public class SharedLayoutUiData : MapIconItemUiData
    {
    }
}
