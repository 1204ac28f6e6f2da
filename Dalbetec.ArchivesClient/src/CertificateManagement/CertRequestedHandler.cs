using System.Security;
using System.Security.Cryptography.X509Certificates;
using System.Collections.Generic;

namespace Dalbetec.ArchivesClient.CertificateManagement
{
/// <summary>
/// Delegate definition for certificate requested event handler.
/// </summary>
public delegate void CertRequestedHandler(IEnumerable<X509Certificate2> selectFrom, 
out X509Certificate2 selected, out SecureString passwd);
}
