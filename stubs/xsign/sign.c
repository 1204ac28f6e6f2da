/*
 * Stand-in for the native signing engine xsign.dll: signing and validation. A signature records
 * the signer certificate handed in, the time, its type and AdES level and the SHA-256 of each
 * document it covers; validation recomputes the digests and writes the validation report XML
 * that the wrapper's and the programs' Validation parsers read.
 */
#include "engine.h"

obj_t *doc_from_insert(obj_t *c, const void *ins, int *rc);

/* XS_SIGN_PROPERTIES: seven char* then commentType and pCommentDoc; Pack=1 (72 bytes) or
 * natural alignment (80 bytes), told apart by structSize. */
static void read_props(obj_t *s, const void *p)
{
    if (!p) return;
    int packed = rd_u32(p, 0) < 80;
    size_t first = packed ? 4 : 8;
    for (int i = 0; i < 7; i++) {
        const char *v = rd_ptr(p, first + 8 * i);
        if (v && *v) obj_set(&s->props[i], v);
    }
    s->comment_type = (int)rd_u32(p, packed ? 60 : 64);
    const void *cdoc = rd_ptr(p, packed ? 64 : 72);
    if (cdoc && s->owner->kind == K_DOSSIER) {
        int rc;
        obj_t *d = doc_from_insert(s->owner, cdoc, &rc);
        if (d) { d->hidden = 1; s->comment_doc = d; }
    }
}

void sig_unsigned_hash(obj_t *s)
{
    buf_t b = {0};
    for (int i = 0; i < s->nrefs; i++) buf_fmt(&b, "%s %s\n", s->ref_hash[i], s->ref_id[i]);
    buf_str(&b, s->cert_b64 ? s->cert_b64 : "");
    buf_str(&b, s->sigtime);
    uint8_t d[32];
    sha256(b.data, b.len, d);
    buf_free(&b);
    free(s->uhash);
    s->uhash = b64_encode(d, 32);
}

/* Creates a signature over every visible document of the container (time stamps need no
 * signer certificate). */
int sign_new(obj_t *c, int kind, int sigtype, const void *props, obj_t **out)
{
    if (sigtype != ST_TIMESTAMP && !S.cert_b64) return XSR_CERTIFICATE_INVALID;
    int rc = status(sigtype == ST_TIMESTAMP ? "Időbélyegzés..." : "Aláírás...");
    if (rc) return rc;
    obj_t *s = obj_new(kind, c);
    char t[32];
    now_iso(t);
    obj_set(&s->sigtime, t);
    s->sigtype = sigtype;
    /* AdES type, or the one a signature level (B-B ... E-A) stands for */
    static const int level_ades[] = {1, 1, 3, 6, 7, 1, 2, 3, 5, 6, 7};
    s->ades = sigtype == ST_TIMESTAMP ? 0 : S.ades ? (int)S.ades : S.level <= 10 ? level_ades[S.level] : 1;
    next_ident(c, &s->ident, "Signature");
    if (sigtype != ST_TIMESTAMP) sig_set_cert_b64(s, S.cert_b64);
    else sig_set_cert_b64(s, tsa_cert_b64());
    read_props(s, props);
    if (kind == K_SIG) {
        for (int i = 0; i < c->docs.n; i++)
            if (!c->docs.v[i]->hidden || c->docs.v[i] == s->comment_doc) sig_add_ref(s, c->docs.v[i]);
    }
    /* a key-less certificate (remote signing): the signature waits for the signed hash of its
     * unsigned hash; a certificate set with its key signs here, in a mass-signing session too */
    s->pending = sigtype != ST_TIMESTAMP && !S.cert_has_key;
    sig_unsigned_hash(s);
    list_add(&c->sigs, s);
    *out = s;
    return XSR_OK;
}

/* XSR_OK, or XSR_CERTIFICATE_INVALID when a covered document is gone or changed, or the
 * signature still waits for its signed hash. */
int sig_check(obj_t *s)
{
    if (s->pending) return XSR_CERTIFICATE_INVALID;
    if (s->kind == K_PDFSIG) {
        obj_t *pdf = s->owner;
        char h[65];
        if (s->pdf_start > pdf->len) return XSR_CERTIFICATE_INVALID;
        sha256_hex(pdf->data, s->pdf_start, h);
        return s->nrefs && !strcmp(h, s->ref_hash[0]) ? XSR_OK : XSR_CERTIFICATE_INVALID;
    }
    for (int i = 0; i < s->nrefs; i++) {
        obj_t *d = find_doc(s->owner, s->ref_id[i]);
        char h[65];
        if (!d) return XSR_CERTIFICATE_INVALID;
        sha256_hex(d->data, d->len, h);
        if (strcmp(h, s->ref_hash[i])) return XSR_CERTIFICATE_INVALID;
    }
    return XSR_OK;
}

static const char *ades_text(int a)
{
    static const char *t[] = {"Nem AdES (AdES-NONE)", "Alap (AdES-BES)", "Szabályzott (AdES-EPES)",
                              "Időbélyeggel ellátott (AdES-T)", "Teljes (AdES-C)", "Kiterjesztett (AdES-X)",
                              "Hosszú távú (AdES-XL)", "Archív (AdES-A)"};
    return a >= 0 && a <= 7 ? t[a] : t[0];
}

static const char *sig_type_text(obj_t *s)
{
    return s->sigtype == ST_TIMESTAMP ? TIMESTAMP_TEXT : s->sigtype == ST_COUNTER ? "ellenjegyzés" : "aláírás";
}

static void sig_xml(obj_t *s, buf_t *b, int with_result)
{
    buf_str(b, "<signature identifier=\"");
    buf_xml(b, s->ident);
    if (with_result) {
        int rc = sig_check(s);
        buf_str(b, "\" signer=\"");
        buf_xml(b, s->signer_cn);
        buf_str(b, "\" type=\"");
        buf_xml(b, sig_type_text(s));
        buf_str(b, "\" typeVerbose=\"");
        buf_xml(b, s->sigtype == ST_TIMESTAMP ? TIMESTAMP_TEXT : "XAdES");
        buf_str(b, "\" xadesType=\"");
        buf_xml(b, ades_text(s->ades));
        buf_str(b, "\" validationResult=\"");
        buf_str(b, rc == XSR_OK ? "OK" : s->pending ? "Az aláírás nincs befejezve" : "Érvénytelen: az aláírt dokumentum megváltozott");
        buf_fmt(b, "\" extensible=\"%s\" signingTime=\"", rc == XSR_OK ? "true" : "false");
        buf_xml(b, s->sigtime);
    }
    buf_str(b, "\"/>");
}

static int doc_signed(obj_t *c, obj_t *d)
{
    for (int i = 0; i < c->sigs.n; i++)
        for (int r = 0; r < c->sigs.v[i]->nrefs; r++)
            if (!strcmp(c->sigs.v[i]->ref_id[r], d->ident)) return 1;
    return 0;
}

static int sig_covers(obj_t *s, obj_t *d)
{
    for (int r = 0; r < s->nrefs; r++)
        if (!strcmp(s->ref_id[r], d->ident)) return 1;
    return 0;
}

static void doc_attrs(obj_t *c, obj_t *d, buf_t *b, const char *title)
{
    buf_str(b, "<document title=\"");
    buf_xml(b, title);
    buf_str(b, "\" mimeType=\"");
    buf_xml(b, d->mime);
    buf_str(b, "\" fileExtension=\"");
    buf_xml(b, d->ext);
    buf_fmt(b, "\" signed=\"%s\" formatChecked=\"true\">", doc_signed(c, d) ? "true" : "false");
}

static void asic_xml(obj_t *c, buf_t *b)
{
    buf_str(b, "<asic title=\"");
    buf_xml(b, c->title);
    buf_str(b, "\"><documents>");
    for (int i = 0; i < c->docs.n; i++) {
        obj_t *d = c->docs.v[i];
        doc_attrs(c, d, b, d->title);
        for (int s = 0; s < c->sigs.n; s++)
            for (int r = 0; r < c->sigs.v[s]->nrefs; r++)
                if (!strcmp(c->sigs.v[s]->ref_id[r], d->ident)) sig_xml(c->sigs.v[s], b, 0);
        buf_str(b, "</document>");
    }
    buf_str(b, "</documents><signatures>");
    for (int s = 0; s < c->sigs.n; s++) sig_xml(c->sigs.v[s], b, 1);
    buf_str(b, "</signatures></asic>");
}

/* The validation report: <dossier> with its <document> children (a document that is itself a
 * dossier or ASiC container of this engine is reported inside it when recursive) and its
 * <signature> children. */
void validation_xml(obj_t *c, int recursive, buf_t *b)
{
    if (c->kind == K_ASIC) { asic_xml(c, b); return; }
    char expiry[32] = "";
    for (int i = 0; i < c->sigs.n; i++) {
        const char *e = c->sigs.v[i]->cert_expiry;
        if (*e && (!*expiry || strcmp(e, expiry) < 0)) strcpy(expiry, e);
    }
    buf_str(b, "<dossier identifier=\"");
    buf_xml(b, c->ident);
    buf_str(b, "\" title=\"");
    buf_xml(b, c->title);
    buf_str(b, "\" type=\"");
    buf_xml(b, c->type);
    buf_str(b, "\" creationTime=\"");
    buf_xml(b, c->created);
    buf_str(b, "\" esNamespace=\"");
    buf_xml(b, c->ns ? c->ns : ES_NAMESPACE);
    buf_str(b, "\" dossierExpiryDate=\"");
    buf_xml(b, *expiry ? expiry : c->created);
    buf_str(b, "\"");
    if (c->nmeta) {
        buf_t m = {0};
        buf_str(&m, "<metadata>");
        for (int i = 0; i < c->nmeta; i++) {
            /* the key as an element name: characters a name can't hold become '_' */
            char *k = strdup(c->meta[i].key);
            for (char *q = k; *q; q++)
                if (!(isalnum((unsigned char)*q) || *q == '_' || *q == '-' || *q == '.' || (unsigned char)*q >= 0x80) ||
                    (q == k && (isdigit((unsigned char)*q) || *q == '-' || *q == '.'))) *q = '_';
            buf_fmt(&m, "<%s>", *k ? k : "_");
            buf_xml(&m, c->meta[i].val);
            buf_fmt(&m, "</%s>", *k ? k : "_");
            free(k);
        }
        buf_str(&m, "</metadata>");
        buf_str(b, " Metadata=\"");
        buf_xml(b, (char *)m.data);
        buf_str(b, "\"");
        buf_free(&m);
    }
    buf_str(b, ">");
    for (int i = 0; i < c->docs.n; i++) {
        obj_t *d = c->docs.v[i];
        if (d->hidden) continue;
        doc_attrs(c, d, b, d->title);
        obj_t *inner = NULL;
        if (recursive && !(inner = container_parse(d->data, d->len, K_DOSSIER)))
            inner = container_parse(d->data, d->len, K_ASIC);
        if (inner) {
            if (!inner->title) obj_set(&inner->title, d->title);
            validation_xml(inner, recursive, b);
            obj_free(inner);
        }
        for (int s = 0; s < c->sigs.n; s++)
            if (c->sigs.v[s]->docsig && sig_covers(c->sigs.v[s], d)) sig_xml(c->sigs.v[s], b, 1);
        buf_str(b, "</document>");
    }
    for (int i = 0; i < c->sigs.n; i++)
        if (!c->sigs.v[i]->docsig) sig_xml(c->sigs.v[i], b, 1);
    buf_str(b, "</dossier>");
}
