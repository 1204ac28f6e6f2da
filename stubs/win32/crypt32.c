/*
 * Stand-in for the Windows crypt32.dll certificate-context function the programs reach on Linux.
 * Mono's certificates carry no CryptoAPI certificate context, so no key-provider property can be
 * read from one: CertGetCertificateContextProperty answers as Windows does for a property the
 * context lacks, FALSE with CRYPT_E_NOT_FOUND (read through errno by Mono's SetLastError).
 */
#include <errno.h>
#include <stdint.h>

#define CRYPT_E_NOT_FOUND ((int)0x80092004)

typedef int BOOL;

BOOL CertGetCertificateContextProperty(const void *context, uint32_t propId, void *data, uint32_t *dataLength)
{
    (void)context;
    (void)propId;
    (void)data;
    (void)dataLength;
    errno = CRYPT_E_NOT_FOUND;
    return 0;
}
