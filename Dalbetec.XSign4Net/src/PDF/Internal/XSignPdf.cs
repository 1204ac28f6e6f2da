/*
 * Mirrors native PDF form-field descriptions, their coordinates and the document-signing options
 * as byte-packed structures for marshaling across the native boundary.
 */
#region Using directives
using System;
using Dalbetec.XSign4Net.Internal;
using System.Runtime.InteropServices;
using Dalbetec.XSign4Net.PDF;

#endregion
namespace Dalbetec.XSign4Net.PDF.Internal
{
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    internal struct XS_PDF_FORM_FIELD
    {
        /// <summary>
        /// The fields are readonly and the struct has no constructor, so managed code cannot assign
        /// them. Values arrive only when the struct is filled from native memory; otherwise they
        /// stay zero.
        /// </summary>
        public readonly uint structSize;
        public readonly uint page;
        public readonly uint annotationIndex;
        public readonly IntPtr fieldName;
        public readonly IntPtr alternateName;
        public readonly IntPtr pPosition;
    }

    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    internal struct XS_PDF_FORM_FIELD_COORDINATES
    {
        public readonly uint structSize;
        /// <summary>
        /// With Pack = 1 the first double starts at offset 4 instead of 8, making the struct 36
        /// bytes.
        /// </summary>
        public readonly double lowerLeftX;
        public readonly double lowerLeftY;
        public readonly double upperRightX;
        public readonly double upperRightY;
    }

    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    internal struct XS_PDF_FORM_FIELDS
    {
        public readonly uint ulCount;
        public readonly IntPtr formFields;

    }

    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct XS_SIGN_PDF_DOCUMENT_DATA
    {
        /// <summary>
        /// Unlike the form-field structs, this one is public with writable fields, so code outside
        /// the assembly can set them.
        /// </summary>
        public uint structSize;
        public uint preserveSize;
        public uint ignoreModificationCheckError;
    }
}
