/*
 * Parses one PEM certificate text into an X509Certificate2. The constructor checks the armour
 * lines, strips them, base64-decodes the body and builds the certificate, and the Certificate
 * property then returns that object.
 */
using System;
using System.Security.Cryptography.X509Certificates;
using System.Text;

namespace Dalbetec.eSzigno.Client.Shared.EncCertSearch
{
    public class PemCert
    {
        private X509Certificate2 mCert;
        private static string BEGIN_CERTIFICATE = "-----BEGIN CERTIFICATE-----";
        private static string END_CERTIFICATE = "-----END CERTIFICATE-----";

        public PemCert(string pemString)
        {
            // Trimming first lets leading or trailing whitespace, such as a final newline, pass
            // the StartsWith and EndsWith checks; a null argument throws here.
            pemString = pemString.Trim();
            if (!pemString.StartsWith(BEGIN_CERTIFICATE) ||
                !pemString.EndsWith(END_CERTIFICATE))
            {
                throw new ArgumentException("The parameter is not PEM format!");
            }

            StringBuilder bareString = new StringBuilder(pemString);
            bareString = bareString.Replace(BEGIN_CERTIFICATE, "");
            bareString = bareString.Replace(END_CERTIFICATE, "");

            string bs64DecodeMe = bareString.ToString().Trim();


            byte[] certBytes;
            try
            {
                // Line breaks left inside the body are accepted because FromBase64String skips
                // whitespace, and invalid characters are rethrown as ArgumentException.
                certBytes = Convert.FromBase64String(bs64DecodeMe);
            }
            catch (FormatException)
            {
                throw new ArgumentException("Can't b64 decode, data is not valid!");
            }

            mCert = new X509Certificate2(certBytes);
        }

        public X509Certificate2 Certificate
        {
            get
            {
                return mCert;
            }
        }
    }
}
