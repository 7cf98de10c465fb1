/*
 * Turns mouse and key events from an IUiEventSource into edits of a VideoOverlayData scene: hover
 * highlighting, selection, moving the selection, panning, and dragging an item's handles. A
 * left-button press sets _mode, which decides what MouseMove does, and a left-button release
 * finishes the operation and returns to None. _startPoint holds the last client-space point, so
 * moves apply per-event deltas divided by the scene scale. Every handler first takes Lock(), and
 * the mouse and key handlers also open a SelectionScope. GetCommands lists point add and remove
 * commands for multi-point items, and ExecuteCommand runs one only if that list still contains it.
 */
namespace Garvanex.D2D.VideoOverlay
{
	using System;
	using System.Collections.Generic;
	using System.Drawing;
	using System.Linq;
	using System.Windows;
	using System.Windows.Forms;
	using Garvanex.Infrastructure;
	using SharpDX;
	using Color = System.Drawing.Color;
	using Keys = System.Windows.Forms.Keys;
	using Matrix = System.Windows.Media.Matrix;
	using MouseEventArgs = System.Windows.Forms.MouseEventArgs;
	using Point = System.Windows.Point;
	using Size = System.Windows.Size;
	using Vector = System.Windows.Vector;

	/// <remarks/>
	/// <seealso cref="Garvanex.D2D.EditorController{Garvanex.D2D.VideoOverlay.VideoOverlayData,Garvanex.D2D.VideoOverlay.VideoOverlayItem}"/>
	/// <seealso cref="Garvanex.D2D.IController"/>
	public class VideoOverlayController : EditorController<VideoOverlayData, VideoOverlayItem>, IController
	{
		/// <summary>
		/// None means hover tracking, Move pans the viewport, ItemMove drags the selection, and
		/// HandleMove drags one handle of the active item.
		/// </summary>
		private enum Mode
		{
			None,
			Move,
			ItemMove,
			HandleMove
		}

		private readonly IUiEventSource _ui;
		private VideoOverlayItem _editItem;
		private HandleType _activeHandleType = HandleType.None;
		private Mode _mode;
		/// <summary>
		/// This is in client coordinates after AdjustClientPoint, not scene coordinates, so deltas
		/// are divided by the scale later.
		/// </summary>
		private Point _startPoint;
		/// <summary>
		/// This 10 by 10 default sizes the scene that the constructor creates until ClientRect is
		/// set.
		/// </summary>
		private Rect _clientRect = new Rect(0, 0, 10, 10);

		/// <remarks/>
		/// <param name="ui"></param>
		public VideoOverlayController(IUiEventSource ui)
		{
			_ui = ui;
			// Each subscription is removed in OnDispose.
			_ui.MouseWheel += _ui_MouseWheel;
			_ui.MouseDown += _ui_MouseDown;
			_ui.MouseUp += _ui_MouseUp;
			_ui.MouseMove += _ui_MouseMove;
			_ui.MouseLeave += _ui_MouseLeave;
			_ui.KeyDown += _ui_KeyDown;
			_ui.Resize += _ui_Resize;

			// Starting with an empty scene lets every handler use _data from the first event.
			SetData(new VideoOverlayData());
		}

		/// <remarks/>
		/// <returns></returns>
		ISceneData IController.Data => Data;

		/// <remarks/>
		public Rect ClientRect
		{
			get
			{
				using (Lock())
				{
					return _clientRect;
				}
			}

			set
			{
				using (Lock())
				{
					// An unchanged rectangle returns early without requesting a redraw.
					if (_clientRect == value)
					{
						return;
					}

					_clientRect = value;

					if (_data == null)
					{
						return;
					}

					// The scene takes only the client size. The client offset is removed from each
					// mouse point by AdjustClientPoint instead.
					_data.ClientSize = _clientRect.Size;
					_data.Size = _clientRect.Size;
					RequestUpdate();
				}
			}
		}

		/// <remarks/>
		public void EnsureSelection()
		{
			using (Lock())
			{
				// This takes the first hittable item in Items order. With none, the selection is
				// left as it is.
				VideoOverlayItem item = _data.Items.FirstOrDefault(x => x.CanHit());

				if (item == null)
				{
					return;
				}

				SelectItem(item);
			}
		}

		/// <remarks/>
		/// <param name="point"></param>
		/// <returns></returns>
		protected override bool CanGetCommands(System.Drawing.Point point)
		{
			// Context commands are offered only when no drag is in progress.
			return _mode == Mode.None;
		}

		/// <remarks/>
		/// <param name="data"></param>
		public void SetData(VideoOverlayData data)
		{
			using (Lock())
			{
				_data = data;
				_data.ClientSize = _clientRect.Size;
				_data.Size = _clientRect.Size;
				RequestUpdate();
			}
		}

		/// <remarks/>
		/// <param name="point"></param>
		protected override void AdjustClientPoint(ref Point point)
		{
			// Example: with ClientRect at (20,30), a mouse point at (25,35) becomes (5,5).
			point.Offset(-_clientRect.X, -_clientRect.Y);
		}

		/// <remarks/>
		/// <param name="point"></param>
		/// <returns></returns>
		protected virtual IEnumerable<VideoOverlayItem> GetItemsByHitPoint(Point point)
		{
			// The list is reversed so that items later in GetAllItems come first. Callers take
			// FirstOrDefault, so the last matching item wins.
			return _data.GetAllItems().Reverse().Where(item => item.HitTest(_data, point));
		}

		/// <remarks/>
		protected override void OnDispose()
		{
			_ui.MouseWheel -= _ui_MouseWheel;
			_ui.MouseDown -= _ui_MouseDown;
			_ui.MouseUp -= _ui_MouseUp;
			_ui.MouseMove -= _ui_MouseMove;
			_ui.MouseLeave -= _ui_MouseLeave;
			_ui.Resize -= _ui_Resize;
			_ui.KeyDown -= _ui_KeyDown;

			base.OnDispose();
		}

		/// <remarks/>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void _ui_KeyDown(object sender, KeyEventArgs e)
		{
			using (Lock())
			using (SelectionManager.SelectionScope())
			{
				// Only Delete acts, and other keys are ignored.
				if (e.KeyCode == Keys.Delete)
				{
					RemoveSelectedItems();
				}
			}
		}

		/// <remarks/>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void _ui_MouseDown(object sender, MouseEventArgs e)
		{
			using (Lock())
			using (SelectionManager.SelectionScope())
			{
				if (e.Button != MouseButtons.Left)
				{
					return;
				}

				RequestUpdate();

				Point startPoint = e.Location.ToPoint();
				AdjustClientPoint(ref startPoint);

				// The scene point is used for hit tests. The client-space startPoint is kept for
				// computing drag deltas.
				Point point = Helpers.TransformClientPoint(_data, startPoint);
				_mode = Mode.None;

				// Check active item first.
				VideoOverlayItem activeItem = GetActiveItem();
				// Handles of the active item are checked before any item hit. A handle lying over
				// another item therefore starts a resize rather than a selection.
				HandleType handleType = activeItem == null ? HandleType.None : activeItem.GetHandleTypeByPoint(_data, point);

				if (activeItem != null && handleType != HandleType.None)
				{
					_activeHandleType = handleType;
					_mode = Mode.HandleMove;
					_startPoint = startPoint;
					// This edit is closed by EndEdit on mouse up or mouse leave.
					BeginEdit(activeItem, handleType);
					return;
				}

				// The active item wins whenever it is hit, even if another item comes earlier in
				// the hit order.
				VideoOverlayItem item =
					(activeItem != null && activeItem.HitTest(_data, point)) ?
						activeItem :
						GetItemsByHitPoint(point).FirstOrDefault(x => x.CanHit());

				if (item != null)
				{
					_mode = Mode.ItemMove;

					// Clicking a selected item that is not the primary one makes it active with
					// SelectItem. The drag still moves the selection.
					if (SelectionManager.Contains(item))
					{
						if (ReferenceEquals(SelectionManager.PrimaryItem, item))
						{
							_mode = Mode.ItemMove;
						}
						else
						{
							// Set item as activated.
							SelectItem(item);
						}
					}
					else
					{
						// Clicking an unselected item replaces the whole selection with it.
						ClearSelection();
						AddRemoveSelection(item);
					}
				}
				else
				{
					// Keep only primary item selected.
					if (SelectionManager.SelectedItems.Count > 1)
					{
						foreach (VideoOverlayItem selectedItem in SelectionManager.SelectedItems.Skip(1).ToList())
						{
							SelectionManager.Deselect(selectedItem);
						}
					}
				}

				_startPoint = startPoint;
				_activeHandleType = HandleType.None;
			}
		}

		/// <remarks/>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void _ui_MouseLeave(object sender, EventArgs e)
		{
			using (Lock())
			using (SelectionManager.SelectionScope())
			{
				// _mode is not reset here, only the edit and the hover state.
				EndEdit();
				SetMouseOverItem(null);
				RequestUpdate();
			}
		}

		/// <remarks/>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void _ui_MouseMove(object sender, MouseEventArgs e)
		{
			using (Lock())
			using (SelectionManager.SelectionScope())
			{
				RequestUpdate();

				Point point = e.Location.ToPoint();
				AdjustClientPoint(ref point);

				switch (_mode)
				{
					case Mode.None:
						Point scenePoint = Helpers.TransformClientPoint(_data, point);

						VideoOverlayItem activeItem = GetActiveItem();
						VideoOverlayItem item =
							(activeItem != null && activeItem.HitTest(_data, scenePoint)) ?
								activeItem :
								GetItemsByHitPoint(scenePoint).FirstOrDefault(x => x.CanHit());

						SetMouseOverItem(item);
						break;

					case Mode.Move:
						// The pixel delta is divided by the scale, so a 10-pixel move at zoom 2 is
						// 5 scene units. The viewport moves by the negated vector.
						Vector movingVector = new Vector(
							(point.X - _startPoint.X) / _data.Transform.M11,
							(point.Y - _startPoint.Y) / _data.Transform.M22);

						// Resetting the start point makes each move incremental. MouseUp then
						// applies only the distance since the last move.
						_startPoint = point;

						_data.MoveViewPort(-movingVector);

						break;

					case Mode.ItemMove:
						Vector movingVector2 = new Vector(
							(point.X - _startPoint.X) / _data.Transform.M11,
							(point.Y - _startPoint.Y) / _data.Transform.M22);

						_startPoint = point;

						// The final step on mouse up passes true instead.
						MoveSelection(movingVector2, false);

						break;

					case Mode.HandleMove:
						Point point1 = Helpers.TransformClientPoint(_data, point);
						VideoOverlayItem resizingItem = GetActiveItem();

						// If the active item is gone, the drag is dropped rather than resizing
						// nothing.
						if (resizingItem == null)
						{
							_mode = Mode.None;
							_activeHandleType = HandleType.None;
							return;
						}

						// Handles take the absolute scene point, not a delta.
						resizingItem.SetHandleLocation(_data, _activeHandleType, point1);
						break;
				}
			}
		}

		/// <remarks/>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void _ui_MouseUp(object sender, MouseEventArgs e)
		{
			using (Lock())
			using (SelectionManager.SelectionScope())
			{
				if (e.Button != MouseButtons.Left)
				{
					return;
				}

				RequestUpdate();

				Point point = e.Location.ToPoint();
				AdjustClientPoint(ref point);

				if (_mode == Mode.Move)
				{
					Vector movingVector = new Vector(
						(point.X - _startPoint.X) / _data.Transform.M11,
						(point.Y - _startPoint.Y) / _data.Transform.M22);

					_data.MoveViewPort(-movingVector);

					_mode = Mode.None;
				}
				else if (_mode == Mode.ItemMove)
				{
					Vector movingVector = new Vector(
						(point.X - _startPoint.X) / _data.Transform.M11,
						(point.Y - _startPoint.Y) / _data.Transform.M22);

					MoveSelection(movingVector, true);

					_mode = Mode.None;
					// OnTouched follows only item moves and handle drags, not pans.
					OnTouched();
				}
				else if (_mode == Mode.HandleMove)
				{
					Point point1 = Helpers.TransformClientPoint(_data, point);
					VideoOverlayItem resizingItem = GetActiveItem();

					if (resizingItem == null)
					{
						_mode = Mode.None;
						_activeHandleType = HandleType.None;
					}
					else
					{
						resizingItem.SetHandleLocation(_data, _activeHandleType, point1);
					}

					_mode = Mode.None;

					_activeHandleType = HandleType.None;
					// This closes the BeginEdit opened on mouse down.
					EndEdit();
					OnTouched();
				}
			}
		}

		/// <remarks/>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void _ui_MouseWheel(object sender, MouseEventArgs e)
		{
		}

		/// <remarks/>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void _ui_Resize(object sender, EventArgs e)
		{
		}

		/// <remarks/>
		/// <param name="item"></param>
		/// <param name="command"></param>
		/// <param name="point"></param>
		protected override void ExecuteCommand(VideoOverlayItem item, Command command, Point point)
		{
			// A command not currently offered for this item and point does nothing, so stale menu
			// entries are ignored.
			bool commandExist = GetCommands(item, point).Any(x => x.Id == command.Id);

			if (!commandExist)
			{
				return;
			}

			// The handle under the point identifies which vertex to remove.
			HandleType handleType = item.GetHandleTypeByPoint(_data, point);

			switch (item.VideoOverlayItemType)
			{
				case VideoOverlayItemType.Polygon:
				case VideoOverlayItemType.Portal:
				{
					// These item types are cast to IMultiPoint, and the cast throws if one does
					// not implement it.
					IMultiPoint drawingItem = (IMultiPoint)item;

					if (command.Id == Command.IdRemovePoint)
					{
						// Removal is refused at two points, so removing from three leaves two.
						if (handleType is PointHandleType pointHandleType && drawingItem.Points.Length > 2)
						{
							List<Point> points = drawingItem.Points.ToList();
							points.RemoveAt(pointHandleType.PointIndex);
							drawingItem.Points = points.ToArray();
						}
					}
					else if (command.Id == Command.IdAddPoint)
					{
						// A negative index means the point is near no insertable segment.
						int insertIndex = drawingItem.GetInsertPointIndex(_data, point, out Point insertPoint);

						if (insertIndex >= 0)
						{
							List<Point> points = drawingItem.Points.ToList();
							points.Insert(insertIndex, insertPoint);
							drawingItem.Points = points.ToArray();
						}
					}
				}
				break;

				// Polylines follow the same steps. Other item types, PosOutput among them, are
				// ignored.
				case VideoOverlayItemType.Polyline:
				{
					IMultiPoint drawingItem = (IMultiPoint)item;

					if (command.Id == Command.IdRemovePoint)
					{
						if (handleType is PointHandleType pointHandleType && drawingItem.Points.Length > 2)
						{
							List<Point> points = drawingItem.Points.ToList();
							points.RemoveAt(pointHandleType.PointIndex);
							drawingItem.Points = points.ToArray();
						}
					}
					else if (command.Id == Command.IdAddPoint)
					{
						int insertIndex = drawingItem.GetInsertPointIndex(_data, point, out Point insertPoint);

						if (insertIndex >= 0)
						{
							List<Point> points = drawingItem.Points.ToList();
							points.Insert(insertIndex, insertPoint);
							drawingItem.Points = points.ToArray();
						}
					}
				}
				break;
			}
		}

		/// <remarks/>
		/// <param name="item"></param>
		/// <param name="point"></param>
		/// <returns></returns>
		protected override Command[] GetCommands(VideoOverlayItem item, Point point)
		{
			HandleType handleType = item.GetHandleTypeByPoint(_data, point);
			List<Command> commands = new List<Command>();

			// Items that are not IMultiPoint, such as PosOutput, get an empty array.
			if (item is IMultiPoint multiPoint)
			{
				// Removal is tried on a copy of the points. For example, removing index 1 from
				// four points checks whether the remaining three form a simple polyline, and the
				// result is passed to CreateRemovePointCommand.
				if (handleType is PointHandleType pointHandleType && multiPoint.Points.Length > 2)
				{
					List<Point> points = multiPoint.Points.ToList();
					points.RemoveAt(pointHandleType.PointIndex);

					bool canRemove = Helpers.IsSimplePolyline(points.ToArray());
					commands.Add(Command.CreateRemovePointCommand(canRemove));
				}
				else if (multiPoint.Points.Length < multiPoint.MaxPoints)
				{
					Point p;
					if (multiPoint.GetInsertPointIndex(_data, point, out p) >= 0)
					{
						commands.Add(Command.CreateAddPointCommand(true));
					}
				}
			}

			return commands.ToArray();
		}
	}
}
