/*
 * Stand-in for the native signing engine xsign.dll: the session, licence, option and
 * information entry points, and the e-dossier, document, signature and acknowledgement entry
 * points that the programs' jobs reach.
 *
 * Licence: no registration file is ever accepted. XS_Initialize answers XSR_FILE_READ_ERROR
 * when the registration file can't be read and XSR_NOT_REGISTERED otherwise. Only a test's own
 * call of XSSTUB_AcceptRegistration() makes the next XS_Initialize succeed; the registration
 * information then says SERVER_MODE, SDK registered, client not registered, no expiry date.
 * XS_Register always refuses.
 */
#include "engine.h"
#include "layout.h"

obj_t *doc_from_insert(obj_t *c, const void *ins, int *rc);
EXPORT uint32_t XS_Encrypt(uint32_t h);
static uint32_t sign_document(uint32_t h, const void *props, uint32_t *sig, int type);

#define NEED_INIT() do { if (!S.initialized) return XSR_NOT_INITIALIZED; } while (0)

/* ---- session and licence ---- */

EXPORT void XSSTUB_AcceptRegistration(void) { S.accept_next = 1; }

EXPORT uint32_t XS_Initialize(const void *data)
{
    if (!data) return XSR_ARGUMENTS_BAD;
    if (S.accept_next) {
        S.accept_next = 0;
        S.initialized = 1;
        if (!S.root) S.root = obj_new(K_DOSSIER, NULL);
        return XSR_OK;
    }
    const char *path = rd_ptr(data, INIT_REGPATH);
    const XS_BUFFER *buf = rd_ptr(data, INIT_REGBUF);
    if (path && *path) {
        FILE *f = fopen(path, "rb");
        if (!f) return XSR_FILE_READ_ERROR;
        fclose(f);
        return XSR_NOT_REGISTERED;
    }
    return buf && buf->pBuffer && buf->bufferLength ? XSR_NOT_REGISTERED : XSR_FILE_READ_ERROR;
}

EXPORT uint32_t XS_Finalize(void *p)
{
    (void)p;
    free_roots(S.root);
    free(S.cert_b64); free(S.enc_cert_b64); free(S.mass_id); free(S.pass);
    S.cert_b64 = S.enc_cert_b64 = S.mass_id = S.pass = NULL;
    while (S.nrecips) free(S.recips[--S.nrecips]);
    S.initialized = 0;
    S.status_cb = NULL;
    return XSR_OK;
}

EXPORT uint32_t XS_Register(void *p) { (void)p; return XSR_NOT_REGISTERED; }

/* A certificate from XS_CERTIFICATE_DATA: a buffer or file with a DER/PEM certificate, or a key
 * referenced by the SHA-1 thumbprint of its certificate. Stored Base64 in *out. */
static int cert_from_data(const void *cd, char **out)
{
    const char *p0 = cd ? rd_ptr(cd, CERT_PATH) : NULL;
    if (!cd || (rd_u32(cd, CERT_KEYFORM) == KEYFORM_CERT && p0 && !*p0)) {   /* cleared */
        free(*out);
        *out = NULL;
        return XSR_OK;
    }
    uint32_t form = rd_u32(cd, CERT_KEYFORM);
    const char *path = rd_ptr(cd, CERT_PATH), *cpath = rd_ptr(cd, CERT_CERTPATH);
    const XS_BUFFER *b = rd_ptr(cd, CERT_BUFFER);
    const void *key = rd_ptr(cd, CERT_PKCS11);
    uint8_t *data;
    size_t n;
    int rc = XSR_CERTIFICATE_INVALID;
    char *keep = S.cert_b64;                   /* the finders below store into S.cert_b64 */
    S.cert_b64 = NULL;
    if (key) {
        const char *ref = rd_ptr(key, PKCS11_KEYREF);
        if (rd_u32(key, PKCS11_KEYREFTYPE) == KEYREF_SHA1 && ref && *ref) rc = session_cert_by_thumbprint(ref);
    } else {
        if (form == KEYFORM_PEM) path = cpath;
        if (b && b->pBuffer) rc = session_set_cert(b->pBuffer, b->bufferLength);
        else if (path && *path) {
            if (read_file(path, &data, &n)) rc = XSR_FILE_READ_ERROR;
            else { rc = session_set_cert(data, n); free(data); }
        }
    }
    char *found = S.cert_b64;
    S.cert_b64 = keep;
    if (rc) { free(found); return rc; }
    free(*out);
    *out = found;
    return XSR_OK;
}

EXPORT uint32_t XS_SetOption(uint32_t id, uintptr_t v)
{
    switch (id) {
    case 0: S.ades = (uint32_t)v; break;                               /* AdES type */
    case 69: S.level = (uint32_t)v; break;                             /* signature level */
    case 5: S.status_cb = (uint32_t (*)(const char *))v; break;         /* status callback */
    case 13:                                                           /* signing certificate */
        S.cert_has_key = v && rd_u32((const void *)v, CERT_KEYFORM) != KEYFORM_CERT;
        return (uint32_t)cert_from_data((const void *)v, &S.cert_b64);
    case 28: return (uint32_t)cert_from_data((const void *)v, &S.enc_cert_b64);  /* encrypting certificate */
    case 34: {                                                          /* custom namespace */
        const char *ns = v ? rd_ptr((const void *)v, 8) : NULL;
        free(S.ns);
        S.ns = ns && *ns ? strdup(ns) : NULL;
        break;
    }
    case 39: S.ack_version = (uint32_t)v; break;
    case 49: {                                  /* encrypting password: {size; pPassword; pKeyPassword; pAlgorithm} */
        const char *pw = v ? rd_ptr((const void *)v, 8) : NULL;
        free(S.pass);
        S.pass = NULL;
        if (pw && *pw) { S.pass = malloc(65); sha256_hex(pw, strlen(pw), S.pass); }
        break;
    }
    case 44: S.out_encoding = (uint8_t)v; break;
    case 83: {                           /* recipient list: {size; count; CERT_CONTEXT **} */
        while (S.nrecips) free(S.recips[--S.nrecips]);
        uint32_t n = v ? rd_u32((const void *)v, 4) : 0;
        const char *list = v ? rd_ptr((const void *)v, 8) : NULL;
        S.recips = realloc(S.recips, (n + 1) * sizeof *S.recips);
        for (uint32_t i = 0; list && i < n; i++) {    /* CERT_CONTEXT: pbCertEncoded at 8, cbCertEncoded at 16 */
            const void *ctx = rd_ptr(list, 8 * i);
            if (ctx) S.recips[S.nrecips++] = b64_encode(rd_ptr(ctx, 8), rd_u32(ctx, 16));
        }
        break;
    }
    case 87: free(S.mass_id); S.mass_id = xstrdup((const char *)v); break; /* mass signing session */
    default: break;                                                     /* every option id is accepted */
    }
    return XSR_OK;
}

EXPORT uint32_t XS_GetOption(uint32_t id, void *p) { (void)id; (void)p; return XSR_OK; }

/* ---- dossiers ---- */

static void dossier_init(obj_t *d, const char *title)
{
    char t[32], id[80];
    now_iso(t);
    obj_set(&d->created, t);
    snprintf(id, sizeof id, "urn:xsign-stub:%ld-%u", (long)time(NULL), d->h);
    obj_set(&d->ident, id);
    obj_set(&d->type, d->dkind == DK_ACK ? "elismervény" : "e-akta");
    obj_set(&d->title, title ? title : "");
    obj_set(&d->ns, S.ns);
}

EXPORT uint32_t XS_NewDossier(const void *data, uint32_t *h)
{
    NEED_INIT();
    if (!data || !h) return XSR_ARGUMENTS_BAD;
    int packed = rd_u32(data, 0) < 16;
    obj_t *d = obj_new(K_DOSSIER, NULL);
    d->dkind = rd_u8(data, 4) ? DK_FOREIGN : DK_DOSSIER;
    dossier_init(d, rd_ptr(data, packed ? 5 : 8));
    *h = d->h;
    return XSR_OK;
}

/* Opens a dossier of this engine; with passAllXMLs any XML file opens as a foreign dossier
 * holding that XML. Anything else is not a dossier. */
EXPORT uint32_t XS_OpenDossier(const void *data, uint32_t *h)
{
    NEED_INIT();
    if (!data || !h) return XSR_ARGUMENTS_BAD;
    int packed = rd_u32(data, 0) < 32;
    const char *path = rd_ptr(data, packed ? 4 : 8);
    const XS_BUFFER *buf = rd_ptr(data, packed ? 12 : 16);
    int pass_all = rd_u8(data, packed ? 20 : 24);
    uint8_t *bytes;
    size_t n;
    if (path) { if (read_file(path, &bytes, &n)) return XSR_FILE_READ_ERROR; }
    else if (buf && buf->pBuffer) { n = buf->bufferLength; bytes = malloc(n + 1); memcpy(bytes, buf->pBuffer, n); bytes[n] = 0; }
    else return XSR_ARGUMENTS_BAD;
    obj_t *d = container_parse(bytes, n, K_DOSSIER);
    if (!d && pass_all) {
        size_t i = 0;
        if (n >= 3 && !memcmp(bytes, "\xef\xbb\xbf", 3)) i = 3;
        while (i < n && isspace(bytes[i])) i++;
        if (i >= n || bytes[i] != '<') { free(bytes); return XSR_INPUT_NOT_XML; }
        d = obj_new(K_DOSSIER, NULL);
        d->dkind = DK_FOREIGN;
        dossier_init(d, path ? base_name(path) : "");
        obj_t *doc = obj_new(K_DOC, d);
        obj_set(&doc->title, d->title);
        obj_set(&doc->mime, "text/xml");
        obj_set(&doc->ext, "xml");
        obj_set(&doc->created, d->created);
        next_ident(d, &doc->ident, "Object");
        doc->data = bytes;
        doc->len = n;
        bytes = NULL;
        list_add(&d->docs, doc);
    }
    free(bytes);
    if (!d) return XSR_NOT_A_DOSSIER;
    *h = d->h;
    return XSR_OK;
}

EXPORT uint32_t XS_FreeDossier(void *p, uint32_t *h)
{
    (void)p;
    if (!h) return XSR_ARGUMENTS_BAD;
    obj_t *d = obj_get(*h, K_DOSSIER);
    if (!d || d == S.root) return XSR_INVALID_HANDLE_ERROR;
    obj_free(d);
    *h = 0;
    return XSR_OK;
}

EXPORT uint32_t XS_SaveDossier(uint32_t h, const XS_IO_DATA *io)
{
    NEED_INIT();
    obj_t *d = obj_get(h, K_DOSSIER);
    if (!d) return XSR_INVALID_HANDLE_ERROR;
    buf_t b = {0};
    container_serialize(d, &b);
    int rc = io_write(io, d, SLOT_IO, b.data, b.len);
    buf_free(&b);
    return (uint32_t)rc;
}

/* XS_INSERT_DOCUMENT_DATA, Pack=1: size, pFilePath@4, pBuffer@12, pMIMEType@20, pTitle@28,
 * pExtension@36, dontCompress@44, encryptDocument@45 (encrypted as XS_Encrypt does). */
obj_t *doc_from_insert(obj_t *c, const void *ins, int *rc)
{
    const char *path = rd_ptr(ins, 4), *mime = rd_ptr(ins, 20), *title = rd_ptr(ins, 28), *ext = rd_ptr(ins, 36);
    const XS_BUFFER *buf = rd_ptr(ins, 12);
    uint8_t *data;
    size_t n;
    *rc = XSR_OK;
    if (path) { if (read_file(path, &data, &n)) { *rc = XSR_FILE_READ_ERROR; return NULL; } }
    else if (buf && buf->pBuffer) { n = buf->bufferLength; data = malloc(n + 1); memcpy(data, buf->pBuffer, n); data[n] = 0; }
    else if (buf) { n = 0; data = calloc(1, 1); }
    else { *rc = XSR_ARGUMENTS_BAD; return NULL; }
    obj_t *d = obj_new(K_DOC, c);
    char t[32];
    now_iso(t);
    d->data = data;
    d->len = n;
    obj_set(&d->created, t);
    next_ident(c, &d->ident, "Object");
    const char *name = title && *title ? title : path ? base_name(path) : "dokumentum";
    obj_set(&d->title, name);
    const char *dot = strrchr(path ? base_name(path) : name, '.');
    obj_set(&d->ext, ext && *ext ? (*ext == '.' ? ext + 1 : ext) : dot ? dot + 1 : "");
    obj_set(&d->mime, mime && *mime ? mime : "application/octet-stream");
    d->trf = TRF_BASE64 | (rd_u8(ins, 44) ? 0 : TRF_ZIP);
    if (rd_u8(ins, 45) && (*rc = (int)XS_Encrypt(d->h))) { obj_free(d); return NULL; }
    list_add(&c->docs, d);
    return d;
}

EXPORT uint32_t XS_InsertDocument(uint32_t h, const void *ins, uint32_t *doc)
{
    NEED_INIT();
    obj_t *d = obj_get(h, K_DOSSIER);
    if (!d) return XSR_INVALID_HANDLE_ERROR;
    if (!ins || !doc) return XSR_ARGUMENTS_BAD;
    int rc;
    obj_t *o = doc_from_insert(d, ins, &rc);
    if (!o) return (uint32_t)rc;
    *doc = o->h;
    return XSR_OK;
}

/* Documents are visible in the order they were inserted; the hidden ones (signature comments)
 * are reached through their signature. */
static uint32_t iter_docs(obj_t *c, int first, uint32_t *out)
{
    if (first) c->it_doc = 0;
    while (c->it_doc < c->docs.n && c->docs.v[c->it_doc]->hidden) c->it_doc++;
    if (c->it_doc >= c->docs.n) return XSR_END_OF_ITERATION;
    *out = c->docs.v[c->it_doc++]->h;
    return XSR_OK;
}

EXPORT uint32_t XS_GetFirstDocumentHandle(uint32_t h, uint32_t *out)
{
    obj_t *c = obj_get(h, K_DOSSIER);
    return c && out ? iter_docs(c, 1, out) : XSR_END_OF_ITERATION;
}

EXPORT uint32_t XS_GetNextDocumentHandle(uint32_t h, uint32_t *out)
{
    obj_t *c = obj_get(h, K_DOSSIER);
    return c && out ? iter_docs(c, 0, out) : XSR_END_OF_ITERATION;
}

/* Signatures over a dossier itself, or the signatures over a document. */
static uint32_t iter_sigs(uint32_t h, int first, uint32_t *out)
{
    obj_t *o = obj_get(h, 0);
    if (!o || !out || (o->kind != K_DOSSIER && o->kind != K_DOC)) return XSR_END_OF_ITERATION;
    obj_t *c = o->kind == K_DOC ? o->owner : o;
    if (first) o->it_sig = 0;
    while (o->it_sig < c->sigs.n) {
        obj_t *s = c->sigs.v[o->it_sig++];
        int hit = o->kind == K_DOSSIER && !s->docsig;
        for (int r = 0; o->kind == K_DOC && s->docsig && !hit && r < s->nrefs; r++) hit = !strcmp(s->ref_id[r], o->ident);
        if (hit) { *out = s->h; return XSR_OK; }
    }
    return XSR_END_OF_ITERATION;
}

EXPORT uint32_t XS_GetFirstSignatureHandle(uint32_t h, uint32_t *out) { return iter_sigs(h, 1, out); }
EXPORT uint32_t XS_GetNextSignatureHandle(uint32_t h, uint32_t *out) { return iter_sigs(h, 0, out); }

static uint32_t iter_refs(uint32_t h, int first, uint32_t *out)
{
    obj_t *s = obj_get(h, K_SIG);
    if (!s || !out) return XSR_END_OF_ITERATION;
    if (first) s->it_ref = 0;
    while (s->it_ref < s->nrefs) {
        obj_t *d = find_doc(s->owner, s->ref_id[s->it_ref++]);
        if (d) { *out = d->h; return XSR_OK; }
    }
    return XSR_END_OF_ITERATION;
}

EXPORT uint32_t XS_GetFirstSignedDocumentHandle(uint32_t h, uint32_t *out) { return iter_refs(h, 1, out); }
EXPORT uint32_t XS_GetNextSignedDocumentHandle(uint32_t h, uint32_t *out) { return iter_refs(h, 0, out); }

/* XS_EXPORT_DOCUMENT_DATA: size, pFilePath, pBuffer, dontDecrypt (natural or Pack=1). A document
 * encrypted with a password is decrypted only with the same encrypting password set. */
EXPORT uint32_t XS_ExportDocument(uint32_t h, const void *data)
{
    NEED_INIT();
    obj_t *d = obj_get(h, K_DOC);
    if (!d) return XSR_INVALID_HANDLE_ERROR;
    if (!data) return XSR_ARGUMENTS_BAD;
    int packed = rd_u32(data, 0) < 32;
    XS_IO_DATA io = {sizeof io, rd_ptr(data, packed ? 4 : 8), rd_ptr(data, packed ? 12 : 16)};
    if ((d->trf & TRF_ENCRYPT) && d->pass && !rd_u8(data, packed ? 20 : 24) && (!S.pass || strcmp(S.pass, d->pass)))
        return XSR_BAD_USER_PASS;
    return (uint32_t)io_write(&io, d, SLOT_IO, d->data, d->len);
}

/* ---- signing ---- */

static uint32_t sign_frame(uint32_t h, const void *data, uint32_t *sig, int type)
{
    NEED_INIT();
    obj_t *d = obj_get(h, K_DOSSIER);
    if (!d) return XSR_INVALID_HANDLE_ERROR;
    if (!sig) return XSR_ARGUMENTS_BAD;
    obj_t *s;
    int rc = sign_new(d, K_SIG, type, data ? rd_ptr(data, 4) : NULL, &s);
    if (rc) return (uint32_t)rc;
    *sig = s->h;
    return XSR_OK;
}

EXPORT uint32_t XS_SignFrame(uint32_t h, const void *data, uint32_t *sig) { return sign_frame(h, data, sig, ST_SIGNATURE); }
EXPORT uint32_t XS_CountersignFrame(uint32_t h, const void *data, uint32_t *sig) { return sign_frame(h, data, sig, ST_COUNTER); }
EXPORT uint32_t XS_TimeStampFrame(uint32_t h, const void *data, uint32_t *sig) { (void)data; return sign_frame(h, NULL, sig, ST_TIMESTAMP); }

/* XS_SIGN_DOCUMENTS_DATA, Pack=1 {structSize; XS_HANDLE_ARRAY* pDocsHandles@4;
 * XS_SIGN_PROPERTIES* pSignProperties@12}: each listed document gets a signature of its own. */
EXPORT uint32_t XS_SignDocuments(const void *data)
{
    NEED_INIT();
    if (!data) return XSR_ARGUMENTS_BAD;
    const XS_HANDLE_ARRAY *docs = rd_ptr(data, 4);
    if (!docs || !docs->count) return XSR_ARGUMENTS_BAD;
    obj_t *first = obj_get((uint32_t)docs->pHandles[0], K_DOC);
    if (!first) return XSR_INVALID_HANDLE_ERROR;
    obj_t *c = first->owner;
    for (uint32_t i = 0; i < docs->count; i++) {
        obj_t *d = obj_get((uint32_t)docs->pHandles[i], K_DOC);
        if (!d || d->owner != c) return XSR_INVALID_HANDLE_ERROR;
    }
    uint32_t sig, rc = XSR_OK;
    for (uint32_t i = 0; i < docs->count && !rc; i++) rc = sign_document((uint32_t)docs->pHandles[i], rd_ptr(data, 12), &sig, ST_SIGNATURE);
    return rc;
}

/* A signature or time stamp over one document (XS_SIGN_DOCUMENT_DATA, Pack=1 {structSize;
 * XS_SIGN_PROPERTIES*@4}). */
static uint32_t sign_document(uint32_t h, const void *props, uint32_t *sig, int type)
{
    NEED_INIT();
    obj_t *d = obj_get(h, K_DOC), *s;
    if (!d) return XSR_INVALID_HANDLE_ERROR;
    if (!sig) return XSR_ARGUMENTS_BAD;
    int rc = sign_new(d->owner, K_SIG, type, props, &s);
    if (rc) return (uint32_t)rc;
    for (int i = 0; i < s->nrefs; i++) { free(s->ref_id[i]); free(s->ref_hash[i]); }
    s->nrefs = 0;
    s->docsig = 1;
    sig_add_ref(s, d);
    if (s->comment_doc) sig_add_ref(s, s->comment_doc);
    sig_unsigned_hash(s);
    *sig = s->h;
    return XSR_OK;
}

EXPORT uint32_t XS_SignDocument(uint32_t h, const void *data, uint32_t *sig)
{
    return sign_document(h, data ? rd_ptr(data, 4) : NULL, sig, ST_SIGNATURE);
}

EXPORT uint32_t XS_TimeStampDocument(uint32_t h, const void *data, uint32_t *sig)
{
    (void)data;
    return sign_document(h, NULL, sig, ST_TIMESTAMP);
}

EXPORT uint32_t XS_ValidateSignature(uint32_t h, void *p)
{
    (void)p;
    NEED_INIT();
    obj_t *s = obj_get(h, K_SIG);
    return s ? (uint32_t)sig_check(s) : XSR_INVALID_HANDLE_ERROR;
}

/* UNIX_XS_VALIDATE_DOSSIER_DATA: size@0, recursive@4, ..., truncateToXAdESType@8, ..., pOut@24
 * (XS_IO_DATA*); each valid signature below a type given (not XS_NON_ADES) is raised to it. The
 * report is written even when a signature is invalid, and the result code tells whether all are
 * valid. */
EXPORT uint32_t XS_ValidateDossier(uint32_t h, const void *data)
{
    NEED_INIT();
    obj_t *d = obj_get(h, K_DOSSIER);
    if (!d) return XSR_INVALID_HANDLE_ERROR;
    if (!data) return XSR_ARGUMENTS_BAD;
    int rc = status("Ellenőrzés...");
    if (rc) return (uint32_t)rc;
    for (int i = 0; i < d->sigs.n; i++)
        if (d->sigs.v[i]->sigtype != ST_TIMESTAMP && d->sigs.v[i]->ades < (int)rd_u32(data, 8) && !sig_check(d->sigs.v[i]))
            d->sigs.v[i]->ades = (int)rd_u32(data, 8);
    buf_t b = {0};
    buf_str(&b, "<?xml version=\"1.0\" encoding=\"UTF-8\"?>");
    validation_xml(d, rd_u8(data, 4), &b);
    rc = io_write(rd_ptr(data, VALIDATE_POUT), d, SLOT_MISC, b.data, b.len);
    buf_free(&b);
    if (rc) return (uint32_t)rc;
    for (int i = 0; i < d->sigs.n; i++)
        if (sig_check(d->sigs.v[i])) return XSR_CERTIFICATE_INVALID;
    return XSR_OK;
}

EXPORT uint32_t XS_DossierCreateValidationReport(uint32_t h, const XS_IO_DATA *io)
{
    NEED_INIT();
    obj_t *d = obj_get(h, K_DOSSIER);
    if (!d) return XSR_INVALID_HANDLE_ERROR;
    buf_t b = {0};
    buf_str(&b, "<?xml version=\"1.0\" encoding=\"UTF-8\"?>");
    validation_xml(d, 1, &b);
    int rc = io_write(io, d, SLOT_MISC, b.data, b.len);
    buf_free(&b);
    return (uint32_t)rc;
}

/* XS_DELETE_DATA: deletes a document (with the signatures covering it) or a signature. */
EXPORT uint32_t XS_Delete(const void *data)
{
    NEED_INIT();
    if (!data) return XSR_ARGUMENTS_BAD;
    obj_t *o = obj_get(rd_u32(data, DELETE_HANDLE), 0);
    if (!o || !o->owner) return XSR_INVALID_HANDLE_ERROR;
    obj_t *c = o->owner;
    if (o->kind == K_DOC) {
        for (int i = c->sigs.n - 1; i >= 0; i--) {
            obj_t *s = c->sigs.v[i];
            for (int r = 0; r < s->nrefs; r++)
                if (!strcmp(s->ref_id[r], o->ident)) { list_remove(&c->sigs, s); obj_free(s); break; }
        }
        list_remove(&c->docs, o);
    } else if (o->kind == K_SIG) {
        list_remove(&c->sigs, o);
        if (o->comment_doc) { list_remove(&c->docs, o->comment_doc); obj_free(o->comment_doc); }
    } else return XSR_INVALID_OPERATION;
    obj_free(o);
    return XSR_OK;
}

/* Encrypts a document (or every document of a dossier) for the recipient list set in the session,
 * else with its encrypting password, else for its encrypting certificate: the document is marked
 * encrypted and its recipients or its password's hash recorded. */
EXPORT uint32_t XS_Encrypt(uint32_t h)
{
    NEED_INIT();
    obj_t *o = obj_get(h, 0);
    if (!o || (o->kind != K_DOC && o->kind != K_DOSSIER)) return XSR_INVALID_HANDLE_ERROR;
    const char *cert = S.enc_cert_b64 ? S.enc_cert_b64 : S.cert_b64;
    if (!S.pass && !cert && !S.nrecips) return XSR_CERTIFICATE_INVALID;
    for (int i = 0; i < (o->kind == K_DOC ? 1 : o->docs.n); i++) {
        obj_t *d = o->kind == K_DOC ? o : o->docs.v[i];
        d->trf |= TRF_ENCRYPT;
        if (S.pass && !S.nrecips) { obj_set(&d->pass, S.pass); continue; }
        d->recips = realloc(d->recips, (d->nrecips + S.nrecips + 1) * sizeof *d->recips);
        for (int r = 0; r < S.nrecips; r++) d->recips[d->nrecips++] = strdup(S.recips[r]);
        if (!S.nrecips) d->recips[d->nrecips++] = strdup(cert);
    }
    return XSR_OK;
}

/* ---- acknowledgements ---- */

/* An acknowledgement is a dossier of its own kind holding a receipt for the file: its name, size
 * and SHA-256, signed with the session's signer certificate when one is set. */
EXPORT uint32_t XS_CreateAcknowledgement(const void *data, uint32_t *h)
{
    NEED_INIT();
    if (!data || !h) return XSR_ARGUMENTS_BAD;
    int packed = rd_u32(data, 0) < 40;
    const char *path = rd_ptr(data, packed ? 4 : 8);
    const XS_BUFFER *buf = rd_ptr(data, packed ? 12 : 16);
    uint8_t *bytes;
    size_t n;
    if (path) { if (read_file(path, &bytes, &n)) return XSR_FILE_READ_ERROR; }
    else if (buf && buf->pBuffer) { n = buf->bufferLength; bytes = malloc(n + 1); memcpy(bytes, buf->pBuffer, n); bytes[n] = 0; }
    else return XSR_ARGUMENTS_BAD;
    char hash[65], t[32];
    sha256_hex(bytes, n, hash);
    free(bytes);
    obj_t *a = obj_new(K_DOSSIER, NULL);
    a->dkind = DK_ACK;
    const char *name = path ? base_name(path) : "";
    dossier_init(a, "Elismervény");
    obj_set(&a->ack_name, name);
    obj_set(&a->ack_hash, hash);
    now_iso(t);
    buf_t r = {0};
    buf_str(&r, "<?xml version=\"1.0\" encoding=\"UTF-8\"?><acknowledgement file=\"");
    buf_xml(&r, name);
    buf_fmt(&r, "\" size=\"%zu\" sha256=\"%s\" time=\"%s\"/>", n, hash, t);
    obj_t *doc = obj_new(K_DOC, a);
    doc->data = r.data;
    doc->len = r.len;
    obj_set(&doc->title, "elismerveny.xml");
    obj_set(&doc->mime, "text/xml");
    obj_set(&doc->ext, "xml");
    obj_set(&doc->created, t);
    next_ident(a, &doc->ident, "Object");
    list_add(&a->docs, doc);
    if (S.cert_b64) {
        obj_t *s;
        int rc = sign_new(a, K_SIG, ST_SIGNATURE, NULL, &s);
        if (rc) { obj_free(a); return (uint32_t)rc; }
    }
    *h = a->h;
    return XSR_OK;
}

/* Checks the acknowledged file against the acknowledgement: XSR_SIGNATURE_CORRUPT when the
 * file (or the acknowledgement) differs. */
EXPORT uint32_t XS_CheckAcknowledgement(uint32_t h, const XS_IO_DATA *io)
{
    NEED_INIT();
    obj_t *a = obj_get(h, K_DOSSIER);
    if (!a) return XSR_INVALID_HANDLE_ERROR;
    if (a->dkind != DK_ACK || !a->ack_hash) return XSR_NOT_A_DOSSIER;
    uint8_t *bytes;
    size_t n;
    int rc = io_read(io, &bytes, &n);
    if (rc) return (uint32_t)rc;
    char hash[65];
    sha256_hex(bytes, n, hash);
    free(bytes);
    if (strcmp(hash, a->ack_hash)) return XSR_SIGNATURE_CORRUPT;
    for (int i = 0; i < a->docs.n; i++)
        if (!strstr((char *)a->docs.v[i]->data, hash)) return XSR_SIGNATURE_CORRUPT;
    for (int i = 0; i < a->sigs.n; i++)
        if (sig_check(a->sigs.v[i])) return XSR_SIGNATURE_CORRUPT;
    return XSR_OK;
}

/* ---- signing files (detached) ---- */

static int unhex(int c) { return c >= '0' && c <= '9' ? c - '0' : (c | 32) - 'a' + 10; }

/* XS_SIGN_FILES_DATA, Pack=1: size, dossierHandle@4, URL list@8, MIME type list@16 (both
 * space separated; URLs escaped, absolute file URLs or relative to the dossier's base URI).
 * The files go into the dossier, which is then signed. */
EXPORT uint32_t XS_SignFiles(const void *data)
{
    NEED_INIT();
    if (!data) return XSR_ARGUMENTS_BAD;
    obj_t *d = obj_get(rd_u32(data, 4), K_DOSSIER);
    if (!d) return XSR_INVALID_HANDLE_ERROR;
    char *urls = xstrdup(rd_ptr(data, 8)), *mimes = xstrdup(rd_ptr(data, 16));
    char *su, *sm, *m = mimes ? strtok_r(mimes, " ", &sm) : NULL;
    int rc = XSR_OK;
    for (char *u = urls ? strtok_r(urls, " ", &su) : NULL; u && !rc; u = strtok_r(NULL, " ", &su)) {
        char path[4096], *o = path;
        const char *p = u;
        if (!strncmp(p, "file://", 7)) p += 7;
        if (p[0] != '/' && d->base_uri) {
            const char *b = d->base_uri;
            if (!strncmp(b, "file://", 7)) b += 7;
            o += snprintf(path, sizeof path - 1024, "%s%s", b, b[strlen(b) - 1] == '/' ? "" : "/");
        }
        for (; *p && o < path + sizeof path - 1; p++)
            if (*p == '%' && isxdigit((unsigned char)p[1]) && isxdigit((unsigned char)p[2])) { *o++ = (char)(unhex(p[1]) * 16 + unhex(p[2])); p += 2; }
            else *o++ = *p;
        *o = 0;
        char ins[48] = {0};
        const char *mp = m;
        wr_u32(ins, 0, sizeof ins - 2);
        wr_ptr(ins, 4, path);
        wr_ptr(ins, 20, mp);
        if (!doc_from_insert(d, ins, &rc)) break;
        m = m ? strtok_r(NULL, " ", &sm) : NULL;
    }
    free(urls);
    free(mimes);
    if (!rc) { obj_t *s; rc = sign_new(d, K_SIG, ST_SIGNATURE, NULL, &s); }
    return (uint32_t)rc;
}
