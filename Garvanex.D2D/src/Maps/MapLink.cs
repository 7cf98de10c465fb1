/*
 * A map item shown as a connection icon that can be selected and titled, with no state beyond its
 * base class. Unlike Camera, it draws nothing on the sector layer, and each render call works on a
 * fresh copy made by Compute.
 */
using System;
using Garvanex.Infrastructure;
using Garvanex.Infrastructure.Ui;

namespace Garvanex.D2D.Maps
{
	public class MapLink : MapIconUiDataItem<MapLinkUiData>, ISceneItem
	{
		public MapLink()
		{
			IsSelectable = true;
			IsTitleVisible = true;
			DefaultIconId = ImageHelpers.GetId(ImageType.Connection);
		}

		public MapLink(MapLink other) : base(other)
		{
		}

		public bool IsDrawableOnLayer(ILayer layer)
		{
			var enumLayer = (MapLayer) layer;
			switch (enumLayer.LayerType)
			{
				case MapLayer.MapLayerType.Items:
				case MapLayer.MapLayerType.Handles:
				case MapLayer.MapLayerType.Text:
					return true;
				default:
					return false;
			}
		}

		public override object Clone()
		{
			return MemberwiseClone();
		}

		public override ISceneItem Compute(ISceneData sceneData, TimeSpan renderTime)
		{
			return new MapLink(this);
		}

		protected override IUiProperties CreateUiProperties()
		{
			return new MapLinkUiProperties(this);
		}
	}
}
