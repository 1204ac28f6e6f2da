using Dalbetec.XSign4Net;

namespace Dalbetec.eSzigno.Client.Shared
{
    public class IconCache
    {
        
        /// <summary>
        /// BES, EPES and SZIGNUM share one icon key. Any other value returns null, so callers must
        /// handle null.
        /// </summary>
        public static string GetSigImgKey(XSignAdesType adesType)
        {
            switch (adesType)
            {
                case XSignAdesType.BES:
                case XSignAdesType.EPES:
                case XSignAdesType.SZIGNUM:
                    return "x-bes";
                case XSignAdesType.T:
                    return "x-t";
                case XSignAdesType.C:
                    return "x-c";
                case XSignAdesType.X:
                    return "x-x";
                case XSignAdesType.XL:
                    return "x-xl";
                case XSignAdesType.A:
                    return "x-a";
            }

            return null;
        }
    }
}
