/*
 * Adds a newly generated self-signed certificate to the current user's TrustedPeople store through
 * the library's store wrapper. It finds the certificate by issuer and serial and by predicate,
 * then removes it. The certificate is assembled as DER by hand: Der wraps content in a tag and
 * length, and Int, Oid and Time build on Der.
 */
using System;
using System.Linq;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using System.Text;
using Dalbetec.OperatingSystem.Security.Cryptography.X509;
using Xunit;
using X509Store = Dalbetec.OperatingSystem.Security.Cryptography.X509.X509Store;

namespace Security.Tests.Libraries
{
    public class X509StoreTests
    {
        static byte[] Der(int tag, params byte[][] parts)
        {
            byte[] body = parts.SelectMany(p => p).ToArray();
            int n = body.Length;
            // Lengths under 128 use the short form. Longer ones use 0x82 followed by two
            // big-endian bytes: a 300-byte body gets 82 01 2C. This form caps a body at 65535
            // bytes.
            byte[] length = n < 128 ? new[] { (byte)n } : new byte[] { 0x82, (byte)(n >> 8), (byte)n };
            return new[] { (byte)tag }.Concat(length).Concat(body).ToArray();
        }

        /// <summary>
        /// DER integers are signed, so a zero byte is prepended when the top bit is set. A GUID
        /// whose first byte is 0x9A becomes 17 content bytes.
        /// </summary>
        static byte[] Int(byte[] n) => Der(2, n[0] < 0x80 ? new byte[0] : new byte[] { 0 }, n);

        static byte[] Oid(params byte[] last) => Der(0x30, Der(6, new byte[] { 42, 134, 72, 134, 247, 13, 1, 1 }, last), new byte[] { 5, 0 });

        /// <summary>
        /// UTCTime text in UTC. Time(-1) and Time(1) make the certificate valid from a day before
        /// now to a day after.
        /// </summary>
        static byte[] Time(int days) => Der(0x17, Encoding.ASCII.GetBytes(DateTime.UtcNow.AddDays(days).ToString("yyMMddHHmmss") + "Z"));

        /// <summary>
        /// Self-signed RSA certificate built by hand: Mono has no CertificateRequest.
        /// </summary>
        static X509Certificate2 CreateCertificate(string subject)
        {
            using (RSA key = RSA.Create())
            {
                RSAParameters p = key.ExportParameters(false);
                byte[] name = new X500DistinguishedName(subject).RawData;
                // Builds the to-be-signed body: version, a GUID serial, the signature algorithm,
                // issuer, validity, and a subject equal to the issuer. It ends with the public key
                // as a bit string with zero unused bits, wrapping modulus and exponent. Oid(11) is
                // repeated in the outer certificate because the two algorithm fields must agree.
                byte[] tbs = Der(0x30, Der(0xA0, Der(2, new byte[] { 2 })), Int(Guid.NewGuid().ToByteArray()), Oid(11), name,
                    Der(0x30, Time(-1), Time(1)), name,
                    Der(0x30, Oid(1), Der(3, new byte[] { 0 }, Der(0x30, Int(p.Modulus), Int(p.Exponent)))));
                // Signed with the same key whose public half is embedded above, using SHA-256 with
                // PKCS#1 padding.
                byte[] signature = key.SignData(tbs, HashAlgorithmName.SHA256, RSASignaturePadding.Pkcs1);
                return new X509Certificate2(Der(0x30, tbs, Oid(11), Der(3, new byte[] { 0 }, signature)));
            }
        }

        [Fact]
        public void OpenedStoreAddsFindsAndRemovesACertificate()
        {
            X509Certificate2 cert = CreateCertificate("CN=Security.Tests " + Guid.NewGuid());
            // Matching on thumbprint singles out this certificate among whatever else the user's
            // store already holds.
            Predicate<X509Certificate2> same = c => c.Thumbprint == cert.Thumbprint;

            // TrustedPeople: a store the product itself never opens.
            using (IX509Store store = X509Store.Open(StoreName.TrustedPeople, StoreLocation.CurrentUser, OpenFlags.ReadWrite, null))
            {
                store.Add(cert);
                // Removal runs in finally, so a failing assertion does not leave the certificate
                // in the user's store.
                try
                {
                    Assert.Equal(cert.Thumbprint, store.Find(cert.IssuerName.RawData, cert.GetSerialNumber())?.Thumbprint);
                    // A wrong serial under the same issuer must find nothing.
                    Assert.Null(store.Find(cert.IssuerName.RawData, new byte[] { 1, 2, 3 }));
                    Assert.Single(store.FindAll(same));
                }
                finally
                {
                    store.Remove(cert);
                }
                Assert.Empty(store.FindAll(same));
            }
        }
    }
}
