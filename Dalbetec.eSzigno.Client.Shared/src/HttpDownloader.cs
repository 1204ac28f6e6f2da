/*
 * Performs HTTP GET, form POST and multipart file uploads, and looks up redirect targets,
 * returning each successful body as an in-memory stream positioned at the start. Every call goes
 * through CreateRequest, which applies TLS 1.2, this instance's cookie container, a user agent,
 * and proxy and timeout values from ConnectionSettings. On request it also attaches a callback
 * that requires the server chain to end at one of a fixed set of root key identifiers.
 * CreateResponse reads the reply, rejects any status other than 200 and records the content type
 * and length for the accessors. Because the cookie container belongs to the instance, cookies set
 * by one response are sent on later requests from the same object.
 */
using System;
using System.IO;
using System.Net;
using System.Web;
using System.Text;
using System.Collections.Specialized;
using System.Reflection;
using System.Security.Cryptography.X509Certificates;
using log4net;
using System.Collections.Generic;
using Dalbetec.eSzigno.Client.Shared.Settings;
using System.Net.Security;

namespace Dalbetec.eSzigno.Client.Shared
{
    public class HttpDownloader
    {
        static readonly ILog log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

        /// <summary>
        /// Lowercase hex Subject Key Identifiers of accepted root certificates, each mapped to a
        /// display name; ValidateServerCertificate checks only the keys.
        /// </summary>
        public static readonly Dictionary<string, string> DalbetecRootSKIs = new Dictionary<string, string>() {
            { "87111508d1aac1780cb1afcec6c990efbf3004c0", "e-Szigno Root CA 2017" },
            { "732a9e5b4708fedd4074b0781df85fbf8885a7ac", "e-Szigno Root CA 2024" },
            { "598402625a4678f55ddc8f0a102823dcd5d6fb45", "e-Szigno TLS Root CA 2023" },
            { "9bb1a3e2d98f13d7266a2267ca83cc2f50577765", "e-Szigno TLS Root CA 2024" },
            { "cb0fc6df4243cc3dcbb54823a11a7aa62abb3468", "Dalbetec e-Szigno Root CA 2009" },
            { "7cf1e22ec649b10378c920ade01c9cc44bc97fec", "e-Szigno RSA TLS Root CA 2025" }
        };

        /// <summary>
        /// Set by each successful CreateResponse, so it reflects only the latest success; a failed
        /// request leaves the previous value in place.
        /// </summary>
        string mResponseContentType;
        /// <summary>
        /// WebResponse reports -1 here when the server sends no Content-Length.
        /// </summary>
        long mResponseContentLength;
        /// <summary>
        /// Shared by every request this instance creates, so cookies persist across Download,
        /// UploadFiles and GetRedirectUri calls.
        /// </summary>
        CookieContainer mCookieContainer;

        #region HttpDownloader

        public HttpDownloader()
        {
            mCookieContainer = new CookieContainer();
        }

        #endregion

        #region Download

        /// <summary>
        /// Plain GET without the root check; passing null as post data selects the string overload.
        /// </summary>
        public MemoryStream Download(Uri uri, bool useCache = true)
        {
            return Download(uri, null, useCache);
        }

        /// <summary>
        /// GET whose server chain must end at a listed root; the content type has no effect because
        /// no body is sent.
        /// </summary>
        public MemoryStream Download(Uri uri, bool dalbetecSSLVerification, bool useCache = true)
        {
            return Download(uri, null, useCache, "application/x-www-form-urlencoded", dalbetecSSLVerification);
        }

        /// <summary>
        /// Sends a POST when postData is non-null and a GET otherwise, and returns the body through
        /// CreateResponse. Any failure, whether building the request, writing the body or a non-200
        /// reply, is rethrown as HttpException with the original message and the first exception as
        /// inner.
        /// </summary>
        public MemoryStream Download(Uri uri, string postData, bool useCache = true, string contentType = "application/x-www-form-urlencoded", bool dalbetecSSLVerification = false)
        {
            try
            {
                WebRequest request = CreateRequest(uri, dalbetecSSLVerification);

                if (!useCache)
                {
                    // NoCacheNoStore bypasses any cache and stores nothing from the response.
                    System.Net.Cache.HttpRequestCachePolicy policy = new System.Net.Cache.HttpRequestCachePolicy(System.Net.Cache.HttpRequestCacheLevel.NoCacheNoStore);
                    request.CachePolicy = policy;
                }

                if (postData != null)
                {
                    // ContentLength must equal the encoded byte count; ASCII gives one byte per
                    // character, so "a=1&b=2" sends 7 bytes.
                    byte[] data = ASCIIEncoding.ASCII.GetBytes(postData);

                    request.Method = "POST";
                    request.ContentType = contentType;
                    request.ContentLength = data.Length;

                    using (Stream stream = request.GetRequestStream())
                    {
                        stream.Write(data, 0, data.Length);
                    }
                }

                return CreateResponse(request);
            }
            catch (Exception exception)
            {
                throw new HttpException(exception.Message, exception);
            }
        }

        /// <summary>
        /// Builds the whole multipart/form-data body in memory, text fields first and then one part
        /// per file path, so ContentLength is known before the request stream opens. Unlike
        /// Download, failures surface as their original exception types, and the root check is
        /// never attached.
        /// </summary>
        public MemoryStream UploadFiles(Uri uri, string[] files, System.Collections.Specialized.NameValueCollection formFields = null)
        {
            log.Debug("Send data to " + uri.ToString());

            // The current tick count in hex makes the boundary change between calls; the server
            // splits parts on it, so it must not occur inside any part's content.
            string boundary = "----------------------------" + DateTime.Now.Ticks.ToString("x");

            byte[] beginBoundary = System.Text.Encoding.ASCII.GetBytes("\r\n--" + boundary + "\r\n");
            byte[] endBoundary = System.Text.Encoding.ASCII.GetBytes("\r\n--" + boundary + "--");


            // Each field part carries its own leading boundary, so the loop below needs no
            // separate beginBoundary write for fields.
            string formItemTemplate = "\r\n--" + boundary + "\r\n" +
                                        "Content-Disposition: form-data; name=\"{0}\";\r\n\r\n{1}";

            HttpWebRequest request = (HttpWebRequest)CreateRequest(uri);

            request.ContentType = "multipart/form-data; boundary=" + boundary;
            request.Method = "POST";
            request.KeepAlive = true;

            MemoryStream requestStream = new MemoryStream();

            if (formFields != null)
            {
                log.Debug("Form items:");

                // Values are UTF-8 encoded and written unchanged; logging each formatted item puts
                // field values into the debug log.
                foreach (string key in formFields.Keys)
                {
                    string formItem = string.Format(formItemTemplate, key, formFields[key]);

                    log.Debug(formItem);

                    byte[] formItemBytes = System.Text.Encoding.UTF8.GetBytes(formItem);
                    requestStream.Write(formItemBytes, 0, formItemBytes.Length);
                }
            }

            string headerTemplate = "Content-Disposition: form-data; name=\"{0}\"; filename=\"{1}\"\r\n" +
                                        "Content-Type: application/octet-stream\r\n\r\n";

            if (files != null)
            {
                for (int i = 0; i < files.Length; i++)
                {
                    requestStream.Write(beginBoundary, 0, beginBoundary.Length);

                    // Every file goes under the same field name, and the filename parameter is the
                    // path exactly as passed in.
                    string header = string.Format(headerTemplate, "uplTheFile", files[i]);
                    byte[] headerBytes = System.Text.Encoding.UTF8.GetBytes(header);
                    requestStream.Write(headerBytes, 0, headerBytes.Length);

                    using (FileStream fileStream = new FileStream(files[i], FileMode.Open, FileAccess.Read))
                    {
                        // Copies the file in 1 KB chunks into the in-memory body, so the whole
                        // upload is held in memory at once.
                        byte[] buffer = new byte[1024];
                        int bytesRead = 0;
                        while ((bytesRead = fileStream.Read(buffer, 0, buffer.Length)) != 0)
                        {
                            requestStream.Write(buffer, 0, bytesRead);
                        }
                    }
                }
            }

            // The closing boundary ends with "--" to mark the last part, and it is written even
            // when there are no fields or files.
            requestStream.Write(endBoundary, 0, endBoundary.Length);
            request.ContentLength = requestStream.Length;

            // The buffered body is rewound and copied into one array, then sent in a single write.
            using (Stream stream = request.GetRequestStream())
            {
                requestStream.Position = 0;
                byte[] tempBuffer = new byte[requestStream.Length];
                requestStream.Read(tempBuffer, 0, tempBuffer.Length);
                requestStream.Close();

                stream.Write(tempBuffer, 0, tempBuffer.Length);
            }

            return CreateResponse(request);


        }

        public Uri GetRedirectUri(Uri requestUri)
        {
            HttpWebRequest request = (HttpWebRequest)CreateRequest(requestUri);

            request.AllowAutoRedirect = false;

            using (HttpWebResponse response = (HttpWebResponse)request.GetResponse())
            {
                log.Debug("HttpResponse status code: " + response.StatusCode.ToString());
                log.Debug("HttpResponse content type: " + response.ContentType);

                string redirectLocation = response.Headers["Location"];

                if (!string.IsNullOrEmpty(redirectLocation))
                {
                    log.Debug("Location header found in the response: " + redirectLocation);
                    return new Uri(requestUri, redirectLocation);
                }

                log.Error("Location header not found in the response. Return responseUri.");
                return response.ResponseUri;
            }
        }

        /// <summary>
        /// Blocks for the reply and requires status 200. GetResponse already throws WebException
        /// for error statuses, so this check catches other codes that arrive without an exception,
        /// such as 201 or 204, logging their body before throwing with the status description.
        /// </summary>
        private MemoryStream CreateResponse(WebRequest request)
        {
            using (WebResponse response = request.GetResponse())
            {
                HttpWebResponse httpWebResponse = (HttpWebResponse)response;
                log.Debug("HttpResponse status code: " + httpWebResponse.StatusCode.ToString());
                log.Debug("HttpResponse content type: " + httpWebResponse.ContentType);

                if (HttpStatusCode.OK != httpWebResponse.StatusCode)
                {
                    using (StreamReader reader = new StreamReader(response.GetResponseStream()))
                    {
                        var data = reader.ReadToEnd();;

                        log.Debug("HttpResponse:");
                        log.Debug(data);
                    }
                    
                    throw new WebException(httpWebResponse.StatusDescription);
                }

                mResponseContentType = response.ContentType;
                mResponseContentLength = response.ContentLength;

                MemoryStream resultStream = new MemoryStream();
                // The body is copied out before the response is disposed, so the returned stream
                // stays readable afterwards; Position is reset so callers read from the start.
                response.GetResponseStream().CopyTo(resultStream);

                resultStream.Position = 0;
                return resultStream;
            }
        }

        #endregion


        #region CreateRequest

        /// <summary>
        /// Assigning ServicePointManager.SecurityProtocol changes a process-wide default, so TLS
        /// 1.2 applies to every later connection in the process, not only this request.
        /// </summary>
        private WebRequest CreateRequest(Uri requestUri, bool dalbetecSSLVerification = false)
        {
            log.Debug("Request URI (original): " + requestUri.OriginalString);
            ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls12;

            HttpWebRequest request = (HttpWebRequest)WebRequest.Create(requestUri);

            if (dalbetecSSLVerification)
            {
                // This per-request callback replaces default validation for this request only, and
                // ValidateServerCertificate still requires no policy errors.
                request.ServerCertificateValidationCallback = new RemoteCertificateValidationCallback(ValidateServerCertificate);
            }

            // DefaultCredentials sends the current security context to servers that ask for
            // integrated authentication.
            request.Credentials = System.Net.CredentialCache.DefaultCredentials;
            request.CookieContainer = mCookieContainer;
            // The version comes from eszigno3.exe in the executing assembly's directory; if that
            // file is absent, GetVersionInfo throws FileNotFoundException and request creation
            // fails.
            request.UserAgent = "DALBETEC e-Szigno Client " + System.Diagnostics.FileVersionInfo.GetVersionInfo(Path.Combine(Path.GetDirectoryName(System.Reflection.Assembly.GetExecutingAssembly().Location), "eszigno3.exe")).FileVersion;

            using (ConnectionSettings connSettings = new ConnectionSettings(true))
            {
                // A proxy is set only when it is enabled and a host is configured; otherwise the
                // request keeps its default proxy.
                if (connSettings.HTTPUseProxy && !string.IsNullOrEmpty(connSettings.HTTPProxy))
                {
                    WebProxy proxy = new WebProxy(connSettings.HTTPProxy, connSettings.HTTPProxyPort);
                    proxy.BypassProxyOnLocal = connSettings.HTTPBypassProxyForLan;

                    if (!string.IsNullOrEmpty(connSettings.HTTPProxyUser))
                    {
                        proxy.Credentials = new NetworkCredential(connSettings.HTTPProxyUser, connSettings.HTTPProxyPwd);
                    }

                    request.Proxy = proxy;
                    log.Debug("Using proxy created from registry settings");
                }

                // HTTPTimeOut is in seconds and Timeout is in milliseconds, so a setting of 30
                // gives 30000; zero or negative falls back to the default constant.
                if (connSettings.HTTPTimeOut > 0)
                {
                    request.Timeout = connSettings.HTTPTimeOut * 1000;
                }
                else
                {
                    request.Timeout = ConnectionSettings.DEFAULT_HTTPTIMEOUT * 1000;
                }
            }
            if (request.Proxy != null)
            {
                // GetProxy returns the request URI itself when the proxy is bypassed for it, and
                // the comparison uses that to log a direct connection.
                Uri proxyUri = request.Proxy.GetProxy(requestUri);

                if (proxyUri == requestUri)
                {
                    log.Info(string.Format("No proxy for {0}", requestUri));
                }
                else
                {
                    log.Info(string.Format("Proxy for {0} is {1}", requestUri, proxyUri));
                }
            }
            return request;
        }

        /// <summary>
        /// Accepts the connection only if the chain's root is listed and the standard checks
        /// reported no errors; a listed root alone is not enough. The last chain element is the
        /// root, and its identifier is lowercased before lookup because the extension reports
        /// uppercase hex. With a null chain, only sslPolicyErrors decides.
        /// </summary>
        static bool ValidateServerCertificate(object sender, X509Certificate certificate, X509Chain chain, SslPolicyErrors sslPolicyErrors)
        {
            if (chain != null)
            {
                X509Certificate2 chainRoot = chain.ChainElements[chain.ChainElements.Count - 1].Certificate;

                string SKI = GetSubjectKeyIdentifier(chainRoot);

                log.Info("Root Certificate subject: " + chainRoot.Subject + " SKI: " + SKI);

                if (SKI == null || !DalbetecRootSKIs.ContainsKey(SKI.ToLower()))
                {
                    log.Error("SSL root certificate validation failed. Dalbetec root SKI list does not contain this SKI: " + SKI);

                    return false;
                }
            }

            return sslPolicyErrors == SslPolicyErrors.None;
        }

        static string GetSubjectKeyIdentifier(X509Certificate2 cert)
        {
            X509ExtensionEnumerator enumerator = cert.Extensions.GetEnumerator();

            while (enumerator.MoveNext())
            {
                X509Extension extension = enumerator.Current;

                if (extension.Oid != null && extension.Oid.Value == "2.5.29.14")
                {
                    return ((X509SubjectKeyIdentifierExtension)extension).SubjectKeyIdentifier;
                }
            }

            return "";
        }

        #endregion

        #region Accessors

        public string ResponseContentType
        {
            get { return mResponseContentType; }
        }

        public long ResponseContentLength
        {
            get { return mResponseContentLength; }
        }

        /// <summary>
        /// Exposed so callers can read or add cookies that later requests from this instance will
        /// send.
        /// </summary>
        public CookieContainer CookieContainer
        {
            get { return mCookieContainer; }
        }

        #endregion

    }
}
