using System;

namespace Dalbetec.Common
{
    /// <summary>
    /// Thrown when an interval's bounds are not in order.
    /// </summary>
    public class IntervalException : Exception
    {
        public IntervalException(string message) : base(message)
        {
        }
    }
}
