using Dalbetec.Localization;
using System;
using System.Linq;
using System.Windows.Forms;
using Dalbetec.Common;
using System.Runtime.InteropServices;
using Dalbetec.OperatingSystem.Security.Cryptography.X509;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;

namespace Dalbetec.eSzigno.Client.Shared
{
    /// <summary>
    /// X509Store extension methods
    /// </summary>
    public static class X509StoreEx
    {
        /// <summary>
        /// Returns logger.
        /// </summary>
        private static readonly log4net.ILog log = log4net.LogManager.GetLogger(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType);

        #region OID Values
        /// <summary>
        /// Matched against the exact dotted value of the certificate's key algorithm; any other
        /// value falls through to X509KeyAlgoUnknown.
        /// </summary>
        private static readonly string OID_RSA = "1.2.840.113549.1.1.1";
        private static readonly string OID_EC = "1.2.840.10045.2.1";
        private static readonly string OID_QC = "1.3.6.1.5.5.7.1.3";
        /// <summary>
        /// Compared as a substring of the multi-line text from AsnEncodedData.Format(true), so it
        /// must match that output's exact spacing and letter case.
        /// </summary>
        private static readonly string ASN1_SEAL = "04 00 8e 46 01 06 02";
        #endregion

        #region Key Usage masks
        /// <summary>
        /// A certificate passes FilterByKeyUsage only when its key usage shares at least one bit
        /// with the mask and has no bit outside it.
        /// </summary>
        private const X509KeyUsageFlags SIGNER_CERT_KEY_USAGE_MASK = X509KeyUsageFlags.NonRepudiation | X509KeyUsageFlags.DigitalSignature;
        private const X509KeyUsageFlags AUTH_CERT_KEY_USAGE_MASK = X509KeyUsageFlags.KeyAgreement | X509KeyUsageFlags.KeyEncipherment | X509KeyUsageFlags.DigitalSignature;
        private const X509KeyUsageFlags DECRYPTOR_CERT_KEY_USAGE_MASK = X509KeyUsageFlags.DataEncipherment | X509KeyUsageFlags.KeyEncipherment;
        /// <summary>
        /// Used for every non-RSA key, including unknown algorithms, when a decryptor is requested.
        /// </summary>
        private const X509KeyUsageFlags ECC_DECRYPTOR_CERT_KEY_USAGE_MASK = X509KeyUsageFlags.KeyAgreement;
        #endregion

        #region Enumerations
        /// <summary>
        /// Key algorithm types
        /// </summary>
        public enum X509KeyAlgoType
        {
            /// <summary>
            /// RSA key algorithm
            /// </summary>
            X509KeyAlgoRSA = 0,

            /// <summary>
            /// ECC public key algorithm
            /// </summary>
            X509KeyAlgoEC = 1,

            /// <summary>
            /// Unknown key algorithm
            /// </summary>
            X509KeyAlgoUnknown = 2

        };

        /// <summary>
        /// Key usage types of x509 certificates.
        /// </summary>
        public enum X509KeyUsageType
        {
            /// <summary>
            /// Certificate is a signing certificate.
            /// </summary>
            X509KeyUsageSigner = 0,

            /// <summary>
            /// Certificate is an authentication certificate.
            /// </summary>
            X509KeyUsageAuth = 1,

            /// <summary>
            /// Certificate is a decryptor certificate.
            /// </summary>
            X509KeyUsageDecryptor = 2,

            /// <summary>
            /// Certificate's key usage can not be recognized.
            /// </summary>
            X509KeyUsageNone = 3
        }
        #endregion

        #region Private Methods

        /// <summary>
        /// Gets certificate's key algorithm.
        /// </summary>
        /// <param name="oid">Object identifier</param>
        /// <returns>Key algorithm type</returns>
        public static X509KeyAlgoType GetKeyAlgoType(Oid oid)
        {
            // Throws NullReferenceException when oid is null; the comparison is an ordinal string
            // match.
            if (oid.Value == OID_RSA)
            {
                return X509KeyAlgoType.X509KeyAlgoRSA;
            }
            else if (oid.Value == OID_EC)
            {
                return X509KeyAlgoType.X509KeyAlgoEC;
            }
            else
            {
                log.Debug("GetCertificateAlgoType could not recognize algorithm.");
                return X509KeyAlgoType.X509KeyAlgoUnknown;
            }
        }

        /// <summary>
        /// Gets the key usage flag from the key algorithm and the type of usage.
        /// </summary>
        /// <param name="keyAlgo">Algorithm type</param>
        /// <param name="keyType">Usage type</param>
        /// <returns>Key usage flags</returns>
        public static X509KeyUsageFlags GetKeyUsageFlag(X509KeyAlgoType keyAlgo, X509KeyUsageType keyType)
        {
            // X509KeyUsageNone yields None, and a None mask never passes FilterByKeyUsage because
            // no bit can overlap it.
            switch (keyType)
            {
                case X509KeyUsageType.X509KeyUsageAuth:
                    return AUTH_CERT_KEY_USAGE_MASK;
                case X509KeyUsageType.X509KeyUsageSigner:
                    return SIGNER_CERT_KEY_USAGE_MASK;
                case X509KeyUsageType.X509KeyUsageDecryptor:
                    return (keyAlgo == X509KeyAlgoType.X509KeyAlgoRSA) ? DECRYPTOR_CERT_KEY_USAGE_MASK : ECC_DECRYPTOR_CERT_KEY_USAGE_MASK;
                default:
                    log.Debug("GetKeyUsageFlag could not recognize key usage.");
                    return X509KeyUsageFlags.None;
            }
        }

        /// <summary>
        /// Tests if keyUsage is appropiate for keyType.
        /// </summary>
        /// <param name="keyUsages">X509 key usage flags.</param>
        /// <param name="keyType">Type of key usage.</param>
        /// <returns>true if keyUsage is appropiate for keyType, otherwise false.</returns>
        private static bool RestrictKeyUsage(X509KeyUsageFlags keyUsages, X509KeyUsageType keyType)
        {
            // Narrows the mask check: a signer must carry NonRepudiation and an auth certificate
            // must carry DigitalSignature. Decryptor and other types add no condition.
            switch (keyType)
            {
                case X509KeyUsageType.X509KeyUsageSigner:
                    return (keyUsages & X509KeyUsageFlags.NonRepudiation) == X509KeyUsageFlags.NonRepudiation;
                case X509KeyUsageType.X509KeyUsageAuth:
                    return (keyUsages & X509KeyUsageFlags.DigitalSignature) == X509KeyUsageFlags.DigitalSignature;
                default:
                    return true;
            }
        }

        /// <summary>
        /// Tests if certificate is a seal.
        /// </summary>
        /// <param name="certificate">X509 certificate.</param>
        /// <returns>true if certificate is a seal, otherwse false.</returns>
        private static bool IsSeal(X509Certificate2 certificate)
        {
            // Only the QC statements extension is read, so a certificate without it is never a
            // seal.
            X509Extension ext = certificate.Extensions[OID_QC];
            if (ext != null)
            {
                if (new AsnEncodedData(ext.Oid, ext.RawData).Format(true).Contains(ASN1_SEAL))
                {
                    return true;
                }
                return false;
            }
            return false;
        }

        /// <summary>
        /// Tests if certificate's key usage is appropriate.
        /// </summary>
        /// <param name="certificate">X509 certificate.</param>
        /// <param name="mask">Test mask, required key usage flags.</param>
        /// <param name="keyType">Type of key usage.</param>
        /// <returns>true if certificate is appropriate, otherwise false.</returns>
        private static bool FilterByKeyUsage(X509Certificate2 certificate, X509KeyUsageFlags mask, X509KeyUsageType keyType)
        {
            // Only key usage extensions are examined, and a certificate with none is rejected. The
            // first one that passes both mask tests decides the result; one that fails is skipped.
            foreach (X509Extension extension in certificate.Extensions)
            {
                X509KeyUsageExtension keyUsage = extension as X509KeyUsageExtension;
                if (keyUsage != null)
                {
                    // Example with the signer mask: DigitalSignature alone passes both tests.
                    // DigitalSignature|KeyEncipherment fails the second test because
                    // KeyEncipherment lies outside the mask.
                    if ((keyUsage.KeyUsages & mask) != 0)
                    {
                        if ((keyUsage.KeyUsages & (~mask)) == 0)
                        {
                            // A seal skips RestrictKeyUsage, so a seal with DigitalSignature alone
                            // is accepted as a signer.
                            if (IsSeal(certificate))
                            {
                                return true;
                            }
                            else
                            {
                                // Continuing the example, a non-seal with DigitalSignature alone
                                // is rejected here for lack of NonRepudiation.
                                return X509StoreEx.RestrictKeyUsage(keyUsage.KeyUsages, keyType);
                            }
                        }
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// Performs a full X509 store serach with the given key usage.
        /// </summary>
        /// <param name="store">X509 certificate store to perform the search on.</param>
        /// <param name="usageType">Key usage type.</param>
        /// <param name="privateKeyOnly">Only certificates that have a private key.</param>
        /// <returns>Collection of certificates that fit the search criteria.</returns>
        public static X509Certificate2Collection FindAll(this IX509Store store, X509KeyUsageType usageType, bool privateKeyOnly)
        {
            // The mask is chosen per certificate because the decryptor mask depends on that
            // certificate's key algorithm.
            X509Certificate2Collection found = store.FindAll(cert =>
            {
                X509KeyUsageFlags mask = X509StoreEx.GetKeyUsageFlag(X509StoreEx.GetKeyAlgoType(new Oid(cert.GetKeyAlgorithm())), usageType);
                return X509StoreEx.FilterByKeyUsage(cert, mask, usageType);
            });

            X509Certificate2Collection result = new X509Certificate2Collection();
            foreach (X509Certificate2 certificate in found)
            {
                // A certificate whose private key check throws is left out of the result.
                try
                {
                    // Key usage filtering runs first; the private key test applies only to
                    // certificates that already match.
                    if (!privateKeyOnly)
                    {
                        result.Add(certificate);
                    }
                    else if (certificate.HasPrivateKey)
                    {
                        result.Add(certificate);
                    }
                }
                catch
                {
                }
            }
            return result;
        }

        /// <summary>
        /// Tests if pCertContext is appropriate signing certificate.
        /// </summary>
        /// <param name="pCertContext">Certificate context with the certificate.</param>
        /// <param name="fInitialSelectedCert">Whether this certificate should be selected by default.</param>
        /// <param name="pvCallbackData">Address of selection counter.</param>
        /// <returns>true if certificate is appropriate, otherwise false.</returns>
        private static bool SigningCertificateFilter(IntPtr pCertContext, ref bool fInitialSelectedCert, IntPtr pvCallbackData)
        {
            // The native dialog calls this once per certificate. Rejected certificates are hidden
            // and do not advance the counter.
            if (!FilterByKeyUsage(new X509Certificate2(pCertContext), SIGNER_CERT_KEY_USAGE_MASK, X509KeyUsageType.X509KeyUsageSigner))
            {
                return false;
            }
            // pvCallbackData points to a 4-byte counter owned by
            // SelectSigningCertificateFromStore; only the first accepted certificate becomes the
            // initial selection.
            int selectionCounter = Marshal.ReadInt32(pvCallbackData);
            fInitialSelectedCert = (selectionCounter == 0);         // select the first certificate
            Marshal.WriteInt32(pvCallbackData, selectionCounter + 1);   // increment selection counter
            return true;
        }
        #endregion

        #region Extension Methods
        /// <summary>
        /// Structure for passing information to the SelectCert dialog callback
        /// </summary>
        [StructLayout(LayoutKind.Sequential)]
        public class MSCCRYPTUI_SELECTCERTIFICATE
        {
            /// <summary>
            /// Size of the structure
            /// </summary>
            public UInt32 dwSize;

            /// <summary>
            /// Handle to the certificate store to be displayed
            /// </summary>
            public IntPtr hStore;

            /// <summary>
            /// Display filtering callback function. This value can be NULL.
            /// </summary>
            public PFNCFILTERPROC pFilterCallback;

            /// <summary>
            /// Opaque data that is being passed to the pFilterCallback function
            /// </summary>
            public IntPtr pvCallbackData;

            /// <summary>
            /// The handle to the windows which will be the parent to the dialog box
            /// </summary>
            public IntPtr hWnd;

            /// <summary>
            /// Title of the dialog box
            /// </summary>
            [MarshalAs(UnmanagedType.LPTStr)]
            public String szTitle;

            /// <summary>
            /// Text label that appears in the dialog box by the text box in which user can type in anyn kind of filter string
            /// </summary>
            [MarshalAs(UnmanagedType.LPTStr)]
            public String szFilterLabelText;

            /// <summary>
            /// A text label that appears right above the certificate list box
            /// </summary>
            [MarshalAs(UnmanagedType.LPTStr)]
            public String szTitleLabelText;

            /// <summary>
            /// Text of a cancel button
            /// </summary>
            [MarshalAs(UnmanagedType.LPTStr)]
            public String szCancelButtonText;

            /// <summary>
            /// Title of a certificate details modal dialog
            /// </summary>
            [MarshalAs(UnmanagedType.LPTStr)]
            public String szDetailsDialogTitleText;

            /// <summary>
            /// Text for the issuer label inside the certificate details modal dialog
            /// </summary>
            [MarshalAs(UnmanagedType.LPTStr)]
            public String szIssuerLabelText;

            /// <summary>
            /// Text for the validity label inside the certificate details modal dialog
            /// </summary>
            [MarshalAs(UnmanagedType.LPTStr)]
            public String szValidityLabelText;

            /// <summary>
            /// Text for the certificate details link
            /// </summary>
            [MarshalAs(UnmanagedType.LPTStr)]
            public String szDetailsLinkText;

            /// <summary>
            /// Pointer to a variable to OUTput the selected cert context
            /// </summary>
            public System.IntPtr pUserCert;
        };

        /// <summary>
        /// PFNCFILTERPROC signature for pFilterCallback.
        /// </summary>
        /// <param name="pCertContext">Certificate context with certificate to test it being appropiate</param>
        /// <param name="fInitialSelectedCert">true is this certificate should be selected</param>
        /// <param name="pvCallbackData">Address of selection counter</param>
        /// <returns>true if the certificate is appropiate, otherwise false</returns>
        public delegate bool PFNCFILTERPROC(IntPtr pCertContext, ref bool fInitialSelectedCert, IntPtr pvCallbackData);

        /// <summary>
        /// MSCCRYPTUI_SELECTCERTIFICATE is marshalled with sequential layout, so reordering or
        /// inserting fields changes what this function reads.
        /// </summary>
        [DllImport("FenlevelCryptoUI.dll", CallingConvention = CallingConvention.Cdecl)]
        private static extern IntPtr ShowSelectCertificateDialog([In][MarshalAs(UnmanagedType.LPStruct)] MSCCRYPTUI_SELECTCERTIFICATE lp);

        [DllImport("crypt32.dll")]
        private static extern bool CertFreeCertificateContext(IntPtr pCertContext);

        /// <summary>
        /// Select a certificate from a specified X509 store
        /// </summary>
        /// <param name="store">X509 store to select the certificate from</param>
        /// <param name="owner">The owner window the dialog will center in or null if dialog must be using default positioning</param>
        /// <returns>The selected X509 certificate or null</returns>
        public static X509Certificate2 SelectSigningCertificateFromStore(this System.Security.Cryptography.X509Certificates.X509Store store, IWin32Window owner)
        {
            LocalizedString localized = LocalizedString.Instance;
            System.Resources.ResourceManager strings = localized.ResourceManager;

            var callback = new MSCCRYPTUI_SELECTCERTIFICATE();

            // Computed from the marshalled layout, so it follows any change to the structure's
            // fields.
            callback.dwSize = (UInt32)Marshal.SizeOf(callback);
            callback.hStore = store.StoreHandle;
            // callback holds the only reference to this delegate and must stay reachable until the
            // dialog returns. Its use at FreeHGlobal keeps it alive.
            callback.pFilterCallback = new PFNCFILTERPROC(SigningCertificateFilter);
            // The counter lives in unmanaged memory so the dialog can pass the same pointer to
            // every filter call. Zeroing it makes the first accepted certificate the preselected
            // one.
            callback.pvCallbackData = Marshal.AllocHGlobal(Marshal.SizeOf(typeof(Int32)));
            Marshal.WriteInt32(callback.pvCallbackData, 0);
            // A zero handle leaves the dialog at its default position.
            callback.hWnd = owner != null ? owner.Handle : IntPtr.Zero;
            callback.szTitle = "e-Szignó";
            callback.szFilterLabelText = strings.GetString("filter");
            callback.szTitleLabelText = localized.select_sig_cert;
            callback.szCancelButtonText = strings.GetString("cancel");
            callback.szDetailsDialogTitleText = strings.GetString("certificate");
            callback.szIssuerLabelText = strings.GetString("issuer");
            callback.szValidityLabelText = strings.GetString("validity");
            callback.szDetailsLinkText = localized.details;
            callback.pUserCert = IntPtr.Zero;

            IntPtr pCertContext = ShowSelectCertificateDialog(callback);
            // Freed right after the dialog returns, so no filter call may happen after this point.
            Marshal.FreeHGlobal(callback.pvCallbackData);

            X509Certificate2 certificate = null;
            // A zero context means nothing was selected, and null is returned.
            if (pCertContext != IntPtr.Zero)
            {
                certificate = new X509Certificate2(pCertContext);
                // Released only after the managed certificate has been created from it; freeing it
                // earlier would leave the constructor reading a released context.
                CertFreeCertificateContext(pCertContext);
            }
            return certificate;
        }
        #endregion
    }
}
