/*
 * Holds the fields of an attached OCSP response together with DER-encoded certificate bytes.
 * Everything is supplied to the constructor and exposed through get-only properties, with no
 * validation or conversion. Times and status are kept as strings exactly as given, so a consumer
 * that compares ProducedAt or ResponseStatus has to parse them itself.
 */
using System;
using System.Collections.Generic;

namespace Dalbetec.XSign4Net
{
    public class XSignAttachedOCSP
    {
        private uint mVersion; 
        private String mCertificateSubjectCN; 
        private String mProducedAt;
        private String mResponderIdentifier;
        private String mResponseStatus;
        private String mResponseType;
        private String mSignature;
        /// <summary>
        /// The sequences are stored by reference. A lazily evaluated query passed in is evaluated
        /// again on each enumeration of SingleResponses or Extensions.
        /// </summary>
        private IEnumerable<OCSPSingleResponse> mSingleResponses;
        private IEnumerable<OCSPExtension> mExtensions;
        /// <summary>
        /// Returned as stored, so callers share the same array contents.
        /// </summary>
        private byte[] mCertificateInDER;

        /// <summary>
        /// No argument is checked, so null values pass straight through to the properties.
        /// </summary>
        public XSignAttachedOCSP(uint version, String certificateSubjectCN, String producedAt, String responderIdentifier, String responseStatus, String responseType, String signature, IEnumerable<OCSPSingleResponse> singleResponses, IEnumerable<OCSPExtension> extensions, byte[] certificateInDER)
        {
            this.mVersion = version;
            this.mCertificateSubjectCN = certificateSubjectCN;
            this.mProducedAt = producedAt;
            this.mResponderIdentifier = responderIdentifier;
            this.mResponseStatus = responseStatus;
            this.mResponseType = responseType;
            this.mSignature = signature;
            this.mSingleResponses = singleResponses;
            this.mExtensions = extensions;
            this.mCertificateInDER = certificateInDER;
        }

        public uint Version
        {
            get { return mVersion; }
        }

        public String CertificateSubjectCN
        {
            get { return mCertificateSubjectCN; }
        }

        public String ProducedAt
        {
            get { return mProducedAt; }
        }

        public String ResponderIdentifier
        {
            get { return mResponderIdentifier; }
        }

        public String ResponseStatus
        {
            get { return mResponseStatus; }
        }

        public String ResponseType
        {
            get { return mResponseType; }
        }

        public String Signature
        {
            get { return mSignature; }
        }

        public IEnumerable<OCSPSingleResponse> SingleResponses
        {
            get { return mSingleResponses; }
        }
        
        public IEnumerable<OCSPExtension> Extensions
        {
            get { return mExtensions; }
        }

        public byte[] CertificateInDER
        {
            get { return mCertificateInDER; }
        }
    }
}
