/*
 * Tells whether the total for a progress report is known.
 */
namespace Dalbetec.Common
{
    public enum ProgressLength
    {
        Known,
        Unknown
    }
}
