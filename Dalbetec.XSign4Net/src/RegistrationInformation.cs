/*
 * Carries registration and licence settings as one value object. The constructor stores each
 * argument as given and every property only returns the stored value. No field is checked or
 * derived except the minimum AdES type, which arrives as a raw uint and is cast to XSignAdesType.
 * The list arguments are kept by reference, so whoever built the object and whoever reads the list
 * properties share the same list instances. Nothing in the class writes a field after
 * construction.
 */
using System;
using System.Collections.Generic;
using System.Security.Cryptography;

namespace Dalbetec.XSign4Net
{
    public class RegistrationInformation
    {
        /// <summary>
        /// Nullable; only the constructor assigns it, and a null argument stays null through
        /// ExpiryDate.
        /// </summary>
        private DateTime? mExpiryDate;
        private readonly uint mRestrictionMask;
        private readonly string mVersion;
        private readonly string mSDKPasswordHash;
        private readonly RunMode mRunMode;
        private readonly string mUserNotice;
        private readonly bool mSDKIsRegistered;
        private readonly List<string> mInterfaces;
        private readonly List<string> mParentServices;
        private readonly List<string> mOperatingSystems;
        private readonly bool mClientIsRegistered;
        private readonly uint mMaxNumberOfBulkPdfSignatures;
        /// <summary>
        /// Held as the enum, converted once in the constructor from the uint argument.
        /// </summary>
        private readonly XSignAdesType mMinAdESType;
        private readonly string mMacAddress;
        private readonly bool mAnySigningCert;
        private readonly bool mAnyTSA;
        private readonly bool mAnyMAC;
        private readonly bool mPsd2ValidationEnabled;
        private readonly bool mRemoteSignEnabled;
        private readonly bool mPssPaddingEnabled;
        private readonly bool mAwsKMSEnabled;
        private readonly bool mOffline;
        private readonly bool mHsmEnabled;
        private readonly List<string> mSigningCerts;
        private readonly List<string> mTrustedCerts;
        private readonly List<string> mEnabledTSAURLs;
        private readonly bool mTsaURLEnabled;

        /// <summary>
        /// Takes 27 values by position, and many neighbours share a type (bool, string or
        /// List&lt;string&gt;), so swapped arguments still compile and land in the wrong property.
        /// Null strings and lists are stored as null.
        /// </summary>
        public RegistrationInformation(
            DateTime? expiryDate,
            uint restrictionMask,
            string version,
            string SDKPasswordHash,
            RunMode runMode,
            string UserNotice,
            bool SDKIsRegistered,
            List<string> interfaces,
            List<string> parentServices,
            List<string> operatingSystems,
            bool clientIsRegistered,
            uint maxNumberOfBulkPdfSignatures,
            uint minAdESType,
            string macAddress,
            bool anySigningCert,
            bool anyTSA,
            bool anyMAC,
            bool Psd2ValidationEnabled,
            bool remoteSignEnabled,
            bool PssPaddingEnabled,
            bool AwsKMSEnabled, bool offline,
            bool HsmEnabled,
            List<string> signingCerts,
            List<string> trustedCerts,
            List<string> enabledTSAURLs,
            bool tsaURLEnabled)
        {
            this.mExpiryDate = expiryDate;
            this.mRestrictionMask = restrictionMask;
            this.mVersion = version;
            this.mSDKPasswordHash = SDKPasswordHash;
            this.mRunMode = runMode;
            this.mUserNotice = UserNotice;
            this.mSDKIsRegistered = SDKIsRegistered;
            // Lists are stored without copying, so later changes to the caller's list appear
            // through Interfaces, ParentServices, OperatingSystems, SigningCerts, TrustedCerts and
            // EnabledTSAURLs.
            this.mInterfaces = interfaces;
            this.mParentServices = parentServices;
            this.mOperatingSystems = operatingSystems;
            this.mClientIsRegistered = clientIsRegistered;
            this.mMaxNumberOfBulkPdfSignatures = maxNumberOfBulkPdfSignatures;
            // Plain enum cast: any uint is accepted, including one that matches no named
            // XSignAdesType member, which then reads back as that bare number.
            this.mMinAdESType = (XSignAdesType)minAdESType;
            this.mMacAddress = macAddress;
            this.mAnySigningCert = anySigningCert;
            this.mAnyTSA = anyTSA;
            this.mAnyMAC = anyMAC;
            this.mPsd2ValidationEnabled = Psd2ValidationEnabled;
            this.mRemoteSignEnabled = remoteSignEnabled;
            this.mPssPaddingEnabled = PssPaddingEnabled;
            this.mAwsKMSEnabled = AwsKMSEnabled;
            this.mOffline = offline;
            this.mHsmEnabled = HsmEnabled;
            this.mSigningCerts = signingCerts;
            this.mTrustedCerts = trustedCerts;
            this.mEnabledTSAURLs = enabledTSAURLs;
            this.mTsaURLEnabled = tsaURLEnabled;
        }

        public DateTime? ExpiryDate
        {
            get
            {
                return mExpiryDate;
            }
        }

        /// <summary>
        /// Returned as the raw mask; this class gives its bits no meaning.
        /// </summary>
        public uint RestrictionMask
        {
            get
            {
                return mRestrictionMask;
            }
        }

        public string Version
        {
            get
            {
                return mVersion;
            }
        }

        /// <summary>
        /// Returns the string exactly as supplied; no hashing happens in this class.
        /// </summary>
        public string SDKPasswordHash
        {
            get
            {
                return mSDKPasswordHash;
            }
        }

        public RunMode RunMode
        {
            get
            {
                return mRunMode;
            }
        }

        public string UserNotice
        {
            get
            {
                return mUserNotice;
            }
        }

        public bool SDKIsRegistered
        {
            get
            {
                return mSDKIsRegistered;
            }
        }

        /// <summary>
        /// Returns the stored list itself, so a caller that adds or removes entries changes what
        /// every other holder of this object sees.
        /// </summary>
        public List<string> Interfaces
        {
            get
            {
                return mInterfaces;
            }
        }

        public List<string> ParentServices
        {
            get
            {
                return mParentServices;
            }
        }

        public List<string> OperatingSystems
        {
            get
            {
                return mOperatingSystems;
            }
        }

        public bool ClientIsRegistered
        {
            get
            {
                return mClientIsRegistered;
            }
        }

        public uint MaxNumberOfBulkPdfSignatures
        {
            get
            {
                return mMaxNumberOfBulkPdfSignatures;
            }
        }

        /// <summary>
        /// Already converted from the uint argument; an out-of-range input comes back unchanged as
        /// that number.
        /// </summary>
        public XSignAdesType MinAdESType
        {
            get
            {
                return mMinAdESType;
            }
        }

        public string MacAddress
        {
            get
            {
                return mMacAddress;
            }
        }

        public bool AnySigningCert
        {
            get
            {
                return mAnySigningCert;
            }
        }

        public bool AnyTSA
        {
            get
            {
                return mAnyTSA;
            }
        }

        public bool AnyMAC
        {
            get
            {
                return mAnyMAC;
            }
        }

        public bool Psd2ValidationEnabled
        {
            get
            {
                return mPsd2ValidationEnabled;
            }
        }

        public bool RemoteSignEnabled
        {
            get
            {
                return mRemoteSignEnabled;
            }
        }

        public bool PssPaddingEnabled
        {
            get
            {
                return mPssPaddingEnabled;
            }
        }

        public bool AwsKMSEnabled
        {
            get
            {
                return mAwsKMSEnabled;
            }
        }

        public bool Offline
        {
            get
            {
                return mOffline;
            }
        }

        public bool HsmEnabled
        {
            get
            {
                return mHsmEnabled;
            }
        }

        /// <summary>
        /// Like the other list properties, this hands out the shared instance passed to the
        /// constructor, or null if null was passed.
        /// </summary>
        public List<string> SigningCerts
        {
            get
            {
                return mSigningCerts;
            }
        }

        public List<string> TrustedCerts
        {
            get
            {
                return mTrustedCerts;
            }
        }

        public List<string> EnabledTSAURLs
        {
            get
            {
                return mEnabledTSAURLs;
            }
        }

        public bool TsaURLEnabled
        {
            get
            {
                return mTsaURLEnabled;
            }
        }
    }
}
