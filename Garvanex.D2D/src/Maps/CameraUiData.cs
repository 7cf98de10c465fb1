/*
 * XML-serialized form of a camera's settings, with the radius stored relative to the scene size.
 * XmlSerializer finds the ShouldSerialize methods by name and uses them to leave out null rotation
 * and colour values.
 */
using System;
using System.Drawing;
using System.Xml.Serialization;
using Garvanex.Infrastructure.Annotations;

namespace Garvanex.D2D.Maps
{
	[Serializable, XmlRoot("CsCameraUiData")]
	public class CameraUiData : MapIconItemUiData
	{
		public bool? IsIconRotatable;
		public bool IsSectorVisible;

		public PointF RelativeRadiusPoint;
		public float ViewAngle;
		public string SectorColor;
		public bool UseIndicatorColor;

		[UsedImplicitly]
		public bool ShouldSerializeIsIconRotatable()
		{
			return IsIconRotatable != null;
		}

		[UsedImplicitly]
		public bool ShouldSerializeSectorColor()
		{
			return SectorColor != null;
		}
	}
}
