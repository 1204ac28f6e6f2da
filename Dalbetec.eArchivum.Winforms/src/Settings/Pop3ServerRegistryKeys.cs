/*
 * Reads and writes POP3 account settings and the acknowledgement folder through the base class's
 * mRegistryKey. The password is stored as binary encrypted with ProtectedData, using fixed entropy
 * and the scope given to the constructor. A value written under one scope and entropy can only be
 * read back with the same pair. Setters need an instance opened as writeable, and callers dispose
 * it with using.
 */
using Microsoft.Win32;
using System;
using System.Security.Cryptography;
using System.Text;

namespace Dalbetec.eArchivum.Winforms.Settings
{
    /// <summary>
    /// Import beállítások
    /// </summary>
    public class Pop3ServerRegistryKeys : RegistryConfiguration
    {
        private static readonly log4net.ILog log = log4net.LogManager.GetLogger(typeof(Pop3ServerRegistryKeys));

        /// <summary>
        /// Registry value names. Renaming any of them orphans values already stored under the old
        /// name, so the getters fall back to their defaults.
        /// </summary>
        public const string REG_KEY_POP3_SERVER = "FenlevelArchivesPop3Server";
        public const string REG_KEY_POP3_PORT = "Pop3Port";
        public const string REG_KEY_USER_NAME = "Pop3UserName";
        public const string REG_KEY_PASSWORD = "Pop3Password";

        public const string REG_KEY_ACK_DEST_DIR = "AckDestDir";

        /// <summary>
        /// Extra entropy passed to both Protect and Unprotect. Changing the source string makes
        /// every stored password fail to decrypt.
        /// </summary>
        private byte[] mEntropy;
        /// <summary>
        /// Chosen by the caller; AckonwledgementSettings passes CurrentUser for both reading and
        /// writing.
        /// </summary>
        private DataProtectionScope mDataProtectionScope;

        /// <summary>
        /// Konstruktor
        /// </summary>
        /// <param name="writeable">Be lehet-e írni az adatokat?</param>
        public Pop3ServerRegistryKeys(bool writeable, DataProtectionScope dataProtectionScope) : base(writeable)
        {
            log.DebugFormat("Opening registry writable={0}", writeable);

            this.mDataProtectionScope = dataProtectionScope;
            this.mEntropy = UTF8Encoding.UTF8.GetBytes("e-Archivum Kliens");
        }        

        /// <summary>
        /// POP3 szerver cím
        /// </summary>
        public String Pop3Server
        {
            // Returns this default host when the value has never been written.
            get { return Convert.ToString(mRegistryKey.GetValue(REG_KEY_POP3_SERVER, "pop3.archive.example")); }
            set { mRegistryKey.SetValue(REG_KEY_POP3_SERVER, value, RegistryValueKind.String); }
        }
        
        /// <summary>
        /// POP3 szerver port
        /// </summary>
        public Int32 Pop3Port
        {
            // Defaults to 995 when no value is stored.
            get { return Convert.ToInt32(mRegistryKey.GetValue(REG_KEY_POP3_PORT, 995)); }
            set { mRegistryKey.SetValue(REG_KEY_POP3_PORT, value, RegistryValueKind.DWord); }
        }

        /// <summary>
        /// POP3 szerver felhasználónév
        /// </summary>
        public String UserName
        {
            // Convert.ToString of a missing value (null) yields an empty string, so the getter
            // never returns null.
            get { return Convert.ToString(mRegistryKey.GetValue(REG_KEY_USER_NAME)); }
            set { mRegistryKey.SetValue(REG_KEY_USER_NAME, value, RegistryValueKind.String); }
        }

        /// <summary>
        /// POP3 szerver jelszó
        /// </summary>
        public String Password
        {
            get
            {               
                // The cast gives null both when the value is missing and when it is stored as a
                // non-binary kind; either case reads as an empty password.
                byte[] chiphertext = mRegistryKey.GetValue(REG_KEY_PASSWORD) as byte[];
                if (null == chiphertext)
                {
                    return String.Empty;
                }
                else
                {
                    // Unprotect throws CryptographicException if the bytes were protected by
                    // another user, scope or entropy.
                    return UTF8Encoding.UTF8.GetString(ProtectedData.Unprotect(chiphertext, mEntropy, this.mDataProtectionScope));
                }
            }
            set
            {                                
                // An empty password is still encrypted and stored, and it decrypts back to an
                // empty string.
                byte[] plaintext = Encoding.UTF8.GetBytes(value);
                mRegistryKey.SetValue(REG_KEY_PASSWORD, ProtectedData.Protect(plaintext, mEntropy, this.mDataProtectionScope), RegistryValueKind.Binary); 
            }
        }

        /// <summary>
        /// Átvételi elismervények mentési útvonala
        /// </summary>
        public String AcknowledgementDestinationDirectory
        {
            // Empty when unset. AckonwledgementSettings refuses to save a directory that does not
            // exist.
            get { return Convert.ToString(mRegistryKey.GetValue(REG_KEY_ACK_DEST_DIR)); }
            set { mRegistryKey.SetValue(REG_KEY_ACK_DEST_DIR, value, RegistryValueKind.String); }
        }
    }
}
