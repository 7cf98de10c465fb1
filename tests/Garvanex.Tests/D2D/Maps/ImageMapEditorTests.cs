/*
 * Drives the map editor controller through the fake window control to check selection with and
 * without Ctrl, deletion, moves on and off the snap grid, adding items, and the handles and point
 * commands of cameras and zones. The map holds a camera, a door and a triangular zone, and is
 * fitted to the 320x240 window so that client and map points match. Every change the editor makes
 * raises Touched, which the tests count. Because Ctrl is held through shared process state, the
 * class runs in the Ctrl collection and releases Ctrl when disposed.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Forms;
using Garvanex.D2D;
using Garvanex.D2D.Maps;
using Garvanex.D2D.Maps.ImageMap;
using Garvanex.D2D.VideoOverlay;
using Xunit;

namespace Garvanex.Tests.D2D.Maps
{
    /// <summary>
    /// Tests in one xUnit collection do not run in parallel, so no other test that holds Ctrl runs
    /// at the same time.
    /// </summary>
    [Collection(MapUiControl.CtrlKey)]
    public class ImageMapEditorTests : IDisposable
    {
        private readonly MapUiControl _control = new MapUiControl { ClientSize = new System.Drawing.Size(320, 240) };
        private readonly ImageMapMapEditorController _editor;
        /// <summary>
        /// The radius vector (50, 0) puts the camera's sector pointing along +X, with a 60 degree
        /// opening.
        /// </summary>
        private readonly Camera _camera = new Camera { Center = new Point(100, 100), RadiusVector = new Vector(50, 0), ViewAngle = 60 };
        private readonly Door _door = new Door { Center = new Point(250, 60) };
        private readonly Zone _zone = new Zone { Points = new[] { new Point(200, 150), new Point(300, 150), new Point(250, 220) } };
        /// <summary>
        /// Counts the editor's Touched events; the tests compare it with the number of changes
        /// made.
        /// </summary>
        private int _touched;

        public ImageMapEditorTests()
        {
            // A 320x240 map in a 320x240 window at zoom 1: client and map points are the same.
            _editor = (ImageMapMapEditorController)new MapEditorFactory().CreateController(new WfUiEventSource(_control));
            var data = new ImageMapData { Size = new Size(320, 240) };
            data.Items.Add(_camera);
            data.Items.Add(_door);
            data.Items.Add(_zone);
            _editor.SetData(data);
            _editor.Fit();
            _editor.Touched += (s, e) => _touched++;
        }

        /// <summary>
        /// Releases Ctrl after each test, even a failed one, so the next test does not see it held.
        /// </summary>
        public void Dispose() => MapUiControl.Ctrl(false);

        [Fact]
        public void SelectCtrlSelectSelectAllAndDelete()
        {
            // A plain click on the camera selects it alone and marks it Active.
            _control.ClickAt(100, 100);
            Assert.Equal(new MapItem[] { _camera }, _editor.SelectedItems);
            Assert.True(_camera.GetStatusFlag(ItemStatuses.Active));

            MapUiControl.Ctrl(true);
            _control.ClickAt(250, 60);
            Assert.Equal(new MapItem[] { _camera, _door }, _editor.SelectedItems);
            // With Ctrl held, clicking an item that is already selected removes it from the
            // selection.
            _control.ClickAt(100, 100);
            Assert.Equal(new MapItem[] { _door }, _editor.SelectedItems);
            // Ctrl+A selects all three items.
            _control.Key(Keys.A);
            Assert.Equal(3, _editor.SelectedItems.Count);
            MapUiControl.Ctrl(false);

            // A click on empty map clears the selection; the click at (250, 170) then selects the
            // zone, inside the triangle.
            _control.ClickAt(10, 10);
            Assert.Empty(_editor.SelectedItems);
            _control.ClickAt(250, 170);
            // The counter is reset so that only the deletion and the explicit Touch are counted
            // below.
            _touched = 0;
            _control.Key(Keys.Delete);
            // Delete removes only the selected zone and keeps the order of the remaining items.
            Assert.Equal(new MapItem[] { _camera, _door }, _editor.Data.Items);
            _editor.Touch();
            Assert.Equal(2, _touched);
        }

        [Fact]
        public void MoveSnapsToTheGridAndAddItemPlacesOnIt()
        {
            // The 40x40 grid runs through the map's centre (160, 120).
            _editor.SnapToGrid = true;
            // The camera dropped at (130, 107) snaps to the nearest grid point (120, 120), since
            // the lines lie at 0, 40, 80, 120 and so on.
            _control.Drag(100, 100, 130, 107);
            Assert.Equal(new Point(120, 120), _camera.Center);
            Assert.Equal(1, _touched);

            var button = new UserButton();
            // The client point (47, 185) snaps to (40, 200), and the new item is selected and
            // counts as the second touch.
            _editor.AddItem(button, new System.Drawing.Point(47, 185));
            Assert.Equal(new Point(40, 200), button.Center);
            Assert.Equal(new MapItem[] { button }, _editor.SelectedItems);
            Assert.Equal(2, _touched);

            // Without the grid the item follows the mouse, but stays inside the map.
            _editor.SnapToGrid = false;
            _control.Drag(40, 200, -100, 213);
            // The x of -100 is clamped, so the button ends at x = 8, while y follows the mouse to
            // 213.
            Assert.Equal(new Point(8, 213), button.Center);
        }

        [Fact]
        public void CameraHandlesSetRadiusAndViewAngle()
        {
            // Selects the camera first; this click counts as one of the three touches below.
            _control.ClickAt(100, 100);
            var handles = Camera.CalculateHandles(_editor.Data, _camera);

            var radius = handles[HandleType.RadiusAngle];
            // After the drag the radius vector is the offset of (100, 180) from the centre, (0,
            // 80), and the camera's Angle reads 180.
            _control.Drag((int)radius.X, (int)radius.Y, 100, 180);
            Assert.Equal(new Vector(0, 80), _camera.RadiusVector);
            Assert.Equal(180, _camera.Angle);

            // The first view angle handle, turned 45 degrees back from the camera's direction, opens the sector to 90.
            var viewAngle = Camera.CalculateHandles(_editor.Data, _camera)[HandleType.ViewAngle1];
            // Handle positions can be fractional, so they are rounded to the nearest client pixel.
            _control.Drag((int)Math.Round(viewAngle.X), (int)Math.Round(viewAngle.Y), 160, 160);
            Assert.Equal(90, _camera.ViewAngle, 5);
            // The click that selects the camera is a move by nothing, and it counts too.
            Assert.Equal(3, _touched);
        }

        [Fact]
        public void ZoneResizeHandlesAndPolygonPointCommands()
        {
            // Selects the zone by clicking inside it.
            _control.ClickAt(250, 170);
            // The handle with point index 2 sits on the third vertex, (250, 220).
            var vertex = MapShapeItem.CalculateHandles(_zone).Single(x => ((PointHandleType)x.Key).PointIndex == 2).Value;
            _control.Drag((int)vertex.X, (int)vertex.Y, 250, 230);
            Assert.Equal(new Point(250, 230), _zone.Points[2]);

            // A point on the first edge can be added; a vertex of a four-point polygon can be removed.
            var onEdge = new System.Drawing.Point(240, 150);
            // On an edge of the polygon the only command offered is adding a point.
            var add = _editor.GetCommands(onEdge).Single();
            Assert.Equal(Command.IdAddPoint, add.Id);
            _editor.ExecuteCommand(add, onEdge);
            // The new point is inserted between the first and second vertices, where the clicked
            // edge lies.
            Assert.Equal(new[] { new Point(200, 150), new Point(240, 150), new Point(300, 150), new Point(250, 230) }, _zone.Points);
            // The same client point is now vertex 1, so the command there is removing a point,
            // enabled because the polygon has four points.
            var atVertex = new System.Drawing.Point(240, 150);
            var remove = _editor.GetCommands(atVertex).Single();
            Assert.Equal(Command.IdRemovePoint, remove.Id);
            Assert.True(remove.IsEnabled);
            _editor.ExecuteCommand(remove, atVertex);
            Assert.Equal(3, _zone.Points.Length);
            // At a vertex of the three-point polygon the only command offered is adding a point.
            Assert.Equal(Command.IdAddPoint, _editor.GetCommands(new System.Drawing.Point(300, 150)).Single().Id);

            // A rectangle zone is resized by its corner and side handles.
            _zone.ShapeType = ShapeType.Rectangle;
            // The rectangle is the bounding box of the points, (200, 150) to (300, 230).
            Assert.Equal(new Rect(200, 150, 100, 80), _zone.Rectangle);
            // The bottom-right corner drag adds (10, 5) to the size; the top side drag moves the
            // top up by 10, giving (200, 140, 110, 95).
            _control.Drag(300, 230, 310, 235);
            _control.Drag(250, 150, 250, 140);
            Assert.Equal(new Rect(200, 140, 110, 95), _zone.Rectangle);
            Assert.Equal(4, _zone.Points.Length);
            // A rectangle zone has no point commands.
            Assert.Empty(_editor.GetCommands(new System.Drawing.Point(250, 140)));
            // Six touches: the selecting click, the vertex drag, the add, the remove and the two
            // resize drags.
            Assert.Equal(6, _touched);
        }
    }
}
