using System.Collections.Generic;
using Dalbetec.XSign4Net.Internal;

namespace Dalbetec.XSign4Net
{
    /// <summary>
    /// OCSP single response data class.
    /// </summary>
    public class OCSPSingleResponse
    {
        #region members

        /// <summary>
        /// The notGood flag is stored separately from the status text, so the two are not checked
        /// against each other; code should read the flag rather than parse the text.
        /// </summary>
        private readonly bool mNotGood;
        private readonly string mCertificateStatus;
        private readonly string mHashAlgorithm;
        private readonly string mIssuerName;
        private readonly string mIssuerKey;
        /// <summary>
        /// Update and revocation times are kept as strings; nothing here parses them, so callers
        /// must convert and handle unparseable values themselves.
        /// </summary>
        private readonly string mCurrentUpdate;
        private readonly string mNextUpdate;
        private readonly string mSerialNumber;
        /// <summary>
        /// The sequence is stored by reference and not copied; whoever built it can still change
        /// it, and it may be null.
        /// </summary>
        private readonly IEnumerable<OCSPExtension> mExtensions;
        /// <summary>
        /// Revocation time and reason are only meaningful for a revoked certificate and may be null
        /// or empty otherwise; nothing here enforces that.
        /// </summary>
        private readonly string mRevocationTime;
        private readonly string mRevocationReason;
        #endregion

        /// <summary>
        /// Initializes a new instance of the <see cref="OCSPSingleResponse"/> class.
        /// </summary>
        /// <param name="notGood">if set to <c>true</c> [not good].</param>
        /// <param name="certificateStatus">The certificate status.</param>
        /// <param name="hashAlgorithm">The hash algorithm.</param>
        /// <param name="issuerName">Name of the issuer.</param>
        /// <param name="issuerKey">The issuer key.</param>
        /// <param name="currentUpdate">The current update.</param>
        /// <param name="nextUpdate">The next update.</param>
        /// <param name="serialNumber">The serial number.</param>
        /// <param name="extensions">The extensions.</param>
        /// <param name="revocationTime">The revocation time.</param>
        /// <param name="revocationReason">The revocation reason.</param>
        public OCSPSingleResponse(bool notGood, string certificateStatus, string hashAlgorithm, string issuerName, string issuerKey, string currentUpdate, string nextUpdate, string serialNumber, IEnumerable<OCSPExtension> extensions, string revocationTime, string revocationReason)
        {
            // No argument is validated; every value, including null, is stored as passed.
            mNotGood = notGood;
            mCertificateStatus = certificateStatus;
            mHashAlgorithm = hashAlgorithm;
            mIssuerName = issuerName;
            mIssuerKey = issuerKey;
            mCurrentUpdate = currentUpdate;
            mNextUpdate = nextUpdate;
            mSerialNumber = serialNumber;
            mExtensions = extensions;
            mRevocationTime = revocationTime;
            mRevocationReason = revocationReason;
        }

        /// <summary>
        /// Gets a value indicating whether [not good].
        /// </summary>
        /// <value>
        /// <c>true</c> if [not good]; otherwise, <c>false</c>.
        /// </value>
        public bool NotGood { get { return mNotGood; } }
        
        /// <summary>
        /// Gets the certificate status.
        /// </summary>
        /// <value>
        /// The certificate status.
        /// </value>
        public string CertificateStatus { get { return mCertificateStatus; } }
        
        /// <summary>
        /// Gets the hash algorithm.
        /// </summary>
        /// <value>
        /// The hash algorithm.
        /// </value>
        public string HashAlgorithm { get { return mHashAlgorithm; } }
        
        /// <summary>
        /// Gets the name of the issuer.
        /// </summary>
        /// <value>
        /// The name of the issuer.
        /// </value>
        public string IssuerName { get { return mIssuerName; } }
        
        /// <summary>
        /// Gets the issuer key.
        /// </summary>
        /// <value>
        /// The issuer key.
        /// </value>
        public string IssuerKey { get { return mIssuerKey; } }
        
        /// <summary>
        /// Gets the current update.
        /// </summary>
        /// <value>
        /// The current update.
        /// </value>
        public string CurrentUpdate { get { return mCurrentUpdate; } }
        
        /// <summary>
        /// Gets the next update.
        /// </summary>
        /// <value>
        /// The next update.
        /// </value>
        public string NextUpdate { get { return mNextUpdate; } }
        
        /// <summary>
        /// Gets the serial number.
        /// </summary>
        /// <value>
        /// The serial number.
        /// </value>
        public string SerialNumber { get { return mSerialNumber; } }
        
        /// <summary>
        /// Gets the extensions.
        /// </summary>
        /// <value>
        /// The extensions.
        /// </value>
        public IEnumerable<OCSPExtension> Extensions { get { return mExtensions; } } 
        
        /// <summary>
        /// Gets the revocation time.
        /// </summary>
        /// <value>
        /// The revocation time.
        /// </value>
        public string RevocationTime { get { return mRevocationTime; } }
        
        /// <summary>
        /// Gets the revocation reason.
        /// </summary>
        /// <value>
        /// The revocation reason.
        /// </value>
        public string RevocationReason { get { return mRevocationReason; } }
   
    }
}
