/*
 * Event arguments that pair a map item, or a list of them, with the map data they belong to. Both
 * values are set once in the constructor and can only be read afterwards.
 */
using System;
using System.Collections.Generic;
using Garvanex.Infrastructure.Annotations;

namespace Garvanex.D2D.Maps
{
	public class MapItemEvenArgs : EventArgs
	{
		public MapItemEvenArgs([NotNull] MapItem mapItem, [NotNull] MapData mapData)
		{
			MapItem = mapItem;
			MapData = mapData;
		}

		public MapItem MapItem { get; private set; }

		public MapData MapData { get; private set; }
	}

	public class MapItemGroupEvenArgs : EventArgs
	{
		public MapItemGroupEvenArgs([NotNull] IList<MapItem> mapItems, [NotNull] MapData mapData)
		{
			MapItems = mapItems;
			MapData = mapData;
		}

		public IList<MapItem> MapItems { get; private set; }

		public MapData MapData { get; private set; }
	}
}
