using System;

namespace Dalbetec.Common
{
    /// <summary>
    /// Gyakran megjelenő szám interval osztály
    /// </summary>
    public class Interval<T> where T : struct, IComparable<T>
    {
        /// <summary>
        /// A null bound means the interval is open on that side.
        /// </summary>
        private Nullable<T> mStart;
        private Nullable<T> mEnd;

        /// <summary>
        /// Végtelen
        /// </summary>
        public Interval()
        {
            mStart = null;
            mEnd = null;
        }

        /// <summary>
        /// Adott kezdettű és végű
        /// </summary>
        public Interval(T start, T end)
        {
            Check(start, end);
            mStart = start;
            mEnd = end;
        }

        /// <summary>
        /// Helyesség ellenőrzése
        /// </summary>
        private void Check(Nullable<T> start, Nullable<T> end)
        {
            if (start.HasValue && end.HasValue)
            {
                // Start may not exceed End. Equal bounds are allowed.
                if (start.Value.CompareTo(end.Value) > 0)
                    throw new IntervalException(string.Format("Interval start ({0}) must be hihger or equal than interval end ({1})!", start, end));
            }
        }

        /// <summary>
        /// Interval kezdő értéke
        /// </summary>
        public Nullable<T> Start
        {
            get { return mStart; }
            // The new value is checked against the current other bound before it is stored.
            set { Check(value, mEnd); mStart = value; }
        }

        /// <summary>
        /// Interval vég értéke
        /// </summary>
        public Nullable<T> End
        {
            get { return mEnd; }
            set { Check(mStart, value); mEnd = value; }
        }

        /// <summary>
        /// Végtelen intervallum
        /// </summary>
        public bool Infinity
        {
            get { return (mStart.HasValue == false && mEnd.HasValue == false); }
        }

        /// <summary>
        /// Ha megadott érték az intervallumon belül van
        /// </summary>
        public bool InRange(T value)
        {
            // Both bounds are exclusive: a value equal to Start or End is out of range. A missing
            // bound never excludes anything.
            if (mStart.HasValue == false || value.CompareTo(mStart.Value) > 0)
                if (mEnd.HasValue)
                    return (mEnd.Value.CompareTo(value) > 0);
                else
                    return true;

            return false;
        }
    }
}
