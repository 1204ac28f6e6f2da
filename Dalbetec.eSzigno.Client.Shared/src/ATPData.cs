/*
 * Holds a fixed lookup from server host name to a CredentialBlob of client id, client secret and
 * audience. Callers pick an entry by host key. Several hosts share one audience, so the audience
 * alone does not identify the host.
 */
using System.Collections.Generic;

namespace Dalbetec.eSzigno.Client.Shared
{
    public struct CredentialBlob
    {
        public string ClientId { get; set; }
        public string ClientSecret { get; set; }
        public string Audience { get; set; }
    }

    public static class ATPCredentials
    {
        /// <summary>
        /// The field is readonly, but the dictionary itself can still be changed at run time. Keys
        /// use the default case-sensitive string comparer, and the indexer throws
        /// KeyNotFoundException for a host that is not listed, so use TryGetValue where the host
        /// can vary.
        /// </summary>
        public static readonly Dictionary<string, CredentialBlob> CredentialMap = new Dictionary<string, CredentialBlob>()
        {
            { 
                "atp-dev.internal.example", new CredentialBlob 
                { 
                    ClientId = "1",
                    ClientSecret = "1",
                    Audience = "dalbetec-idp-dev"
                }
            },
            { 
                "atp-test.internal.example", new CredentialBlob 
                { 
                    ClientId = "1",
                    ClientSecret = "1",
                    Audience = "dalbetec-idp-test"
                }
            },
            { 
                "atp-test.signing.example", new CredentialBlob 
                { 
                    ClientId = "1",
                    ClientSecret = "1",
                    Audience = "dalbetec-idp-test"
                }
            },
            { 
                "atp-qaci.signing.example", new CredentialBlob 
                { 
                    ClientId = "<CLIENT_ID>",
                    ClientSecret = "<CLIENT_SECRET>",
                    Audience = "dalbetec-idp"
                }
            }
        };
    }
}
