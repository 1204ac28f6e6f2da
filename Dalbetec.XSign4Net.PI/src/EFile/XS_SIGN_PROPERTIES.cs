/*
 * Holds signature properties as unmanaged pointers, with a leading size field and a numeric
 * comment type, in declared order, which a struct's default sequential layout keeps.
 */
using System;

namespace Dalbetec.XSign4Net.Internal
{
    internal struct XS_SIGN_PROPERTIES
    {
        public uint structSize;
        public IntPtr pSignaturePolicy;
        public IntPtr pSigPlacePostalCode;
        public IntPtr pSigPlaceSettlement;
        public IntPtr pSigPlaceProvince;
        public IntPtr pSigPlaceCountry;
        public IntPtr pSignerRole;
        public IntPtr pCommitmentType;
        public uint commentType;
        public IntPtr pCommentDoc;
    }
}
