namespace Dalbetec.XSign4Net
{
    /// <summary>
    /// Whether validation (or setting a signed hash) adds a timestamp to the signatures.
    /// </summary>
    public enum AddTimeStamp : uint
    {
        ADDTS_NONE = 0
    }
}
