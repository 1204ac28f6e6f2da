/*
 * Holds one window-show constant; being const, its value is compiled into each caller.
 */
namespace Dalbetec.OperatingSystem.Win32
{
    public static class ShowWindowConsts
    {
        public const int SW_RESTORE = 9;
    }
}
