/*
 * Two data contracts for a certificate search reply. The envelope holds the version, session,
 * function and an error string, plus an array of Result entries. Each Result gives the common
 * name, e-mail and DN of one match.
 */
using System;
using System.Runtime.Serialization;

namespace Dalbetec.eSzigno.Client.Shared.EncCertSearch
{
    /// <summary>
    /// The object corresponding to the CMSENC_SRV_RESULT_DATA
    /// </summary>
    [DataContract]
    public class EncCertSearchResponse
    {
        [DataMember(Name = "ver")]
        public string Version { set; get; }

        [DataMember(Name = "session")]
        public string Session { set; get; }

        [DataMember(Name = "func")]
        public string Function { set; get; }

        /// <summary>
        /// This is null when the reply has no results key, so check it before iterating.
        /// </summary>
        [DataMember(Name = "results")]
        public Result[] Results { set; get; }

        [DataMember(Name = "error")]
        public string Error { set; get; }
    }

    /// <summary>
    /// The object corresponding to the CMSENC_SRV_RESULT_CHUNK_
    /// </summary>
    [DataContract]
    public class Result
    {
        /// <summary>
        /// Result values are filled only from the keys cn, email and dn; any other key is ignored.
        /// </summary>
        [DataMember(Name = "cn")]
        public string CommonName { set; get; }

        [DataMember(Name = "email")]
        public string Email { set; get; }

        [DataMember(Name = "dn")]
        public string DN { set; get; }
    }
}
