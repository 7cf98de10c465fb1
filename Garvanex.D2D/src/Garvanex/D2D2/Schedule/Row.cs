using SharpDX;

namespace Garvanex.D2D2.Schedule
{
    /// <summary>
    /// A row of the <see cref="Schedule"/>: a header row, a week day or a custom day with its intervals.
    /// </summary>
    public class Row
    {
        private readonly int _dayIndex;

        /// <param name="index">Position of the row in the schedule.</param>
        /// <param name="dayIndex">-1 for a header row, 0 to 6 for a week day (<see cref="System.DayOfWeek"/>), 7 and
        /// more for the custom days.</param>
        public Row(int index, int dayIndex)
        {
            Index = index;
            _dayIndex = dayIndex;
            if (!IsHeader)
            {
                Intervals = new IntervalCollection();
            }
        }

        public float Bottom => Top + Height;

        public string Caption { get; set; }

        public float Height { get; set; }

        public int Index { get; }

        /// <summary>The values of the day's times; <c>null</c> for a header row.</summary>
        public IntervalCollection Intervals { get; }

        public bool IsCustomDay => _dayIndex >= 7;

        public bool IsHeader => _dayIndex < 0;

        public bool IsWeekDay => _dayIndex >= 0 && _dayIndex < 7;

        public RectangleF RowRectangle { get; set; }

        public float Top { get; set; }
    }
}
