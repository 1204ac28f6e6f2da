/*
 * Stand-in for the native signing engine xsign.dll: the time-stamping authority. A time stamp
 * is made by the engine itself; its TSA certificate is one the stand-in builds (subject
 * "CN=xsign stand-in TSA", key and signature bytes derived by SHA-256, not a usable key), and
 * the time stamp's details are handed out as an attached XS_ATTACHED_TS item.
 */
#include "engine.h"
#include "layout.h"

static void der(buf_t *out, int tag, const buf_t *body)
{
    uint8_t h[4] = {(uint8_t)tag};
    size_t n = body->len, hl = 2;
    if (n < 128) h[1] = (uint8_t)n;
    else if (n < 256) { h[1] = 0x81; h[2] = (uint8_t)n; hl = 3; }
    else { h[1] = 0x82; h[2] = (uint8_t)(n >> 8); h[3] = (uint8_t)n; hl = 4; }
    buf_add(out, h, hl);
    buf_add(out, body->data, n);
}

static void der_raw(buf_t *out, int tag, const void *p, size_t n)
{
    buf_t b = {0};
    buf_add(&b, p, n);
    der(out, tag, &b);
    buf_free(&b);
}

static void alg(buf_t *out, uint8_t last)
{
    static const uint8_t oid[] = {0x2a, 0x86, 0x48, 0x86, 0xf7, 0x0d, 0x01, 0x01, 0};
    buf_t b = {0};
    uint8_t o[sizeof oid];
    memcpy(o, oid, sizeof oid);
    o[8] = last;
    der_raw(&b, 0x06, o, sizeof o);
    der_raw(&b, 0x05, "", 0);
    der(out, 0x30, &b);
    buf_free(&b);
}

/* 256 bytes derived from seed by chained SHA-256 */
static void derive(const char *seed, uint8_t out[256])
{
    uint8_t d[32];
    sha256(seed, strlen(seed), d);
    for (int i = 0; i < 8; i++) { memcpy(out + 32 * i, d, 32); sha256(d, 32, d); }
}

static char *g_tsa_b64;

const char *tsa_cert_b64(void)
{
    if (g_tsa_b64) return g_tsa_b64;
    static const uint8_t cn_oid[] = {0x55, 0x04, 0x03};
    const char *cn = "xsign stand-in TSA";
    buf_t atv = {0}, rdn = {0}, name = {0}, seq = {0};
    der_raw(&atv, 0x06, cn_oid, 3);
    der_raw(&atv, 0x0c, cn, strlen(cn));
    der(&seq, 0x30, &atv);
    der(&rdn, 0x31, &seq);
    der(&name, 0x30, &rdn);
    uint8_t mod[257] = {0};
    derive("xsign stand-in TSA key", mod + 1);
    mod[1] |= 0x80;
    mod[256] |= 1;
    buf_t rsa = {0}, key = {0}, bits = {0}, spki = {0};
    der_raw(&rsa, 0x02, mod, sizeof mod);
    der_raw(&rsa, 0x02, "\x01\x00\x01", 3);
    der(&key, 0x30, &rsa);
    buf_add(&bits, "", 1);
    buf_add(&bits, key.data, key.len);
    alg(&spki, 1);
    der(&spki, 0x03, &bits);
    buf_t tbs = {0}, t = {0}, validity = {0};
    der_raw(&t, 0x02, "\x02", 1);
    der(&tbs, 0xa0, &t);
    der_raw(&tbs, 0x02, "\x01\x5a", 2);
    alg(&tbs, 11);
    buf_add(&tbs, name.data, name.len);
    der_raw(&validity, 0x17, "200101000000Z", 13);
    der_raw(&validity, 0x17, "491231235959Z", 13);
    der(&tbs, 0x30, &validity);
    buf_add(&tbs, name.data, name.len);
    der(&tbs, 0x30, &spki);
    buf_t tbs_seq = {0}, cert = {0}, body = {0}, sig = {0};
    der(&tbs_seq, 0x30, &tbs);
    uint8_t s[257] = {0};
    char hex[65];
    sha256_hex(tbs_seq.data, tbs_seq.len, hex);
    derive(hex, s + 1);
    buf_add(&sig, s, sizeof s);
    buf_add(&body, tbs_seq.data, tbs_seq.len);
    alg(&body, 11);
    der(&body, 0x03, &sig);
    der(&cert, 0x30, &body);
    g_tsa_b64 = b64_encode(cert.data, cert.len);
    buf_t *all[] = {&atv, &rdn, &name, &seq, &rsa, &key, &bits, &spki, &tbs, &t, &validity, &tbs_seq, &cert, &body, &sig};
    for (size_t i = 0; i < sizeof all / sizeof *all; i++) buf_free(all[i]);
    return g_tsa_b64;
}

/* XS_ATTACHED_TS, Pack=1: structSize, version, accuracy s/us/ms, eight char* (item name, serial,
 * status, nonce, policy, hash algorithm, message imprint, time), XS_BUFFER TSA certificate@84,
 * rfc3161Compliant@100, three char* (sign algorithm, key description, cert sign algorithm),
 * XS_QC_RESULT*@125. */
#define ATTACHED_TS_SIZE 133

void *attached_ts(obj_t *o, int s)
{
    uint8_t *ts = out_alloc(o, s, ATTACHED_TS_SIZE);
    char serial[24], imprint[65];
    snprintf(serial, sizeof serial, "%u", o->h);
    buf_t m = {0};
    for (int i = 0; i < o->owner->docs.n; i++) buf_add(&m, o->owner->docs.v[i]->data, o->owner->docs.v[i]->len);
    sha256_hex(m.data ? m.data : (uint8_t *)"", m.len, imprint);
    buf_free(&m);
    const char *strs[] = {"xsign stand-in TSA", serial, "granted", "", "", "SHA-256", imprint, o->sigtime};
    wr_u32(ts, 0, ATTACHED_TS_SIZE);
    wr_u32(ts, 4, 1);
    wr_u32(ts, 8, 1);
    for (int i = 0; i < 8; i++) wr_ptr(ts, 20 + 8 * i, out_str(o, s, strs[i]));
    size_t n;
    uint8_t *cert = b64_decode(tsa_cert_b64(), &n), *kept = out_alloc(o, s, n);
    memcpy(kept, cert, n);
    free(cert);
    wr_ptr(ts, 84, kept);
    wr_u32(ts, 92, (uint32_t)n);
    ts[100] = 1;
    wr_ptr(ts, 101, out_str(o, s, "sha256WithRSAEncryption"));
    wr_ptr(ts, 109, out_str(o, s, "RSA"));
    wr_ptr(ts, 117, out_str(o, s, "sha256WithRSAEncryption"));
    wr_ptr(ts, 125, qc_result(o, s));
    return ts;
}
