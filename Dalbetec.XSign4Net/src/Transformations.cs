/*
 * Bit flags that combine freely, for example Base64 | Zip | Encrypt = 7, with None as 0.
 */
using System;

namespace Dalbetec.XSign4Net
{
    [Flags]
    public enum Transformations
    {
        None = 0,
        Base64 = 1 << 0,
        Zip = 1 << 1,
        Encrypt = 1 << 2
    }
}
