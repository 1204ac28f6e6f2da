namespace Dalbetec.XSign4Net
{
    /// <summary>
    /// A ter saját SetSigningCertificate paraméterezése miatt lett így megírva,
    /// X509 certificát PFX, HANDLE, PKCS11, TOKEN miatt három helyen is meg lehet adni.
    /// Érdemes közös helyen megadni.
    /// </summary>
    public enum CertInputType
    {
        /// <summary>
        /// Marks which of the three ways of giving the signing certificate is in use: PFX file,
        /// PKCS#11 module or certificate handle.
        /// </summary>
        PFX,
        PKCS11,
        CERT_HANDLE
    }
}
