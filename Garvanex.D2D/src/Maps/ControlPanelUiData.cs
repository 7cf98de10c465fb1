/*
 * XML root for control-panel UI data; it has no fields beyond the base.
 */
using System;
using System.Xml.Serialization;
using Garvanex.Infrastructure.Annotations;

namespace Garvanex.D2D.Maps
{
  [Serializable]
  [XmlRoot("CsControlPanelUiData")]
  public class ControlPanelUiData : MapIconItemUiData
  {
  }
}
