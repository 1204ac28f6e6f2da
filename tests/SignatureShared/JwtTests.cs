using System;
using System.Text;
using Dalbetec.eSzigno.Client.Shared;
using Newtonsoft.Json.Linq;
using Xunit;

namespace Security.Tests.SignatureShared
{
    /// <summary>
    /// The parts of the token sent to the attribute-certificate service.
    /// </summary>
    public class JwtTests
    {
        private static byte[] FromBase64Url(string s)
        {
            s = s.Replace('-', '+').Replace('_', '/');
            return Convert.FromBase64String(s.PadRight(s.Length + (4 - s.Length % 4) % 4, '='));
        }

        [Fact]
        public void Base64UrlHasNoPaddingAndUrlAlphabet()
        {
            byte[] data = { 0xfb, 0xff, 0xfe, 0x01 };
            string encoded = JwtHelpers.Base64UrlEncode(data);
            Assert.Equal("-__-AQ", encoded);
            Assert.Equal(data, FromBase64Url(encoded));
        }

        [Fact]
        public void PayloadCarriesTimesAndStatement()
        {
            var payload = new JWTPayload(TimeSpan.FromMinutes(5), "aud", "iss", "sub", "st1", "c3RhdGVtZW50", TimeSpan.FromHours(1));
            JObject json = JObject.Parse(Encoding.UTF8.GetString(FromBase64Url(payload.ToBase64UrlEncoded())));
            Assert.Equal(300, (int)json["exp"] - (int)json["iat"]);
            Assert.Equal((int)json["iat"], (int)json["nbf"]);
            Assert.Equal(3600, (int)json["expected_refresh_token_expiration"]);
            Assert.Equal("st1", (string)json["statement_id"]);
            Assert.NotEqual(new JWTPayload(TimeSpan.Zero, "", "", "", "", "", TimeSpan.Zero).jti, payload.jti);
        }
    }
}
