/*
 * Stand-in for the native signing engine xsign.dll: objects behind handles, the session and its
 * licence check, options, and the stand-in's own file format for dossiers, acknowledgements and
 * ASiC containers.
 *
 * File format: a first line naming the kind ("XSIGNSTUB-DOSSIER 1" or "XSIGNSTUB-ASIC 1"), then
 * records "<key> <length>\n<bytes>\n". "doc" and "sig" (length 0) open a document or a
 * signature; the keys after them ("d.*", "s.*") belong to it. A file without that first line
 * is not a dossier of this engine.
 */
#include "engine.h"

/* ---- handle table ---- */

static obj_t **g_tab;
static uint32_t g_ntab = 1, g_captab;
session_t S;

obj_t *obj_new(int kind, obj_t *owner)
{
    obj_t *o = calloc(1, sizeof *o);
    if (g_ntab >= g_captab) {
        g_captab = g_captab ? g_captab * 2 : 256;
        g_tab = realloc(g_tab, g_captab * sizeof *g_tab);
    }
    o->h = g_ntab++;
    o->kind = kind;
    o->owner = owner;
    g_tab[o->h] = o;
    return o;
}

obj_t *obj_get(uint32_t h, int kind)
{
    if (h == 0 || h >= g_ntab || !g_tab[h]) return NULL;
    if (kind && g_tab[h]->kind != kind) return NULL;
    return g_tab[h];
}

/* Frees every container (with its documents and signatures) except keep. */
void free_roots(obj_t *keep)
{
    for (uint32_t h = 1; h < g_ntab; h++)
        if (g_tab[h] && !g_tab[h]->owner && g_tab[h] != keep) obj_free(g_tab[h]);
}

void list_add(olist_t *l, obj_t *o)
{
    if (l->n == l->cap) { l->cap = l->cap ? l->cap * 2 : 8; l->v = realloc(l->v, l->cap * sizeof *l->v); }
    l->v[l->n++] = o;
}

void list_remove(olist_t *l, obj_t *o)
{
    for (int i = 0; i < l->n; i++)
        if (l->v[i] == o) { memmove(l->v + i, l->v + i + 1, (l->n - i - 1) * sizeof *l->v); l->n--; return; }
}

void out_reset(obj_t *o, int slot)
{
    pool_t *p = &o->outs[slot];
    for (int i = 0; i < p->n; i++) free(p->v[i]);
    free(p->v);
    memset(p, 0, sizeof *p);
}

/* Memory handed out to the managed side; it lives until the same slot is asked for again or
 * the object is freed (the managed side copies it right after each call). */
void *out_alloc(obj_t *o, int slot, size_t n)
{
    pool_t *p = &o->outs[slot];
    if (p->n == p->cap) { p->cap = p->cap ? p->cap * 2 : 8; p->v = realloc(p->v, p->cap * sizeof *p->v); }
    void *m = calloc(1, n ? n : 1);
    p->v[p->n++] = m;
    return m;
}

char *out_str(obj_t *o, int slot, const char *s)
{
    if (!s) s = "";
    char *m = out_alloc(o, slot, strlen(s) + 1);
    strcpy(m, s);
    return m;
}

void obj_free(obj_t *o)
{
    if (!o) return;
    for (int i = 0; i < o->docs.n; i++) obj_free(o->docs.v[i]);
    for (int i = 0; i < o->sigs.n; i++) obj_free(o->sigs.v[i]);
    free(o->docs.v); free(o->sigs.v);
    for (int i = 0; i < OUT_SLOTS; i++) out_reset(o, i);
    char **strs[] = {&o->title, &o->mime, &o->ext, &o->created, &o->ident, &o->type, &o->ack_name,
                     &o->ack_hash, &o->base_uri, &o->ns, &o->asic_mime, &o->asic_comment, &o->cert_b64,
                     &o->signer_dn, &o->signer_cn, &o->sigtime, &o->uhash, &o->shash, &o->name, &o->pass};
    for (size_t i = 0; i < sizeof strs / sizeof *strs; i++) free(*strs[i]);
    for (int i = 0; i < 7; i++) free(o->props[i]);
    for (int i = 0; i < o->nrefs; i++) { free(o->ref_id[i]); free(o->ref_hash[i]); }
    free(o->ref_id); free(o->ref_hash);
    for (int i = 0; i < o->nrecips; i++) free(o->recips[i]);
    free(o->recips);
    for (int i = 0; i < o->nmeta; i++) { free(o->meta[i].key); free(o->meta[i].disp); free(o->meta[i].val); }
    free(o->meta);
    free(o->data);
    g_tab[o->h] = NULL;
    free(o);
}

void obj_set(char **field, const char *v) { free(*field); *field = xstrdup(v); }

obj_t *find_doc(obj_t *c, const char *ident)
{
    for (int i = 0; i < c->docs.n; i++)
        if (c->docs.v[i]->ident && ident && !strcmp(c->docs.v[i]->ident, ident)) return c->docs.v[i];
    return NULL;
}

void next_ident(obj_t *c, char **out, const char *prefix)
{
    char tmp[64];
    snprintf(tmp, sizeof tmp, "%s%d", prefix, ++c->seq);
    obj_set(out, tmp);
}

void now_iso(char out[32]) { iso_time(time(NULL), out); }

/* ---- input/output through XS_IO_DATA ---- */

int io_read(const XS_IO_DATA *io, uint8_t **data, size_t *len)
{
    if (!io) return XSR_ARGUMENTS_BAD;
    if (io->pFilePath) return read_file(io->pFilePath, data, len) ? XSR_FILE_READ_ERROR : XSR_OK;
    if (io->pBuffer && io->pBuffer->pBuffer) {
        *len = io->pBuffer->bufferLength;
        *data = malloc(*len + 1);
        memcpy(*data, io->pBuffer->pBuffer, *len);
        (*data)[*len] = 0;
        return XSR_OK;
    }
    return XSR_ARGUMENTS_BAD;
}

/* Output rule: a path is written; otherwise the bytes go into the XS_BUFFER, in memory kept in
 * the given object's slot. */
int io_write(const XS_IO_DATA *io, obj_t *keeper, int slot, const void *data, size_t len)
{
    if (!io) return XSR_ARGUMENTS_BAD;
    if (io->pFilePath) return write_file(io->pFilePath, data, len) ? XSR_FILE_WRITE_ERROR : XSR_OK;
    if (!io->pBuffer) return XSR_ARGUMENTS_BAD;
    out_reset(keeper, slot);
    io->pBuffer->pBuffer = out_alloc(keeper, slot, len);
    memcpy(io->pBuffer->pBuffer, data, len);
    io->pBuffer->bufferLength = (uint32_t)len;
    return XSR_OK;
}

/* ---- file format ---- */

static void put(buf_t *b, const char *key, const void *v, size_t n)
{
    buf_fmt(b, "%s %zu\n", key, n);
    if (n) buf_add(b, v, n);
    buf_str(b, "\n");
}

static void puts_(buf_t *b, const char *key, const char *v) { if (v) put(b, key, v, strlen(v)); }
static void puti(buf_t *b, const char *key, int v) { char t[16]; snprintf(t, sizeof t, "%d", v); puts_(b, key, t); }

static void put_meta(buf_t *b, const char *key, obj_t *o)
{
    for (int i = 0; i < o->nmeta; i++) {
        buf_t m = {0};
        buf_str(&m, o->meta[i].key); buf_add(&m, "", 1);
        buf_str(&m, o->meta[i].disp); buf_add(&m, "", 1);
        buf_str(&m, o->meta[i].val);
        put(b, key, m.data, m.len);
        buf_free(&m);
    }
}

void meta_add(obj_t *o, const char *k, const char *d, const char *v)
{
    for (int i = 0; i < o->nmeta; i++)
        if (!strcmp(o->meta[i].key, k)) { obj_set(&o->meta[i].disp, d); obj_set(&o->meta[i].val, v); return; }
    o->meta = realloc(o->meta, (o->nmeta + 1) * sizeof *o->meta);
    o->meta[o->nmeta].key = xstrdup(k);
    o->meta[o->nmeta].disp = xstrdup(d ? d : "");
    o->meta[o->nmeta].val = xstrdup(v ? v : "");
    o->nmeta++;
}

void meta_clear(obj_t *o)
{
    for (int i = 0; i < o->nmeta; i++) { free(o->meta[i].key); free(o->meta[i].disp); free(o->meta[i].val); }
    o->nmeta = 0;
}

static void put_sig(buf_t *b, obj_t *s)
{
    put(b, "sig", "", 0);
    puti(b, "s.type", s->sigtype);
    puti(b, "s.ades", s->ades);
    puti(b, "s.pending", s->pending);
    puti(b, "s.docsig", s->docsig);
    puts_(b, "s.ident", s->ident);
    puts_(b, "s.name", s->name);
    puts_(b, "s.time", s->sigtime);
    puts_(b, "s.cert", s->cert_b64);
    puts_(b, "s.uh", s->uhash);
    puts_(b, "s.sh", s->shash);
    puti(b, "s.ctype", s->comment_type);
    if (s->comment_doc) puts_(b, "s.cdoc", s->comment_doc->ident);
    for (int i = 0; i < 7; i++) {
        char k[16];
        snprintf(k, sizeof k, "s.prop%d", i);
        puts_(b, k, s->props[i]);
    }
    for (int i = 0; i < s->nrefs; i++) {
        char *r = malloc(strlen(s->ref_id[i]) + 70);
        sprintf(r, "%s %s", s->ref_hash[i], s->ref_id[i]);
        puts_(b, "s.ref", r);
        free(r);
    }
}

void container_serialize(obj_t *c, buf_t *b)
{
    buf_str(b, c->kind == K_ASIC ? ASIC_MAGIC "\n" : DOSSIER_MAGIC "\n");
    puti(b, "kind", c->dkind);
    puts_(b, "title", c->title);
    puts_(b, "type", c->type);
    puts_(b, "ident", c->ident);
    puts_(b, "created", c->created);
    puti(b, "seq", c->seq);
    puts_(b, "ns", c->ns);
    puts_(b, "ackname", c->ack_name);
    puts_(b, "ackhash", c->ack_hash);
    puti(b, "amain", c->asic_main);
    puti(b, "asub", c->asic_sub);
    puti(b, "alimit", c->asic_limit);
    puts_(b, "amime", c->asic_mime);
    puts_(b, "acomment", c->asic_comment);
    put_meta(b, "meta", c);
    for (int i = 0; i < c->docs.n; i++) {
        obj_t *d = c->docs.v[i];
        put(b, "doc", "", 0);
        puts_(b, "d.title", d->title);
        puts_(b, "d.mime", d->mime);
        puts_(b, "d.ext", d->ext);
        puts_(b, "d.created", d->created);
        puts_(b, "d.ident", d->ident);
        puti(b, "d.trf", d->trf);
        puti(b, "d.hidden", d->hidden);
        for (int r = 0; r < d->nrecips; r++) puts_(b, "d.recip", d->recips[r]);
        puts_(b, "d.pass", d->pass);
        put_meta(b, "d.meta", d);
        put(b, "d.data", d->data, d->len);
    }
    for (int i = 0; i < c->sigs.n; i++) put_sig(b, c->sigs.v[i]);
}

static void add_ref(obj_t *s, const char *ident, const char *hash)
{
    s->ref_id = realloc(s->ref_id, (s->nrefs + 1) * sizeof *s->ref_id);
    s->ref_hash = realloc(s->ref_hash, (s->nrefs + 1) * sizeof *s->ref_hash);
    s->ref_id[s->nrefs] = xstrdup(ident);
    s->ref_hash[s->nrefs] = xstrdup(hash);
    s->nrefs++;
}

void sig_add_ref(obj_t *s, obj_t *doc)
{
    char h[65];
    sha256_hex(doc->data, doc->len, h);
    add_ref(s, doc->ident, h);
}

/* Parses the stand-in's own format; NULL when the bytes are not one of its containers. */
obj_t *container_parse(const uint8_t *data, size_t len, int kind)
{
    const char *magic = kind == K_ASIC ? ASIC_MAGIC "\n" : DOSSIER_MAGIC "\n";
    size_t ml = strlen(magic);
    if (len < ml || memcmp(data, magic, ml)) return NULL;
    obj_t *c = obj_new(kind, NULL), *d = NULL, *s = NULL;
    char **cdocs = NULL;
    int ncdocs = 0;
    const uint8_t *p = data + ml, *e = data + len;
    while (p < e) {
        char key[32];
        size_t n;
        const uint8_t *nl = memchr(p, '\n', (size_t)(e - p));
        char line[64];
        if (!nl || nl - p >= (long)sizeof line) break;
        memcpy(line, p, (size_t)(nl - p));
        line[nl - p] = 0;
        if (sscanf(line, "%31s %zu", key, &n) != 2) break;
        p = nl + 1;
        if ((size_t)(e - p) < n + 1) break;
        char *v = malloc(n + 1);
        memcpy(v, p, n);
        v[n] = 0;
        p += n + 1;
        int iv = atoi(v);
        if (!strcmp(key, "doc")) { d = obj_new(kind == K_ASIC ? K_ASICDOC : K_DOC, c); list_add(&c->docs, d); s = NULL; }
        else if (!strcmp(key, "sig")) { s = obj_new(kind == K_ASIC ? K_ASICSIG : K_SIG, c); list_add(&c->sigs, s); d = NULL; }
        else if (!strcmp(key, "kind")) c->dkind = iv;
        else if (!strcmp(key, "title")) obj_set(&c->title, v);
        else if (!strcmp(key, "type")) obj_set(&c->type, v);
        else if (!strcmp(key, "ident")) obj_set(&c->ident, v);
        else if (!strcmp(key, "created")) obj_set(&c->created, v);
        else if (!strcmp(key, "seq")) c->seq = iv;
        else if (!strcmp(key, "ns")) obj_set(&c->ns, v);
        else if (!strcmp(key, "ackname")) obj_set(&c->ack_name, v);
        else if (!strcmp(key, "ackhash")) obj_set(&c->ack_hash, v);
        else if (!strcmp(key, "amain")) c->asic_main = iv;
        else if (!strcmp(key, "asub")) c->asic_sub = iv;
        else if (!strcmp(key, "alimit")) c->asic_limit = iv;
        else if (!strcmp(key, "amime")) obj_set(&c->asic_mime, v);
        else if (!strcmp(key, "acomment")) obj_set(&c->asic_comment, v);
        else if (!strcmp(key, "meta") || (!strcmp(key, "d.meta") && d)) {
            const char *k = v, *dn = k + strlen(k) + 1, *val = dn < v + n ? dn + strlen(dn) + 1 : "";
            if (dn > v + n) dn = "";
            meta_add(d && key[0] == 'd' ? d : c, k, dn, val <= v + n ? val : "");
        }
        else if (d && !strcmp(key, "d.title")) obj_set(&d->title, v);
        else if (d && !strcmp(key, "d.mime")) obj_set(&d->mime, v);
        else if (d && !strcmp(key, "d.ext")) obj_set(&d->ext, v);
        else if (d && !strcmp(key, "d.created")) obj_set(&d->created, v);
        else if (d && !strcmp(key, "d.ident")) obj_set(&d->ident, v);
        else if (d && !strcmp(key, "d.trf")) d->trf = iv;
        else if (d && !strcmp(key, "d.hidden")) d->hidden = iv;
        else if (d && !strcmp(key, "d.pass")) obj_set(&d->pass, v);
        else if (d && !strcmp(key, "d.recip")) {
            d->recips = realloc(d->recips, (d->nrecips + 1) * sizeof *d->recips);
            d->recips[d->nrecips++] = xstrdup(v);
        }
        else if (d && !strcmp(key, "d.data")) { free(d->data); d->data = (uint8_t *)v; d->len = n; v = NULL; }
        else if (s && !strcmp(key, "s.type")) s->sigtype = iv;
        else if (s && !strcmp(key, "s.ades")) s->ades = iv;
        else if (s && !strcmp(key, "s.pending")) s->pending = iv;
        else if (s && !strcmp(key, "s.docsig")) s->docsig = iv;
        else if (s && !strcmp(key, "s.ident")) obj_set(&s->ident, v);
        else if (s && !strcmp(key, "s.name")) obj_set(&s->name, v);
        else if (s && !strcmp(key, "s.time")) obj_set(&s->sigtime, v);
        else if (s && !strcmp(key, "s.cert")) sig_set_cert_b64(s, v);
        else if (s && !strcmp(key, "s.uh")) obj_set(&s->uhash, v);
        else if (s && !strcmp(key, "s.sh")) obj_set(&s->shash, v);
        else if (s && !strcmp(key, "s.ctype")) s->comment_type = iv;
        else if (s && !strcmp(key, "s.cdoc")) {
            cdocs = realloc(cdocs, (ncdocs + 1) * 2 * sizeof *cdocs);
            cdocs[2 * ncdocs] = (char *)s; cdocs[2 * ncdocs + 1] = xstrdup(v); ncdocs++;
        }
        else if (s && !strncmp(key, "s.prop", 6) && key[6] >= '0' && key[6] < '7') obj_set(&s->props[key[6] - '0'], v);
        else if (s && !strcmp(key, "s.ref") && n > 65) { v[64] = 0; add_ref(s, v + 65, v); }
        free(v);
    }
    for (int i = 0; i < ncdocs; i++) {
        ((obj_t *)cdocs[2 * i])->comment_doc = find_doc(c, cdocs[2 * i + 1]);
        free(cdocs[2 * i + 1]);
    }
    free(cdocs);
    return c;
}

/* ---- certificates ---- */

void sig_set_cert_b64(obj_t *s, const char *b64)
{
    obj_set(&s->cert_b64, b64);
    free(s->signer_dn); free(s->signer_cn);
    s->signer_dn = s->signer_cn = NULL;
    size_t n;
    uint8_t *der = b64 && *b64 ? b64_decode(b64, &n) : NULL;
    if (der && cert_subject(der, n, &s->signer_dn, &s->signer_cn) == 0) {
        cert_not_after(der, n, s->cert_expiry);
    }
    free(der);
    if (!s->signer_dn) s->signer_dn = strdup("");
    if (!s->signer_cn) s->signer_cn = strdup("");
}

/* Accepts a DER or PEM certificate; returns 0 and stores it as the session's signer. */
int session_set_cert(const uint8_t *p, size_t n)
{
    size_t dl = n;
    uint8_t *der = NULL;
    if (cert_is_der(p, n)) { der = malloc(n); memcpy(der, p, n); }
    else if ((der = pem_to_der(p, n, &dl)) && !cert_is_der(der, dl)) { free(der); der = NULL; }
    if (!der) return XSR_CERTIFICATE_INVALID;
    free(S.cert_b64);
    S.cert_b64 = b64_encode(der, dl);
    free(der);
    return XSR_OK;
}

static int cert_file_matches(const char *path, const char *thumb)
{
    uint8_t *data, *der;
    size_t n, dl;
    if (read_file(path, &data, &n)) return 0;
    der = data;
    dl = n;
    if (!cert_is_der(data, n)) { der = pem_to_der(data, n, &dl); }
    int ok = 0;
    if (der && cert_is_der(der, dl)) {
        uint8_t d[20];
        char hex[41];
        sha1(der, dl, d);
        to_hex(d, 20, hex);
        if (!strcasecmp(hex, thumb)) ok = session_set_cert(der, dl) == XSR_OK;
    }
    if (der != data) free(der);
    free(data);
    return ok;
}

#include <dirent.h>
#include <strings.h>
#include <sys/stat.h>

static int search_dir(const char *dir, const char *thumb, int depth)
{
    DIR *d = opendir(dir);
    if (!d) return 0;
    struct dirent *e;
    int found = 0;
    while (!found && (e = readdir(d))) {
        if (e->d_name[0] == '.' && (e->d_name[1] == 0 || e->d_name[1] == '.')) continue;
        char path[4096];
        snprintf(path, sizeof path, "%s/%s", dir, e->d_name);
        struct stat st;
        if (stat(path, &st)) continue;
        if (S_ISDIR(st.st_mode)) { if (depth > 0) found = search_dir(path, thumb, depth - 1); }
        else if (st.st_size < 65536) found = cert_file_matches(path, thumb);
    }
    closedir(d);
    return found;
}

/* A key named by its certificate's SHA-1 thumbprint: the certificate is looked up in the
 * certificate stores Mono keeps for X509Store (~/.config/.mono/certs, new-certs). */
int session_cert_by_thumbprint(const char *thumb)
{
    const char *home = getenv("HOME"), *xdg = getenv("XDG_CONFIG_HOME");
    char dir[4096];
    /* XDG_CONFIG_HOME may have been set after Mono opened its stores: the default place too. */
    if (xdg && *xdg) {
        snprintf(dir, sizeof dir, "%s/.mono", xdg);
        if (search_dir(dir, thumb, 3)) return XSR_OK;
    }
    snprintf(dir, sizeof dir, "%s/.config/.mono", home ? home : ".");
    if (search_dir(dir, thumb, 3)) return XSR_OK;
    snprintf(dir, sizeof dir, "%s/.mono", home ? home : ".");
    return search_dir(dir, thumb, 3) ? XSR_OK : XSR_CERTIFICATE_INVALID;
}

/* Asks the status callback; a return of XSR_ACTION_CANCELLED stops the operation. */
int status(const char *msg)
{
    if (S.status_cb && S.status_cb(msg) == XSR_ACTION_CANCELLED) return XSR_ACTION_CANCELLED;
    return XSR_OK;
}
