/*
 * Maps an XSignAdesType signature form to a short key string; BES and EPES share the key "x-bes".
 */
using Dalbetec.XSign4Net;

namespace Dalbetec.eSzigno.Client.Shared
{
    public class IconCache
    {
        
        public static string GetSigImgKey(XSignAdesType adesType)
        {
            switch (adesType)
            {
                case XSignAdesType.XS_ADES_BES:
                case XSignAdesType.XS_ADES_EPES:
                    return "x-bes";
                case XSignAdesType.XS_ADES_T:
                    return "x-t";
                case XSignAdesType.XS_ADES_C:
                    return "x-c";
                case XSignAdesType.XS_ADES_X:
                    return "x-x";
                case XSignAdesType.XS_ADES_X_L:
                    return "x-xl";
                case XSignAdesType.XS_ADES_A:
                    return "x-a";
            }

            // Any form not listed above gives null, so callers must handle a missing key.
            return null;
        }
    }
}
