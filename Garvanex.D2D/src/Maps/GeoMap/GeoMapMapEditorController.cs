/*
 * Turns mouse, wheel, key and resize input from an IUiEventSource into panning, zooming, selection
 * and item editing on a GeoMapData scene, and keeps the map tiles in step with the view. The mouse
 * and key handlers take Lock() and a selection scope before touching _data, then call
 * RequestUpdate. Each Updated event runs UpdateSlippyMap, which clips the slippy map to the
 * visible area and hands OsmData the tile extent and resolution. A drag works as a small state
 * machine: MouseDown picks a Mode and records _startPoint, MouseMove applies the step since the
 * last event, and MouseUp applies the final step and returns to Mode.None. Point add and remove
 * commands for multi-point items are offered by GetCommands and checked again in ExecuteCommand.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Forms;
using Garvanex.D2D.BruTile;
using Garvanex.D2D.VideoOverlay;
using Garvanex.Infrastructure;
using Garvanex.Infrastructure.Annotations;
using Garvanex.Infrastructure.Ui;
using Garvanex.Infrastructure.Utililities;

namespace Garvanex.D2D.Maps.GeoMap
{
	public class GeoMapMapEditorController : EditorController<GeoMapData, MapItem>, IMapEditorController
	{
		/// <summary>
		/// Owned by this controller and disposed in OnDispose; it supplies the tile schema and
		/// receives extent updates.
		/// </summary>
		public OsmData OsmData { get; } = new OsmData();
		private readonly IUiEventSource _ui;
		/// <summary>
		/// Chosen on left MouseDown; it decides what MouseMove and MouseUp do until the button is
		/// released.
		/// </summary>
		private Mode _mode;
        /// <summary>
        /// Client-pixel position of the last applied drag step; MouseMove resets it on every event,
        /// so each delta covers only the movement since the previous event.
        /// </summary>
        private Point _startPoint;
        /// <summary>
        /// Handle being dragged while in Mode.HandleMove; it is reset to None when the drag ends.
        /// </summary>
        private HandleType _activeHandleType = HandleType.None;
        /// <summary>
        /// The 10x10 start value is replaced in the constructor unless the UI reports a zero width
        /// or height, which the ClientRect setter ignores.
        /// </summary>
        private Rect _clientRect = new Rect(0, 0, 10, 10);

		public GeoMapMapEditorController( IUiEventSource ui )
		{
			_ui = ui;
            // Each subscription here is removed in OnDispose; the two lists must stay paired.
            _ui.MouseWheel += _ui_MouseWheel;
            _ui.MouseDown += _ui_MouseDown;
            _ui.MouseUp += _ui_MouseUp;
            _ui.MouseMove += _ui_MouseMove;
            _ui.MouseLeave += _ui_MouseLeave;
            _ui.KeyDown += _ui_KeyDown;
            _ui.Resize += _ui_Resize;

            // An empty scene lets the handlers and the ClientRect setter run before SetData
            // supplies the real one.
            _data = new GeoMapData();

            // Goes through the property so _data.ClientSize is set along with the rectangle.
            ClientRect = new Rect( 0, 0, _ui.ClientSize.Width, _ui.ClientSize.Height );
			Updated += GeoMapMapEditorController_Updated;
		}

		public bool LockPosition
		{
			get
			{
				using ( Lock() )
				{
					return _data.LockPosition;
				}
			}
			set
			{
				using ( Lock() )
				{
					// Whatever the new value, the current center, zoom level and relative zoom are
					// saved as HomePosition, and Reset later returns to that view.
					_data.HomePosition = new GeoPosition
					{
						Coordinate = _data.CenterCoordinate,
						Zoom = ZoomLevel,
						RelativeZoom = _data.RelativeZoom
					};
					_data.LockPosition = value;
					RequestUpdate();
				}
			}
		}

		public int ZoomLevel
		{
			get
			{
				using ( Lock() )
				{
					return _data.ZoomLevel;
				}
			}
		}

        /// <summary>
        /// Expresses the view as a center relative to _data.Size plus a relative zoom, so it can be
        /// captured before ClientSize changes and reapplied afterwards.
        /// </summary>
        private PtzData PtzData
        {
            get
            {
                return new PtzData( _data.Center.ToRelative( _data.Size ), _data.RelativeZoom );
            }
            set
            {
                _data.RelativeZoom = value.Zoom;
                _data.Center = new Point( value.X, value.Y ).ToAbsolute( _data.Size );
            }
        }

		public bool SnapToGrid { get; set; }
		public bool LockGrid { get; set; }

		ISceneData IController.Data => Data;

		public MapData MapData => Data;

        public Rect ClientRect
        {
            get
            {
                using ( Lock() )
                {
                    return _clientRect;
                }
            }
            set
            {
                using ( Lock() )
                {
                    // A zero width or height is ignored, so the last usable size is kept.
                    if ( value.Size.Width == 0 || value.Height == 0 )
                    {
                        return;
                    }
                    if ( _clientRect == value )
                    {
                        return;
                    }
                    _clientRect = value;

                    if ( _data == null )
                    {
                        return;
                    }
                    // Capturing the view before changing ClientSize and reapplying it afterwards
                    // keeps the same relative center and zoom across a resize.
                    var ptz = PtzData;
                    _data.ClientSize = _clientRect.Size;
                    PtzData = ptz;
                    RequestUpdate();
                }
            }
        }

		public void Fit()
		{
			using ( Lock() )
			{
				// Sets relative zoom 1, then centers the viewport on the map bounds.
				SetZoom( 1 );
				Center();
				OnTouched();
				RequestUpdate();
			}
		}

		[UsedImplicitly]
		public void Reset()
		{
			using ( Lock() )
			using ( SelectionManager.SelectionScope() )
			{
				// Returns to the view saved the last time LockPosition was set, then clears the
				// selection.
				GoTo( _data.HomePosition );
				ClearSelection();
				RequestUpdate();
			}
		}

		public void GoTo( GeoPosition position )
		{
			using ( Lock() )
			{
				// A nonzero RelativeZoom wins; zero means the discrete Zoom is used, truncated by
				// the int cast, so a Zoom of 12.7 sets level 12.
				if ( position.RelativeZoom != 0 )
				{
					_data.RelativeZoom = position.RelativeZoom;
				}
				else
				{
					_data.ZoomLevel = (int)position.Zoom;
				}
				_data.CenterCoordinate = position.Coordinate;
				RequestUpdate();
			}
		}

		public event EventHandler<ItemEventArgs> ItemClicked;

		public event EventHandler<ItemEventArgs> ItemMouseOver;

		public void SetData( MapData data )
		{
			using ( Lock() )
			{
				// The cast requires a GeoMapData and throws for any other MapData; the current
				// client size is copied into the new scene.
				_data = (GeoMapData)data;
			    _data.ClientSize = _clientRect.Size;
				RequestUpdate();
			}
		}

		public void SetZoom( double zoom )
		{
			using ( Lock() )
			{
				// zoom is passed by ref to be bounded to GeoMapData.MinZoom..MaxZoom before it is
				// stored.
				Helpers.CheckBounds( ref zoom, GeoMapData.MinZoom, GeoMapData.MaxZoom );
				_data.RelativeZoom = zoom;
				OnTouched();
				RequestUpdate();
			}
		}

		public void ZoomIn()
		{
			using ( Lock() )
			{
				// Repeated steps change the zoom geometrically: two ZoomIn calls multiply it by
				// ZoomFactor squared, and SetZoom bounds the result.
				SetZoom( _data.RelativeZoom * GeoMapData.ZoomFactor );
			}
		}

		public void ZoomOut()
		{
			using ( Lock() )
			{
				SetZoom( _data.RelativeZoom / GeoMapData.ZoomFactor );
			}
		}

		protected override void ExecuteCommand( MapItem item, Command command, Point point )
		{
			// A command that GetCommands would not offer at this point is ignored.
			if ( GetCommands( item, point ).All( x => x.Id != command.Id ) )
			{
				return;
			}

			var handle = item.GetHandleTypeByPoint( _data, point );

			// Handle point editing for items with multiple points
			if ( item is IMultiPoint multiPointItem )
			{
				if ( command.Id == Command.IdRemovePoint )
				{
					// Remove the point if it's a point handle and there are more than 3 points
					if ( handle is PointHandleType pointHandle &&
					    multiPointItem.Points.Length > 3 )
					{
						// Create new array without the removed point
						var points = multiPointItem.Points.ToList();
						// The more-than-3 check leaves at least 3 points, so a 4-point item that
						// loses index 2 keeps points 0, 1 and 3. Points gets a new array, so the
						// item's setter runs.
						points.RemoveAt( pointHandle.PointIndex );
						multiPointItem.Points = points.ToArray();
					}
				}
				else if ( command.Id == Command.IdAddPoint )
				{
					// A negative index means there is no insertion spot near the point. The
					// MaxPoints limit is applied only through the GetCommands check above.
					var insertIndex = multiPointItem.GetInsertPointIndex( _data, point, out var newPoint );
					if ( insertIndex >= 0 )
					{
						var points = multiPointItem.Points.ToList();
						points.Insert( insertIndex, newPoint );
						multiPointItem.Points = points.ToArray();
					}
				}
			}
		}

		protected override Command[] GetCommands( MapItem item, Point point )
		{
			// Items that are not IMultiPoint get an empty array.
			var handle = item.GetHandleTypeByPoint( _data, point );
			var commands = new List<Command>();
			// Add point editing commands based on handle type and point count
			if ( item is IMultiPoint multiPoint )
			{
				// Handle point editing for items with many points
				if ( handle is PointHandleType pointHandle && multiPoint.Points.Length > 3 )
				{
					// Check if removing this point would maintain a valid polyline
					var points = multiPoint.Points.ToList();
					points.RemoveAt( pointHandle.PointIndex );
					// The remove command is offered for any point handle on an item with more than
					// 3 points; the flag passed in is whether the remaining points still form a
					// simple polyline.
					var simple = Helpers.IsSimplePolyline( points.ToArray() );
					commands.Add( Command.CreateRemovePointCommand( simple ) );
				}
				else
				{
					// Check if we can add a new point along the polyline
					if ( multiPoint.Points.Length < multiPoint.MaxPoints &&
					     multiPoint.GetInsertPointIndex( _data, point, out _ ) >= 0 )
					{
						// Offered only below MaxPoints and when an insertion spot exists under the
						// point.
						commands.Add( Command.CreateAddPointCommand( true ) );
					}
				}
			}

			return commands.ToArray();
		}

		protected override IEnumerable<MapItem> GetItemsByClientPoint( Point point )
		{
			// Reverse followed by the stable OrderBy gives lower PlacementPriority first and,
			// within one priority, later items from GetAllItems first. The query is lazy, so the
			// hit test runs only as the caller enumerates it.
			return _data.GetAllItems()
				.Reverse()
				.OrderBy( x => x.PlacementPriority )
				.Where( item => item.HitTestClient( _data, point ) );
		}

		protected override IEnumerable<MapItem> GetItemsByHitPoint( Point point )
		{
			// Same ordering as GetItemsByClientPoint, but tests a point already transformed into
			// map coordinates.
			return _data.GetAllItems()
				.Reverse()
				.OrderBy( x => x.PlacementPriority )
				.Where( item => item.HitTest( _data, point ) );
		}

		protected override void InitItemPoint( MapItem item, Point point )
		{
			// A new item is placed with its Center at the given point.
			item.Center = point;
		}

		protected virtual void OnAttributionClicked( ItemEventArgs e )
		{
			ItemClicked?.Invoke( this, e );
		}

		protected override void OnDispose()
		{
            _ui.MouseWheel -= _ui_MouseWheel;
            _ui.MouseDown -= _ui_MouseDown;
            _ui.MouseUp -= _ui_MouseUp;
            _ui.MouseMove -= _ui_MouseMove;
            _ui.MouseLeave -= _ui_MouseLeave;
            _ui.Resize -= _ui_Resize;
            _ui.KeyDown -= _ui_KeyDown;
			// OsmData is disposed before the base controller.
			OsmData.Dispose();
			base.OnDispose();
		}

		protected virtual void OnItemMouseOver( ItemEventArgs e )
		{
			ItemMouseOver?.Invoke( this, e );
		}

		private void _ui_KeyDown( object sender, KeyEventArgs e )
		{
			using ( Lock() )
			using ( SelectionManager.SelectionScope() )
			{
				// ctrl+a - select all
				if ( e.KeyCode == Keys.A && Keyboard.IsKeyDown( Keys.ControlKey ) )
				{
					SelectAll();
				}
				// delete - remove selected items
				else if ( e.KeyCode == Keys.Delete )
				{
					RemoveSelectedItems();
				}
				// RequestUpdate runs for every key, not only the two handled ones.
				RequestUpdate();
			}
		}

		private void _ui_MouseDown( object sender, System.Windows.Forms.MouseEventArgs e )
		{
			using ( Lock() )
			using ( SelectionManager.SelectionScope() )
			{
				// Buttons other than left return before any mode or selection change.
				if ( e.Button != System.Windows.Forms.MouseButtons.Left )
				{
					return;
				}
				RequestUpdate();

				// Only the left Control key turns on multi-selection.
				var multi = Keyboard.IsKeyDown( Keys.LControlKey );
				var startPoint = e.Location.ToPoint();
				// Handle and item hit tests use map coordinates, while _startPoint stays in client
				// pixels for the drag deltas.
				var hitPoint = _data.TransformClientPoint( startPoint );

				_mode = Mode.None;
				
				var activeItem = GetActiveItem();
				// A handle of the active item under the cursor takes precedence over everything
				// else and starts Mode.HandleMove.
				var handleType = activeItem?.GetHandleTypeByPoint( _data, hitPoint ) ?? HandleType.None;

				if ( handleType == HandleType.None )
				{
					// find attribution
					var attribution = GetItemsByClientPoint( startPoint ).FirstOrDefault( x => x is Attribution );
					if ( attribution != null )
					{
						// The attribution click is raised without stopping the item search below.
						OnAttributionClicked( new ItemEventArgs { MapItem = attribution } );
					}
					var item = GetItemsByHitPoint( hitPoint ).FirstOrDefault( x => x.CanHit() );
					if ( item != null )
					{
						// Without Control, clicking an unselected item replaces the selection, and
						// clicking a selected one selects it through SelectItem; either way the
						// drag then moves the selection. With Control the item is toggled and no
						// drag starts.
						if ( !multi )
						{
							_mode = Mode.ItemMove;
							if ( SelectionManager.Contains( item ) )
							{
								if ( SelectionManager.PrimaryItem == item )
								{
									_mode = Mode.ItemMove;
								}
								else
								{
									SelectItem( item );
								}
							}
							else
							{
								ClearSelection();
								AddRemoveSelection( item );
							}
						}
						else
						{
							_mode = Mode.None;
							AddRemoveSelection( item );
						}
					}
					else if ( !multi )
					{
						// Clicking empty space without Control clears the selection and starts
						// panning; with Control nothing changes.
						ClearSelection();
						_mode = Mode.Move;
					}
					_startPoint = startPoint;
					_activeHandleType = HandleType.None;
				}
				else
				{
					_activeHandleType = handleType;
					_mode = Mode.HandleMove;
					_startPoint = startPoint;
					BeginEdit( activeItem, handleType );
				}
				OnTouched();
			}
		}

		private void _ui_MouseLeave( object sender, EventArgs e )
		{
			using ( Lock() )
			using ( SelectionManager.SelectionScope() )
			{
				_data.MousePoint = null;
				SetMouseOverItem( null );
				EndEdit();
				OnItemMouseOver( new ItemEventArgs { MapItem = null } );
				RequestUpdate();
			}
		}

		private void _ui_MouseMove( object sender, System.Windows.Forms.MouseEventArgs e )
		{
			using ( Lock() )
			using ( SelectionManager.SelectionScope() )
			{
				RequestUpdate();
				var clientPoint = e.Location.ToPoint();
                var hitPoint = _data.TransformClientPoint( clientPoint );
				
				// The mouse position in map coordinates is stored in every mode.
				_data.MousePoint = hitPoint;
				switch ( _mode )
				{
					case Mode.None:
					    {
					        // An attribution under the cursor takes precedence; the handler then
					        // stops early, leaving the mouse-over item and the edit state as they
					        // were.
					        var attribution = GetItemsByClientPoint( clientPoint ).FirstOrDefault( x => x is Attribution );
					        if ( attribution != null )
					        {
					            OnItemMouseOver( new ItemEventArgs { MapItem = attribution });
					            break;
					        }
					        OnItemMouseOver( new ItemEventArgs());
					        var item = GetItemsByHitPoint( hitPoint ).FirstOrDefault( x => x.CanHit() );
					        SetMouseOverItem( item );
					        EndEdit();
					        break;
					    }

					case Mode.Move:
						{
							// Pixel deltas become map units by dividing by the transform scale, so
							// 20 px right at M11 = 2 is 10 units. The viewport moves by the
							// negated change, so the map follows the cursor.
							var change = new Vector(
                                ( e.X - _startPoint.X ) / _data.Transform.M11,
                                ( e.Y - _startPoint.Y ) / _data.Transform.M22 );
							_startPoint = e.Location.ToPoint();
							_data.MoveViewPort( -change );
							OnTouched();
							break;
						}

					case Mode.ItemMove:
						{
							var change = new Vector(
                                ( e.X - _startPoint.X ) / _data.Transform.M11,
                                ( e.Y - _startPoint.Y ) / _data.Transform.M22 );
							_startPoint = e.Location.ToPoint();

							// This passes false while dragging, and MouseUp passes true for the
							// final step.
							MoveSelection( change, false );
							OnTouched();
							break;
						}

					case Mode.HandleMove:
						{
							var item = GetActiveItem();
							// If the active item is gone mid-drag, the drag is abandoned.
							if ( item == null )
							{
								_mode = Mode.None;
								_activeHandleType = HandleType.None;
							}
							else
							{
								item.SetHandleLocation( _data, _activeHandleType, hitPoint );
							}

							OnTouched();
							break;
						}
				}
			}
		}

		private void _ui_MouseUp( object sender, System.Windows.Forms.MouseEventArgs e )
		{
			using ( Lock() )
			using ( SelectionManager.SelectionScope() )
			{
				if ( e.Button != System.Windows.Forms.MouseButtons.Left )
				{
					return;
				}
				RequestUpdate();

				// MouseUp applies only the movement since the last MouseMove, because MouseMove
				// keeps resetting _startPoint.
				if ( _mode == Mode.Move )
				{
                    var change = new Vector( ( e.X - _startPoint.X ) / _data.Transform.M11, ( e.Y - _startPoint.Y ) / _data.Transform.M22 );
					_data.MoveViewPort( -change );

					_mode = Mode.None;
					OnTouched();
				}
				else if ( _mode == Mode.ItemMove )
				{
                    var change = new Vector( ( e.X - _startPoint.X ) / _data.Transform.M11, ( e.Y - _startPoint.Y ) / _data.Transform.M22 );
					MoveSelection( change, true );

					_mode = Mode.None;
					OnTouched();
				}
				else if ( _mode == Mode.HandleMove )
				{
					// The handle is placed at the release point, then the mode and handle are
					// reset whatever happened.
					var clientPoint = e.Location.ToPoint();
                    var hitPoint = _data.TransformClientPoint( clientPoint );
					var item = GetActiveItem();
					if ( item == null )
					{
						_mode = Mode.None;
						_activeHandleType = HandleType.None;
					}
					else
					{
						item.SetHandleLocation( _data, _activeHandleType, hitPoint );
					}

					_mode = Mode.None;
					_activeHandleType = HandleType.None;
					OnTouched();
				}
			}
		}

		private void _ui_MouseWheel( object sender, System.Windows.Forms.MouseEventArgs e )
		{
			using ( Lock() )
			using ( SelectionManager.SelectionScope() )
			{
				// The view zooms about the cursor: the map point under the cursor is read before
				// and after zooming, and the viewport is shifted by the difference. If that point
				// goes from (100,50) to (90,45), the viewport moves by (10,5).
				RequestUpdate();
				var clientPoint = e.Location.ToPoint();
                var hitPoint = _data.TransformClientPoint( clientPoint );

				// A Delta of zero or below zooms out.
				if ( e.Delta > 0 )
				{
					ZoomIn();
				}
				else
				{
					ZoomOut();
				}

                var hitPoint2 = _data.TransformClientPoint( clientPoint );

				var change = hitPoint - hitPoint2;
				_data.MoveViewPort( change );
			}
		}

		private void _ui_Resize( object sender, EventArgs e )
		{
			// The ClientRect setter takes the lock itself.
			ClientRect = new Rect( 0, 0, _ui.ClientSize.Width, _ui.ClientSize.Height );
		}

		private void Center()
		{
			using ( Lock() )
			{
				var point = _data.Bounds.Center();
                // The viewport keeps its size and is centered on the map bounds, so a center of
                // (500,300) with a 200x100 viewport gives (400,250,200,100).
                _data.ViewPort = new Rect( point.X - _data.ViewPort.Width / 2, point.Y - _data.ViewPort.Height / 2, _data.ViewPort.Width, _data.ViewPort.Height );
				RequestUpdate();
			}
		}

		private void EnsureZoom()
		{
			using ( Lock() )
			{
				var bestZoomLevel = GeoMapData.GetBestZoomLevel( _data );
				// A negative level means no suitable level, and the scale is left unchanged.
				if ( bestZoomLevel < 0 )
				{
					return;
				}

				_data.ScaleVector = GeoMapData.Scales[bestZoomLevel];
				RequestUpdate();
			}
		}

		private void GeoMapMapEditorController_Updated( object sender, EventArgs e )
		{
			UpdateSlippyMap();
		}

		private void UpdateSlippyMap()
		{
			using ( Lock() )
			{
                var tileSchema = OsmData.TileSchema;
                
                // Get visible extent otherwise it will waste time and memory loading not visible map.
				var topLeft = _data.TransformClientPoint( ClientRect.TopLeft );
				var bottomRight = _data.TransformClientPoint( ClientRect.BottomRight );
				var visibleViewPort = new Rect( topLeft, bottomRight );
				// The clip is set even when the client size is zero, which returns just below.
				_data.SlippyMap.Clip = visibleViewPort;

				if ( _data.ClientSize.Width.Equals( 0 ) || _data.ClientSize.Height.Equals( 0 ) )
				{
					return;
				}

				// The tile level whose resolution is nearest to the current units is chosen, and
				// its units-per-pixel goes to OsmData with the extent.
				var extent = OsmData.GetExtent( _data.Bounds, _data.ViewPort, tileSchema.Extent );
				var units = OsmData.GetUnits( _data, extent );
				var index = OsmData.GetNearestLevel( tileSchema.Resolutions, units );
				var unitsPerPixel = tileSchema.Resolutions[index].UnitsPerPixel;
				OsmData.UpdateExtent( extent, unitsPerPixel );
			}
		}

		public class ItemEventArgs : EventArgs
		{
			/// <summary>
			/// Set to null when the mouse leaves; left unset when the hover finds no attribution.
			/// </summary>
			public MapItem MapItem { get; set; }
		}

		#region Nested Types

		/// <summary>
		/// None is hovering, Move is panning the viewport, ItemMove is dragging the selection, and
		/// HandleMove is dragging a handle of the active item.
		/// </summary>
		private enum Mode
		{
			None,
			Move,
			ItemMove,
			HandleMove
		}

		#endregion
	}
}
