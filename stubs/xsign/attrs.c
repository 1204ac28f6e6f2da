/*
 * Stand-in for the native signing engine xsign.dll: the attributes of an object
 * (XSI_ATTRIBUTES_2), of a PDF signature (XSI_PDF_ATTRIBUTES), the certificate chain and the
 * attached PKI items of a signature.
 */
#include "engine.h"
#include "layout.h"

#define ACK_MAIN_TYPE 6

/* XSI_ATTRIBUTES_2, natural alignment (002 Internal/XSI_ATTRIBUTES_2.cs) */
typedef struct {
    uint32_t structSize, mainType;
    const char *pTitle, *pCategory, *pIdentifier, *pMainMimeType, *pSubMimeType, *pExtension,
               *pDigestMethod, *pDigestValue, *pReferenceType;
    uint32_t adesType, xadesVersion;
    uint8_t qualified, basedOnEPES, isDocumentSafeViewed, isDocumentSignedByAServer;
    const char *pSignerAlternativeName, *pCertificateInBase64, *pBeforeSigningTime, *pAfterSigningTime,
               *pAfterFirstValidationTime, *pLastArchiveTSTime, *pLastArchiveTSValidityEnd,
               *pSignatureTSCertExpiry, *pCertificateChainInfo, *pSignatureAlgorithm,
               *pSignatureKeyDescription, *pCertSignAlgorithm, *pSignaturePolicy, *pSourceOfTrust,
               *pSignerApplication, *pOrganizationIdentifier;
    void *pSignProperties, *pQCResult;
} XSI_ATTRIBUTES_2;

/* XS_SIGN_PROPERTIES as the attributes hand it out (natural alignment, 80 bytes) */
typedef struct {
    uint32_t structSize;
    const char *p[7];
    uint32_t commentType;
    void *pCommentDoc;
} XS_SIGN_PROPERTIES_OUT;

static int is_sig(obj_t *o) { return o->kind == K_SIG || o->kind == K_ASICSIG || o->kind == K_PDFSIG; }

void *attributes2(obj_t *o, int s)
{
    XSI_ATTRIBUTES_2 *a = out_alloc(o, s, sizeof *a);
    a->structSize = sizeof *a;
    a->xadesVersion = 0xFFFFFFFFu;
    if (o->kind == K_DOSSIER) {
        a->mainType = o->dkind == DK_ACK ? ACK_MAIN_TYPE : 1;
        a->pTitle = out_str(o, s, o->title);
        a->pCategory = out_str(o, s, o->type);
        a->pIdentifier = out_str(o, s, o->ident);
        return a;
    }
    if (!is_sig(o)) {                                   /* document: the reference fields */
        const char *m = o->mime ? o->mime : "application/octet-stream", *slash = strchr(m, '/');
        char main[64] = "";
        if (slash && (size_t)(slash - m) < sizeof main) { memcpy(main, m, (size_t)(slash - m)); main[slash - m] = 0; }
        uint8_t d[32];
        sha256(o->data, o->len, d);
        char *dv = b64_encode(d, 32);
        a->mainType = 0;
        a->pTitle = out_str(o, s, o->title);
        a->pCategory = out_str(o, s, "");
        a->pIdentifier = out_str(o, s, o->ident);
        a->pMainMimeType = out_str(o, s, slash ? main : m);
        a->pSubMimeType = out_str(o, s, slash ? slash + 1 : "");
        a->pExtension = out_str(o, s, o->ext);
        a->pDigestMethod = out_str(o, s, "http://www.w3.org/2001/04/xmlenc#sha256");
        a->pDigestValue = out_str(o, s, dv);
        a->pReferenceType = out_str(o, s, "");
        free(dv);
        return a;
    }
    int ts = o->sigtype == ST_TIMESTAMP;
    a->mainType = 0;
    a->pTitle = out_str(o, s, o->signer_cn);
    a->pCategory = out_str(o, s, ts ? TIMESTAMP_TEXT : "aláírás");
    a->pIdentifier = out_str(o, s, o->ident);
    a->adesType = (uint32_t)o->ades;
    a->xadesVersion = ts ? 0xFFFFFFFFu : 4;             /* ETSI EN 1.0.0 */
    a->basedOnEPES = o->props[0] != NULL;
    a->pSignerAlternativeName = out_str(o, s, "");
    a->pCertificateInBase64 = out_str(o, s, o->cert_b64);
    a->pBeforeSigningTime = out_str(o, s, o->sigtime);
    a->pAfterSigningTime = ts || o->ades >= 3 ? out_str(o, s, o->sigtime) : NULL;   /* its time stamp's */
    a->pSignatureTSCertExpiry = *o->cert_expiry ? out_str(o, s, o->cert_expiry) : NULL;
    a->pCertificateChainInfo = out_str(o, s, o->signer_dn);
    a->pSignatureAlgorithm = out_str(o, s, ts ? "" : "http://www.w3.org/2001/04/xmldsig-more#rsa-sha256");
    a->pSignatureKeyDescription = out_str(o, s, ts ? "" : "RSA");
    a->pCertSignAlgorithm = out_str(o, s, ts ? "" : "sha256WithRSAEncryption");
    a->pSignaturePolicy = out_str(o, s, o->props[0]);
    a->pSourceOfTrust = out_str(o, s, "");
    a->pSignerApplication = out_str(o, s, "xsign stand-in");
    a->pOrganizationIdentifier = out_str(o, s, "");
    a->pQCResult = qc_result(o, s);
    if (!ts) {
        XS_SIGN_PROPERTIES_OUT *p = out_alloc(o, s, sizeof *p);
        p->structSize = sizeof *p;
        for (int i = 0; i < 7; i++) p->p[i] = o->props[i] ? out_str(o, s, o->props[i]) : NULL;
        p->commentType = (uint32_t)o->comment_type;
        a->pSignProperties = p;
    }
    return a;
}

/* XS_CERTIFICATE_CHAIN, Pack=1 {uint32 count; char** certificates in Base64}: the signer's. */
void *cert_chain(obj_t *o, int s)
{
    char *c = out_alloc(o, s, 12);
    char **arr = out_alloc(o, s, sizeof(char *));
    int n = o->cert_b64 && *o->cert_b64;
    if (n) arr[0] = out_str(o, s, o->cert_b64);
    wr_u32(c, 0, (uint32_t)n);
    wr_ptr(c, 4, arr);
    return c;
}

/* XS_ATTACHED_PKI_ITEM_LIST, Pack=1 {uint32 count; XS_ATTACHED_PKI_ITEM* items} with items
 * {uint32 type; void* item}: a time stamp, and a signature of AdES-T or above, carries the time
 * stamp's details (type 1), nothing else is attached. */
void *attached_items(obj_t *o, int s)
{
    char *l = out_alloc(o, s, 12), *items = out_alloc(o, s, 12 * (size_t)(o->nrecips + 1));
    wr_ptr(l, 4, items);
    if (o->kind == K_SIG && (o->sigtype == ST_TIMESTAMP || o->ades >= 3)) {
        wr_u32(l, 0, 1);
        wr_u32(items, 0, 1);
        wr_ptr(items, 4, attached_ts(o, s));
    }
    /* an encrypted document: its recipients' certificates (XS_APIT_CERTIFICATE), each an
     * XS_ATTACHED_CERTIFICATE, Pack=1 {structSize; char* pSubjectDN@4; char* pEmail@12;
     * XS_BUFFER der@20} */
    for (int i = 0; o->kind == K_DOC && i < o->nrecips; i++) {
        size_t n;
        uint8_t *der = b64_decode(o->recips[i], &n), *cert = out_alloc(o, s, 36);
        char *dn = NULL, *cn = NULL;
        if (!der) continue;
        cert_subject(der, n, &dn, &cn);
        uint8_t *kept = out_alloc(o, s, n);
        memcpy(kept, der, n);
        wr_u32(cert, 0, 36);
        wr_ptr(cert, 4, out_str(o, s, dn ? dn : ""));
        wr_ptr(cert, 12, out_str(o, s, ""));
        wr_ptr(cert, 20, kept);
        wr_u32(cert, 28, (uint32_t)n);
        free(der); free(dn); free(cn);
        uint32_t k = rd_u32(l, 0);
        wr_u32(items, 12 * k, 4);
        wr_ptr(items, 12 * k + 4, cert);
        wr_u32(l, 0, k + 1);
    }
    return l;
}

/* XS_QC_RESULT, Pack=1: not a qualified certificate; an empty PDS map (XS_MAP {count; array}). */
void *qc_result(obj_t *o, int s)
{
    uint8_t *qc = out_alloc(o, s, 60);
    wr_u32(qc, 0, 60);
    wr_ptr(qc, 24, out_str(o, s, ""));
    wr_ptr(qc, 40, out_alloc(o, s, 12));
    return qc;
}

size_t pdf_unsigned_bytes(obj_t *s);

/* XS_PDF_ATTRIBUTES, natural alignment {structSize; char* pSignerDN, pName, pSigningTime;
 * uint8 coversWholeDocument; char* pRevision; uint8 hasSignatureTimeStamp; char* pSubfilter;
 * XS_PDF_UNSIGNED_DATA_LIST {uint32 count; uint8* types}}. Bytes after the signature that no
 * later signature covers are one unsigned-data entry (type 1, a change). */
typedef struct {
    uint32_t structSize;
    const char *pSignerDN, *pName, *pSigningTime;
    uint8_t coversWhole;
    const char *pRevision;
    uint8_t hasTimeStamp;
    const char *pSubfilter;
    uint32_t unsignedCount;
    uint8_t *unsignedTypes;
} XS_PDF_ATTRIBUTES;

void *pdf_attributes(obj_t *o, int s)
{
    obj_t *pdf = o->owner;
    int rev = 1;
    for (int i = 0; i < pdf->sigs.n && pdf->sigs.v[i] != o; i++) rev++;
    char r[32];
    snprintf(r, sizeof r, "%d/%d", rev, pdf->sigs.n);   /* "revision/of all", as the PDF view reads it */
    XS_PDF_ATTRIBUTES *a = out_alloc(o, s, sizeof *a);
    a->structSize = sizeof *a;
    a->pSignerDN = out_str(o, s, o->signer_dn);
    a->pName = out_str(o, s, o->signer_cn);
    a->pSigningTime = out_str(o, s, o->sigtime);
    a->coversWhole = o->pdf_end == pdf->len;
    a->pRevision = out_str(o, s, r);
    a->pSubfilter = out_str(o, s, "ETSI.CAdES.detached");
    a->unsignedTypes = out_alloc(o, s, 1);
    if (pdf_unsigned_bytes(o)) { a->unsignedCount = 1; a->unsignedTypes[0] = 1; }
    return a;
}
