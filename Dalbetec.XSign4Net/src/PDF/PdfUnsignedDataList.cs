/*
 * Copies a run of bytes that a native list structure points to into a managed list, after which
 * callers can only ask whether it is empty.
 */
using System;
using System.Collections.Generic;
using Dalbetec.XSign4Net.Internal;
using Dalbetec.XSign4Net.PDF.Internal;
using System.Runtime.InteropServices;

namespace Dalbetec.XSign4Net.PDF
{
    public class PdfUnsignedDataList
    {
        private static readonly byte XS_PDF_UNSIGNED_REVOCATION_DATA;

        private readonly List<byte> dataList;

        internal PdfUnsignedDataList(XS_PDF_UNSIGNED_DATA_LIST xsList)
        {
            
            dataList = new List<byte>();

            // With a zero count the pointer is never read.
            if (xsList.m_Count == 0)
            {
                return;
            }

            // The address is advanced one byte per entry, e.g. a count of 3 reads p, p+1 and p+2.
            long nextPtr = xsList.m_UnsignedDataType.ToInt64();

            for (int i = 0; i < xsList.m_Count; i++)
            {
                IntPtr ptrCurrent = new IntPtr(nextPtr);
                dataList.Add(Marshal.ReadByte(ptrCurrent));
                nextPtr += 1;
            }
        }

        public bool IsEmpty()
        {
            return this.dataList.Count == 0;
        }
    }
}
