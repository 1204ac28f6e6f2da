using Dalbetec.XSign4Net;
using Dalbetec.eSzigno.Client.Shared.Settings;

namespace Dalbetec.eSzigno.Client.Shared
{
    public static partial class XSignSessionEx
    {
        /// <summary>
        /// Hands the signature settings to the session before signing: under XAdES EN 319 132
        /// the signature level, under the older versions the AdES type, and the key usage rule.
        /// </summary>
        public static void ApplySigningSettings(this XSignSession session)
        {
            using (var signatureSettings = new SignatureSettings(false))
            {
                if (IsEN100())
                {
                    session.SetSignatureType(new SignatureType((uint)signatureSettings.XSignSignatureLevel, TypeOfAdES.SIGNATURE_LEVEL));
                }
                else
                {
                    session.SetAdESType(signatureSettings.XSignAdesType);
                }
                session.SetIgnoreKeyUsageEx(signatureSettings.IgnoreKeyUsageEx);
            }
        }
    }
}
