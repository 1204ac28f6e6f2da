using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Net;
using System.Net.Sockets;
using Dalbetec.eSzigno.Client.Shared;
using Dalbetec.eSzigno.Client.Shared.EncCertSearch;
using Dalbetec.eSzigno.Client.Shared.Updater;
using Microsoft.Win32;
using Services;
using Xunit;

namespace Security.Tests.Services
{
    /// <summary>
    /// The e-signature client's own update workers, encryption-certificate search and registration
    /// against the services stand-in, reached through the settings those classes read.
    /// </summary>
    public class SignatureClientServicesTests : IDisposable
    {
        const string KEY = @"SOFTWARE\Dalbetec\e-Szigno\3.0";
        static readonly string[] VALUES = { "ClientUpdaterVersionUrl2", "SchemaVersionUrl", "LastSchemaUpdate", "EncCertSearchUrl" };

        readonly string mDir = Path.Combine(Path.GetTempPath(), "services-esz-" + Guid.NewGuid().ToString("N"));
        readonly Dictionary<string, object> mSaved = new Dictionary<string, object>();

        public SignatureClientServicesTests()
        {
            Directory.CreateDirectory(mDir);
            using (RegistryKey key = Registry.CurrentUser.CreateSubKey(KEY))
            {
                foreach (string name in VALUES) mSaved[name] = key.GetValue(name);
            }
        }

        public void Dispose()
        {
            using (RegistryKey key = Registry.CurrentUser.CreateSubKey(KEY))
            {
                foreach (var saved in mSaved)
                {
                    if (saved.Value == null) key.DeleteValue(saved.Key, false);
                    else key.SetValue(saved.Key, saved.Value);
                }
            }
            Directory.Delete(mDir, true);
        }

        static int FreePort()
        {
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            int port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            return port;
        }

        [Fact]
        public void UpdatesCertificateSearchAndRegistrationAnswerTheClient()
        {
            var options = new ServiceOptions { Port = FreePort(), Pop3Port = FreePort(), DataDirectory = Path.Combine(mDir, "server") };
            using (ServiceHost host = ServiceHost.Start(options))
            {
                string updates = Path.Combine(options.DataDirectory, "updates");
                File.WriteAllText(Path.Combine(updates, "client", "eszigno-3.3.5.0.msi"), "régi");
                File.WriteAllText(Path.Combine(updates, "client", "eszigno-3.10.0.0.msi"), "új");
                using (RegistryKey key = Registry.CurrentUser.CreateSubKey(KEY))
                {
                    key.SetValue("ClientUpdaterVersionUrl2", options.BaseUrl + "update/client/version");
                    key.SetValue("SchemaVersionUrl", options.BaseUrl + "update/schema/version");
                    key.SetValue("LastSchemaUpdate", 5, RegistryValueKind.DWord);
                    key.SetValue("EncCertSearchUrl", options.BaseUrl + "certsearch");
                }

                var client = new ClientVersionControl(new Version(3, 3, 0, 0));
                client.UpdateVersion();
                Assert.Equal(new Version(3, 10, 0, 0), client.NewVersion);

                // No schema set yet: nothing newer, and the check the start makes does not fail.
                var none = new SchemaVersionControl();
                none.UpdateVersion();
                Assert.False(none.SchemaHasUpdate);
                using (ZipArchive zip = ZipFile.Open(Path.Combine(updates, "schema", "cegnyomtatvany-7.zip"), ZipArchiveMode.Create))
                {
                    using (var w = new StreamWriter(zip.CreateEntry("xsd/ceg.xsd").Open())) w.Write("<schema/>");
                    using (var w = new StreamWriter(zip.CreateEntry("readme.txt").Open())) w.Write("séma");
                }
                var schema = new SchemaVersionControl();
                schema.UpdateVersion();
                Assert.Equal(7, schema.NewVersion);
                Assert.True(schema.SchemaHasUpdate);

                EncCertSearchResponse found = new EncCertDataSearch("MOBIL@").Search();
                Result hit = Assert.Single(found.Results);
                Assert.Equal("mobil@example.org", hit.Email);
                Assert.Empty(new EncCertDataSearch("senki").Search().Results);
                EncCertResponse cert = new EncCertDataSearch(hit.DN).GetCert();
                Assert.Equal(host.Keys.MobileCertificate.Thumbprint, new PemCert(cert.Cert).Certificate.Thumbprint);
                Assert.Null(new EncCertDataSearch("CN=Senki").GetCert());

                // The registration server refuses every key.
                Exception refused = Assert.ThrowsAny<Exception>(() => new RegistrationWithGUIRegKey().Register("AAAA-BBBB", new Uri(options.BaseUrl + "registration")));
                Assert.Equal(HttpStatusCode.Forbidden, ((HttpWebResponse)FindWebException(refused).Response).StatusCode);
            }
        }

        static WebException FindWebException(Exception e)
        {
            for (; e != null; e = e.InnerException)
            {
                if (e is WebException) return (WebException)e;
            }
            throw new Xunit.Sdk.XunitException("no WebException");
        }
    }
}
