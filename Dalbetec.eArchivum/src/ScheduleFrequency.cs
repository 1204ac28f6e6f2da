/*
 * How often a scheduled job runs; Never is 0, the enum default.
 */
namespace Dalbetec.eArchivum
{
    public enum ScheduleFrequency
    {
        Never = 0,
        Daily,
        Weekly
    }
}
