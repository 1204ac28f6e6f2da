/*
 * Stand-in services: the keys of the services. The archive signs its acknowledgements with its
 * own key; the remote signing service signs for its (one) mobile user. Each key is made at the
 * first start and kept in <data>/keys as <name>.key (RSA XML) and <name>.cer (a self-signed DER
 * certificate; Mono has no CertificateRequest, so the certificate is encoded here).
 */
using System;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using System.Text;

namespace Services
{
    public class Keys
    {
        public const string ARCHIVE = "archive";
        public const string MOBILE = "mobile";

        public RSA ArchiveKey { get; private set; }
        public X509Certificate2 ArchiveCertificate { get; private set; }
        public RSA MobileKey { get; private set; }
        public X509Certificate2 MobileCertificate { get; private set; }

        public Keys(string dataDirectory)
        {
            string dir = Path.Combine(dataDirectory, "keys");
            Directory.CreateDirectory(dir);
            RSA key;
            ArchiveCertificate = Load(dir, ARCHIVE, "CN=Archívum (stand-in), O=Services", out key);
            ArchiveKey = key;
            MobileCertificate = Load(dir, MOBILE, "CN=Mobil Aláíró, E=mobil@example.org, O=Services", out key);
            MobileKey = key;
        }

        private static X509Certificate2 Load(string dir, string name, string subject, out RSA key)
        {
            string keyPath = Path.Combine(dir, name + ".key"), certPath = Path.Combine(dir, name + ".cer");
            RSACryptoServiceProvider rsa = new RSACryptoServiceProvider(2048);
            if (File.Exists(keyPath) && File.Exists(certPath))
            {
                rsa.FromXmlString(File.ReadAllText(keyPath));
            }
            else
            {
                File.WriteAllBytes(certPath, SelfSigned(rsa, subject));
                File.WriteAllText(keyPath, rsa.ToXmlString(true));
            }
            key = rsa;
            return new X509Certificate2(File.ReadAllBytes(certPath));
        }

        /// <summary>A PKCS#1 v1.5 RSA-SHA256 signature over an SHA-256 digest.</summary>
        public static byte[] SignHash(RSA key, byte[] sha256)
        {
            return key.SignHash(sha256, HashAlgorithmName.SHA256, RSASignaturePadding.Pkcs1);
        }

        private static byte[] SelfSigned(RSA key, string subject)
        {
            RSAParameters p = key.ExportParameters(false);
            byte[] name = new X500DistinguishedName(subject).RawData;
            byte[] serial = Guid.NewGuid().ToByteArray();
            serial[0] &= 0x7f;
            byte[] tbs = Der(0x30, Der(0xA0, Der(2, new byte[] { 2 })), Der(2, serial), RsaOid(11), name,
                Der(0x30, Time(-1), Time(3650)), name,
                Der(0x30, RsaOid(1), Der(3, new byte[] { 0 }, Der(0x30, Int(p.Modulus), Int(p.Exponent)))));
            byte[] signature = key.SignData(tbs, HashAlgorithmName.SHA256, RSASignaturePadding.Pkcs1);
            return Der(0x30, tbs, RsaOid(11), Der(3, new byte[] { 0 }, signature));
        }

        private static byte[] Der(int tag, params byte[][] parts)
        {
            byte[] body = parts.SelectMany(x => x).ToArray();
            int n = body.Length;
            byte[] length = n < 128 ? new[] { (byte)n } : n < 256 ? new byte[] { 0x81, (byte)n } : new byte[] { 0x82, (byte)(n >> 8), (byte)n };
            return new[] { (byte)tag }.Concat(length).Concat(body).ToArray();
        }

        private static byte[] Int(byte[] n)
        {
            return Der(2, n[0] < 0x80 ? new byte[0] : new byte[] { 0 }, n);
        }

        private static byte[] RsaOid(byte last)
        {
            return Der(0x30, Der(6, new byte[] { 42, 134, 72, 134, 247, 13, 1, 1, last }), new byte[] { 5, 0 });
        }

        private static byte[] Time(int days)
        {
            string utc = DateTime.UtcNow.AddDays(days).ToString("yyMMddHHmmss", System.Globalization.CultureInfo.InvariantCulture) + "Z";
            return Der(0x17, Encoding.ASCII.GetBytes(utc));
        }
    }
}
