using System;
using System.Xml.Serialization;

namespace Garvanex.D2D.Maps
{
	/// <summary>
	/// Describes the original visual appearance of the labeled indicator map item.
	/// </summary>
	[Serializable, XmlRoot("CsIndicatorUiData")]
	public class IndicatorUiData : MapIconItemUiData
	{
		/// <summary>
		/// Indicates whether the operating mode of the unit is shown.
		/// </summary>
		public bool ShowState = true;

		/// <summary>
		/// Creates a new instance of the class.
		/// </summary>
		public IndicatorUiData()
		{
		}
	}
}
