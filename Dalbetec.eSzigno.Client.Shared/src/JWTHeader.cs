/*
 * Holds a JWT header with a fixed typ and caller-set alg and x5c; ToBase64UrlEncoded serializes it
 * to JSON, encodes that as UTF-8, then base64url-encodes it.
 */
using System.Collections.Generic;
using Newtonsoft.Json;
using System.Text;
using log4net;

namespace Dalbetec.eSzigno.Client.Shared
{
    public class JWTHeader
    {
        public string typ { get; } = "JWT";
        public string alg { get; set; } 
        public List<string> x5c { get; set; }

        public string ToBase64UrlEncoded()
        {
            var jsonData = JsonConvert.SerializeObject(this);
            return JwtHelpers.Base64UrlEncode(System.Text.Encoding.UTF8.GetBytes(jsonData));
        }
    }
}
