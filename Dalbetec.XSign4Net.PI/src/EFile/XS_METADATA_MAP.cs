using System;
using System.Runtime.InteropServices;

namespace Dalbetec.XSign4Net.Internal
{
    /// <summary>
    /// XS_METADATA_MAP struktúrát megvalósító belső típus.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
    internal struct XS_METADATA_MAP
    {
        internal uint metadataCount;

        internal IntPtr pMetadataArray;
    }
}
