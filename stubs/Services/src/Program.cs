/*
 * Stand-in for the servers the e-archive client (016) and the e-signature client (003/010) talk
 * to, on 127.0.0.1: the archive service (upload, catalog, file and acknowledgement download, the
 * acknowledgement mailed into its POP3 box), the certificate-list page, the client and schema
 * update files, the online send target, the encryption-certificate search, the remote (mobile)
 * signing service, the company information service and the registration server, which always
 * refuses.
 *
 *   mono Services.exe [--port 8480] [--pop3-port 8110] [--user archiv] [--password titok] [--data DIR]
 *                     [--account-cert FILE]   the archive account's certificate (DER or PEM), for
 *                                             which downloads are encrypted besides the signers
 *   mono Services.exe --set-settings [same options]   writes the programs' HKCU settings and exits
 */
using System;
using System.IO;
using System.Security.Cryptography;
using System.Text;
using System.Threading;
using Microsoft.Win32;

namespace Services
{
    public class ServiceOptions
    {
        public int Port = 8480;
        public int Pop3Port = 8110;
        public string User = "archiv";
        public string Password = "titok";
        public string DataDirectory = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "Services");
        public bool SetSettings;
        public string AccountCertificate;

        public string BaseUrl { get { return "http://127.0.0.1:" + Port + "/"; } }

        public static ServiceOptions Parse(string[] args)
        {
            ServiceOptions o = new ServiceOptions();
            for (int i = 0; i < args.Length; i++)
            {
                string value = i + 1 < args.Length ? args[i + 1] : null;
                switch (args[i])
                {
                    case "--port": o.Port = int.Parse(value); i++; break;
                    case "--pop3-port": o.Pop3Port = int.Parse(value); i++; break;
                    case "--user": o.User = value; i++; break;
                    case "--password": o.Password = value; i++; break;
                    case "--data": o.DataDirectory = Path.GetFullPath(value); i++; break;
                    case "--set-settings": o.SetSettings = true; break;
                    case "--account-cert": o.AccountCertificate = Path.GetFullPath(value); i++; break;
                    default: throw new ArgumentException("Unknown option: " + args[i]);
                }
            }
            return o;
        }
    }

    /// <summary>The running services: the HTTP server and the POP3 box.</summary>
    public class ServiceHost : IDisposable
    {
        public ServiceOptions Options { get; private set; }
        public Mailbox Mailbox { get; private set; }
        public Archive Archive { get; private set; }
        public Keys Keys { get; private set; }
        private HttpServer mHttp;
        private Pop3Server mPop3;

        public static ServiceHost Start(ServiceOptions options)
        {
            ServiceHost host = new ServiceHost { Options = options };
            Directory.CreateDirectory(options.DataDirectory);
            host.Keys = new Keys(options.DataDirectory);
            host.Mailbox = new Mailbox(Path.Combine(options.DataDirectory, "mailbox"));
            host.Archive = new Archive(Path.Combine(options.DataDirectory, "archive"), host.Keys, host.Mailbox, options.User,
                options.AccountCertificate == null ? null : new System.Security.Cryptography.X509Certificates.X509Certificate2(options.AccountCertificate));
            host.mPop3 = new Pop3Server(options.Pop3Port, options.User, options.Password, host.Mailbox);
            host.mHttp = new HttpServer(options, host.Archive, host.Keys);
            return host;
        }

        public void Dispose()
        {
            mHttp.Dispose();
            mPop3.Dispose();
        }
    }

    public static class Program
    {
        public static int Main(string[] args)
        {
            ServiceOptions options;
            try
            {
                options = ServiceOptions.Parse(args);
            }
            catch (Exception e)
            {
                Console.Error.WriteLine(e.Message);
                Console.Error.WriteLine("Usage: Services.exe [--port N] [--pop3-port N] [--user U] [--password P] [--data DIR] [--account-cert FILE] [--set-settings]");
                return 2;
            }
            if (options.SetSettings)
            {
                WriteSettings(options);
                Console.WriteLine("Settings of both programs point at " + options.BaseUrl + " and POP3 127.0.0.1:" + options.Pop3Port);
                return 0;
            }
            using (ServiceHost host = ServiceHost.Start(options))
            {
                Console.WriteLine("Services on " + options.BaseUrl + ", POP3 on 127.0.0.1:" + options.Pop3Port + ", data in " + options.DataDirectory);
                ManualResetEvent stop = new ManualResetEvent(false);
                Console.CancelKeyPress += (s, e) => { e.Cancel = true; stop.Set(); };
                stop.WaitOne();
            }
            return 0;
        }

        /// <summary>
        /// The registry values (Mono's HKCU store) through which the programs find these services.
        /// </summary>
        public static void WriteSettings(ServiceOptions o)
        {
            string url = o.BaseUrl;
            using (RegistryKey key = Registry.CurrentUser.CreateSubKey(@"SOFTWARE\Dalbetec\e-Archivum\1.0"))
            {
                key.SetValue("FenlevelArchivesUploadUrl", url + "submit", RegistryValueKind.String);
                key.SetValue("FenlevelArchivesServerUrl", url.TrimEnd('/'), RegistryValueKind.String);
                key.SetValue("CertUpdateUrl", url, RegistryValueKind.String);
                key.SetValue("FenlevelArchivesPop3Server", "127.0.0.1", RegistryValueKind.String);
                key.SetValue("Pop3Port", o.Pop3Port, RegistryValueKind.DWord);
                key.SetValue("Pop3UserName", o.User, RegistryValueKind.String);
                // As Pop3ServerRegistryKeys.Password stores it.
                key.SetValue("Pop3Password", ProtectedData.Protect(Encoding.UTF8.GetBytes(o.Password),
                    Encoding.UTF8.GetBytes("e-Archivum Kliens"), DataProtectionScope.CurrentUser), RegistryValueKind.Binary);
                // The acknowledgement folder (its settings page cannot be saved with these addresses), unless one is set.
                if (key.GetValue("AckDestDir") == null)
                    key.SetValue("AckDestDir", Directory.CreateDirectory(Path.Combine(o.DataDirectory, "acknowledgements")).FullName, RegistryValueKind.String);
            }
            using (RegistryKey key = Registry.CurrentUser.CreateSubKey(@"SOFTWARE\Dalbetec\e-Szigno\3.0"))
            {
                key.SetValue("ArchiveURL", url + "submit", RegistryValueKind.String);
                key.SetValue("DefaultPostURLs", url + "send", RegistryValueKind.String);
                key.SetValue("ClientUpdaterVersionUrl2", url + "update/client/version", RegistryValueKind.String);
                key.SetValue("ClientUpdaterInstallerUrl2", url + "update/client/installer", RegistryValueKind.String);
                key.SetValue("SchemaVersionUrl", url + "update/schema/version", RegistryValueKind.String);
                key.SetValue("EncCertSearchUrl", url + "certsearch", RegistryValueKind.String);
                key.SetValue("ESignProviderAuth", url + "esign/", RegistryValueKind.String);
                key.SetValue("AutoRegURLDotNet", url + "registration", RegistryValueKind.String);
                key.SetValue("CeginfoURL", url + "ceginfo?key=", RegistryValueKind.String);
            }
            using (RegistryKey key = Registry.CurrentUser.CreateSubKey(@"Software\Dalbetec\eszigno3\Statistic"))
            {
                key.SetValue("Address", url + "statistics/report.php", RegistryValueKind.String);
            }
        }
    }
}
