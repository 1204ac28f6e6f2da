/*
 * Plain settable data classes: a configuration with two base URLs and statement groups, where each
 * group has an id plus per-language entries holding a code, a text, and texts for the accepted and
 * rejected outcomes.
 */
using System;
using System.Collections.Generic;

namespace Dalbetec.eSzigno.Client.Shared
{
    public class AttributeCertificateConfiguration
    {
        public String aci_base_url { get; set; }
        public String atp_base_url { get; set; }
        public List<Statements> statements { get; set; }
    }

    public class Statements
    {
        public String id { get; set; }
        public List<Statement> languages { get; set; }
    }

    public class Statement
    {
        public String code { get; set; }
        public String value { get; set; }
        public String value_of_accepted { get; set; }
        public String value_of_rejected { get; set; }
    }
}
