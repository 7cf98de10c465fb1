/*
 * Holds the geo map's view state on top of MapData: bounds set to the tile schema's extent, a
 * slippy map item, an optional attribution, the mouse point and a home position. A static table of
 * per-level scale vectors, built once from the tile schema's resolutions, links integer zoom
 * levels with ScaleVector. Setting ZoomLevel picks an entry from that table, and reading it finds
 * the nearest entry. Clone goes through the protected copy constructor, which clones the slippy
 * map and the attribution.
 */
namespace Garvanex.D2D.Maps.GeoMap
{
	using System.Linq;
	using System.Windows;
	using System.Windows.Media;
	using Garvanex.D2D.BruTile;
	using Garvanex.Infrastructure.Ui;
	public class GeoMapData : MapData
	{
		public static readonly double MaxZoom;
		public static readonly int MaxZoomLevel;
		public static readonly double MinZoom;
		public static readonly int MinZoomLevel;
		public static readonly Vector[] Scales;
		public static readonly global::BruTile.ITileSchema TileSchema;
		public static readonly double ZoomFactor;
		protected GeoPosition _homePosition;
		protected bool _lockPosition;
		static GeoMapData()
		{
			MaxZoom = 1048576;
			MaxZoomLevel = 20;
			MinZoom = 1;
			MinZoomLevel = 0;
			TileSchema = new global::BruTile.Predefined.GlobalSphericalMercator(0, 18, null);
			ZoomFactor = 1.5;
			// A view whose client size equals the full schema extent serves as the reference; its
			// X scale and its GetUnits value turn each level's units-per-pixel into a scale.
			var extent = OsmData.TileSchema.Extent;
			var bounds = new Rect(new Point(extent.MinX, extent.MinY), new Size(extent.Width, extent.Height));
			var clientSize = bounds.Size;
			var scaleVector = new Vector(1, 1);
			var viewPort = default(Rect);
			var matrix = default(Matrix);
			SceneData.Calculate(bounds, clientSize, ref viewPort, ref scaleVector, ref matrix);
			var data = new ViewData
			{
				Bounds = bounds,
				ClientSize = clientSize,
				ScaleVector = scaleVector,
				ViewPort = viewPort,
				DpiScale = Garvanex.D2D.DpiScale.Default
			};
			var sx = scaleVector.X;
			var unit = OsmData.GetUnits(data, OsmData.TileSchema);
			var scales = new Vector[MaxZoomLevel + 1];
			var resolutions = OsmData.TileSchema.Resolutions.Select(x => x.Value.UnitsPerPixel).ToArray();
			var temp = sx;
			// Levels covered by the schema get (unit / resolution) * sx, and any level past the
			// last resolution doubles the previous scale, so the table always has MaxZoomLevel + 1
			// = 21 entries.
			for (var i = 0; i < MaxZoomLevel + 1; i++)
			{
				if (resolutions.Length - 1 < i)
				{
					temp = temp * 2;
				}
				else
				{
					temp = (unit / resolutions[i]) * sx;
				}
				scales[i] = new Vector(temp, temp);
			}
			Scales = scales;
		}
		public GeoMapData()
		{
			var extent = OsmData.TileSchema.Extent;
			ClientSize = new Size(1000, 1000);
			Bounds = new Rect(new Point(extent.MinX, extent.MinY), new Size(extent.Width, extent.Height));
			SlippyMap = new SlippyMap { Rectangle = Bounds, Clip = Rect.Empty };
		}
		protected GeoMapData(GeoMapData other)
			: base(other)
		{
			// SlippyMap and Attribution are cloned rather than shared with the source instance.
			SlippyMap = (SlippyMap)other.SlippyMap.Clone();
			if (other.Attribution != null)
			{
				Attribution = (Attribution)other.Attribution.Clone();
			}
			_lockPosition = other._lockPosition;
			_homePosition = other._homePosition;
			MousePoint = other.MousePoint;
		}
		public Point? MousePoint { get; set; }
		public Attribution Attribution { get; set; }
		public GeoCoordinate CenterCoordinate
		{
			get
			{
				return Helpers.PointToGeoCoordinate(Center, Bounds);
			}
			set
			{
				var point = Helpers.GeoCoordinateToPoint(value, Bounds);
				Center = point;
			}
		}
		public GeoPosition HomePosition
		{
			get
			{
				return _homePosition;
			}
			set
			{
				_homePosition = value;
				Calculate();
			}
		}
		public bool LockPosition
		{
			get
			{
				return _lockPosition;
			}
			set
			{
				_lockPosition = value;
				Calculate();
			}
		}
		public SlippyMap SlippyMap { get; private set; }
		public int ZoomLevel
		{
			get
			{
				return GetBestZoomLevel(this);
			}
			set
			{
				// Out-of-range levels are clamped; for example, 25 selects Scales[20] and -1
				// selects Scales[0].
				if (value < MinZoomLevel)
				{
					value = MinZoomLevel;
				}
				if (value > MaxZoomLevel)
				{
					value = MaxZoomLevel;
				}
				ScaleVector = Scales[value];
			}
		}
		public override object Clone()
		{
			return new GeoMapData(this);
		}
		public override System.Collections.Generic.IEnumerable<MapItem> GetAllItems()
		{
			// Items come out in this order: the slippy map first, then the base items, then the
			// attribution.
			if (SlippyMap != null)
			{
				yield return SlippyMap;
			}
			foreach (var i in base.GetAllItems())
			{
				yield return i;
			}
			if (Attribution != null)
			{
				yield return Attribution;
			}
		}
		public static int GetBestZoomLevel(GeoMapData data)
		{
			var bestFit = -1;
			var diff = double.MaxValue;
			for (var i = 0; i < Scales.Length; i++)
			{
				var scale = Scales[i];
				var localDiff = System.Math.Abs(data.ScaleVector.X - scale.X);
				// A tie goes to the later level, because an equal difference still replaces the
				// best fit; the result would be -1 only for an empty table.
				if (!(diff < localDiff))
				{
					diff = localDiff;
					bestFit = i;
				}
			}
			return bestFit;
		}
		public override IUiProperties GetUiProperties()
		{
			return new MapUiProperties(this);
		}
		private struct ViewData : ISceneData
		{
			public Rect Bounds { get; set; }
			public Rect ClientRect { get; set; }
			public Size ClientSize { get; set; }
			public Vector ScaleVector { get; set; }
			public Rect ViewPort { get; set; }
			public Matrix BaseMatrix { get; set; }
			public Matrix Matrix { get; set; }
			public IScene GetScene(System.TimeSpan renderTime)
			{
				return null;
			}
			public double RelativeZoom
			{
				get
				{
					// Takes the larger of the two bounds-to-client ratios, each times its scale;
					// for example, bounds 1000 wide, client 500 and scale 1 give 2.
					var wscale = (Bounds.Width / ClientSize.Width) * ScaleVector.X;
					var hscale = (Bounds.Height / ClientSize.Height) * ScaleVector.Y;
					return System.Math.Max(wscale, hscale);
				}
			}
			public Garvanex.D2D.DpiScale DpiScale { get; set; }
			public System.TimeSpan RenderTime { get; set; }
			public System.Collections.Generic.IEnumerable<ISceneItem> SceneItems { get; private set; }
			public object Clone()
			{
				// Returning this boxes a copy of the struct.
				return this;
			}
		}
	}
}
