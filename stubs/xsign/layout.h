/*
 * Stand-in for the native signing engine xsign.dll: layouts of the structs exchanged with the
 * wrapper, mirroring its C# declarations (002 Internal/XSignInterop.cs and the 002/012 struct
 * files). Natural alignment unless the C# says Pack=1 (then __attribute__((packed))).
 */
#ifndef XSIGN_LAYOUT_H
#define XSIGN_LAYOUT_H
#include <stdint.h>

/* XS_INITIALIZE_DATA {structSize; char* pWorkDir; char* pRegFilePath; XS_BUFFER* pRegFile; char* pSDKPassword} */
#define INIT_REGPATH 16
#define INIT_REGBUF 24

/* XS_DELETE_DATA {structSize; uint32 handle} */
#define DELETE_HANDLE 4

/* UNIX_XS_VALIDATE_DOSSIER_DATA: pOut (XS_IO_DATA*) at 24 */
#define VALIDATE_POUT 24

typedef struct { uint32_t count; char **pp; } XS_STRING_LIST;

typedef struct {
    uint32_t structSize;
    const char *pExpiryDate;
    uint32_t restrictionMask;
    const char *pVersion, *pSDKPasswordHash;
    uint32_t runMode;
    const char *pUserNotice;
    uint8_t sdkIsRegistered;
    XS_STRING_LIST interfaces, parentServices, operatingSystems;
    uint8_t clientIsRegistered;
    uint32_t maxNumberOfBulkPdfSignatures, minAdESType;
    const char *pMacAddress;
    uint8_t anySigningCert, anyTSA, anyMAC, psd2ValidationEnabled, remoteSignEnabled,
            pssPaddingEnabled, awsKMSEnabled, offline, hsmEnabled;
    XS_STRING_LIST signingCerts, trustedCerts, enabledTSAURLs;
    uint8_t tsaURLEnabled;
} XS_REGINFO;

typedef struct { uint8_t enabled, anyUrl; XS_STRING_LIST urls; } XS_ENABLED_TS_URLS_DATA;

/* XS_CERTIFICATE_DATA {structSize; uint32 keyForm; char* pFilePath; XS_BUFFER* pBuffer; char* pPassword;
 * char* pCertPath; char* pRemoteUrl; char* pRemotePIN; XS_PKCS11_KEY_DATA* pPkcs11};
 * XS_PKCS11_KEY_DATA {structSize; char* pModulePath; uint32 keyRefType; char* pKeyRefValue; ...} */
enum { KEYFORM_PFX, KEYFORM_CERT, KEYFORM_PEM, KEYFORM_PKCS11, KEYFORM_REMOTE };
#define CERT_KEYFORM 4
#define CERT_PATH 8
#define CERT_BUFFER 16
#define CERT_CERTPATH 32
#define CERT_PKCS11 56
#define PKCS11_KEYREFTYPE 16
#define PKCS11_KEYREF 24
#define KEYREF_SHA1 2

/* XS_OPEN_PDF_DOCUMENT_DATA {structSize; char* pFilePath; XS_BUFFER* pBuffer; uint8 validatePDF;
 * char* pPassword} */
#define PDFOPEN_PATH 8
#define PDFOPEN_BUF 16
#define PDFOPEN_PASSWORD 32

/* XS_METADATA_MAP {uint32 metadataCount; XS_METADATA* pMetadataArray} */
#define MDMAP_ARRAY 8
#define MDMAP_SIZE 16

/* XS_COMMENT_DOC, Pack=1 */
typedef struct __attribute__((packed)) {
    uint32_t documentHandle, fileSize;
    const char *pTitle, *pExtension, *pMimeType;
} XS_COMMENT_DOC;

/* an int-valued XS_SetInformation argument */
#define INT_ARG(v) ((int)*(const int32_t *)(v))

struct obj;
void *attributes2(struct obj *o, int slot);
void *pdf_attributes(struct obj *o, int slot);
void *cert_chain(struct obj *o, int slot);
void *attached_items(struct obj *o, int slot);
void *info_struct(struct obj *o, uint32_t id, uint32_t *rc);
uint32_t set_info_struct(struct obj *o, uint32_t id, void *v);

#endif
