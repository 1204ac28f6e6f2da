/*
 * Keeps signer-supplied signature properties (policy, place, role, commitment type and comment
 * texts) as string values under the per-user key that RegistryConfiguration opens, one named value
 * per property. Each property reads and writes its value directly through the inherited
 * mHKCURegistryKey, so a read sees the last write at once and nothing is cached in the object.
 */
using System;

using Microsoft.Win32;

namespace Dalbetec.eSzigno.Client.Shared.Settings
{
    public class SignPropertySettings : RegistryConfiguration
    {
        /// <summary>
        /// These constants are the registry value names, and each getter looks up only its exact
        /// name, so renaming one makes settings saved under the old name unreachable.
        /// </summary>
        public const string REG_KEY_SIG_POLICY_URL = @"SignaturePolicy";

        public const string REG_KEY_PROP_CITY = @"SignatureCity";
        public const string REG_KEY_PROP_PROVINCE = @"SignatureProvince";
        public const string REG_KEY_PROP_POSTALCODE = @"SignaturePostalCode";
        public const string REG_KEY_PROP_COUNTRY = @"SignatureCountry";
        public const string REG_KEY_PROP_ROLE = @"SignerRole";

        public const string REG_KEY_PROP_COMMITMENTTYPE = @"CommitmentTypeURL";
        public const string REG_KEY_COMMENTTYPE = @"CommentType";
        public const string REG_KEY_COMMENTTEXT_MEGJEGYZES = @"CommentMegjegyzes";
        public const string REG_KEY_COMMENTTEXT_SZELJEGYZET = @"CommentSzeljegyzet";
        public const string REG_KEY_COMMENTTEXT_VELEMENY = @"CommentVelemeny";
        public const string REG_KEY_COMMENTTEXT_ZARADEK = @"CommentZaradek";
		
		/// <summary>
		/// Passing false opens an existing key read-only, so every setter then throws; the base
		/// constructor returns a writable key without this flag only when it has to create the key.
		/// </summary>
		public SignPropertySettings(bool writeable) : base(writeable) { }

        public string SignaturePolicy
        {
            get
            {
                // A missing value makes GetValue return null, which Convert.ToString turns into an
                // empty string, so callers get "" rather than null for an unset policy.
                return Convert.ToString(this.mHKCURegistryKey.GetValue(REG_KEY_SIG_POLICY_URL, null));
            }
            set
            {
                // RegistryKey.SetValue rejects a null value, so an unset property has to be
                // written as an empty string, which the getter then reads back as empty.
                mHKCURegistryKey.SetValue(REG_KEY_SIG_POLICY_URL, value, RegistryValueKind.String);
            }
        }

        public string SignatureCity
        {
            get
            {
                // Every getter converts whatever kind is stored to text, so a value written
                // elsewhere as DWord 5 reads back as "5".
                return Convert.ToString(this.mHKCURegistryKey.GetValue(REG_KEY_PROP_CITY, null));;
            }
            set
            {
                mHKCURegistryKey.SetValue(REG_KEY_PROP_CITY, value, RegistryValueKind.String);
            }
        }

        public string SignatureProvince
        {
            get
            {
                return Convert.ToString(this.mHKCURegistryKey.GetValue(REG_KEY_PROP_PROVINCE, null));;
            }
            set
            {
                mHKCURegistryKey.SetValue(REG_KEY_PROP_PROVINCE, value, RegistryValueKind.String);
            }
        }

        public string SignaturePostalCode
        {
            get
            {
                return Convert.ToString(this.mHKCURegistryKey.GetValue(REG_KEY_PROP_POSTALCODE, null));;
            }
            set
            {
                mHKCURegistryKey.SetValue(REG_KEY_PROP_POSTALCODE, value, RegistryValueKind.String);
            }
        }

        public string SignatureCountry
        {
            get
            {
                return Convert.ToString(this.mHKCURegistryKey.GetValue(REG_KEY_PROP_COUNTRY, null));;
            }
            set
            {
                mHKCURegistryKey.SetValue(REG_KEY_PROP_COUNTRY, value, RegistryValueKind.String);
            }
        }

        public string SignerRole
        {
            get
            {
                return Convert.ToString(this.mHKCURegistryKey.GetValue(REG_KEY_PROP_ROLE, null));;
            }
            set
            {
                mHKCURegistryKey.SetValue(REG_KEY_PROP_ROLE, value, RegistryValueKind.String);
            }
        }

        /// <summary>
        /// The stored value name is CommitmentTypeURL, not the property name, which matters when
        /// the registry is edited by hand.
        /// </summary>
        public string CommitmentType
        {
            get
            {
                return Convert.ToString(this.mHKCURegistryKey.GetValue(REG_KEY_PROP_COMMITMENTTYPE, null));;
            }
            set
            {
                mHKCURegistryKey.SetValue(REG_KEY_PROP_COMMITMENTTYPE, value, RegistryValueKind.String);
            }
        }

        public string CommentType
        {
            get
            {
                return Convert.ToString(this.mHKCURegistryKey.GetValue(REG_KEY_COMMENTTYPE, null));;
            }
            set
            {
                mHKCURegistryKey.SetValue(REG_KEY_COMMENTTYPE, value, RegistryValueKind.String);
            }
        }

        /// <summary>
        /// Each comment text lives in its own registry value, so writing one never changes another
        /// text or CommentType.
        /// </summary>
        public string CommentMegjegyzes
        {
            get
            {
                return Convert.ToString(this.mHKCURegistryKey.GetValue(REG_KEY_COMMENTTEXT_MEGJEGYZES, null));;
            }
            set
            {
                mHKCURegistryKey.SetValue(REG_KEY_COMMENTTEXT_MEGJEGYZES, value, RegistryValueKind.String);
            }
        }

        public string CommentSzeljegyzet
        {
            get
            {
                return Convert.ToString(this.mHKCURegistryKey.GetValue(REG_KEY_COMMENTTEXT_SZELJEGYZET, null));;
            }
            set
            {
                mHKCURegistryKey.SetValue(REG_KEY_COMMENTTEXT_SZELJEGYZET, value, RegistryValueKind.String);
            }
        }

        public string CommentVelemeny
        {
            get
            {
                return Convert.ToString(this.mHKCURegistryKey.GetValue(REG_KEY_COMMENTTEXT_VELEMENY, null));;
            }
            set
            {
                mHKCURegistryKey.SetValue(REG_KEY_COMMENTTEXT_VELEMENY, value, RegistryValueKind.String);
            }
        }

        public string CommentZaradek
        {
            get
            {
                return Convert.ToString(this.mHKCURegistryKey.GetValue(REG_KEY_COMMENTTEXT_ZARADEK, null));;
            }
            set
            {
                // Writes go straight to the registry; the base Dispose closes the key except on
                // Unix, where it only flushes, so on other platforms a setter called after Dispose
                // fails.
                mHKCURegistryKey.SetValue(REG_KEY_COMMENTTEXT_ZARADEK, value, RegistryValueKind.String);
            }
        }

    }
}
