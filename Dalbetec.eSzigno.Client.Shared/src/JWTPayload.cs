/*
 * Builds a JWT claim set stamped with the current UTC time and a fresh random jti, then serializes
 * it to base64url JSON the same way JWTHeader does.
 */
using Dalbetec.eSzigno.Client.Shared;
using Newtonsoft.Json;
using System;
using System.Text;

namespace Dalbetec.eSzigno.Client.Shared
{
    public class JWTPayload
    {
        public int exp { get; set; }
        public int iat { get; set; }
        public int nbf { get; set; }
        public string jti { get; set; }
        public string aud { get; set; }
        public string iss { get; set; }
        public string sub { get; set; }
        public string statement_id { get; set; }
        public string statement { get; set; }
        public int expected_refresh_token_expiration { get; set; }
        public JWTPayload(TimeSpan exp, string aud, string iss, string sub, string statement_id, string statement, TimeSpan expectedRefreshTokenExpiration)
        {
            // Seconds since the Unix epoch go into both iat and nbf, and exp adds the lifetime:
            // 1,700,000,000 plus a 10-minute TimeSpan gives exp 1,700,000,600.
            var currentTime = (long)(DateTime.UtcNow - new DateTime(1970, 1, 1)).TotalSeconds;
            this.iat = (int)currentTime;
            this.nbf = (int)currentTime;
            this.exp = (int)(currentTime + exp.TotalSeconds);
            this.jti = Guid.NewGuid().ToString();
            this.aud = aud;
            this.iss = iss;
            this.sub = sub;
            this.statement_id = statement_id;
            this.statement = statement;  
            // Stored as a duration in whole seconds rather than an absolute time, so two hours
            // becomes 7200 and fractional seconds are truncated.
            this.expected_refresh_token_expiration = (int)expectedRefreshTokenExpiration.TotalSeconds;
        }

        public string ToBase64UrlEncoded()
        {
            var jsonData = JsonConvert.SerializeObject(this);
            return JwtHelpers.Base64UrlEncode(System.Text.Encoding.UTF8.GetBytes(jsonData));
        }
    }
}
