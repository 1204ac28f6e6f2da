/*
 * Four locales numbered 0 to 3; XS_DEAFULT is 0, so an unset value selects it.
 */
namespace Dalbetec.XSign4Net
{
    public enum XSignLocale
    {
            XS_DEAFULT = 0,
            XS_HUN = 1,
            XS_ENG = 2,
            XS_GER = 3
    }
}
