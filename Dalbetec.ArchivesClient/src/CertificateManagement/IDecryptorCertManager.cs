using System.Collections.Generic;
using System.Security.Cryptography.X509Certificates;

namespace Dalbetec.ArchivesClient.CertificateManagement
{
/// <summary>
/// Interfész dekódoló tanúsítvány választásához.
/// </summary>
public interface IDecryptorCertManager
{
#region Events
/// <summary>
/// Tanúsítvány választás szükséges.
/// </summary>
event CertRequestedHandler CertRequestedEvent;
#endregion Events

#region Methods

/// <summary>
/// Dekódoló tanúsítvány meghatározása.
/// </summary>
/// <param name="cert">Dekódoló tanúsítvány.</param>
/// <remarks>A kiválasztott tanúsítvány (-ok) Dispose-olása a felhasználó feladata.</remarks>
void SetDecryptorCert(X509Certificate2 cert);
        
/// <summary>
/// Dekódoló tanúsítvány meghatározása.
/// </summary>
/// <param name="anyOfThese">A kiválasztott tanúsítvány ezek közül lesz.</param>
/// <remarks>A kiválasztott tanúsítvány (-ok) Dispose-olása a felhasználó feladata.</remarks>
void SetDecryptorCert(IEnumerable<X509Certificate2> anyOfThese);
#endregion Methods
}
}
