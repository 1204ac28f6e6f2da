/*
 * Names XML parts used in validation; members are implicitly numbered from zero upward.
 */
namespace Dalbetec.eArchivum.Winforms
{
    public enum ValidationXmlParts { SIGNATURE, ACK, XSIG, COUNTERSIG, TIMESTAMP, METADATA }
}
