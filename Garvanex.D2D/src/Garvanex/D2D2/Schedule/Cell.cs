using System;
using SharpDX;

namespace Garvanex.D2D2.Schedule
{
    /// <summary>
    /// A cell of the <see cref="Schedule"/>: one time step of one row.
    /// </summary>
    public class Cell
    {
        public Cell(int col, int row, TimeSpan start, TimeSpan end, RectangleF rect)
        {
            Col = col;
            Row = row;
            Start = start;
            End = end;
            Rect = rect;
        }

        public int Col { get; }

        public TimeSpan End { get; }

        public RectangleF Rect { get; }

        /// <summary>Index of the cell's <see cref="Schedule.Row"/>.</summary>
        public int Row { get; }

        public TimeSpan Start { get; }
    }
}
