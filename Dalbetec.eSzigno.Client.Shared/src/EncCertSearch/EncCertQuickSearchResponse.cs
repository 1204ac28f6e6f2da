/*
 * A data contract for a quick-search reply. The DataMember names map the short keys ver, session,
 * func and suggestions onto properties.
 */
using System;
using System.Runtime.Serialization;

namespace Dalbetec.eSzigno.Client.Shared.EncCertSearch
{
    [DataContract]
    public class EncCertQuickSearchResponse
    {
        [DataMember(Name = "ver")]
        public string Version { set; get; }

        [DataMember(Name = "session")]
        public string Session { set; get; }

        [DataMember(Name = "func")]
        public string Function { set; get; }

        /// <summary>
        /// This stays null when the reply has no suggestions key.
        /// </summary>
        [DataMember(Name = "suggestions")]
        public string[] Suggestions { set; get; }
    }
}
