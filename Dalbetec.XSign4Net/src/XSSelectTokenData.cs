/*
 * Settable bag for token-selection input; the empty constructor sets nothing, so strings start
 * null and tokenType at its zero value.
 */
namespace Dalbetec.XSign4Net
{
    public class XSSelectTokenData
    {
        public XSSelectTokenData()
        {
        }

        public string atpUrl { get; set; }

        public string atpClientId { get; set; }

        public string atpClientSecret { get; set; }

        public string atpName { get; set; }

        public string tokenData { get; set; }

        public XSSelectTokenType tokenType { get; set; }

    }
}
