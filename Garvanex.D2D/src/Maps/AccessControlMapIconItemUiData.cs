/*
 * XML root for access-control icon UI data; it adds nothing to the base fields.
 */
using System.Xml.Serialization;
using System;
using Garvanex.Infrastructure.Annotations;

namespace Garvanex.D2D.Maps
{
  [Serializable]
  [XmlRoot("CsAccessControlMapIconItemUiData")]
  public class AccessControlMapIconItemUiData : MapIconItemUiData
  {
	}
}
