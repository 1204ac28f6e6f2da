using System.Collections.Generic;

namespace Dalbetec.XSign4Net
{
    /// <summary>
    /// RoleOfPSP information
    /// </summary>
    public class RoleOfPSP
    {
        /// <summary>
        /// Plain public fields: the OID is what getRoles matches on, and the name is not used
        /// there.
        /// </summary>
        public string RoleOfPSPOid;
        public string RoleOfPSPName;

        /// <summary>
        /// The name comes before the OID in the parameter order, the reverse of the field order;
        /// mixing them up breaks OID matching.
        /// </summary>
        public RoleOfPSP(string name, string oid)
        {
            this.RoleOfPSPName = name;
            this.RoleOfPSPOid = oid;
        }

    }

    /// <summary>
    /// Class for PSD2 QC information
    /// </summary>
    public class PSD2QCType
    {
        /// <summary>
        /// List of RoleOfPSP info (each is a RoleOfPSP class)
        /// </summary>
        public List<RoleOfPSP> RolesOfPSP;

        /// <summary>
        /// Name of theNCA
        /// </summary>
        public string NCAName;

        /// <summary>
        /// ID of the NCA
        /// </summary>
        public string NCAId;

        /// <summary>
        /// Default constructor
        /// </summary>
        public PSD2QCType()
        {
            // Defaults to empty strings and an empty list rather than null, so readers need no
            // null checks unless a caller overwrites these public fields.
            this.NCAName = "";
            this.NCAId = "";
            this.RolesOfPSP= new List<RoleOfPSP>();
        }

        /// <summary>
        /// Get roles
        /// </summary>
        /// <returns>List of string with localized roles</returns>
        public List<string> getRoles()
        {
            // Reads the resources directly instead of the cached fields, so the lookup is done
            // again on every call.
            System.Resources.ResourceManager rm = LocalizedString.Instance.ResourceManager;
            List<string> list = new List<string>();
            foreach (RoleOfPSP el in this.RolesOfPSP)
            {
                // Only the four listed role OIDs produce an entry; unknown OIDs are skipped
                // silently, so the result can be shorter than RolesOfPSP.
                switch (el.RoleOfPSPOid)
                {
                    case "0.4.0.19495.1.1": // id-psd2-role-psp-as
                        list.Add(rm.GetString("psp_as"));
                        break;
                    case "0.4.0.19495.1.2": // id-psd2-role-psp-pi
                        list.Add(rm.GetString("psp_pi"));
                        break;
                    case "0.4.0.19495.1.3": // id-psd2-role-psp-ai
                        list.Add(rm.GetString("psp_ai"));
                        break;
                    case "0.4.0.19495.1.4": // id-psd2-role-psp-ic
                        list.Add(rm.GetString("psp_ic"));
                        break;
                }

            }
            return list;
        }
    }
}
