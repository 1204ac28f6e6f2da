/*
 * Chooses which matches Finder keeps: the first, the last, or every one.
 */
namespace Dalbetec.Common.Collections
{
    public enum FindOperation
    {
        FindFirst,
        FindLast,
        FindAll
    }
}
