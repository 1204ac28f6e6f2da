/*
 * Holds one window-message constant; being const, its value is compiled into each caller.
 */
namespace Dalbetec.OperatingSystem.Win32
{
    public static class WindowMessageConsts
    {
        public const int WM_COPYDATA = 74;
    }
}
