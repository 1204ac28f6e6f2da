/*
 * Stand-in for the native signing engine xsign.dll: ASiC containers, kept in the stand-in's own
 * container format (see core.c). A signature covers the documents handed to XS_ASiC_Sign and
 * records their SHA-256, the signer certificate, the time and the AdES level.
 */
#include "engine.h"
#include "layout.h"

#define NEED_INIT() do { if (!S.initialized) return XSR_NOT_INITIALIZED; } while (0)

static void asic_init(obj_t *c)
{
    char t[32];
    now_iso(t);
    obj_set(&c->created, t);
    c->asic_main = 2;                                 /* ASiC-E (ASiCMainType) */
    c->asic_sub = 1;                                  /* XAdES */
    c->asic_limit = 100 * 1024 * 1024;
    obj_set(&c->asic_mime, "application/vnd.etsi.asic-e+zip");
    obj_set(&c->asic_comment, "mimetype=application/vnd.etsi.asic-e+zip");
}

EXPORT uint32_t XS_ASiC_NewContainer(uint32_t *h)
{
    NEED_INIT();
    if (!h) return XSR_ARGUMENTS_BAD;
    obj_t *c = obj_new(K_ASIC, NULL);
    asic_init(c);
    *h = c->h;
    return XSR_OK;
}

/* {structSize; char* pFilePath; XS_BUFFER* pBuffer; uint32 docSizeLimit} */
EXPORT uint32_t XS_ASiC_OpenContainer(const void *data, uint32_t *h)
{
    NEED_INIT();
    if (!data || !h) return XSR_ARGUMENTS_BAD;
    XS_IO_DATA io = {0, rd_ptr(data, 8), rd_ptr(data, 16)};
    uint8_t *bytes;
    size_t n;
    int rc = io_read(&io, &bytes, &n);
    if (rc) return (uint32_t)rc;
    obj_t *c = container_parse(bytes, n, K_ASIC);
    free(bytes);
    if (!c) return XSR_BAD_FILE_FORMAT;
    if (rd_u32(data, 24)) c->asic_limit = (int)rd_u32(data, 24);
    if (io.pFilePath) obj_set(&c->title, base_name(io.pFilePath));
    *h = c->h;
    return XSR_OK;
}

EXPORT uint32_t XS_ASiC_FreeContainer(uint32_t *h)
{
    obj_t *c = h ? obj_get(*h, K_ASIC) : NULL;
    if (!c) return XSR_INVALID_HANDLE_ERROR;
    obj_free(c);
    *h = 0;
    return XSR_OK;
}

EXPORT uint32_t XS_ASiC_SaveContainer(uint32_t h, const XS_IO_DATA *io)
{
    NEED_INIT();
    obj_t *c = obj_get(h, K_ASIC);
    if (!c) return XSR_INVALID_HANDLE_ERROR;
    buf_t b = {0};
    container_serialize(c, &b);
    int rc = io_write(io, c, SLOT_IO, b.data, b.len);
    buf_free(&b);
    return (uint32_t)rc;
}

static const char *mime_of(const char *name)
{
    static const char *m[][2] = {{".pdf", "application/pdf"}, {".xml", "text/xml"}, {".txt", "text/plain"},
                                 {".png", "image/png"}, {".jpg", "image/jpeg"}, {".html", "text/html"}};
    const char *dot = strrchr(name, '.');
    for (size_t i = 0; dot && i < sizeof m / sizeof *m; i++)
        if (!strcasecmp(dot, m[i][0])) return m[i][1];
    return "application/octet-stream";
}

/* {structSize; char* pFilePath; XS_BUFFER* pBuffer; char* pURI} */
EXPORT uint32_t XS_ASiC_InsertDocument(uint32_t h, const void *data, uint32_t *doc)
{
    NEED_INIT();
    obj_t *c = obj_get(h, K_ASIC);
    if (!c) return XSR_INVALID_HANDLE_ERROR;
    if (!data || !doc) return XSR_ARGUMENTS_BAD;
    XS_IO_DATA io = {0, rd_ptr(data, 8), rd_ptr(data, 16)};
    const char *uri = rd_ptr(data, 24);
    if (!uri || !*uri) uri = io.pFilePath ? base_name(io.pFilePath) : NULL;
    if (!uri) return XSR_ARGUMENTS_BAD;
    for (int i = 0; i < c->docs.n; i++)
        if (!strcmp(c->docs.v[i]->title, uri)) return XSR_INVALID_OPERATION;
    obj_t *d = obj_new(K_ASICDOC, c);
    int rc = io_read(&io, &d->data, &d->len);
    if (rc) { obj_free(d); return (uint32_t)rc; }
    char t[32];
    now_iso(t);
    obj_set(&d->created, t);
    obj_set(&d->title, uri);
    obj_set(&d->ident, uri);
    obj_set(&d->mime, mime_of(uri));
    const char *dot = strrchr(uri, '.');
    obj_set(&d->ext, dot ? dot + 1 : "");
    list_add(&c->docs, d);
    *doc = d->h;
    return XSR_OK;
}

static uint32_t handles(obj_t *keeper, obj_t **v, int n, XS_HANDLE_ARRAY *out)
{
    if (!out) return XSR_ARGUMENTS_BAD;
    out_reset(keeper, SLOT_HANDLES);
    out->pHandles = out_alloc(keeper, SLOT_HANDLES, (size_t)(n + 1) * sizeof(int32_t));
    out->count = (uint32_t)n;
    for (int i = 0; i < n; i++) out->pHandles[i] = (int32_t)v[i]->h;
    return XSR_OK;
}

EXPORT uint32_t XS_ASiC_GetDocumentsInContainer(uint32_t h, XS_HANDLE_ARRAY *out)
{
    NEED_INIT();
    obj_t *c = obj_get(h, K_ASIC);
    return c ? handles(c, c->docs.v, c->docs.n, out) : XSR_INVALID_HANDLE_ERROR;
}

EXPORT uint32_t XS_ASiC_GetSignaturesInContainer(uint32_t h, XS_HANDLE_ARRAY *out)
{
    NEED_INIT();
    obj_t *c = obj_get(h, K_ASIC);
    return c ? handles(c, c->sigs.v, c->sigs.n, out) : XSR_INVALID_HANDLE_ERROR;
}

EXPORT uint32_t XS_ASiC_GetUnsignedSignatures(uint32_t h, XS_HANDLE_ARRAY *out)
{
    NEED_INIT();
    obj_t *c = obj_get(h, K_ASIC);
    if (!c) return XSR_INVALID_HANDLE_ERROR;
    obj_t **v = calloc((size_t)c->sigs.n + 1, sizeof *v);
    int n = 0;
    for (int i = 0; i < c->sigs.n; i++)
        if (c->sigs.v[i]->pending) v[n++] = c->sigs.v[i];
    uint32_t rc = handles(c, v, n, out);
    free(v);
    return rc;
}

EXPORT uint32_t XS_ASiC_GetDocumentsSignedBy(uint32_t h, XS_HANDLE_ARRAY *out)
{
    NEED_INIT();
    obj_t *s = obj_get(h, K_ASICSIG);
    if (!s) return XSR_INVALID_HANDLE_ERROR;
    obj_t **v = calloc((size_t)s->nrefs + 1, sizeof *v);
    int n = 0;
    for (int i = 0; i < s->nrefs; i++)
        if ((v[n] = find_doc(s->owner, s->ref_id[i]))) n++;
    uint32_t rc = handles(s, v, n, out);
    free(v);
    return rc;
}

EXPORT uint32_t XS_ASiC_GetSignaturesOfDocument(uint32_t h, XS_HANDLE_ARRAY *out)
{
    NEED_INIT();
    obj_t *d = obj_get(h, K_ASICDOC);
    if (!d) return XSR_INVALID_HANDLE_ERROR;
    obj_t *c = d->owner, **v = calloc((size_t)c->sigs.n + 1, sizeof *v);
    int n = 0;
    for (int i = 0; i < c->sigs.n; i++)
        for (int r = 0; r < c->sigs.v[i]->nrefs; r++)
            if (!strcmp(c->sigs.v[i]->ref_id[r], d->ident)) { v[n++] = c->sigs.v[i]; break; }
    uint32_t rc = handles(d, v, n, out);
    free(v);
    return rc;
}

/* XS_ASIC_SIGN_DATA {structSize; char* pSignatureName; uint32 signatureType; XS_SIGN_PROPERTIES*} */
EXPORT uint32_t XS_ASiC_Sign(const XS_HANDLE_ARRAY *docs, const void *data, uint32_t *sig)
{
    NEED_INIT();
    if (!docs || !docs->count || !sig) return XSR_ARGUMENTS_BAD;
    obj_t *first = obj_get((uint32_t)docs->pHandles[0], K_ASICDOC);
    if (!first) return XSR_INVALID_HANDLE_ERROR;
    obj_t *c = first->owner, *s;
    int rc = sign_new(c, K_ASICSIG, ST_SIGNATURE, data ? rd_ptr(data, 24) : NULL, &s);
    if (rc) return (uint32_t)rc;
    const char *name = data ? rd_ptr(data, 8) : NULL;
    char path[64];
    snprintf(path, sizeof path, "META-INF/signatures%d.xml", c->sigs.n);
    obj_set(&s->name, name && *name ? name : path);
    for (uint32_t i = 0; i < docs->count; i++) {
        obj_t *d = obj_get((uint32_t)docs->pHandles[i], K_ASICDOC);
        if (!d || d->owner != c) { list_remove(&c->sigs, s); obj_free(s); return XSR_INVALID_HANDLE_ERROR; }
        sig_add_ref(s, d);
    }
    /* the unsigned hash covers the documents now referenced */
    buf_t b = {0};
    for (int i = 0; i < s->nrefs; i++) buf_fmt(&b, "%s %s\n", s->ref_hash[i], s->ref_id[i]);
    buf_str(&b, s->cert_b64);
    buf_str(&b, s->sigtime);
    uint8_t dg[32];
    sha256(b.data, b.len, dg);
    buf_free(&b);
    free(s->uhash);
    s->uhash = b64_encode(dg, 32);
    *sig = s->h;
    return XSR_OK;
}

EXPORT uint32_t XS_ASiC_ExportDocument(uint32_t h, const XS_IO_DATA *io)
{
    NEED_INIT();
    obj_t *d = obj_get(h, K_ASICDOC);
    return d ? (uint32_t)io_write(io, d, SLOT_IO, d->data, d->len) : XSR_INVALID_HANDLE_ERROR;
}

EXPORT uint32_t XS_ASiC_RemoveDocument(uint32_t h)
{
    NEED_INIT();
    obj_t *d = obj_get(h, K_ASICDOC);
    if (!d) return XSR_INVALID_HANDLE_ERROR;
    obj_t *c = d->owner;
    for (int i = 0; i < c->sigs.n; i++)
        for (int r = 0; r < c->sigs.v[i]->nrefs; r++)
            if (!strcmp(c->sigs.v[i]->ref_id[r], d->ident)) return XSR_INVALID_OPERATION;
    list_remove(&c->docs, d);
    obj_free(d);
    return XSR_OK;
}

EXPORT uint32_t XS_ASiC_RemoveSignature(uint32_t h)
{
    NEED_INIT();
    obj_t *s = obj_get(h, K_ASICSIG);
    if (!s) return XSR_INVALID_HANDLE_ERROR;
    list_remove(&s->owner->sigs, s);
    obj_free(s);
    return XSR_OK;
}

EXPORT uint32_t XS_ASiC_Verify(uint32_t h, void *p)
{
    (void)p;
    NEED_INIT();
    obj_t *s = obj_get(h, K_ASICSIG);
    return s ? (uint32_t)sig_check(s) : XSR_INVALID_HANDLE_ERROR;
}

/* {structSize; char* pHashValue} */
EXPORT uint32_t XS_ASiC_GetUnsignedHash(uint32_t h, void *data)
{
    NEED_INIT();
    obj_t *s = obj_get(h, K_ASICSIG);
    if (!s) return XSR_INVALID_HANDLE_ERROR;
    if (!data) return XSR_ARGUMENTS_BAD;
    out_reset(s, SLOT_HASH);
    wr_ptr(data, 8, out_str(s, SLOT_HASH, s->uhash));
    return XSR_OK;
}

/* {structSize; char* pHashValue; uint32 addTimeStamp} */
EXPORT uint32_t XS_ASiC_SetSignedHash(uint32_t h, const void *data)
{
    NEED_INIT();
    obj_t *s = obj_get(h, K_ASICSIG);
    if (!s) return XSR_INVALID_HANDLE_ERROR;
    const char *v = data ? rd_ptr(data, 8) : NULL;
    if (!v || !*v) return XSR_ARGUMENTS_BAD;
    obj_set(&s->shash, v);
    s->pending = 0;
    return XSR_OK;
}
