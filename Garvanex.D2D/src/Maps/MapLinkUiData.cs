/*
 * XML-serialized map link settings; this class adds no fields to the base icon item data.
 */
using System;
using System.Xml.Serialization;

namespace Garvanex.D2D.Maps
{
	[Serializable, XmlRoot("CsMapLinkUiData")]
	public class MapLinkUiData : MapIconItemUiData
	{
	}
}
