namespace Dalbetec.XSign4Net
{
    /// <summary>
    /// Authentication service a PKCS#11 key is unlocked through; NONE uses the PINs given with the key.
    /// </summary>
    public enum AuthServiceType : uint
    {
        NONE = 0
    }
}
