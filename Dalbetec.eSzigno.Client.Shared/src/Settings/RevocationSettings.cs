/*
 * Exposes revocation-checking options as typed properties over the per-user key that the base
 * class opens. Two flags are stored as DWORDs and read back through Convert.ToBoolean. Two
 * revocation modes are stored as small integer codes. Each mode getter passes the stored number
 * through Int2RevocationCheckingMode, and each setter passes the mode through
 * RevocationCheckingMode2Int. All reads and writes go straight to mHKCURegistryKey, with no
 * machine-wide fallback.
 */
using System;

using Microsoft.Win32;

using Dalbetec.XSign4Net;

namespace Dalbetec.eSzigno.Client.Shared.Settings
{
    /// <summary>
    /// Stores revocation modes as fixed DWORD numbers 0 to 3. Those numbers persist in users'
    /// registries, so the two mapping methods must stay inverse and must not be renumbered.
    /// </summary>
    public class RevocationSettings : RegistryConfiguration
    {
        /// <summary>
        /// These are value names inside the shared REGISTRY_KEY. Any other class derived from
        /// RegistryConfiguration that uses the same name reads and writes the same value.
        /// </summary>
        public const string REG_KEY_VALIDATE_ARCHIVE_TS = @"ValidateArchiveTS";
        public const string REG_KEY_WAIT_4_GRACEPERIOD = @"WaitForGraceperiod";
        public const string REG_KEY_REVSTATUS = @"RevocationStatusCheck";
        public const string REG_KEY_REVSTATUS_SIGN = @"RevocationStatusCheckSign";

        public RevocationSettings(bool writeable) : base(writeable) { }

        public bool ValidateArchiveTS
        {
            get
            {
                // A missing value reads as false. The setter stores 1 or 0.
                return Convert.ToBoolean(this.mHKCURegistryKey.GetValue(REG_KEY_VALIDATE_ARCHIVE_TS, false));
            }
            set
            {
                mHKCURegistryKey.SetValue(REG_KEY_VALIDATE_ARCHIVE_TS, value, RegistryValueKind.DWord);
            }
        }

        /// <summary>
        /// A stored string is parsed by Convert.ToBoolean, so any string other than True or False
        /// throws FormatException on read.
        /// </summary>
        public bool WaitForGraceperiod
        {
            get
            {
                return Convert.ToBoolean(this.mHKCURegistryKey.GetValue(REG_KEY_WAIT_4_GRACEPERIOD, false));
            }
            set
            {
                mHKCURegistryKey.SetValue(REG_KEY_WAIT_4_GRACEPERIOD, value, RegistryValueKind.DWord);
            }
        }

        public RevocationCheckingMode RevocationStatusCheck
        {
            // A stored string that is not a number throws FormatException in Convert.ToInt32
            // before the mapping runs.
            get
            {
                // A missing value defaults to 3, which maps to XS_REV_CHECK_OFF.
                return Int2RevocationCheckingMode(Convert.ToInt32(this.mHKCURegistryKey.GetValue(
                    REG_KEY_REVSTATUS, RevocationCheckingMode2Int(RevocationCheckingMode.XS_REV_CHECK_OFF))));
            }
            set
            {
                // For example, XS_REV_CHECK_CRL is written as DWORD 1 and reads back as
                // XS_REV_CHECK_CRL.
                mHKCURegistryKey.SetValue(REG_KEY_REVSTATUS,
                    RevocationCheckingMode2Int(value), RegistryValueKind.DWord);
            }
        }

        /// <summary>
        /// Uses the same mapping and default as RevocationStatusCheck but its own value name, so
        /// the two modes are stored and changed independently.
        /// </summary>
        public RevocationCheckingMode RevocationStatusCheckSign
        {
            get
            {
                return Int2RevocationCheckingMode(Convert.ToInt32(this.mHKCURegistryKey.GetValue(
                    REG_KEY_REVSTATUS_SIGN, RevocationCheckingMode2Int(RevocationCheckingMode.XS_REV_CHECK_OFF))));
            }
            set
            {
                mHKCURegistryKey.SetValue(REG_KEY_REVSTATUS_SIGN,
                    RevocationCheckingMode2Int(value), RegistryValueKind.DWord);
            }
        }

        /// <summary>
        /// For codes 0 to 3, this returns the mode that RevocationCheckingMode2Int turned into that
        /// code.
        /// </summary>
        private RevocationCheckingMode Int2RevocationCheckingMode(int i)
        {
            switch (i)
            {
                case 0:
                    return RevocationCheckingMode.XS_REV_CHECK_OCSP;
                case 1:
                    return RevocationCheckingMode.XS_REV_CHECK_CRL;
                case 2:
                    return RevocationCheckingMode.XS_REV_CHECK_OCSP_CRL;
                case 3:
                    return RevocationCheckingMode.XS_REV_CHECK_OFF;
            }
            // Any stored number outside 0 to 3 reads as XS_REV_CHECK_OCSP_CRL, the same mode
            // that code 2 gives.
            return RevocationCheckingMode.XS_REV_CHECK_OCSP_CRL;
        }

        /// <summary>
        /// A new mode needs a code in both switches. Otherwise it is saved as 2 and comes back as a
        /// different mode.
        /// </summary>
        private int RevocationCheckingMode2Int(RevocationCheckingMode mode)
        {
            switch (mode)
            {
                case RevocationCheckingMode.XS_REV_CHECK_OCSP:
                    return 0;
                case RevocationCheckingMode.XS_REV_CHECK_CRL:
                    return 1;
                case RevocationCheckingMode.XS_REV_CHECK_OCSP_CRL:
                    return 2;
                case RevocationCheckingMode.XS_REV_CHECK_OFF:
                    return 3;
                default:
                    // An unlisted mode is stored as 2, so it reads back as
                    // XS_REV_CHECK_OCSP_CRL.
                    return 2;
            }
        }
    }
}
