using System;
using System.ComponentModel;
using System.IO;
using System.Net;
using System.Security.Cryptography.X509Certificates;
using log4net;
using Dalbetec.Common;
using Dalbetec.Net.Http;

namespace Dalbetec.ArchivesClient.Protocol
{
    /// <summary>
    /// Az előarchívum feltöltő kliense: a fájlt multipart/form-data POST kéréssel küldi a
    /// feltöltési címre (a protokoll leírása a Http.HttpArchivesClient elején).
    /// </summary>
    public class HttpPreArchivesClient : IPreArchivesClient
    {
        private static readonly ILog log = LogManager.GetLogger(typeof(HttpPreArchivesClient));
        public const string FILE_FIELD_NAME = "uplTheFile";

        private string mUploadUrl;
        private X509Certificate2 mClientCertificate;

        /// <param name="uploadUrl">A feltöltési cím.</param>
        /// <param name="clientCertificate">TLS kliens tanúsítvány, vagy null.</param>
        public HttpPreArchivesClient(string uploadUrl, X509Certificate2 clientCertificate)
        {
            mUploadUrl = uploadUrl;
            mClientCertificate = clientCertificate;
            Timeout = 600;
        }

        /// <summary>
        /// Időkorlát másodpercben; 0 vagy kevesebb: nincs időkorlát.
        /// </summary>
        public int Timeout { get; set; }

        public void PostFile(FileInfo file, IAsyncOperation<ProgressChangedEventArgs> asyncOperation)
        {
            HttpWebRequest request = (HttpWebRequest)WebRequest.Create(mUploadUrl);
            if (mClientCertificate != null)
            {
                request.ClientCertificates.Add(mClientCertificate);
            }
            if (Timeout > 0)
            {
                request.Timeout = Timeout * 1000;
                request.ReadWriteTimeout = Timeout * 1000;
            }
            else
            {
                request.Timeout = System.Threading.Timeout.Infinite;
                request.ReadWriteTimeout = System.Threading.Timeout.Infinite;
            }
            // The body length is known in advance, so it is streamed instead of buffered.
            request.AllowWriteStreamBuffering = false;

            log.DebugFormat("POST {0} to {1}", file.FullName, mUploadUrl);
            using (MultipartFormRequest form = new MultipartFormRequest())
            {
                form.AddFilePart(FILE_FIELD_NAME, file);
                using (HttpWebResponse response = form.Post(request, asyncOperation))
                {
                    log.DebugFormat("Upload answered {0}", (int)response.StatusCode);
                }
            }
        }
    }
}
