/*
 * Turns a numeric certificate source code into a localized label.
 */
namespace Dalbetec.XSign4Net
{
    public class CertificateSource
    {
        public enum SourceInfoType
        {
            X509SI_INPUT_DIRECTORY,
            X509SI_TSL,
            X509SI_WINDOWS_STORE,
            X509SI_DOWNLOADED,
            X509SI_LTV_DATA,
            X509SI_FIXED_SOURCE,
            X509SI_OTHER,
            X509SI_UNKNOWN
        }

        public static string GetStringFromSourceInfoType(uint type)
        {
            LocalizedString localizedString = LocalizedString.Instance;
            // The uint maps onto the enum by declaration order: 0 is input directory, 1 TSL, 2
            // Windows store, and so on up to 7 unknown. Only 1, 2 and 7 have labels. Every other
            // code, including values outside the enum, returns an empty string.
            switch ((SourceInfoType)type)
            {
                case SourceInfoType.X509SI_TSL:
                    return localizedString.x509si_tsl;
                case SourceInfoType.X509SI_WINDOWS_STORE:
                    return localizedString.x509si_winstore;
                case SourceInfoType.X509SI_UNKNOWN:
                    return localizedString.x509si_unkown;
                default:
                    return "";
            }
        }
    }
}
