/*
 * Two int values choosing between a XAdES type and a signature level.
 */
namespace Dalbetec.XSign4Net
{
    public enum TypeOfXAdES
    {
        XADES_TYPE = 0,
        SIGNATURE_LEVEL = 1
    }
}
