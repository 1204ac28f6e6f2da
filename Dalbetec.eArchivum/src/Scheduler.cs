/*
 * Computes the next run time for a job scheduled daily or weekly at a fixed time of day, measured
 * from the current time or a given one. Asking with the Never frequency throws.
 */
using System;

namespace Dalbetec.eArchivum
{
#pragma warning disable 1591
    public class Scheduler
    {
        public ScheduleFrequency Frequency { get; set; }
        public DayOfWeek Day { get; set; }
        public TimeSpan Time { get; set; }

        public DateTime GetNextRun()
        {
            return GetNextRun(DateTime.Now);
        }

        public DateTime GetNextRun(DateTime now)
        {
            if (Frequency == ScheduleFrequency.Never) throw new InvalidOperationException();
            DateTime today = now.Date.Add(this.Time);
            if (this.Frequency == ScheduleFrequency.Daily)
            {
                // The comparison is strictly later, so at exactly the scheduled time the run is
                // today.
                if (now.TimeOfDay > this.Time)
                    return today.AddDays(1);
                return today;
            }
            else if (this.Frequency == ScheduleFrequency.Weekly)
            {
                int scheduledDay = (int)this.Day;
                int currentDay = (int)now.DayOfWeek;
                if (this.Day == now.DayOfWeek)
                {
                    if (now.TimeOfDay > this.Time)
                        return today.AddDays(7);
                    return today;
                }
                // For example, now Friday (5) with the run on Monday (1): diff is 4, today is
                // later in the week, so the run is 7 − 4 = 3 days on. Now Monday with the run on
                // Wednesday (3): 2 days on.
                int diff = Math.Abs(scheduledDay - currentDay);
                if (currentDay < scheduledDay)
                    return today.AddDays(diff);
                return today.AddDays(7 - diff);
            }
            // Any other frequency gives today at the scheduled time, even when that time has
            // already passed.
            return today;
        }
    }
#pragma warning restore 1591
}
