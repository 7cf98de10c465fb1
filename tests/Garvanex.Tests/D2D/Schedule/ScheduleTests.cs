/*
 * Tests for the weekly schedule. A selection range of cells is painted into per-day rows with
 * ApplyValue, and each row keeps non-overlapping value intervals. Setting ExtraDays on the scene
 * control adds a header row and numbered custom-day rows. The control is also shown in a real form
 * and fed mouse and key input. Cells are built by hand, so each column stands for a 15-minute slot
 * starting at midnight.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using Garvanex.D2D2.Schedule;
using SharpDX;
using Xunit;

namespace Garvanex.Tests.D2D2
{
    public class ScheduleTests
    {
        /// <summary>
        /// Subclass that exposes the control's protected OnMouseDown and OnKeyDown, so a test can
        /// feed input events without a user.
        /// </summary>
        private class InputControl : ScheduleSceneControl
        {
            public void Input(MouseEventArgs e) => OnMouseDown(e);

            public void Input(KeyEventArgs e) => OnKeyDown(e);
        }

        /// <summary>
        /// The Cell constructor takes the column before the row. Column col covers 15*col to
        /// 15*(col+1) minutes, so column 4 starts at 01:00 and column 11 ends at (11+1)*15 = 180
        /// minutes, or 03:00. The rectangle is empty because these tests need no geometry.
        /// </summary>
        private static Cell CellAt(int row, int col) =>
            new Cell(col, row, TimeSpan.FromMinutes(15*col), TimeSpan.FromMinutes(15*(col + 1)), RectangleF.Empty);

        /// <summary>
        /// Renders a row as space-separated "startHours-endHours:value" items. A row with no
        /// intervals renders as an empty string.
        /// </summary>
        private static string Show(Row row) =>
            string.Join(" ", row.Intervals.Select(i => $"{i.Start.TotalHours}-{i.End.TotalHours}:{i.Value}"));

        [Fact]
        public void ApplyValue_PaintsTheRangeIntoItsRows_AndAnOverlappingRangeSplitsAndMerges()
        {
            var schedule = new Schedule();
            var rows = schedule.WeekDayRows.ToArray();

            // The corners are given bottom-right first. The expected rows show that ApplyValue
            // orders them: rows 1 to 3, columns 4 to 11, so 01:00 to 03:00.
            schedule.SelectionRange = new Range(CellAt(3, 11), CellAt(1, 4)); // rows 1..3, 01:00-03:00
            schedule.ApplyValue(1);
            // Columns 8 to 15 give 8*15 = 120 to 16*15 = 240 minutes, so 02:00 to 04:00 in rows 2
            // and 3. This overlaps the first paint from 02:00 to 03:00.
            schedule.SelectionRange = new Range(CellAt(2, 8), CellAt(3, 15)); // rows 2..3, 02:00-04:00
            schedule.ApplyValue(2);

            // Rows 0 and 4 lie outside both selections. Row 1 only got the first paint. In rows 2
            // and 3 the later value takes 02:00 to 03:00 and cuts value 1 down to 1-2.
            Assert.Equal("", Show(rows[0]));
            Assert.Equal("1-3:1", Show(rows[1]));
            Assert.Equal("1-2:1 2-4:2", Show(rows[2]));
            Assert.Equal("1-2:1 2-4:2", Show(rows[3]));
            Assert.Equal("", Show(rows[4]));

            // Reset empties the intervals of every day row.
            schedule.Reset();
            Assert.All(schedule.DayRows, r => Assert.Empty(r.Intervals));
        }

        [Theory]
        [InlineData(2, 3, 2, "0-2:1 2-3:2 3-6:1")] // inside: splits in three
        [InlineData(4, 8, 1, "0-8:1")] // same value, overlapping: merged
        [InlineData(6, 8, 1, "0-8:1")] // same value, touching: merged
        [InlineData(6, 8, 2, "0-6:1 6-8:2")] // other value, touching: kept apart
        [InlineData(0, 24, 3, "0-24:3")] // covering: replaced
        public void IntervalsAdd_GivesEachTimeOneValue(int start, int end, int value, string expected)
        {
            // Every case starts from one interval, 0-6 with value 1.
            var row = new Row(0, 1);
            row.Intervals.Add(TimeSpan.FromHours(0), TimeSpan.FromHours(6), 1);

            // Add writes the new value over its span. The first case shows it splitting the old
            // interval into up to three parts. The same value overlapping or touching becomes one
            // interval, while a different value touching stays separate.
            row.Intervals.Add(TimeSpan.FromHours(start), TimeSpan.FromHours(end), value);

            Assert.Equal(expected, Show(row));
        }

        [Fact]
        public void ExtraDays_AddsTheCustomDayHeaderAndRows_ApplyValueSkipsTheHeader()
        {
            var control = new ScheduleSceneControl();
            var updated = 0;
            // Counts DataUpdated so the test can check that changing ExtraDays raises it once.
            control.DataUpdated += (s, e) => updated++;

            // Two extra days give 7 weekday rows, a header at index 7 and custom rows 8 and 9, so
            // 7 + 1 + 2 = 10 rows.
            control.ExtraDays = 2;

            var schedule = control.Scene;
            Assert.Equal(1, updated);
            Assert.Equal(10, schedule.RowCount);
            Assert.Equal(new[] {7}, schedule.HeaderRows.Select(r => r.Index));
            Assert.Equal(new[] {"DAY 1", "DAY 2"}, schedule.CustomDayRows.Select(r => r.Caption));

            // The range spans rows 6 to 8 and columns 0 to 3, which is 0 to 4*15 = 60 minutes. It
            // takes in the header row at index 7.
            schedule.SelectionRange = new Range(CellAt(6, 0), CellAt(8, 3));
            schedule.ApplyValue(1);
            // Rows 6 and 8 get 0-1:1. Custom row 9 and weekday row 5, outside the range, stay
            // empty.
            Assert.Equal(new[] {"0-1:1", "0-1:1", "", ""}, new[] {6, 8, 9, 5}.Select(i => Show(schedule.DayRows.Single(r => r.Index == i))));

            // Going back to zero removes the header and the custom rows, leaving the 7 weekday
            // rows.
            control.ExtraDays = 0;
            Assert.Equal(7, schedule.RowCount);
            Assert.Empty(schedule.CustomDayRows);
        }

        [Fact]
        public void Control_WithoutDirect2D_PaintsAndTakesMouseAndKeys_EscCancelsTheSelection()
        {
            // The control must sit in a shown form to get a window and paint.
            using (var form = new Form())
            {
                var control = new InputControl {Dock = DockStyle.Fill};
                var rendered = false;
                var started = 0;
                control.FirstRender += (s, e) => rendered = true;
                control.SelectionStart += (s, e) => started++;
                form.Controls.Add(control);
                form.Show();
                // Pumps messages up to 50 times with 10 ms sleeps, about half a second, until
                // FirstRender has fired.
                for (var i = 0; i < 50 && !rendered; i++)
                {
                    Application.DoEvents();
                    System.Threading.Thread.Sleep(10);
                }
                Assert.True(rendered);

                // A left-button press at 300,100 starts a selection and raises SelectionStart
                // once.
                control.Input(new MouseEventArgs(MouseButtons.Left, 1, 300, 100, 0));
                Assert.Equal(1, started);
                // The selection is set directly, so Escape is checked against a known non-null
                // range.
                control.Scene.SelectionRange = new Range(CellAt(0, 0), CellAt(1, 1));
                control.Input(new KeyEventArgs(Keys.Escape));
                Assert.Null(control.Scene.SelectionRange);
            }
        }
    }
}
