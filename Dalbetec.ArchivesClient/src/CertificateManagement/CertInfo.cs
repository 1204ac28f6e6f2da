using System.Security;
using System.Security.Cryptography.X509Certificates;

using Dalbetec.OperatingSystem.Security.Cryptography;

namespace Dalbetec.ArchivesClient.CertificateManagement
{
/// <summary>
/// Tanúsítvány információ
/// </summary>
public class CertInfo
{
private string mFingerPrint;
private SecureString mCertUserPIN;
private string mPKCS11Provider;

#region Constructor
/// <summary>
/// Konstruktor
/// </summary>
/// <param name="cert">A választott tanúsítvány.</param>
/// <param name="certUserPIN">A tanúsítvány privát kulcsához tartozó PIN kód.</param>
public CertInfo(X509Certificate2 cert, SecureString certUserPIN)
{
// Only the thumbprint is kept, not the certificate, so the caller still owns and must dispose the
// X509Certificate2.
mFingerPrint = cert.Thumbprint;
mCertUserPIN = certUserPIN;
// Reading PrivateKey requires the certificate to have an accessible private key.
mPKCS11Provider = AsymmetricAlgorithmEx.ProviderPath(cert.PrivateKey);
}

/// <summary>
/// Konstruktor
/// </summary>
/// <param name="fingerPrint">A tanúsítvány ujjlenyomata.</param>
/// <param name="certUserPIN">A tanúsítvány privát kulcsához tartozó PIN kód.</param>
/// <param name="pkcs11Provider">PKCS11 provider.</param>
public CertInfo(string fingerPrint, SecureString certUserPIN, string pkcs11Provider)
{
mFingerPrint = fingerPrint;
mCertUserPIN = certUserPIN;
mPKCS11Provider = pkcs11Provider;
}
#endregion Constructor

/// <summary>
/// A választott tanúsítvány ujjlenyomata.
/// </summary>
public string FingerPrint
{
get
{
return mFingerPrint;
}
}

/// <summary>
/// A tanúsítvány privát kulcshoz tartozó jelszó.
/// </summary>
public SecureString CertUserPIN
{
get
{
return mCertUserPIN;
}
set
{
mCertUserPIN = value;
}
}

/// <summary>
/// PKCS11 provider.
/// </summary>
public string PKCS11Provider
{
get
{
return mPKCS11Provider;
}
}
}
}
