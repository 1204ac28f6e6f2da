/*
 * Stand-in for the native signing engine xsign.dll: helpers.
 * SHA-256 and SHA-1 (FIPS 180-4), Base64, a growable byte buffer, file reading and writing,
 * and the few fields of an X.509 DER certificate the engine reports (subject CN and DN,
 * validity end).
 */
#include "xsign.h"

/* ---- growable buffer ---- */

void buf_add(buf_t *b, const void *p, size_t n)
{
    if (b->len + n + 1 > b->cap) {
        size_t c = b->cap ? b->cap : 256;
        while (c < b->len + n + 1) c *= 2;
        b->data = realloc(b->data, c);
        b->cap = c;
    }
    memcpy(b->data + b->len, p, n);
    b->len += n;
    b->data[b->len] = 0;
}

void buf_str(buf_t *b, const char *s) { buf_add(b, s, strlen(s)); }

void buf_fmt(buf_t *b, const char *fmt, ...)
{
    char tmp[1024];
    va_list ap;
    va_start(ap, fmt);
    int n = vsnprintf(tmp, sizeof tmp, fmt, ap);
    va_end(ap);
    if (n < 0) return;
    if ((size_t)n < sizeof tmp) { buf_add(b, tmp, (size_t)n); return; }
    char *big = malloc((size_t)n + 1);
    va_start(ap, fmt);
    vsnprintf(big, (size_t)n + 1, fmt, ap);
    va_end(ap);
    buf_add(b, big, (size_t)n);
    free(big);
}

/* XML attribute / text escaping */
void buf_xml(buf_t *b, const char *s)
{
    for (; s && *s; s++) {
        switch (*s) {
        case '<': buf_str(b, "&lt;"); break;
        case '>': buf_str(b, "&gt;"); break;
        case '&': buf_str(b, "&amp;"); break;
        case '"': buf_str(b, "&quot;"); break;
        default: buf_add(b, s, 1);
        }
    }
}

void buf_free(buf_t *b) { free(b->data); b->data = NULL; b->len = b->cap = 0; }

char *xstrdup(const char *s) { return s ? strdup(s) : NULL; }

/* ---- files ---- */

int read_file(const char *path, uint8_t **data, size_t *len)
{
    FILE *f = fopen(path, "rb");
    if (!f) return -1;
    buf_t b = {0};
    char tmp[65536];
    size_t n;
    while ((n = fread(tmp, 1, sizeof tmp, f)) > 0) buf_add(&b, tmp, n);
    fclose(f);
    if (!b.data) buf_add(&b, "", 0);
    *data = b.data;
    *len = b.len;
    return 0;
}

int write_file(const char *path, const void *data, size_t len)
{
    FILE *f = fopen(path, "wb");
    if (!f) return -1;
    size_t w = len ? fwrite(data, 1, len, f) : 0;
    int bad = fclose(f) != 0 || w != len;
    return bad ? -1 : 0;
}

const char *base_name(const char *path)
{
    const char *s = path;
    for (const char *p = path; *p; p++)
        if (*p == '/' || *p == '\\') s = p + 1;
    return s;
}

/* ---- time ---- */

void iso_time(time_t t, char out[32])
{
    struct tm tm;
    gmtime_r(&t, &tm);
    strftime(out, 32, "%Y-%m-%dT%H:%M:%SZ", &tm);
}

/* ---- SHA-256 ---- */

static const uint32_t K256[64] = {
    0x428a2f98,0x71374491,0xb5c0fbcf,0xe9b5dba5,0x3956c25b,0x59f111f1,0x923f82a4,0xab1c5ed5,
    0xd807aa98,0x12835b01,0x243185be,0x550c7dc3,0x72be5d74,0x80deb1fe,0x9bdc06a7,0xc19bf174,
    0xe49b69c1,0xefbe4786,0x0fc19dc6,0x240ca1cc,0x2de92c6f,0x4a7484aa,0x5cb0a9dc,0x76f988da,
    0x983e5152,0xa831c66d,0xb00327c8,0xbf597fc7,0xc6e00bf3,0xd5a79147,0x06ca6351,0x14292967,
    0x27b70a85,0x2e1b2138,0x4d2c6dfc,0x53380d13,0x650a7354,0x766a0abb,0x81c2c92e,0x92722c85,
    0xa2bfe8a1,0xa81a664b,0xc24b8b70,0xc76c51a3,0xd192e819,0xd6990624,0xf40e3585,0x106aa070,
    0x19a4c116,0x1e376c08,0x2748774c,0x34b0bcb5,0x391c0cb3,0x4ed8aa4a,0x5b9cca4f,0x682e6ff3,
    0x748f82ee,0x78a5636f,0x84c87814,0x8cc70208,0x90befffa,0xa4506ceb,0xbef9a3f7,0xc67178f2};

#define ROR(x, n) (((x) >> (n)) | ((x) << (32 - (n))))
#define ROL(x, n) (((x) << (n)) | ((x) >> (32 - (n))))

static void sha256_block(uint32_t h[8], const uint8_t *p)
{
    uint32_t w[64], a, b, c, d, e, f, g, k, t1, t2;
    for (int i = 0; i < 16; i++)
        w[i] = (uint32_t)p[4*i] << 24 | (uint32_t)p[4*i+1] << 16 | (uint32_t)p[4*i+2] << 8 | p[4*i+3];
    for (int i = 16; i < 64; i++) {
        uint32_t s0 = ROR(w[i-15], 7) ^ ROR(w[i-15], 18) ^ (w[i-15] >> 3);
        uint32_t s1 = ROR(w[i-2], 17) ^ ROR(w[i-2], 19) ^ (w[i-2] >> 10);
        w[i] = w[i-16] + s0 + w[i-7] + s1;
    }
    a = h[0]; b = h[1]; c = h[2]; d = h[3]; e = h[4]; f = h[5]; g = h[6]; k = h[7];
    for (int i = 0; i < 64; i++) {
        t1 = k + (ROR(e, 6) ^ ROR(e, 11) ^ ROR(e, 25)) + ((e & f) ^ (~e & g)) + K256[i] + w[i];
        t2 = (ROR(a, 2) ^ ROR(a, 13) ^ ROR(a, 22)) + ((a & b) ^ (a & c) ^ (b & c));
        k = g; g = f; f = e; e = d + t1; d = c; c = b; b = a; a = t1 + t2;
    }
    h[0] += a; h[1] += b; h[2] += c; h[3] += d; h[4] += e; h[5] += f; h[6] += g; h[7] += k;
}

static void sha1_block(uint32_t h[5], const uint8_t *p)
{
    uint32_t w[80], a = h[0], b = h[1], c = h[2], d = h[3], e = h[4], f, k, t;
    for (int i = 0; i < 16; i++)
        w[i] = (uint32_t)p[4*i] << 24 | (uint32_t)p[4*i+1] << 16 | (uint32_t)p[4*i+2] << 8 | p[4*i+3];
    for (int i = 16; i < 80; i++) w[i] = ROL(w[i-3] ^ w[i-8] ^ w[i-14] ^ w[i-16], 1);
    for (int i = 0; i < 80; i++) {
        if (i < 20) { f = (b & c) | (~b & d); k = 0x5a827999; }
        else if (i < 40) { f = b ^ c ^ d; k = 0x6ed9eba1; }
        else if (i < 60) { f = (b & c) | (b & d) | (c & d); k = 0x8f1bbcdc; }
        else { f = b ^ c ^ d; k = 0xca62c1d6; }
        t = ROL(a, 5) + f + e + k + w[i];
        e = d; d = c; c = ROL(b, 30); b = a; a = t;
    }
    h[0] += a; h[1] += b; h[2] += c; h[3] += d; h[4] += e;
}

/* Merkle-Damgard padding shared by both digests (big-endian length). */
static void md_digest(const uint8_t *data, size_t len, uint32_t *h, int words,
                      void (*block)(uint32_t *, const uint8_t *), uint8_t *out)
{
    uint8_t tail[128];
    size_t full = len / 64 * 64, rest = len - full;
    for (size_t i = 0; i < full; i += 64) block(h, data + i);
    memset(tail, 0, sizeof tail);
    memcpy(tail, data + full, rest);
    tail[rest] = 0x80;
    size_t tl = rest + 9 <= 64 ? 64 : 128;
    uint64_t bits = (uint64_t)len * 8;
    for (int i = 0; i < 8; i++) tail[tl - 1 - i] = (uint8_t)(bits >> (8 * i));
    for (size_t i = 0; i < tl; i += 64) block(h, tail + i);
    for (int i = 0; i < words; i++) {
        out[4*i] = (uint8_t)(h[i] >> 24); out[4*i+1] = (uint8_t)(h[i] >> 16);
        out[4*i+2] = (uint8_t)(h[i] >> 8); out[4*i+3] = (uint8_t)h[i];
    }
}

void sha256(const void *data, size_t len, uint8_t out[32])
{
    uint32_t h[8] = {0x6a09e667,0xbb67ae85,0x3c6ef372,0xa54ff53a,0x510e527f,0x9b05688c,0x1f83d9ab,0x5be0cd19};
    md_digest(data, len, h, 8, sha256_block, out);
}

void sha1(const void *data, size_t len, uint8_t out[20])
{
    uint32_t h[5] = {0x67452301,0xefcdab89,0x98badcfe,0x10325476,0xc3d2e1f0};
    md_digest(data, len, h, 5, (void (*)(uint32_t *, const uint8_t *))sha1_block, out);
}

void to_hex(const uint8_t *p, size_t n, char *out)
{
    static const char hx[] = "0123456789abcdef";
    for (size_t i = 0; i < n; i++) { out[2*i] = hx[p[i] >> 4]; out[2*i+1] = hx[p[i] & 15]; }
    out[2*n] = 0;
}

void sha256_hex(const void *data, size_t len, char out[65])
{
    uint8_t d[32];
    sha256(data, len, d);
    to_hex(d, 32, out);
}

/* ---- Base64 ---- */

static const char B64[] = "ABCDEFGHIJKLMNOPQRSTUVWXYZabcdefghijklmnopqrstuvwxyz0123456789+/";

char *b64_encode(const uint8_t *p, size_t n)
{
    char *o = malloc(n / 3 * 4 + 5), *q = o;
    size_t i = 0;
    for (; i + 2 < n; i += 3) {
        *q++ = B64[p[i] >> 2]; *q++ = B64[(p[i] & 3) << 4 | p[i+1] >> 4];
        *q++ = B64[(p[i+1] & 15) << 2 | p[i+2] >> 6]; *q++ = B64[p[i+2] & 63];
    }
    if (i < n) {
        *q++ = B64[p[i] >> 2];
        if (i + 1 < n) { *q++ = B64[(p[i] & 3) << 4 | p[i+1] >> 4]; *q++ = B64[(p[i+1] & 15) << 2]; }
        else { *q++ = B64[(p[i] & 3) << 4]; *q++ = '='; }
        *q++ = '=';
    }
    *q = 0;
    return o;
}

/* Decodes Base64, skipping whitespace; returns malloc'd bytes or NULL on bad input. */
uint8_t *b64_decode(const char *s, size_t *outlen)
{
    size_t n = strlen(s);
    uint8_t *o = malloc(n / 4 * 3 + 4);
    uint32_t acc = 0;
    int bits = 0;
    size_t len = 0;
    for (; *s; s++) {
        if (*s == '=' ) break;
        if (isspace((unsigned char)*s)) continue;
        const char *c = strchr(B64, *s);
        if (!c || !*s) { free(o); return NULL; }
        acc = acc << 6 | (uint32_t)(c - B64);
        bits += 6;
        if (bits >= 8) { bits -= 8; o[len++] = (uint8_t)(acc >> bits); }
    }
    *outlen = len;
    return o;
}

/* ---- X.509 DER ---- */

/* Reads one DER TLV at p (end e); returns content start, sets tag and content length. */
static const uint8_t *der_next(const uint8_t *p, const uint8_t *e, int *tag, size_t *len)
{
    if (p + 2 > e) return NULL;
    *tag = p[0];
    size_t l = p[1];
    p += 2;
    if (l & 0x80) {
        int nb = l & 0x7f;
        if (nb == 0 || nb > 4 || p + nb > e) return NULL;
        l = 0;
        while (nb--) l = l << 8 | *p++;
    }
    if (p + l > e) return NULL;
    *len = l;
    return p;
}

/* Walks to the TBSCertificate children: returns pointers to subject Name and validity. */
static int cert_parts(const uint8_t *der, size_t n, const uint8_t **subj, size_t *slen,
                      const uint8_t **valid, size_t *vlen)
{
    int tag;
    size_t len;
    const uint8_t *e = der + n, *p = der_next(der, e, &tag, &len);
    if (!p || tag != 0x30) return -1;
    e = p + len;
    const uint8_t *tbs = der_next(p, e, &tag, &len);
    if (!tbs || tag != 0x30) return -1;
    const uint8_t *te = tbs + len, *q = tbs;
    int idx = 0;
    const uint8_t *c;
    while (q < te && (c = der_next(q, te, &tag, &len))) {
        if (idx == 0 && tag == 0xa0) { q = c + len; continue; } /* version */
        if (idx == 3) { *valid = c; *vlen = len; }
        if (idx == 4) { *subj = c; *slen = len; return 0; }
        idx++;
        q = c + len;
    }
    return -1;
}

int cert_is_der(const uint8_t *der, size_t n)
{
    const uint8_t *s, *v;
    size_t sl, vl;
    return cert_parts(der, n, &s, &sl, &v, &vl) == 0;
}

static const char *oid_name(const uint8_t *o, size_t n)
{
    if (n == 3 && o[0] == 0x55 && o[1] == 0x04) {
        switch (o[2]) {
        case 3: return "CN"; case 6: return "C"; case 7: return "L"; case 8: return "S";
        case 10: return "O"; case 11: return "OU"; case 5: return "SERIALNUMBER";
        }
    }
    if (n == 9 && o[0] == 0x2a && o[8] == 1) return "E";
    return NULL;
}

static void put_utf8(buf_t *b, uint32_t c)
{
    uint8_t u[4];
    size_t n;
    if (c < 0x80) { u[0] = (uint8_t)c; n = 1; }
    else if (c < 0x800) { u[0] = (uint8_t)(0xc0 | c >> 6); u[1] = (uint8_t)(0x80 | (c & 63)); n = 2; }
    else if (c < 0x10000) { u[0] = (uint8_t)(0xe0 | c >> 12); u[1] = (uint8_t)(0x80 | (c >> 6 & 63)); u[2] = (uint8_t)(0x80 | (c & 63)); n = 3; }
    else { u[0] = (uint8_t)(0xf0 | c >> 18); u[1] = (uint8_t)(0x80 | (c >> 12 & 63)); u[2] = (uint8_t)(0x80 | (c >> 6 & 63)); u[3] = (uint8_t)(0x80 | (c & 63)); n = 4; }
    buf_add(b, u, n);
}

/* A directory string as UTF-8: BMPString (UTF-16BE), UniversalString (UCS-4), T61String
 * (taken as Latin-1); UTF8String, PrintableString and IA5String as they are. */
static char *dir_string(int tag, const uint8_t *v, size_t n)
{
    buf_t b = {0};
    if (tag == 0x1e) for (size_t i = 0; i + 1 < n; i += 2) put_utf8(&b, (uint32_t)v[i] << 8 | v[i + 1]);
    else if (tag == 0x1c) for (size_t i = 0; i + 3 < n; i += 4) put_utf8(&b, (uint32_t)v[i] << 24 | (uint32_t)v[i + 1] << 16 | (uint32_t)v[i + 2] << 8 | v[i + 3]);
    else if (tag == 0x14) for (size_t i = 0; i < n; i++) put_utf8(&b, v[i]);
    else buf_add(&b, v, n);
    buf_add(&b, "", 0);
    return (char *)b.data;
}

/* Subject DN as "CN=x, O=y" (most specific first, as Windows shows it) and the CN alone. */
int cert_subject(const uint8_t *der, size_t n, char **dn, char **cn)
{
    const uint8_t *s, *v;
    size_t sl, vl;
    *dn = NULL; *cn = NULL;
    if (cert_parts(der, n, &s, &sl, &v, &vl)) return -1;
    char *parts[32];
    int np = 0, tag;
    size_t len;
    const uint8_t *e = s + sl, *p = s, *set;
    while (p < e && np < 32 && (set = der_next(p, e, &tag, &len))) {
        const uint8_t *se = set + len, *seq, *oid, *val;
        size_t seql, ol, vl2;
        int t2;
        if ((seq = der_next(set, se, &t2, &seql)) && (oid = der_next(seq, seq + seql, &t2, &ol)) &&
            (val = der_next(oid + ol, seq + seql, &t2, &vl2))) {
            const char *name = oid_name(oid, ol);
            char tmp[64];
            if (!name) { snprintf(tmp, sizeof tmp, "OID.%d", oid[ol - 1]); name = tmp; }
            char *text = dir_string(t2, val, vl2);
            char *part = malloc(strlen(name) + strlen(text) + 2);
            sprintf(part, "%s=%s", name, text);
            parts[np++] = part;
            if (!strcmp(name, "CN") && !*cn) *cn = text;
            else free(text);
        }
        p = set + len;
    }
    buf_t b = {0};
    for (int i = np - 1; i >= 0; i--) {
        buf_str(&b, parts[i]);
        if (i) buf_str(&b, ", ");
        free(parts[i]);
    }
    buf_add(&b, "", 0);
    *dn = (char *)b.data;
    if (!*cn) *cn = strdup(*dn);
    return 0;
}

/* Validity end as ISO text (UTCTime or GeneralizedTime), "" when absent. */
void cert_not_after(const uint8_t *der, size_t n, char out[32])
{
    const uint8_t *s, *v;
    size_t sl, vl, l1, l2;
    int t1, t2;
    out[0] = 0;
    if (cert_parts(der, n, &s, &sl, &v, &vl)) return;
    const uint8_t *a = der_next(v, v + vl, &t1, &l1);
    if (!a) return;
    const uint8_t *b = der_next(a + l1, v + vl, &t2, &l2);
    if (!b || l2 < 12) return;
    char y[5];
    if (t2 == 0x17) { snprintf(y, sizeof y, "%s%c%c", b[0] < '5' ? "20" : "19", b[0], b[1]); b += 2; }
    else { memcpy(y, b, 4); y[4] = 0; b += 4; }
    snprintf(out, 32, "%s-%c%c-%c%cT%c%c:%c%c:%c%cZ", y, b[0], b[1], b[2], b[3], b[4], b[5], b[6], b[7], b[8], b[9]);
}

/* PEM "-----BEGIN CERTIFICATE-----" block to DER; NULL when the text holds none. */
uint8_t *pem_to_der(const uint8_t *p, size_t n, size_t *outlen)
{
    char *s = malloc(n + 1);
    memcpy(s, p, n);
    s[n] = 0;
    char *b = strstr(s, "-----BEGIN CERTIFICATE-----"), *e;
    uint8_t *der = NULL;
    if (b && (e = strstr(b, "-----END CERTIFICATE-----"))) {
        *e = 0;
        der = b64_decode(b + 27, outlen);
    }
    free(s);
    return der;
}
