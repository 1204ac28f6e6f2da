/*
 * Pairs a CRL's issuer DN with its DER-encoded bytes, both set in the constructor and read through
 * get-only properties; the array is returned as stored.
 */
using System;

namespace Dalbetec.XSign4Net
{
    public class XSignAttachedCRL
    {
        private String mIssuerDN;
        private byte[] mCRLInDER;

        public XSignAttachedCRL(String issuerDN, byte[] crlInDER)
        {
            mIssuerDN = issuerDN;
            mCRLInDER = crlInDER;
        }

        public String IssuerDN
        {
            get { return mIssuerDN; }
        }

        public byte[] CRLInDER
        {
            get { return mCRLInDER; }
        }
    }
}
