/*
 * Edits a video wall layout held in VideoWallData under the controller lock: a left-button drag
 * selects a block of screens, and Add, Merge, Remove, Normalize and Resize rework the screen list.
 * Edits renumber the used screens, set _updateData and request a redraw; the next Updated event
 * turns the flag into a single DataUpdated. Changes to the client area resize the data and
 * recenter its viewport.
 */
namespace Garvanex.D2D.VideoWall
{
	using System.Collections.Generic;
	using System.Linq;
	using System.Windows;
	using System.Windows.Forms;
	using SharpDX;
	using Point = System.Windows.Point;

	public class VideoWallController : Controller<VideoWallData>, IController
	{
		private readonly IUiEventSource _ui;

		private Mode _mode;

		private Point _startVector;

		/// <summary>
		/// Set by edits to the data and cleared by VideoWallController_Updated, so several edits
		/// before one update raise DataUpdated only once.
		/// </summary>
		private bool _updateData;

		private Rect _clientRect = new Rect(0, 0, 10, 10);

		public VideoWallController(IUiEventSource ui)
		{
			_ui = ui;

			_ui.MouseDown += _ui_MouseDown;
			_ui.MouseUp += _ui_MouseUp;
			_ui.MouseMove += _ui_MouseMove;
			_ui.MouseLeave += _ui_MouseLeave;
			_ui.Resize += _ui_Resize;

			SelectedItems = new List<Screen>();

			// SetData first applies the 10 by 10 default, giving a 6 by 6 drawing size; the next
			// line then applies the real client size, which works because _data is already set.
			SetData(new VideoWallData());
			ClientRect = new Rect(0, 0, _ui.ClientSize.Width, _ui.ClientSize.Height);
			Updated += VideoWallController_Updated;
		}

		public IList<Screen> SelectedItems { get; private set; }

		ISceneData IController.Data
		{
			get
			{
				return Data;
			}
		}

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
					if (_clientRect == value)
					{
						return;
					}

					_clientRect = value;

					if (_data == null)
					{
						return;
					}

					ApplyClientRect();
					RequestUpdate();
				}
			}
		}

		public void Add()
		{
			using (Lock())
			{
				foreach (var screen in SelectedItems)
				{
					screen.IsUsed = true;
				}

				Rename();
				_updateData = true;
				RequestUpdate();
			}
		}

		public void ClearSelection()
		{
			using (Lock())
			{
				SelectedItems.Clear();
				_data.SelectionSceneItem = null;
				RequestUpdate();
			}
		}

		public event System.EventHandler DataUpdated;

		public void Merge()
		{
			using (Lock())
			{
				// The merged screen counts as used if any of the selected screens was used.
				var include = SelectedItems.Any(x => x.IsUsed);

				if (SelectedItems.Count == 0)
				{
					return;
				}

				foreach (var selectedItem in SelectedItems)
				{
					_data.Items.Remove(selectedItem);
				}

				// The union of all selected cells becomes one screen, e.g. cells (0,0,1,1) and
				// (1,0,1,1) give (0,0,2,1); it takes the first non-empty title in selection order.
				var union = SelectedItems.First().Cell;
				SelectedItems.ToList().ForEach(x => union = Rectangle.Union(union, x.Cell));

				var screen = new Screen(union, _data)
				{
					IsUsed = include,
					Title = SelectedItems.Select(x => x.Title).FirstOrDefault(x => !string.IsNullOrEmpty(x)) ?? string.Empty,
				};

				_data.Items.Add(screen);

				SelectedItems.Clear();
				SelectedItems.Add(screen);

				Rename();
				_updateData = true;
				RequestUpdate();
			}
		}

		/// <summary>
		/// Rebuilds the screens to fit the current grid: each one is clipped to the grid and
		/// skipped when nothing is left, then each cell from HelpersD2D.Split of the grid that no
		/// kept screen overlaps gets a new screen whose used flag is use.
		/// </summary>
		public void Normalize(bool use)
		{
			using (Lock())
			{
				var allScreens = _data.Items.OfType<Screen>().ToList();
				foreach (var screen in allScreens)
				{
					_data.Items.Remove(screen);
				}

				var gridRect = HelpersD2D.ToRectangle(_data.GridSize);

				var newScreens = new List<Screen>();
				foreach (var screen in allScreens)
				{
					// For example, after shrinking to a 2 by 2 grid, a screen at (1,1,2,2) becomes
					// (1,1,1,1).
					var intersection = Rectangle.Intersect(gridRect, screen.Cell);
					if (intersection.IsEmpty)
					{
						continue;
					}

					var newScreen = new Screen(intersection, _data){IsUsed = screen.IsUsed, Title = screen.Title};
					newScreens.Add(newScreen);
					_data.Items.Add(newScreen);
				}

				foreach (var cell in HelpersD2D.Split(gridRect))
				{
					if (newScreens.Any(x => cell.Intersects(x.Cell)))
					{
						continue;
					}

					var screen = new Screen(cell, _data){IsUsed = use};
					_data.Items.Add(screen);
				}

				Rename();

				if (_data.SelectionSceneItem != null)
				{
					var intersection = Rectangle.Intersect(gridRect, _data.SelectionSceneItem.Cell);
					Select(intersection);
				}

				_updateData = true;
				RequestUpdate();
			}
		}

		/// <summary>
		/// Replaces the selected screens with unused screens built from HelpersD2D.Split of their
		/// union, then selects that area again so the new pieces stay selected.
		/// </summary>
		public void Remove()
		{
			using (Lock())
			{
				if (SelectedItems.Count == 0)
				{
					return;
				}

				foreach (var selectedItem in SelectedItems)
				{
					_data.Items.Remove(selectedItem);
				}

				var union = SelectedItems.First().Cell;
				SelectedItems.ToList().ForEach(x => union = Rectangle.Union(union, x.Cell));

				foreach (var splitRectangle in HelpersD2D.Split(union))
				{
					_data.Items.Add(new Screen(splitRectangle, _data){IsUsed = false});
				}

				Select(union);
				Rename();
				_updateData = true;
				RequestUpdate();
			}
		}

		public void Resize(int width, int height, bool include)
		{
			using (Lock())
			{
				_data.GridSize = new Size2(width, height);

				Normalize(include);

				RequestUpdate();
			}
		}

		public void SetData(VideoWallData data)
		{
			using (Lock())
			{
				_data = data;
				ApplyClientRect();
				SelectedItems.Clear();
				_updateData = true;
				RequestUpdate();
			}
		}

		/// <summary>
		/// Items come in reverse GetAllItems order, so the selection is tested first and the grid
		/// last; callers filter by type.
		/// </summary>
		protected virtual IEnumerable<ISceneDataItem> GetItemsByHitPoint(Point point)
		{
			IEnumerable<ISceneDataItem> hitTestedItems = _data.GetAllItems().Reverse().Where(item => item.HitTest(_data, point));

			return hitTestedItems;
		}

		protected virtual void OnDataUpdated()
		{
			DataUpdated?.Invoke(this, System.EventArgs.Empty);
		}

		protected override void OnDispose()
		{
			_ui.MouseDown -= _ui_MouseDown;
			_ui.MouseUp -= _ui_MouseUp;
			_ui.MouseMove -= _ui_MouseMove;
			_ui.MouseLeave -= _ui_MouseLeave;
			_ui.Resize -= _ui_Resize;

			base.OnDispose();
		}

		/// <summary>
		/// A left press selects the screen under the point, and only a hit enters Select mode, so a
		/// press that misses every screen keeps the old selection and the drag that follows does
		/// nothing.
		/// </summary>
		private void _ui_MouseDown(object sender, MouseEventArgs e)
		{
			using (Lock())
			{
				if (e.Button != MouseButtons.Left)
				{
					return;
				}

				RequestUpdate();

				_mode = Mode.None;

				var s = HelpersD2D.ToPoint(e.Location);

				var clientPoint = Helpers.TransformClientPoint(_data, s);
				_startVector = clientPoint;

				if (Select(_startVector, _startVector))
				{
					_mode = Mode.Select;
				}
			}
		}

		private void _ui_MouseLeave(object sender, System.EventArgs e)
		{
			using (Lock())
			{
				RequestUpdate();
			}
		}

		/// <summary>
		/// During a drag each move selects the block spanning the start screen and the screen under
		/// the cursor; over no screen the last selection stays.
		/// </summary>
		private void _ui_MouseMove(object sender, MouseEventArgs e)
		{
			using (Lock())
			{
				if (_mode == Mode.Select)
				{
					var s = HelpersD2D.ToPoint(e.Location);

					var endVector = Helpers.TransformClientPoint(_data, s);

					Select(_startVector, endVector);
					RequestUpdate();
				}
			}
		}

		private void _ui_MouseUp(object sender, MouseEventArgs e)
		{
			using (Lock())
			{
				if (e.Button != MouseButtons.Left)
				{
					return;
				}

				if (_mode == Mode.Select)
				{
					var s = HelpersD2D.ToPoint(e.Location);

					var endVector = Helpers.TransformClientPoint(_data, s);

					Select(_startVector, endVector);
				}

				_mode = Mode.None;

				RequestUpdate();
			}
		}

		private void _ui_Resize(object sender, System.EventArgs e)
		{
			using (Lock())
			{
				ClientRect = new Rect(0, 0, _ui.ClientSize.Width, _ui.ClientSize.Height);
			}
		}

		/// <summary>
		/// Gives the data the client size plus a drawing size 4 smaller in each direction, passed
		/// through Helpers.CheckBounds with a lower bound of 1, e.g. a 300 by 200 client gives 296
		/// by 196; then recenters.
		/// </summary>
		private void ApplyClientRect()
		{
			_data.ClientSize = _clientRect.Size;

			double width = _clientRect.Width - 2 * 2;
			double height = _clientRect.Height - 2 * 2;

			Helpers.CheckBounds(ref width, 1, double.MaxValue);
			Helpers.CheckBounds(ref height, 1, double.MaxValue);

			_data.Size = new Size(width, height);

			Center();
		}

		/// <summary>
		/// Keeps the viewport size and moves it so its center is the point HelpersD2D.Center gives
		/// for the data bounds, e.g. (150,100) with a 200 by 100 viewport gives origin (50,50).
		/// </summary>
		private void Center()
		{
			using (Lock())
			{
				var point = HelpersD2D.Center(_data.Bounds);

				_data.ViewPort = new Rect(
					point.X - (_data.ViewPort.Width / 2.0),
					point.Y - (_data.ViewPort.Height / 2.0),
					_data.ViewPort.Width,
					_data.ViewPort.Height);

				RequestUpdate();
			}
		}

		/// <summary>
		/// Numbers used screens 1, 2, 3 by top edge, then right edge, and gives unused ones -1;
		/// e.g. used screens on one row with right edges 1 and 3 get 1 and 2.
		/// </summary>
		private void Rename()
		{
			int index = 0;

			foreach (var screen in
				from screen in _data.Items.OfType<Screen>()
				orderby screen.Cell.Top, screen.Cell.Right
				select screen)
			{
				screen.Index = screen.IsUsed ? ++index : -1;
			}
		}

		/// <summary>
		/// Clears the selection, clips the rectangle to the grid, then grows it over every screen
		/// it touches and stores the grown rectangle as the selection item; an empty rectangle
		/// leaves the selection cleared.
		/// </summary>
		private void Select(Rectangle rectangle)
		{
			using (Lock())
			{
				RequestUpdate();

				ClearSelection();

				if (rectangle.IsEmpty)
				{
					return;
				}

				rectangle = Rectangle.Intersect(HelpersD2D.ToRectangle(_data.GridSize), rectangle);

				IList<Screen> screens = new List<Screen>();
				// Loops until a pass adds nothing, since each added screen can widen the rectangle
				// onto screens tested earlier, e.g. touching one cell of a merged 2 by 1 screen
				// widens the rectangle to both cells.
				while (SelectScreens(ref screens, ref rectangle))
				{
				}

				if (screens.Count > 0)
				{
					SelectedItems.Clear();
					foreach (var screen in screens)
					{
						SelectedItems.Add(screen);
					}

					_data.SelectionSceneItem = new SelectionScene(rectangle, _data);
				}

				_updateData = true;
			}
		}

		private bool Select(Point p1, Point p2)
		{
			var screen1 = GetItemsByHitPoint(p1).OfType<Screen>().FirstOrDefault();
			if (screen1 == null)
			{
				return false;
			}

			var screen2 = GetItemsByHitPoint(p2).OfType<Screen>().FirstOrDefault();
			if (screen2 == null)
			{
				return false;
			}

			var bounds = Rectangle.Union(screen1.Cell, screen2.Cell);
			Select(bounds);

			return true;
		}

		/// <summary>
		/// Each screen not yet chosen that overlaps the rectangle is added and merged into it at
		/// once, so later screens in the same pass meet the wider rectangle; returns whether
		/// anything was added.
		/// </summary>
		private bool SelectScreens(ref IList<Screen> screens, ref Rectangle rectangle)
		{
			bool added = false;

			foreach (var screen in _data.GetAllItems().OfType<Screen>())
			{
				if (!screens.Contains(screen) && rectangle.Intersects(screen.Cell))
				{
					screens.Add(screen);

					rectangle = Rectangle.Union(screen.Cell, rectangle);

					added = true;
				}
			}

			return added;
		}

		private void VideoWallController_Updated(object sender, System.EventArgs e)
		{
			if (_updateData)
			{
				_updateData = false;
				OnDataUpdated();
			}
		}

		private enum Mode
		{
			None,
			Select,
		}
	}
}
