/*
 * Value struct of a tag pointer, a byte count and a data pointer, laid out sequentially in that
 * order.
 */
using System;

namespace Dalbetec.OperatingSystem.Win32
{
    public struct CopyDataStruct
    {
        public IntPtr dwData;
        public int cbData;
        public IntPtr lpData;
    }
}
