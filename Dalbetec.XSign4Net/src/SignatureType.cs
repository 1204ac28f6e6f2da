using System;

namespace Dalbetec.XSign4Net
{
    /// <summary>
    /// Type of AdES signature.<br/>
    /// Defines the type of an electronic signature.
    /// </summary>
    public struct SignatureType
    {
        #region members

        /// <summary>
        /// Type of the signature.
        /// </summary>
        public uint adesType;
        
        /// <summary>
        /// Type of the ADES signature.
        /// </summary>
        public TypeOfAdES typeOf;

        #endregion

        #region constructor

        /// <summary>
        /// Initializes a new instance of the <see cref="SignatureType"/> struct.
        /// </summary>
        /// <param name="adesType">Type of the signature.</param>
        /// <param name="typeOf">Type of the ADES signature.</param>
        public SignatureType(uint adesType, TypeOfAdES typeOf)
        {
            this.adesType = adesType;
            this.typeOf = typeOf;
        }
        #endregion

        /// <summary>
        /// Matching is exact and case-sensitive, so "xades-bes" or a null string falls through to
        /// the default branch.
        /// </summary>
        public static SignatureType GetSignatureType(string typeAsString)
        {
            if ("XAdES-BES".Equals(typeAsString))
            {
                return new SignatureType(1u, TypeOfAdES.ADES_TYPE);
            }
            else if ("XAdES-EPES".Equals(typeAsString))
            {
                return new SignatureType(2u, TypeOfAdES.ADES_TYPE);
            }
            else if ("XAdES-T".Equals(typeAsString))
            {
                return new SignatureType(3u, TypeOfAdES.ADES_TYPE);
            }
            else if ("XAdES-A".Equals(typeAsString))
            {
                // XAdES-A maps to 7, not 4; the codes are not consecutive, so a new name must take
                // its number from the native side rather than from its position in this list.
                return new SignatureType(7u, TypeOfAdES.ADES_TYPE);
            }
            else
            {
                // Any unrecognised name, null included, yields code 0 instead of throwing, so
                // callers cannot tell a typo from a deliberate 0.
                return new SignatureType(0u, TypeOfAdES.ADES_TYPE);
            }
        }

        /// <summary>
        /// The enum value is cast directly to the code, so XSignAdesType members must keep the same
        /// numbers as the codes above.
        /// </summary>
        public static SignatureType GetSignatureType(XSignAdesType adesType)
        {
            return new SignatureType((uint)adesType, TypeOfAdES.ADES_TYPE);
        }
    }
}
