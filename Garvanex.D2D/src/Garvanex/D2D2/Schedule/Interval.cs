using System;

namespace Garvanex.D2D2.Schedule
{
    /// <summary>
    /// A value held from <see cref="Start"/> (included) to <see cref="End"/> (excluded).
    /// </summary>
    public class Interval<T, TValue>
        where T : IComparable<T>
    {
        public Interval(T start, T end, TValue value)
        {
            Start = start;
            End = end;
            Value = value;
        }

        public T End { get; }

        public T Start { get; }

        public TValue Value { get; }

        public bool Overlaps(Interval<T, TValue> other)
        {
            return Start.CompareTo(other.End) < 0 && other.Start.CompareTo(End) < 0;
        }
    }
}
