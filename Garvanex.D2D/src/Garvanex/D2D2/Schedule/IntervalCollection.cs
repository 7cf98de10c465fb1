using System;
using System.Collections;
using System.Collections.Generic;

namespace Garvanex.D2D2.Schedule
{
    /// <summary>
    /// The intervals of a day, in order of time, that give each time at most one value.
    /// </summary>
    public class IntervalCollection : IEnumerable<Interval<TimeSpan, int>>
    {
        private readonly List<Interval<TimeSpan, int>> _intervals = new List<Interval<TimeSpan, int>>();

        /// <summary>
        /// Gives the times from <paramref name="start"/> to <paramref name="end"/> the <paramref name="value"/>: the
        /// intervals it overlaps keep only their parts outside it, and intervals of the same value that meet are merged.
        /// </summary>
        public void Add(TimeSpan start, TimeSpan end, int value)
        {
            var added = new Interval<TimeSpan, int>(start, end, value);
            var intervals = new List<Interval<TimeSpan, int>> {added};
            foreach (var interval in _intervals)
            {
                if (!interval.Overlaps(added))
                {
                    intervals.Add(interval);
                    continue;
                }
                if (interval.Start < start)
                {
                    intervals.Add(new Interval<TimeSpan, int>(interval.Start, start, interval.Value));
                }
                if (interval.End > end)
                {
                    intervals.Add(new Interval<TimeSpan, int>(end, interval.End, interval.Value));
                }
            }
            intervals.Sort((x, y) => x.Start.CompareTo(y.Start));
            _intervals.Clear();
            foreach (var interval in intervals)
            {
                var last = _intervals.Count > 0 ? _intervals[_intervals.Count - 1] : null;
                if (last != null && last.End == interval.Start && last.Value == interval.Value)
                {
                    _intervals[_intervals.Count - 1] = new Interval<TimeSpan, int>(last.Start, interval.End, last.Value);
                }
                else
                {
                    _intervals.Add(interval);
                }
            }
        }

        public IEnumerator<Interval<TimeSpan, int>> GetEnumerator()
        {
            return _intervals.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }

        public void Reset()
        {
            _intervals.Clear();
        }
    }
}
