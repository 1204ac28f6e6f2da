/*
 * Formats display text for an attribute certificate from its title and the CN of its issuer DN.
 */
using Dalbetec.Sdk.Commons;
using Dalbetec.XSign4Net;

namespace Dalbetec.eSzigno.Client.Shared
{
    public static class AttributeCertHelper
    {
        public static string getIssuerString(AttachedAttributeCert attrCert)
        {
            string issuer = string.Empty;
            // TryGetValue always assigns its out argument, so when no CN is present the
            // empty-string initial value is replaced rather than kept.
            StringUtils.TokenizeDN(attrCert.IssuerName).TryGetValue("CN", out issuer);
            return issuer;
        }

        public static string createTitle(AttachedAttributeCert attrCert)
        {
            string title = attrCert.Title;
            if (title != null && title.Equals("naturalPersonRepresentation")) {
                title = LocalizedString.Instance.natural_person_representation;
            }
            return string.Format("{0} - {1}: {2}",
                    title,
                    LocalizedString.Instance.verification_issued,
                    getIssuerString(attrCert));
        }
    }
}
