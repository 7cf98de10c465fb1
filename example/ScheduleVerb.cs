using System;
using System.Linq;
using System.Windows.Forms;
using Garvanex.D2D2.Schedule;
using SharpDX;

namespace Garvanex.Example
{
    /// <summary>
    /// scene schedule [EXTRA_DAYS]: a window with the weekly schedule control. A left drag paints the time range across
    /// the rows with colour 1, Esc cancels the selection; each change prints the rows' intervals.
    /// </summary>
    internal static class ScheduleVerb
    {
        public static int Run(string[] args)
        {
            var control = new ScheduleSceneControl { Dock = DockStyle.Fill };
            control.Scene.Colors[1] = Color.SteelBlue;
            control.Scene.ColorId = 1;
            control.DataUpdated += (sender, e) =>
            {
                foreach (var row in control.Scene.DayRows)
                {
                    Console.WriteLine($"{row.Caption}: {string.Join(", ", row.Intervals.Select(i => $"{i.Start}-{i.End}={i.Value}"))}");
                }
            };
            if (args.Length > 2)
            {
                control.ExtraDays = int.Parse(args[2]);
            }
            using (var form = new Form { Text = "Garvanex weekly schedule", Width = 1000, Height = 480 })
            {
                form.Controls.Add(control);
                Application.Run(form);
            }
            return 0;
        }
    }
}
