using System;
using System.Linq;
using System.Windows.Forms;
using Garvanex.D2D;
using Garvanex.D2D.ExclusionGrid;
using Garvanex.D2D.LayoutTemplate;
using Garvanex.D2D.VideoWall;

namespace Garvanex.Example
{
    /// <summary>
    /// scene grid|layout|wall: a window with the scene control for one editor. Each change of the editor's data is printed.
    /// </summary>
    internal static class SceneVerb
    {
        public static int Run(string[] args)
        {
            var kind = args.Length > 1 ? args[1] : string.Empty;
            var form = new Form { Text = "Garvanex scene " + kind, ClientSize = new System.Drawing.Size(640, 480) };
            var scene = new SceneControl { Dock = DockStyle.Fill, BackColor = System.Drawing.Color.White };
            var buttons = new FlowLayoutPanel { Dock = DockStyle.Top, AutoSize = true };
            form.Controls.Add(scene);
            form.Controls.Add(buttons);

            switch (kind)
            {
                case "grid":
                    var grid = new ExclusionGridController(scene.UiEventSource);
                    scene.SetController(grid, new ExclusionGridRenderer(), new ExclusionGridResources());
                    grid.Resize(16, 12);
                    grid.DataUpdated += (s, e) => Console.WriteLine($"excluded cells: {grid.Data.GridCells.Count(x => x.IsExcluded)} of {grid.Data.GridCells.Count()}");
                    AddButton(buttons, "Cancel selection", grid.CancelSelection);
                    break;

                case "layout":
                    var layout = (LayoutTemplateController)scene.SetFactory(new LayoutTemplateFactory());
                    layout.SetGridSize(3, 3);
                    layout.DataUpdated += (s, e) => Console.WriteLine("viewports: " + string.Join(" ", layout.Data.Viewports.Select(x => $"{x.Title}:{x.Cell.Width}x{x.Cell.Height}")));
                    AddButton(buttons, "Merge", () => { if (layout.SelectedItems.Count > 0) layout.Merge(); });
                    AddButton(buttons, "Unmerge", () => { if (layout.SelectedItems.Count > 0) layout.Unmerge(); });
                    break;

                case "wall":
                    var wall = (VideoWallController)scene.SetFactory(new VideoWallFactory());
                    wall.Resize(4, 3, false);
                    wall.DataUpdated += (s, e) => Console.WriteLine("screens: " + string.Join(" ", wall.Data.Screens.Where(x => x.IsUsed).OrderBy(x => x.Index).Select(x => $"{x.Index}:{x.Cell.Width}x{x.Cell.Height}")));
                    AddButton(buttons, "Add", () => { if (wall.SelectedItems.Count > 0) wall.Add(); });
                    AddButton(buttons, "Merge", () => { if (wall.SelectedItems.Count > 0) wall.Merge(); });
                    AddButton(buttons, "Remove", () => { if (wall.SelectedItems.Count > 0) wall.Remove(); });
                    break;

                default:
                    Console.Error.WriteLine("usage: Garvanex.Example scene grid|layout|wall");
                    return 2;
            }

            Application.Run(form);
            return 0;
        }

        private static void AddButton(Control panel, string text, Action action)
        {
            var button = new Button { Text = text, AutoSize = true };
            button.Click += (s, e) => action();
            panel.Controls.Add(button);
        }
    }
}
