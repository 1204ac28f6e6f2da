/*
 * Carries an attached certificate's subject DN, e-mail address and DER-encoded bytes, fixed at
 * construction and read through get-only properties. The byte array is handed out as stored, so
 * changes to its contents are shared.
 */
using System;

namespace Dalbetec.XSign4Net
{
    public class XSignAttachedCertificate
    {
        private String mSubjectDN;
        private String mEmailAddress;
        private Byte[] mCertificateInDER;
        

        public XSignAttachedCertificate(String subjectDN, String emailAddress, Byte[] certificateInDER)
        {
            mSubjectDN = subjectDN;
            mEmailAddress = emailAddress;
            mCertificateInDER = certificateInDER;
        }

        public String SubjectDN
        {
            get { return mSubjectDN; }
        }

        public String EmailAddress
        {
            get { return mEmailAddress; }
        }

        public Byte[] CertificateInDER
        {
            get { return mCertificateInDER; }
        }
    }
}
