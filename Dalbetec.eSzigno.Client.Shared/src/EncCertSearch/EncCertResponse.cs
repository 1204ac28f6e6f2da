/*
 * A data contract for a reply that carries one certificate. The pem_cert key fills Cert, which
 * PemCert can turn into an X509Certificate2.
 */
using System;
using System.Runtime.Serialization;

namespace Dalbetec.eSzigno.Client.Shared.EncCertSearch
{
    [DataContract]
    public class EncCertResponse
    {
        [DataMember(Name = "ver")]
        public string Version { set; get; }

        [DataMember(Name = "session")]
        public string Session { set; get; }

        [DataMember(Name = "func")]
        public string Function { set; get; }

        [DataMember(Name = "pem_cert")]
        public string Cert { set; get; }
    }
}
