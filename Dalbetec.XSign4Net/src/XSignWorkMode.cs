/*
 * Four work modes passed to SetWorkSilent; XS_NON_SILENT is 0 and therefore the default.
 */
namespace Dalbetec.XSign4Net
{
    public enum XSignWorkMode
    {
        XS_NON_SILENT,
        XS_SILENT,
        XS_FORCE_SILENT,
        XS_SILENT_WITH_STATUS
    }
}
