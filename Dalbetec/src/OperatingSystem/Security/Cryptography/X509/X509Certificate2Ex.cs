/*
 * Extension helpers for X509 certificates. They match a certificate against an issuer name and
 * serial number, read the key provider name from the certificate context through the crypt32
 * CertGetCertificateContextProperty call, and map that name to a PKCS#11 library file. The public
 * GetPKCS11LibPathByProviderName chains the last two steps, so a certificate whose provider
 * property is missing or unlisted yields null.
 */
using System;
using System.Runtime.InteropServices;
using System.Security.Cryptography.X509Certificates;
using System.IO;
using System.Linq;
using log4net;

namespace Dalbetec.OperatingSystem.Security.Cryptography.X509
{
    public static class X509Certificate2Ex
    {

        const uint CERT_KEY_PROV_INFO_PROP_ID = 2;

        [DllImport("crypt32.dll", CharSet = CharSet.Auto, SetLastError = true)]
        [return: MarshalAs(UnmanagedType.Bool)]
        private static extern bool CertGetCertificateContextProperty([In] IntPtr pCertContext, [In] uint dwPropId, [In, Out] IntPtr pvData, [In, Out] ref uint pcbData);

        /// <summary>
        /// Field order and types must stay as declared, since PtrToStructure reads them in
        /// sequence. The Unicode charset makes the two name pointers read as UTF-16 strings.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
        private struct CRYPT_KEY_PROV_INFO
        {
            internal string pwszContainerName;
            internal string pwszProvName;
            internal uint dwProvType;
            internal uint dwFlags;
            internal uint cProvParam;
            internal IntPtr rgProvParam;
            internal uint dwKeySpec;
        }


        /// <summary>
        /// Both arrays are compared byte for byte. The serial must therefore be in the byte order
        /// GetSerialNumber returns (least significant byte first), and the issuer must be the raw
        /// encoded distinguished name. A null serial or issuer throws from SequenceEqual.
        /// </summary>
        public static bool Match(this X509Certificate2 cert, byte[] issuer, byte[] serial)
        {
            if (cert.GetSerialNumber().SequenceEqual(serial) &&
                cert.IssuerName.RawData.SequenceEqual(issuer))
            {
                return true;
            }
            return false;
        }

        public static string GetProviderName(this X509Certificate2 certificate)
        {
            string providerName = null;
            IntPtr pData = IntPtr.Zero;
            uint dataLength = 0;
            // The first call passes a null buffer, so the API only reports the needed size in
            // dataLength. It returns false, and the method returns null, when the certificate has
            // no key provider property.
            if (CertGetCertificateContextProperty(certificate.Handle, CERT_KEY_PROV_INFO_PROP_ID, pData, ref dataLength))
            {
                //Buffer igazítás az adatoknak
                pData = Marshal.AllocHGlobal(Convert.ToInt32(dataLength));
                if (pData != IntPtr.Zero)
                {
                    if (CertGetCertificateContextProperty(certificate.Handle, CERT_KEY_PROV_INFO_PROP_ID, pData, ref dataLength))
                    {
                        // The provider name is copied into a managed string here, so freeing the
                        // native buffer afterwards leaves providerName intact.
                        CRYPT_KEY_PROV_INFO cryptProvInfo = (CRYPT_KEY_PROV_INFO)Marshal.PtrToStructure(pData, typeof(CRYPT_KEY_PROV_INFO));
                        providerName = cryptProvInfo.pwszProvName;
                    }
                    Marshal.FreeHGlobal(pData);
                }
            }
            return providerName;
        }

        public static string GetPKCS11LibPathByProviderName(this X509Certificate2 cert)
        {
            return GetPKCS11LibPathByProviderName(X509Certificate2Ex.GetProviderName(cert));
        }

        /// <summary>
        /// Builds the library path under a program files folder chosen by process bitness. If that
        /// file is absent, only the bare file name is returned, which leaves the search to the
        /// native library loader.
        /// </summary>
        private static String GetIDPrimePKCS11()
        {
            String idprimePath = String.Empty;
            if (Environment.Is64BitProcess)
            {
                idprimePath = Environment.GetFolderPath(Environment.SpecialFolder.ProgramFilesX86);
                idprimePath += @"\Gemalto\IDGo 800 PKCS#11\IDPrimePKCS1164.dll";
            }
            else
            {
                idprimePath = Environment.GetFolderPath(Environment.SpecialFolder.ProgramFiles);
                idprimePath += @"\Gemalto\IDGo 800 PKCS#11\IDPrimePKCS11.dll";
            }
            if (File.Exists(idprimePath))
            {
                return idprimePath;
            }
            else
            {
                if (Environment.Is64BitProcess)
                {
                    return @"IDPrimePKCS1164.dll";
                }
                else
                {
                    return @"IDPrimePKCS11.dll";
                }
            }
        }

        /// <summary>
        /// Matching is exact and case-sensitive, and two provider names share one lookup. A null
        /// name, or any name not listed, gives null.
        /// </summary>
        private static String GetPKCS11LibPathByProviderName(String providerName)
        {
            if (providerName != null)
            {
                switch (providerName)
                {
                    case "Bit4id Universal Middleware Provider":
                        return @"bit4ipki.dll";
                    case "Bit4id Universal Middleware Provider AUTH":
                        return @"bit4ipki_auth.dll";
                    case "Bit4id Universal Middleware Provider DS":
                        return @"bit4ipki_ds.dll";
                    case "Gemalto Classic Card CSP":
                        return @"gclib.dll";
                    case "SafeNet Smart Card Key Storage Provider":
                    case "eToken Base Cryptographic Provider":
                        return GetIDPrimePKCS11();
                    case "Oberthur Card Systems Cryptographic Provider":
                        return @"OCSCryptoki.dll";
                    default:
                        {
                            return null;
                        }
                }
            }

            return null;
        }
    }
}
