using System;
using System.Runtime.InteropServices;
using Dalbetec.XSign4Net.Internal;

namespace Dalbetec.XSign4Net
{
    /// <summary>
    /// Results of the parse certificate operation.
    /// </summary>
    public class ParseCertificateResult
    {
        /// <summary>
        /// Gets the subject CN.
        /// </summary>
        public string SubjectCN { get; private set; }
        
        /// <summary>
        /// Gets the subject DN.
        /// </summary>
        public string SubjectDN { get; private set; }
        
        /// <summary>
        /// Gets the issuer CN.
        /// </summary>
        public string IssuerCN { get; private set; }
        
        /// <summary>
        /// Gets the issuer DN.
        /// </summary>
        public string IssuerDN { get; private set; }
        
        /// <summary>
        /// Gets the not before.
        /// </summary>
        public DateTime? NotBefore { get; private set; }
        
        /// <summary>
        /// Gets the not after.
        /// </summary>
        public DateTime? NotAfter { get; private set; }
        
        /// <summary>
        /// Gets the serial number.
        /// </summary>
        public string SerialNumber { get; private set; }
        
        /// <summary>
        /// Gets the fingerprint.
        /// </summary>
        public string Fingerprint { get; private set; }
        
        /// <summary>
        /// Gets the QC result.
        /// </summary>
        public QCResult QCResult { get; private set; }

        /// <summary>
        /// Copies every native field into managed values right away, so the result stays usable
        /// after the native output buffer is released.
        /// </summary>
        internal ParseCertificateResult(XS_PARSE_CERTIFICATE_OUTPUT_DATA pcOutputData)
        {
            SubjectCN = XSignString.GetString(pcOutputData.pSubjectCN);
            SubjectDN = XSignString.GetString(pcOutputData.pSubjectDN);
            IssuerCN = XSignString.GetString(pcOutputData.pIssuerCN);
            IssuerDN = XSignString.GetString(pcOutputData.pIssuerDN);
            // Dates are nullable so that a validity bound the native side did not supply can be
            // represented.
            NotBefore = XSignString.GetDateTime(pcOutputData.pNotBefore);
            NotAfter = XSignString.GetDateTime(pcOutputData.pNotAfter);
            SerialNumber = XSignString.GetString(pcOutputData.pSerialNumber);
            Fingerprint = XSignString.GetString(pcOutputData.pFingerprint);
            // pQCResult must point to a valid XS_QC_RESULT; a null pointer makes PtrToStructure
            // throw, so this constructor requires the native call to always fill it.
            XS_QC_RESULT qcResult =
                (XS_QC_RESULT) Marshal.PtrToStructure(pcOutputData.pQCResult, typeof (XS_QC_RESULT));
            this.QCResult = new QCResult(qcResult);
        }
    }
}
