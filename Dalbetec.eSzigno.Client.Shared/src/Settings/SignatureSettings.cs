/*
 * Keeps signature format choices (an AdES type, a signature level, a key-usage option and a
 * timestamp flag) as DWord values under the per-user key, falling back to a fixed default when a
 * value is missing. Enum properties store their number and cast it back on read. SyncXAdESSettings
 * reads one of type or level, writes the other, then sets the persisted SignatureTypeSynced flag,
 * so later calls return at once.
 */
using System;

using Microsoft.Win32;

using Dalbetec.XSign4Net;

namespace Dalbetec.eSzigno.Client.Shared.Settings
{
    public class SignatureSettings : RegistryConfiguration
    {
        public const string REG_KEY_TIMESTAMP_BEFORE = @"TimestampBefore";
        public const string REG_KEY_SIGTYPE_SYNC = @"SignatureTypeSynced";

        public const string REG_KEY_ADES_SIGNATURE_TYPE = @"SignatureType";
        public const string REG_KEY_ADES_SIGNATURE_LEVEL = @"SignatureLevel";

        public const string REG_KEY_IGNORE_KEYUSAGE = @"IgnoreKeyUsageEx";
		
		public SignatureSettings(bool writeable) : base(writeable) { }

        public bool TimestampBefore
        {
            get
            {
                // Read with Convert.ToBoolean, so any nonzero stored number counts as true and a
                // missing value as false.
                return Convert.ToBoolean(this.mHKCURegistryKey.GetValue(REG_KEY_TIMESTAMP_BEFORE, false));
            }
            set
            {
                mHKCURegistryKey.SetValue(REG_KEY_TIMESTAMP_BEFORE, value, RegistryValueKind.DWord);
            }
        }

        public XSignAdesType XSignAdesType
        {
            get
            {
                // The stored number is cast without a range check, so an out-of-range DWord such
                // as 99 yields an enum value that matches no named member.
                return (XSignAdesType)Convert.ToInt32(this.mHKCURegistryKey.GetValue(REG_KEY_ADES_SIGNATURE_TYPE, XSignAdesType.XS_ADES_BES));
            }
            set
            {
                // With DWord kind the enum is stored as its underlying integer, the form the
                // getter's Convert.ToInt32 reads back.
                mHKCURegistryKey.SetValue(REG_KEY_ADES_SIGNATURE_TYPE, value, RegistryValueKind.DWord);
            }
        }

        public XSignSignatureLevel XSignSignatureLevel
        {
            get
            {
                return (XSignSignatureLevel)Convert.ToInt32(this.mHKCURegistryKey.GetValue(REG_KEY_ADES_SIGNATURE_LEVEL, XSignSignatureLevel.B_B));
            }
            set
            {
                mHKCURegistryKey.SetValue(REG_KEY_ADES_SIGNATURE_LEVEL, value, RegistryValueKind.DWord);
            }
        }

        public IgnoreKeyUsageOptions IgnoreKeyUsageEx
        {
            get
            {
                return (IgnoreKeyUsageOptions)Convert.ToInt32(this.mHKCURegistryKey.GetValue(REG_KEY_IGNORE_KEYUSAGE, IgnoreKeyUsageOptions.IGNORE_KEYUSAGE_NO));
            }
            set
            {
                mHKCURegistryKey.SetValue(REG_KEY_IGNORE_KEYUSAGE, value, RegistryValueKind.DWord);
            }
        }

        public bool SignatureTypeSynced
        {
            get
            {
                // The flag lives in the registry, so the one-time sync holds across runs and
                // across instances sharing this user key.
                return Convert.ToBoolean(this.mHKCURegistryKey.GetValue(REG_KEY_SIGTYPE_SYNC, false));
            }
            set
            {
                mHKCURegistryKey.SetValue(REG_KEY_SIGTYPE_SYNC, value, RegistryValueKind.DWord);
            }
        }

        /// <summary>
        /// Needs a writable key, since both branches and the final flag write through setters. For
        /// example, with a version other than EN 1.0.0 and stored type XS_ADES_EPES, the default
        /// case sets level E_BES and the flag becomes true.
        /// </summary>
        public void SyncXAdESSettings(XAdESVersion ver)
        {
            if (SignatureTypeSynced)
            {
                return;
            }

            // For any version other than EN 1.0.0, the level is derived from the stored type.
            // For EN 1.0.0, the type is derived from the stored level.
            if (!XAdESVersion.XS_XADES_VERSION_EN_1_0_0.Equals(ver))
            {
                switch (XSignAdesType)
                {
                    case XSignAdesType.XS_ADES_BES:
                        XSignSignatureLevel = XSignSignatureLevel.B_B;
                        break;
                    // The mapping is lossy: these four types all become B_T. A later
                    // reverse mapping turns that level into XS_ADES_X_L.
                    case XSignAdesType.XS_ADES_T:                    
                    case XSignAdesType.XS_ADES_C:                   
                    case XSignAdesType.XS_ADES_X:                   
                    case XSignAdesType.XS_ADES_X_L:
                        XSignSignatureLevel = XSignSignatureLevel.B_T;
                        break;
                    default:
                        XSignSignatureLevel = XSignSignatureLevel.E_BES;
                        break;
                }

            }
            else {
                // For example, a stored level E_T gives type XS_ADES_BES, the same result as E_BES
                // and B_B.
                switch (XSignSignatureLevel)
                {
                    case XSignSignatureLevel.E_BES:
                        XSignAdesType = XSignAdesType.XS_ADES_BES;
                        break;
                    case XSignSignatureLevel.E_EPES:
                        XSignAdesType = XSignAdesType.XS_ADES_EPES;
                        break;
                    case XSignSignatureLevel.E_T:
                        XSignAdesType = XSignAdesType.XS_ADES_BES;
                        break;
                    case XSignSignatureLevel.B_B:
                        XSignAdesType = XSignAdesType.XS_ADES_BES;
                        break;
                    case XSignSignatureLevel.B_T:
                        XSignAdesType = XSignAdesType.XS_ADES_X_L;
                        break;
                    // Levels not listed, including an undefined stored number, fall back to
                    // XS_ADES_BES.
                    default:
                        XSignAdesType = XSignAdesType.XS_ADES_BES;
                        break;
                }
            }

            // Set last, so if a setter above throws, the flag stays false and the sync runs again
            // on the next call.
            SignatureTypeSynced = true;
        }
    }
}
