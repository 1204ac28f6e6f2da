/*
 * Holds the details of one attached time stamp as read-only data. The constructor copies all
 * seventeen arguments into private fields, and each property returns its field unchanged except
 * TSACertificate. That property builds an X509Certificate2 from the stored DER bytes on first use
 * and caches it for later calls. No member reassigns a field after construction, apart from that
 * cached certificate.
 */
using System;
using System.Security.Cryptography.X509Certificates;

namespace Dalbetec.XSign4Net
{
    public class XSignAttachedTS
    {
        private string mTimeString;
        private string mSerialNumber;
        /// <summary>
        /// Accuracy is split into seconds, milliseconds and dalbeteconds. For example, 1, 500 and 0
        /// means an accuracy of 1.5 s.
        /// </summary>
        private UInt32 mAccuracyS;
        private UInt32 mAccuracyMS;
        private UInt32 mAccuracyUS;
        private UInt32 mVersion;
        private string mHashAlgorithm;
        private string mItemName;
        private string mStatusText;
        private string mNonce;
        private string mPolicyIdentifier;
        private string mMessageImprint;
        private byte[] mTSACertificateInDER;
        /// <summary>
        /// Starts as null and is filled only by the TSACertificate getter, the one field written
        /// after construction.
        /// </summary>
        private X509Certificate2 mTSACertificate;
        private bool mRFC3161Compliant;
        private string mSignAlgorithm;
        private string mSignKeyDescription;
        private string mCertSignAlgorithm;

        /// <summary>
        /// The DER array is kept as the same reference, not copied, so any change the caller makes
        /// to it before the first TSACertificate read affects the parsed certificate.
        /// </summary>
        public XSignAttachedTS(string timeString, string serialNumber, UInt32 accuracyS, UInt32 accuracyMS
            , UInt32 accuracyUS, UInt32 version, string hashAlgorithm, string itemName, string statusText
            , string nonce, string policyIdentifier, string messageImprint, byte[] tsaCertificateInDER, bool rfc3161Compliant
            , string signAlgorithm, string signKeyDescription, string certSignAlgorithm)
        {
            this.mTimeString = timeString;
            this.mSerialNumber = serialNumber;
            this.mAccuracyS = accuracyS;
            this.mAccuracyMS = accuracyMS;
            this.mAccuracyUS = accuracyUS;
            this.mVersion = version;
            this.mHashAlgorithm = hashAlgorithm;
            this.mItemName = itemName;
            this.mStatusText = statusText;
            this.mNonce = nonce;
            this.mPolicyIdentifier = policyIdentifier;
            this.mMessageImprint = messageImprint;
            this.mTSACertificateInDER = tsaCertificateInDER;
            // Leaving the certificate unparsed here means construction does no parsing, so any
            // failure on the DER bytes surfaces at the first TSACertificate read.
            this.mTSACertificate = null;
            this.mRFC3161Compliant = rfc3161Compliant;
            this.mSignAlgorithm = signAlgorithm;
            this.mSignKeyDescription = signKeyDescription;
            this.mCertSignAlgorithm = certSignAlgorithm;
        }

        public string TimeString
        {
            get { return mTimeString; }
        }

        public string SerialNumber
        {
            get { return mSerialNumber; }
        }

        public UInt32 AccuracyS
        {
            get { return mAccuracyS; }
        }

        public UInt32 AccuracyMS
        {
            get { return mAccuracyMS; }
        }

        public UInt32 AccuracyUS
        {
            get { return mAccuracyUS; }
        }

        public UInt32 Version
        {
            get { return mVersion; }
        }

        public string HashAlgorithm
        {
            get { return mHashAlgorithm; }
        }

        public string ItemName
        {
            get { return mItemName; }
        }

        public string StatusText
        {
            get { return mStatusText; }
        }

        public string Nonce
        {
            get { return mNonce; }
        }

        public string PolicyIdentifier
        {
            get { return mPolicyIdentifier; }
        }

        public string MessageImprint
        {
            get { return mMessageImprint; }
        }

        public byte[] TSACertificateInDER
        {
            get { return mTSACertificateInDER; }
        }

        public X509Certificate2 TSACertificate
        {
            get
            {
                // Parsing happens only when nothing is cached, the bytes are present and there is
                // at least one byte. A null or empty array yields null, and the check repeats on
                // every call because nothing gets cached.
                if (this.mTSACertificate == null
                    && this.mTSACertificateInDER != null
                    && this.mTSACertificateInDER.Length > 0)
                {
                    // The X509Certificate2 byte constructor throws a CryptographicException on
                    // data it cannot read, which leaves the field null, so the next read tries
                    // again.
                    this.mTSACertificate = new X509Certificate2(this.mTSACertificateInDER);
                }
                return this.mTSACertificate;
            }
        }

        public bool RFC3161Compliant
        {
            get { return mRFC3161Compliant; }
        }

        public string SignAlgorithm
        {
            get { return mSignAlgorithm; }
        }

        public string SignKeyDescription
        {
            get { return mSignKeyDescription; }
        }

        public string CertSignAlgorithm
        {
            get { return mCertSignAlgorithm; }
        }
    }
}
