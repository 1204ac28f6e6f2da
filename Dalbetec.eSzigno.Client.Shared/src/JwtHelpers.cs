using System;

namespace Dalbetec.eSzigno.Client.Shared
{
    /// <summary>
    /// Encoding of the parts of a JSON web token.
    /// </summary>
    public static class JwtHelpers
    {
        /// <summary>
        /// Base64url of RFC 7515: '+' and '/' become '-' and '_', the '=' padding is dropped.
        /// </summary>
        public static string Base64UrlEncode(byte[] input)
        {
            return Convert.ToBase64String(input).TrimEnd('=').Replace('+', '-').Replace('/', '_');
        }
    }
}
