/*
 * Loads and frees a library by handle and looks up a named procedure in it.
 */
using System;

namespace Dalbetec.OperatingSystem
{
    interface IKernel
    {
        IntPtr LoadLibrary(string fileName);
        void FreeLibrary(IntPtr hModule);
        IntPtr GetProcAddress(IntPtr hModule, string procName);
    }
}
