/*
 * Stand-in for the native signing engine xsign.dll: PDF documents. A signature is appended to
 * the PDF as an incremental-update comment "%%XSIGNSTUB-PDFSIG <Base64 record>" followed by
 * "%%EOF"; the record holds the SHA-256 of every byte before it, the signer certificate, the
 * time and the AdES level. Deleting the last version cuts the file back before its record. A PDF
 * with a line "%%XSIGNSTUB-PASSWORD <SHA-256 hex>" opens only with that password.
 */
#include "engine.h"
#include "layout.h"

static void rec_field(const char *rec, const char *key, char **out)
{
    size_t kl = strlen(key);
    for (const char *p = rec; p && *p; p = strchr(p, '\n') ? strchr(p, '\n') + 1 : NULL) {
        if (!strncmp(p, key, kl) && p[kl] == '=') {
            const char *e = strchr(p, '\n');
            size_t n = e ? (size_t)(e - p - kl - 1) : strlen(p + kl + 1);
            free(*out);
            *out = malloc(n + 1);
            memcpy(*out, p + kl + 1, n);
            (*out)[n] = 0;
            return;
        }
    }
}

static char *sig_record(obj_t *s)
{
    buf_t b = {0};
    buf_fmt(&b, "sha256=%s\ntime=%s\nades=%d\npending=%d\ncert=%s\n", s->ref_hash[0], s->sigtime,
            s->ades, s->pending, s->cert_b64 ? s->cert_b64 : "");
    buf_fmt(&b, "uh=%s\nsh=%s\n", s->uhash ? s->uhash : "", s->shash ? s->shash : "");
    char *enc = b64_encode(b.data, b.len);
    buf_free(&b);
    buf_t r = {0};
    buf_str(&r, PDF_SIG_MARK);
    buf_str(&r, enc);
    buf_str(&r, "\n%%EOF\n");
    free(enc);
    return (char *)r.data;
}

/* A PDF of bytes data (taken over); its signatures are found from their records. */
obj_t *pdf_parse(uint8_t *data, size_t len)
{
    obj_t *pdf = obj_new(K_PDF, NULL);
    pdf->data = data;
    pdf->len = len;
    size_t ml = strlen(PDF_SIG_MARK);
    for (size_t i = 0; i + ml < len; i++) {
        if (memcmp(data + i, PDF_SIG_MARK, ml)) continue;
        const uint8_t *b = data + i + ml, *e = memchr(b, '\n', len - (size_t)(b - data));
        if (!e) break;
        char *enc = malloc((size_t)(e - b) + 1);
        memcpy(enc, b, (size_t)(e - b));
        enc[e - b] = 0;
        size_t n;
        char *rec = (char *)b64_decode(enc, &n);
        free(enc);
        if (!rec) continue;
        rec = realloc(rec, n + 1);
        rec[n] = 0;
        obj_t *s = obj_new(K_PDFSIG, pdf);
        char *v = NULL, *hash = NULL;
        rec_field(rec, "sha256", &hash);
        s->ref_id = calloc(1, sizeof(char *));
        s->ref_hash = calloc(1, sizeof(char *));
        s->ref_id[0] = strdup("pdf");
        s->ref_hash[0] = hash ? hash : strdup("");
        s->nrefs = 1;
        rec_field(rec, "time", &s->sigtime);
        rec_field(rec, "uh", &s->uhash);
        rec_field(rec, "sh", &s->shash);
        rec_field(rec, "ades", &v); s->ades = v ? atoi(v) : 1;
        rec_field(rec, "pending", &v); s->pending = v ? atoi(v) : 0;
        free(v); v = NULL;
        rec_field(rec, "cert", &v);
        sig_set_cert_b64(s, v ? v : "");
        free(v);
        free(rec);
        s->pdf_start = i;
        const uint8_t *eof = memmem(e, len - (size_t)(e - data), "%%EOF\n", 6);
        s->pdf_end = eof ? (size_t)(eof - data) + 6 : (size_t)(e - data) + 1;
        list_add(&pdf->sigs, s);
        i = s->pdf_end - 1;
    }
    return pdf;
}

/* Replaces signature s's record by a fresh one (after its signed hash came in). */
static void pdf_rewrite(obj_t *pdf, obj_t *s)
{
    char *rec = sig_record(s);
    size_t rl = strlen(rec), old = s->pdf_end - s->pdf_start;
    uint8_t *d = malloc(pdf->len - old + rl + 1);
    memcpy(d, pdf->data, s->pdf_start);
    memcpy(d + s->pdf_start, rec, rl);
    memcpy(d + s->pdf_start + rl, pdf->data + s->pdf_end, pdf->len - s->pdf_end);
    long delta = (long)rl - (long)old;
    for (int i = 0; i < pdf->sigs.n; i++) {
        obj_t *o = pdf->sigs.v[i];
        if (o->pdf_start > s->pdf_start) { o->pdf_start += delta; o->pdf_end += delta; }
    }
    s->pdf_end = s->pdf_start + rl;
    pdf->len = pdf->len - old + rl;
    free(pdf->data);
    pdf->data = d;
    free(rec);
}

/* A password-protected PDF, in the stand-in's own terms: a line "%%XSIGNSTUB-PASSWORD <SHA-256 hex
 * of the UTF-8 password>"; it opens only with that password. */
static int pdf_password_ok(const uint8_t *data, size_t len, const char *password)
{
    static const char mark[] = "%%XSIGNSTUB-PASSWORD ";
    const uint8_t *p = memmem(data, len, mark, sizeof mark - 1);
    if (!p) return 1;
    p += sizeof mark - 1;
    if ((size_t)(data + len - p) < 64) return 0;
    char hash[65];
    sha256_hex(password ? password : "", password ? strlen(password) : 0, hash);
    return !strncasecmp((const char *)p, hash, 64);
}

EXPORT uint32_t XS_OpenPDFDocument(const void *data, uint32_t *h)
{
    if (!S.initialized) return XSR_NOT_INITIALIZED;
    if (!data || !h) return XSR_ARGUMENTS_BAD;
    XS_IO_DATA io = {0, rd_ptr(data, PDFOPEN_PATH), rd_ptr(data, PDFOPEN_BUF)};
    uint8_t *bytes;
    size_t n;
    int rc = io_read(&io, &bytes, &n);
    if (rc) return (uint32_t)rc;
    if (n < 5 || memcmp(bytes, "%PDF-", 5)) { free(bytes); return XSR_BAD_FILE_FORMAT; }
    if (!pdf_password_ok(bytes, n, rd_ptr(data, PDFOPEN_PASSWORD))) { free(bytes); return XSR_BAD_USER_PASS; }
    *h = pdf_parse(bytes, n)->h;
    return XSR_OK;
}

EXPORT uint32_t XS_FreePDFDocument(void *p, uint32_t *h)
{
    (void)p;
    obj_t *pdf = h ? obj_get(*h, K_PDF) : NULL;
    if (!pdf) return XSR_INVALID_HANDLE_ERROR;
    obj_free(pdf);
    *h = 0;
    return XSR_OK;
}

EXPORT uint32_t XS_SavePDFDocument(uint32_t h, const XS_IO_DATA *io)
{
    if (!S.initialized) return XSR_NOT_INITIALIZED;
    obj_t *pdf = obj_get(h, K_PDF);
    if (!pdf) return XSR_INVALID_HANDLE_ERROR;
    return (uint32_t)io_write(io, pdf, SLOT_IO, pdf->data, pdf->len);
}

EXPORT uint32_t XS_SignPDFDocument(uint32_t h, const void *data, uint32_t *sig)
{
    (void)data;
    if (!S.initialized) return XSR_NOT_INITIALIZED;
    obj_t *pdf = obj_get(h, K_PDF);
    if (!pdf) return XSR_INVALID_HANDLE_ERROR;
    if (!sig) return XSR_ARGUMENTS_BAD;
    obj_t *s;
    int rc = sign_new(pdf, K_PDFSIG, ST_SIGNATURE, NULL, &s);
    if (rc) return (uint32_t)rc;
    char hash[65];
    sha256_hex(pdf->data, pdf->len, hash);
    s->ref_id = calloc(1, sizeof(char *));
    s->ref_hash = calloc(1, sizeof(char *));
    s->ref_id[0] = strdup("pdf");
    s->ref_hash[0] = strdup(hash);
    s->nrefs = 1;
    free(s->uhash);
    uint8_t d[32];
    sha256(pdf->data, pdf->len, d);
    s->uhash = b64_encode(d, 32);
    s->pdf_start = s->pdf_end = pdf->len;
    pdf_rewrite(pdf, s);
    *sig = s->h;
    return XSR_OK;
}

static uint32_t handle_array(obj_t *keeper, olist_t *l, XS_HANDLE_ARRAY *out)
{
    if (!out) return XSR_ARGUMENTS_BAD;
    out_reset(keeper, SLOT_HANDLES);
    out->pHandles = out_alloc(keeper, SLOT_HANDLES, (size_t)(l->n + 1) * sizeof(int32_t));
    out->count = (uint32_t)l->n;
    for (int i = 0; i < l->n; i++) out->pHandles[i] = (int32_t)l->v[i]->h;
    return XSR_OK;
}

EXPORT uint32_t XS_GetPDFSignatures(uint32_t h, XS_HANDLE_ARRAY *out)
{
    if (!S.initialized) return XSR_NOT_INITIALIZED;
    obj_t *pdf = obj_get(h, K_PDF);
    return pdf ? handle_array(pdf, &pdf->sigs, out) : XSR_INVALID_HANDLE_ERROR;
}

EXPORT uint32_t XS_VerifyPDFDocument(uint32_t h, const void *data, XS_HANDLE_ARRAY *out)
{
    (void)data;
    if (!S.initialized) return XSR_NOT_INITIALIZED;
    obj_t *pdf = obj_get(h, K_PDF);
    if (!pdf) return XSR_INVALID_HANDLE_ERROR;
    uint32_t rc = handle_array(pdf, &pdf->sigs, out);
    for (int i = 0; !rc && i < pdf->sigs.n; i++)
        if (sig_check(pdf->sigs.v[i])) rc = XSR_CERTIFICATE_INVALID;
    return rc;
}

EXPORT uint32_t XS_VerifyPDFSignature(uint32_t h, void *p)
{
    (void)p;
    if (!S.initialized) return XSR_NOT_INITIALIZED;
    obj_t *s = obj_get(h, K_PDFSIG);
    return s ? (uint32_t)sig_check(s) : XSR_INVALID_HANDLE_ERROR;
}

EXPORT uint32_t XS_GetSignerCert(uint32_t h, const XS_IO_DATA *io)
{
    if (!S.initialized) return XSR_NOT_INITIALIZED;
    obj_t *s = obj_get(h, 0);
    if (!s || !s->cert_b64 || !*s->cert_b64) return XSR_INVALID_HANDLE_ERROR;
    size_t n;
    uint8_t *der = b64_decode(s->cert_b64, &n);
    uint32_t rc = (uint32_t)io_write(io, s, SLOT_IO, der, n);
    free(der);
    return rc;
}

/* {structSize; char* pHash} for both directions: the unsigned hash is handed out, the signed
 * hash completes the signature. */
EXPORT uint32_t XS_GetUnsignedHashPDFSignature(uint32_t h, void *data)
{
    if (!S.initialized) return XSR_NOT_INITIALIZED;
    obj_t *s = obj_get(h, K_PDFSIG);
    if (!s) return XSR_INVALID_HANDLE_ERROR;
    if (!data) return XSR_ARGUMENTS_BAD;
    out_reset(s, SLOT_HASH);
    wr_ptr(data, 8, out_str(s, SLOT_HASH, s->uhash));
    return XSR_OK;
}

EXPORT uint32_t XS_SetSignedHashPDFSignature(uint32_t h, const void *data)
{
    if (!S.initialized) return XSR_NOT_INITIALIZED;
    obj_t *s = obj_get(h, K_PDFSIG);
    if (!s) return XSR_INVALID_HANDLE_ERROR;
    const char *v = data ? rd_ptr(data, 8) : NULL;
    if (!v || !*v) return XSR_ARGUMENTS_BAD;
    obj_set(&s->shash, v);
    s->pending = 0;
    pdf_rewrite(s->owner, s);
    return XSR_OK;
}

EXPORT uint32_t XS_DeleteLastPDFVersion(uint32_t h)
{
    if (!S.initialized) return XSR_NOT_INITIALIZED;
    obj_t *pdf = obj_get(h, K_PDF);
    if (!pdf) return XSR_INVALID_HANDLE_ERROR;
    if (!pdf->sigs.n) return XSR_INVALID_OPERATION;
    obj_t *s = pdf->sigs.v[pdf->sigs.n - 1];
    pdf->len = s->pdf_start;
    list_remove(&pdf->sigs, s);
    obj_free(s);
    return XSR_OK;
}

/* Bytes after a signature's record that no later signature covers (an unsigned change). */
size_t pdf_unsigned_bytes(obj_t *s)
{
    obj_t *pdf = s->owner;
    size_t end = pdf->len;
    for (int i = 0; i < pdf->sigs.n; i++)
        if (pdf->sigs.v[i]->pdf_start >= s->pdf_end && pdf->sigs.v[i]->pdf_start < end) end = pdf->sigs.v[i]->pdf_start;
    return end > s->pdf_end ? end - s->pdf_end : 0;
}
