using System;
using System.IO;
using System.Reflection;
using System.Runtime.Serialization.Json;
using Dalbetec.eSzigno.Client.Shared.Settings;
using log4net;

namespace Dalbetec.eSzigno.Client.Shared.EncCertSearch
{
    /// <summary>
    /// Asks the encryption-certificate directory (AdvancedSettings.EncCertSearchUrl) for the
    /// certificates of a name or e-mail address, and for one certificate by its subject DN. The
    /// service answers in JSON: func=search gives an EncCertSearchResponse, func=getcert an
    /// EncCertResponse with the PEM certificate.
    /// </summary>
    public class EncCertDataSearch
    {
        private static readonly ILog log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

        private readonly string mQuery;
        private readonly string mUrl;

        /// <param name="query">A name or e-mail address to search, or the DN of a certificate to fetch.</param>
        public EncCertDataSearch(string query)
        {
            mQuery = query;
            using (var settings = new AdvancedSettings(false))
            {
                mUrl = settings.EncCertSearchUrl;
            }
        }

        /// <summary>
        /// The certificates found for the name or address; the response's Error is set when the
        /// service refused.
        /// </summary>
        public EncCertSearchResponse Search()
        {
            return Request<EncCertSearchResponse>("search", "query");
        }

        /// <summary>
        /// The certificate of the DN, or null when it could not be fetched.
        /// </summary>
        public EncCertResponse GetCert()
        {
            try
            {
                EncCertResponse response = Request<EncCertResponse>("getcert", "dn");
                return (response != null && !String.IsNullOrEmpty(response.Cert)) ? response : null;
            }
            catch (Exception ex)
            {
                log.Error("Fetching the encryption certificate of " + mQuery + " failed", ex);
                return null;
            }
        }

        private T Request<T>(string function, string parameter)
        {
            string separator = mUrl.Contains("?") ? "&" : "?";
            var uri = new Uri(mUrl + separator + "func=" + function + "&" + parameter + "=" + Uri.EscapeDataString(mQuery ?? ""));
            using (MemoryStream stream = new HttpDownloader().Download(uri, false))
            {
                stream.Position = 0;
                return (T)new DataContractJsonSerializer(typeof(T)).ReadObject(stream);
            }
        }
    }
}
