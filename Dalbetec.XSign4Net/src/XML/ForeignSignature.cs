using Dalbetec.XSign4Net.XAdES;

namespace Dalbetec.XSign4Net.XML
{
    /**
     * This object represent a foreign XML siganture contained in a ForeignDossier.
     */
   public class ForeignSignature : XAdESSignature
    {
       /**
        * Constructor.
        * @param signatureHandle Native handle
        * @param session XSignSession needed for storing the signature
        */
       internal ForeignSignature(uint signatureHandle, XSignSession session)
            : base(signatureHandle, session)
       {
       }  
    }
}
