using System;

namespace Garvanex.D2D2.Schedule
{
    /// <summary>
    /// A block of cells between two corner cells: the rows from <see cref="StartRow"/> to <see cref="EndRow"/> and the
    /// times from <see cref="Start"/> to <see cref="End"/>.
    /// </summary>
    public class Range
    {
        public Range(Cell cell1, Cell cell2)
        {
            Cell1 = cell1;
            Cell2 = cell2;
        }

        public Cell Cell1 { get; }

        public Cell Cell2 { get; }

        public TimeSpan End => Cell1.End > Cell2.End ? Cell1.End : Cell2.End;

        public int EndRow => Math.Max(Cell1.Row, Cell2.Row);

        public TimeSpan Start => Cell1.Start < Cell2.Start ? Cell1.Start : Cell2.Start;

        public int StartRow => Math.Min(Cell1.Row, Cell2.Row);
    }
}
