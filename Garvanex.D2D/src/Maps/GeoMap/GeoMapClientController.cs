/*
 * Drives a geographic map view: pan, zoom and home-position requests are written into the shared
 * GeoMapData under Lock, and each is followed by RequestUpdate. When the base controller raises
 * Updated, the handler works out the visible tile area and resolution and passes them to the
 * OsmData tile source, which is disposed together with the controller. Zoom is kept as a relative
 * factor clamped to GeoMapData's range. Pan-tilt-zoom values carry that factor scaled by 512 and a
 * center given relative to the data size.
 */
namespace Garvanex.D2D.Maps.GeoMap
{
	using System;
	using System.Windows;
	using Garvanex.D2D.BruTile;
	using Garvanex.Infrastructure.Ui;
	using global::BruTile;
	using System.Windows.Media;
	using Garvanex.Infrastructure.Annotations;
	public class GeoMapClientController : MapClientController<GeoMapData>
	{
		private bool _isAutoResize;
		private readonly OsmData _osmData = new OsmData();
		public GeoMapClientController()
		{
			ClientSize = new Size(320, 240);
			Updated += Monitor_Updated;
			SetData(new GeoMapData());
		}
		[UsedImplicitly]
		public bool IsAutoResize
		{
			get
			{
				return _isAutoResize;
			}
			set
			{
				// Only a change has an effect: switching on resizes at once, and switching off
				// keeps the current size.
				if (_isAutoResize != value)
				{
					_isAutoResize = value;
					if (_isAutoResize)
					{
						Resize();
					}
				}
			}
		}
		public OsmData OsmData
		{
			get
			{
				return _osmData;
			}
		}
		public override PtzData ActualPtz
		{
			get
			{
				using (Lock())
				{
					// Reports the zoom in effect after clamping; for example, RelativeZoom 2 gives
					// 1024.
					var zoom = _data.RelativeZoom * 512;
					return new PtzData(HelpersD2D.ToRelative(_data.Center, _data.Size), zoom);
				}
			}
		}
		public override PtzData Ptz
		{
			get
			{
				using (Lock())
				{
					return _data.Ptz;
				}
			}
			set
			{
				using (Lock())
				{
					// A locked map ignores the requested value and returns to the home position; a
					// home RelativeZoom of 0 means its discrete Zoom level is used instead.
					if (_data.LockPosition)
					{
						if (_data.HomePosition.RelativeZoom == 0)
						{
							_data.ZoomLevel = (int)_data.HomePosition.Zoom;
						}
						else
						{
							SetZoom(_data.HomePosition.RelativeZoom);
						}
						_data.CenterCoordinate = _data.HomePosition.Coordinate;
						_data.Ptz = Ptz;
						_data.ActualPtz = ActualPtz;
						RequestUpdate();
						return;
					}
					var center = HelpersD2D.ToAbsolute(new Point(value.X, value.Y), _data.Size);
					// This reverses the ActualPtz scaling: Zoom 256 gives 0.5, which SetZoom
					// clamps to 1, so ActualPtz then reports 512 while Ptz keeps 256.
					var zoom = value.Zoom / 512;
					SetZoom(zoom);
					_data.Center = center;
					_data.Ptz = value;
					_data.ActualPtz = ActualPtz;
					RequestUpdate();
				}
			}
		}
		public void GoTo(GeoPosition position)
		{
			using (Lock())
			{
				if (position.RelativeZoom == 0)
				{
					_data.ZoomLevel = (int)position.Zoom;
				}
				else
				{
					SetZoom(position.RelativeZoom);
				}
				_data.CenterCoordinate = position.Coordinate;
				ProcessUser();
				RequestUpdate();
			}
		}
		public override void Reset()
		{
			using (Lock())
			{
				GoTo(_data.HomePosition);
				RequestUpdate();
			}
		}
		public override void SetZoom(double zoom)
		{
			using (Lock())
			{
				// Clamps to the range [MinZoom, MaxZoom], which is 1 to 1048576.
				Helpers.CheckBounds(ref zoom, GeoMapData.MinZoom, GeoMapData.MaxZoom);
				_data.RelativeZoom = zoom;
				RequestUpdate();
			}
		}
		public override void ZoomIn()
		{
			using (Lock())
			{
				// Each call grows the zoom by 1.5 until it reaches MaxZoom, after which it stays
				// there.
				SetZoom(_data.RelativeZoom * GeoMapData.ZoomFactor);
			}
		}
		public override void ZoomOut()
		{
			using (Lock())
			{
				SetZoom(_data.RelativeZoom / GeoMapData.ZoomFactor);
			}
		}
		protected override void _ui_Resize(object sender, EventArgs e)
		{
			using (Lock())
			{
				if (_isAutoResize)
				{
					Resize();
				}
			}
		}
		protected override void OnDispose()
		{
			_osmData.Dispose();
			base.OnDispose();
		}
		private void Monitor_Updated(object sender, EventArgs e)
		{
			using (Lock())
			{
				UpdateSlippyMap();
			}
		}
		private void UpdateSlippyMap()
		{
			if (_osmData == null)
			{
				return;
			}
			var schema = OsmData.TileSchema;
			// The clip corners go through BaseMatrix with its translation removed and are then
			// turned into map coordinates; the clip is stored even when the checks below return
			// early.
			var topLeft = _data.BaseMatrix.Transform(ClipRect.TopLeft);
			var bottomRight = _data.BaseMatrix.Transform(ClipRect.BottomRight);
			topLeft.Offset(-_data.BaseMatrix.OffsetX, -_data.BaseMatrix.OffsetY);
			bottomRight.Offset(-_data.BaseMatrix.OffsetX, -_data.BaseMatrix.OffsetY);
			var tlp = Helpers.TransformClientPoint(_data, topLeft);
			var brp = Helpers.TransformClientPoint(_data, bottomRight);
			var rect = new Rect(tlp, brp);
			_data.SlippyMap.Clip = rect;
			// A zero-size clip or client area leaves nothing to fetch.
			if (ClipRect.Width == 0 || ClipRect.Height == 0)
			{
				return;
			}
			if (_data.ClientSize.Width.Equals(0) || _data.ClientSize.Height.Equals(0))
			{
				return;
			}
			// The resolution comes from the whole viewport, while the fetched extent covers only
			// the part of the viewport that lies inside the clip.
			var extent = OsmData.GetExtent(_data.Bounds, _data.ViewPort, schema.Extent);
			var unit = OsmData.GetUnits(_data, extent);
			var tileSchemaLevel = OsmData.GetNearestLevel(schema.Resolutions, unit);
			var unitPerPixel = schema.Resolutions[tileSchemaLevel].UnitsPerPixel;
			var display = Rect.Intersect(_data.ViewPort, _data.SlippyMap.Clip);
			var ext = OsmData.GetExtent(_data.Bounds, display, schema.Extent);
			_osmData.UpdateExtent(ext, unitPerPixel);
		}
	}
}
