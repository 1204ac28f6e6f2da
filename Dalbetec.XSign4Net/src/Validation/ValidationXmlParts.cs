/*
 * Six validation XML parts numbered 0 to 5, with SIGNATURE first.
 */
namespace Dalbetec.XSign4Net.Validation
{    
    public enum ValidationXmlParts
    {
        SIGNATURE = 0,
        ACK = 1,
        XSIG = 2,
        COUNTERSIG = 3,
        TIMESTAMP = 4,
        METADATA = 5
    };
}
