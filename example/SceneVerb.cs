/*
 * Builds one window for the scene kind named in args[1]: a SceneControl filling the form under a
 * panel of buttons. The controller is wired either through SetController, with a controller made
 * on scene.UiEventSource plus its renderer and resources, or through SetFactory, whose result is
 * cast to the concrete controller. The private builders supply sample overlay, image-map and
 * geo-map data. The handlers print each data change or view event, and the buttons call controller
 * methods. An unknown kind returns 2 before any window appears; otherwise Application.Run blocks
 * until the window closes and 0 is returned.
 */
using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Garvanex.D2D;
using Garvanex.D2D.BruTile;
using Garvanex.D2D.ExclusionGrid;
using Garvanex.D2D.LayoutTemplate;
using Garvanex.D2D.VideoOverlay;
using Garvanex.D2D.Maps;
using Garvanex.D2D.Maps.ImageMap;
using Garvanex.D2D.VideoWall;
using Garvanex.Infrastructure.Ui;
using GeoMap = Garvanex.D2D.Maps.GeoMap;
using Point = System.Windows.Point;
using Rect = System.Windows.Rect;

namespace Garvanex.Example
{
    /// <summary>
    /// scene grid|layout|wall|overlay|image-map|image-map-editor|geo-map|geo-map-editor: a window with the scene control for one editor or view.
    /// Each change of the editor's data, or each event of the map view, is printed.
    /// </summary>
    internal static class SceneVerb
    {
        public static int Run(string[] args)
        {
            var kind = args.Length > 1 ? args[1] : string.Empty;
            // The 640x480 client size is the size the sample overlay and image-map data are laid
            // out for.
            var form = new Form { Text = "Garvanex scene " + kind, ClientSize = new System.Drawing.Size(640, 480) };
            var scene = new SceneControl { Dock = DockStyle.Fill, BackColor = System.Drawing.Color.White };
            var buttons = new FlowLayoutPanel { Dock = DockStyle.Top, AutoSize = true };
            // The scene is added before the button panel because Windows Forms docks controls from
            // the last added backwards, so the panel takes the top first and Fill gets the rest.
            // In the other order the scene would cover the whole client area under the panel.
            form.Controls.Add(scene);
            form.Controls.Add(buttons);

            switch (kind)
            {
                case "grid":
                    // The controller is built on the scene's UiEventSource and only then handed to
                    // SetController with its renderer and resources.
                    var grid = new ExclusionGridController(scene.UiEventSource);
                    scene.SetController(grid, new ExclusionGridRenderer(), new ExclusionGridResources());
                    grid.Resize(16, 12);
                    // The handler is attached after Resize, so whatever the first sizing raises is
                    // not printed; each later change prints how many cells are excluded against
                    // the total.
                    grid.DataUpdated += (s, e) => Console.WriteLine($"excluded cells: {grid.Data.GridCells.Count(x => x.IsExcluded)} of {grid.Data.GridCells.Count()}");
                    AddButton(buttons, "Cancel selection", grid.CancelSelection);
                    break;

                case "layout":
                    // SetFactory returns the controller the factory made, cast here to the
                    // concrete type; a factory of another kind would throw InvalidCastException,
                    // which Main reports with exit code 1.
                    var layout = (LayoutTemplateController)scene.SetFactory(new LayoutTemplateFactory());
                    layout.SetGridSize(3, 3);
                    layout.DataUpdated += (s, e) => Console.WriteLine("viewports: " + string.Join(" ", layout.Data.Viewports.Select(x => $"{x.Title}:{x.Cell.Width}x{x.Cell.Height}")));
                    // Merge and Unmerge are only called while something is selected; a click with
                    // an empty selection does nothing.
                    AddButton(buttons, "Merge", () => { if (layout.SelectedItems.Count > 0) layout.Merge(); });
                    AddButton(buttons, "Unmerge", () => { if (layout.SelectedItems.Count > 0) layout.Unmerge(); });
                    break;

                case "wall":
                    var wall = (VideoWallController)scene.SetFactory(new VideoWallFactory());
                    wall.Resize(4, 3, false);
                    // Only used screens are listed, ordered by Index, each as its index and cell
                    // size, such as "0:2x1 2:1x1".
                    wall.DataUpdated += (s, e) => Console.WriteLine("screens: " + string.Join(" ", wall.Data.Screens.Where(x => x.IsUsed).OrderBy(x => x.Index).Select(x => $"{x.Index}:{x.Cell.Width}x{x.Cell.Height}")));
                    AddButton(buttons, "Add", () => { if (wall.SelectedItems.Count > 0) wall.Add(); });
                    AddButton(buttons, "Merge", () => { if (wall.SelectedItems.Count > 0) wall.Merge(); });
                    AddButton(buttons, "Remove", () => { if (wall.SelectedItems.Count > 0) wall.Remove(); });
                    break;

                case "overlay":
                    var overlay = new VideoOverlayController(scene.UiEventSource);
                    scene.SetController(overlay, new VideoOverlayRenderer(), new VideoOverlayResources());
                    overlay.SetData(OverlayData());
                    // The overlay prints on Touched rather than DataUpdated; positions and sizes
                    // are rounded to whole units by the "0" format.
                    overlay.Touched += (s, e) => Console.WriteLine("items: " + string.Join(" ", overlay.Data.Items.Select(x => $"{x.VideoOverlayItemType}@{x.Rectangle.X:0},{x.Rectangle.Y:0}:{x.Width:0}x{x.Height:0}")));
                    // Every mouse release goes to ShowCommands, which acts only on the right
                    // button.
                    scene.MouseUp += (s, e) => ShowCommands(overlay, scene, e);
                    AddButton(buttons, "Delete", overlay.RemoveSelectedItems);
                    break;

                case "image-map":
                    var view = (ImageMapClientController)scene.SetFactory(new ImageMapClientFactory());
                    var viewed = SampleMap();
                    view.SetData(viewed);
                    // Reset is deferred to Shown, raised the first time the form is displayed,
                    // when the docked scene has its final size.
                    form.Shown += (s, e) => view.Reset();
                    view.ItemClicked += (s, e) => Console.WriteLine("clicked " + e.MapItem.Title);
                    view.ItemDoubleClicked += (s, e) => Console.WriteLine("double-clicked " + e.MapItem.Title);
                    view.ItemGroupSelected += (s, e) => Console.WriteLine("group: " + string.Join(", ", e.MapItems.Select(x => x.Title)));
                    view.RelativeViewPortChanged += (s, e) => Console.WriteLine("view " + view.Ptz);
                    // Items[0] is the Entrance camera, the first item SampleMap adds.
                    AddButton(buttons, "Blink camera", () => view.BlinkItem(viewed.Items[0], 3000));
                    AddButton(buttons, "Reset", view.Reset);
                    break;

                case "image-map-editor":
                    var editor = (ImageMapMapEditorController)scene.SetFactory(new MapEditorFactory());
                    editor.SetData(SampleMap());
                    form.Shown += (s, e) => editor.Fit();
                    editor.SnapToGrid = true;
                    editor.Touched += (s, e) => Console.WriteLine("items: " + string.Join(" ", editor.Data.Items.Select(x => $"{x.Title}@{x.Center.X:0},{x.Center.Y:0}")));
                    // The new camera goes to the middle of the scene in control coordinates found
                    // by integer division, so a 640x447 scene gives (320, 223); its radius vector
                    // is 60 map units toward negative Y.
                    AddButton(buttons, "Add camera", () => editor.AddItem(new Camera { Title = "New", RadiusVector = new System.Windows.Vector(0, -60), ViewAngle = 60 }, new System.Drawing.Point(scene.Width / 2, scene.Height / 2)));
                    AddButton(buttons, "Delete", editor.RemoveSelectedItems);
                    AddButton(buttons, "Snap to grid", () => editor.SnapToGrid = !editor.SnapToGrid);
                    AddButton(buttons, "Fit", editor.Fit);
                    break;

                case "geo-map":
                    // The static tile template is set before the geo controller is created, so its
                    // tile requests go to the local folder.
                    UseShippedTiles();
                    var geo = (GeoMap.GeoMapClientController)scene.SetFactory(new GeoMap.GeoMapClientFactory());
                    geo.SetData(SampleGeoMap());
                    form.Shown += (s, e) => geo.Reset();
                    geo.ItemClicked += (s, e) => Console.WriteLine("clicked " + e.MapItem.Title);
                    geo.ItemDoubleClicked += (s, e) => Console.WriteLine("double-clicked " + e.MapItem.Title);
                    // Longitude and latitude are printed with at most three decimals, followed by
                    // the zoom level.
                    geo.RelativeViewPortChanged += (s, e) => Console.WriteLine($"view {geo.Data.CenterCoordinate.Longitude:0.###}, {geo.Data.CenterCoordinate.Latitude:0.###} level {geo.Data.ZoomLevel}");
                    geo.OsmData.Updated += (s, e) => Console.WriteLine("tile loaded");
                    AddButton(buttons, "Home", geo.Reset);
                    // The assignment yields the new value, so this line both toggles
                    // Data.LockPosition and prints its new state.
                    AddButton(buttons, "Lock position", () => Console.WriteLine("locked: " + (geo.Data.LockPosition = !geo.Data.LockPosition)));
                    break;

                case "geo-map-editor":
                    UseShippedTiles();
                    var geoEditor = (GeoMap.GeoMapMapEditorController)scene.SetFactory(new GeoMap.MapEditorFactory());
                    geoEditor.SetData(SampleGeoMap());
                    form.Shown += (s, e) => geoEditor.Reset();
                    geoEditor.Touched += (s, e) => Console.WriteLine("items: " + string.Join(" ", geoEditor.Data.Items.Select(x => $"{x.Title}@{Coordinate(geoEditor.Data, x.Center)}")));
                    geoEditor.ItemClicked += (s, e) => Console.WriteLine("attribution clicked: " + ((GeoMap.Attribution)e.MapItem).Link);
                    geoEditor.OsmData.Updated += (s, e) => Console.WriteLine("tile loaded");
                    // Unlike the image-map editor, the 60 is divided by the data's ScaleVector.X,
                    // so the sector length follows the current scale: with ScaleVector.X at 4 the
                    // vector is (0, -15).
                    AddButton(buttons, "Add camera", () => geoEditor.AddItem(new Camera { Title = "New", RadiusVector = new System.Windows.Vector(0, -60 / geoEditor.Data.ScaleVector.X), ViewAngle = 60 }, new System.Drawing.Point(scene.Width / 2, scene.Height / 2)));
                    AddButton(buttons, "Delete", geoEditor.RemoveSelectedItems);
                    AddButton(buttons, "Lock position", () =>
                    {
                        // This toggles the editor's own LockPosition, not Data.LockPosition as the
                        // geo-map view does; the print then shows Data.Center as home and
                        // HomePosition.Zoom as its level.
                        geoEditor.LockPosition = !geoEditor.LockPosition;
                        Console.WriteLine($"locked: {geoEditor.LockPosition}, home {Coordinate(geoEditor.Data, geoEditor.Data.Center)} level {geoEditor.Data.HomePosition.Zoom}");
                    });
                    AddButton(buttons, "Fit", geoEditor.Fit);
                    AddButton(buttons, "Home", geoEditor.Reset);
                    break;

                default:
                    Console.Error.WriteLine("usage: Garvanex.Example scene grid|layout|wall|overlay|image-map|image-map-editor|geo-map|geo-map-editor");
                    return 2;
            }

            Application.Run(form);
            return 0;
        }

        /// <summary>
        /// One item of each kind and a portal of each shape, laid out on a 640x480 scene; SetData fits them to the control.
        /// </summary>
        private static VideoOverlayData OverlayData()
        {
            var data = new VideoOverlayData { Size = new System.Windows.Size(640, 480) };
            // Points are set once the item is in the scene, so that it knows whether its shape is simple.
            void Add(VideoOverlayItem item, params Point[] points)
            {
                data.Items.Add(item);
                // An item that is not IMultiPoint takes no points, so the rectangle-based items
                // below are added without any.
                if (item is IMultiPoint multiPoint)
                    multiPoint.Points = points;
            }

            // Returns the corners from the top-left, clockwise with Y pointing down: Corners(40,
            // 340, 180, 100) gives (40,340), (220,340), (220,440), (40,440).
            Point[] Corners(double x, double y, double w, double h) => new[] { new Point(x, y), new Point(x + w, y), new Point(x + w, y + h), new Point(x, y + h) };

            Add(new Garvanex.D2D.VideoOverlay.Rectangle { Rectangle = new Rect(20, 20, 120, 80) });
            Add(new Counter { Title = "Entrance", IsLabelSet = true, Rectangle = new Rect(180, 20, 120, 80) });
            Add(new PosOutput { Rectangle = new Rect(340, 20, 120, 80) });
            Add(new Fisheye { Rectangle = new Rect(500, 20, 120, 120) });
            Add(new Polygon(), new Point(40, 180), new Point(160, 160), new Point(180, 280), new Point(60, 300));
            Add(new Polyline(), new Point(240, 180), new Point(360, 200), new Point(300, 300));
            // This portal keeps its default ShapeType and takes a free quadrilateral; the two
            // after it give their rectangle or ellipse as the four points from Corners.
            Add(new Portal { Title = "Door", IsLabelSet = true }, new Point(420, 180), new Point(600, 200), new Point(560, 300), new Point(440, 280));
            Add(new Portal { Title = "Gate", IsLabelSet = true, ShapeType = ShapeType.Rectangle }, Corners(40, 340, 180, 100));
            Add(new Portal { Title = "Zone", IsLabelSet = true, ShapeType = ShapeType.Ellipse }, Corners(300, 340, 180, 100));
            return data;
        }

        /// <summary>
        /// A right click on the selected polygon, polyline or portal offers to add or remove a point there.
        /// </summary>
        private static void ShowCommands(VideoOverlayController overlay, Control scene, MouseEventArgs e)
        {
            if (e.Button != MouseButtons.Right)
                return;

            var menu = new ContextMenuStrip();
            // Each item's handler captures e.Location, so a command runs at the point where the
            // menu was opened, not where its item is clicked.
            foreach (var command in overlay.GetCommands(e.Location))
                menu.Items.Add(new ToolStripMenuItem(command.Text, null, (s, a) => overlay.ExecuteCommand(command, e.Location)) { Enabled = command.IsEnabled });
            if (menu.Items.Count > 0)
                menu.Show(scene, e.Location);
        }

        /// <summary>
        /// A 640x480 plan with a camera, a door, a zone and a map link.
        /// </summary>
        private static ImageMapData SampleMap()
        {
            var map = new ImageMapData { Size = new System.Windows.Size(640, 480) };
            map.Items.Add(new Camera { Title = "Entrance", Center = new System.Windows.Point(120, 120), RadiusVector = new System.Windows.Vector(80, 40), ViewAngle = 70, IsSectorVisible = true });
            map.Items.Add(new Door { Title = "Door 1", Center = new System.Windows.Point(320, 80) });
            map.Items.Add(new Zone { Title = "Hall", Points = new[] { new System.Windows.Point(360, 240), new System.Windows.Point(560, 240), new System.Windows.Point(560, 420), new System.Windows.Point(400, 420) } });
            map.Items.Add(new MapLink { Title = "Floor 2", Center = new System.Windows.Point(80, 400) });
            return map;
        }

        /// <summary>
        /// The blank tiles of levels 0-2 shipped beside the example (tiles/{z}/{x}/{y}.png), never a tile server.
        /// </summary>
        private static void UseShippedTiles()
        {
            OsmData.TileUrlTemplate = new Uri(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "tiles")).AbsoluteUri + "/{z}/{x}/{y}.png";
        }

        /// <summary>
        /// A camera, a gate and a zone in central Europe; home is 10°E 50°N at level 2, with the OpenStreetMap attribution.
        /// </summary>
        private static GeoMap.GeoMapData SampleGeoMap()
        {
            var map = new GeoMap.GeoMapData
            {
                HomePosition = new GeoPosition { Coordinate = new GeoCoordinate(10, 50), Zoom = 2 },
                Attribution = new GeoMap.Attribution(),
            };
            // The local function reads map.Bounds of the data just built, turning longitude and
            // latitude into map points.
            System.Windows.Point At(double longitude, double latitude) => Helpers.GeoCoordinateToPoint(new GeoCoordinate(longitude, latitude), map.Bounds);
            // Scales[2] belongs to level 2, the home zoom, and pixel is its reciprocal: if
            // Scales[2].X were 4, pixel is 0.25 and the camera's vector is (15, -7.5).
            var pixel = 1 / GeoMap.GeoMapData.Scales[2].X;
            map.Items.Add(new Camera { Title = "Entrance", Center = At(10, 50), RadiusVector = new System.Windows.Vector(60 * pixel, -30 * pixel), ViewAngle = 70, IsSectorVisible = true });
            map.Items.Add(new Door { Title = "Gate", Center = At(2.35, 48.85) });
            map.Items.Add(new Zone { Title = "Alps", Points = new[] { At(6, 47), At(16, 47.5), At(15, 45.5), At(7, 45) } });
            return map;
        }

        /// <summary>
        /// Converts a map point back to longitude and latitude through the map's Bounds and prints
        /// both with at most three decimals, so a point made from 10°E 50°N prints as "10,50".
        /// </summary>
        private static string Coordinate(MapData map, System.Windows.Point point)
        {
            var coordinate = Helpers.PointToGeoCoordinate(point, map.Bounds);
            return $"{coordinate.Longitude:0.###},{coordinate.Latitude:0.###}";
        }

        /// <summary>
        /// The button sizes itself to its text, and the FlowLayoutPanel places buttons in the order
        /// they are added.
        /// </summary>
        private static void AddButton(Control panel, string text, Action action)
        {
            var button = new Button { Text = text, AutoSize = true };
            button.Click += (s, e) => action();
            panel.Controls.Add(button);
        }
    }
}
