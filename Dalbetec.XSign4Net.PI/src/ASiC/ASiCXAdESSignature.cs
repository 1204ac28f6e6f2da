using System;

using Dalbetec.XSign4Net.Internal;

namespace Dalbetec.XSign4Net.ASiC
{
    /// <summary>
    /// A signature of an ASiC container whose signatures are XAdES (SubType XS_SIG_TYPE_XADES):
    /// adds the XAdES version.
    /// </summary>
    public class ASiCXAdESSignature : ASiCSignature
    {
        internal ASiCXAdESSignature(UInt32 handle, ASiCContainer container) : base(handle, container)
        {
        }

        public XAdESVersion XAdESVersion
        {
            get
            {
                CanDo();
                return XS_GetInformation().XAdESVersion;
            }
        }
    }
}
