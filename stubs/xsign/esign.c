/*
 * Stand-in for the native signing engine xsign.dll: the remote (mobile) signing calls the
 * mobile signing job makes (XS_ESign_*). The engine talks to the signing service over HTTP with
 * this protocol (JSON and text bodies, UTF-8):
 *   start:    POST <start URL>  {"documents":["name",...],"serviceProvider":"...","message":"...",
 *             "token":"..."}  ->  200, the session JSON, holding at least "sessionId" and "uri"
 *             (the address the phone opens; shown as QR code) and optionally "cancelUrl".
 *   cert:     POST <cert URL> the session JSON -> 200 Base64 DER certificate, or 202/204 while the
 *             phone has not sent one (the engine polls).
 *   hashes:   POST <unsigned URL> {"sessionId":"...","pkcs7":false,"hashes":["b64",...]} -> 200;
 *             then POST <signed URL> the session JSON -> 200 the signed hashes, one Base64 per
 *             line, or 202/204 while not ready (the engine polls).
 *   cancel:   POST <cancelUrl> the session JSON, when the session names one.
 *   state:    POST <state URL> {"sessionId":"...","states":[{"id","state","comment"},...]}.
 */
#include "engine.h"
#include "layout.h"
#include <unistd.h>

int http_request(const char *method, const char *url, const char *ctype, const void *body, size_t blen,
                 buf_t *resp, char **ctype_out);
int qr_bmp(const char *text, int scale, buf_t *out);

static void json_str(buf_t *b, const char *s)
{
    buf_str(b, "\"");
    for (; s && *s; s++) {
        if (*s == '"' || *s == '\\') buf_fmt(b, "\\%c", *s);
        else if ((unsigned char)*s < 0x20) buf_fmt(b, "\\u%04x", *s);
        else buf_add(b, s, 1);
    }
    buf_str(b, "\"");
}

/* The string value of "key" in a flat JSON object; malloc'd, NULL when absent. */
static char *json_get(const char *json, const char *key)
{
    char pat[128];
    snprintf(pat, sizeof pat, "\"%s\"", key);
    const char *p = json ? strstr(json, pat) : NULL;
    if (!p) return NULL;
    p += strlen(pat);
    while (*p == ' ' || *p == ':' || *p == '\t' || *p == '\n' || *p == '\r') p++;
    if (*p != '"') return NULL;
    buf_t b = {0};
    for (p++; *p && *p != '"'; p++) {
        if (*p == '\\' && p[1]) { p++; buf_add(&b, *p == 'n' ? "\n" : *p == '/' ? "/" : p, 1); }
        else buf_add(&b, p, 1);
    }
    buf_add(&b, "", 0);
    return (char *)b.data;
}

EXPORT uint32_t XS_ESign_StartSession(const char *url, const void *docs, char **json, const void *params)
{
    if (!S.initialized) return XSR_NOT_INITIALIZED;
    if (!url || !docs || !json) return XSR_ARGUMENTS_BAD;
    buf_t b = {0};
    buf_str(&b, "{\"documents\":[");
    uint32_t n = rd_u32(docs, 4);
    const char *arr = rd_ptr(docs, 8);
    for (uint32_t i = 0; i < n; i++) {
        if (i) buf_str(&b, ",");
        json_str(&b, rd_ptr(arr, 24 * i));
    }
    buf_str(&b, "]");
    if (params) {
        buf_str(&b, ",\"serviceProvider\":");
        json_str(&b, rd_ptr(params, 4));
        buf_str(&b, ",\"message\":");
        json_str(&b, rd_ptr(params, 12));
        if (rd_ptr(params, 20)) { buf_str(&b, ",\"token\":"); json_str(&b, rd_ptr(params, 20)); }
        buf_fmt(&b, ",\"documentStateProvided\":%s", rd_u8(params, 28) ? "true" : "false");
    }
    buf_str(&b, "}");
    buf_t resp = {0};
    int st = http_request("POST", url, "application/json", b.data, b.len, &resp, NULL);
    buf_free(&b);
    if (!st) return XSR_CONNECTION_ERROR;
    char *uri = json_get((char *)resp.data, "uri");
    if (st != 200 || !uri) { free(uri); buf_free(&resp); return XSR_PROTOCOL_ERROR; }
    free(uri);
    out_reset(S.root, SLOT_MISC);
    *json = out_str(S.root, SLOT_MISC, (char *)resp.data);
    buf_free(&resp);
    return XSR_OK;
}

static uint32_t session_uri(const char *json, const char *scheme, char **out)
{
    char *uri = json_get(json, "uri");
    if (!uri) return XSR_ARGUMENTS_BAD;
    if (scheme && *scheme) {                       /* another scheme for the phone's app */
        const char *colon = strstr(uri, "://");
        char *u = malloc(strlen(scheme) + strlen(uri) + 4);
        sprintf(u, "%s%s%s", scheme, strstr(scheme, "://") ? "" : "://", colon ? colon + 3 : uri);
        free(uri);
        uri = u;
    }
    *out = uri;
    return XSR_OK;
}

EXPORT uint32_t XS_ESign_GetSessionURI(const char *json, const char *scheme, char **out)
{
    if (!S.initialized) return XSR_NOT_INITIALIZED;
    if (!out) return XSR_ARGUMENTS_BAD;
    char *uri;
    uint32_t rc = session_uri(json, scheme, &uri);
    if (rc) return rc;
    out_reset(S.root, SLOT_HASH);
    *out = out_str(S.root, SLOT_HASH, uri);
    free(uri);
    return XSR_OK;
}

/* XS_QR_BUFFER, Pack=1 {structSize; uint32 qrType; XS_BUFFER buffer@8}: a BMP of the URI. */
EXPORT uint32_t XS_ESign_GetQRCode(const char *json, const char *scheme, void *qr)
{
    if (!S.initialized) return XSR_NOT_INITIALIZED;
    if (!qr) return XSR_ARGUMENTS_BAD;
    char *uri;
    uint32_t rc = session_uri(json, scheme, &uri);
    if (rc) return rc;
    buf_t bmp = {0};
    int bad = qr_bmp(uri, 6, &bmp);
    free(uri);
    if (bad) { buf_free(&bmp); return XSR_ARGUMENTS_BAD; }
    out_reset(S.root, SLOT_IO);
    uint8_t *p = out_alloc(S.root, SLOT_IO, bmp.len);
    memcpy(p, bmp.data, bmp.len);
    wr_ptr(qr, 8, p);
    wr_u32(qr, 16, (uint32_t)bmp.len);
    buf_free(&bmp);
    return XSR_OK;
}

EXPORT uint32_t XS_ESign_CancelSession(const char *json)
{
    if (!S.initialized) return XSR_NOT_INITIALIZED;
    char *url = json_get(json, "cancelUrl");
    if (url) {
        buf_t resp = {0};
        http_request("POST", url, "application/json", json, strlen(json), &resp, NULL);
        buf_free(&resp);
        free(url);
    }
    return XSR_OK;
}

/* XS_ESIGN_POLL_OPTIONS, Pack=1 {structSize; int64 delay (s)@4; double timeout (s)@12}. Polls
 * url with body until the answer is 200; XSR_TRY_LATER when the timeout passes. */
static uint32_t poll(const char *url, const char *body, const void *opts, buf_t *resp)
{
    int64_t delay = 1;
    double timeout = 120;
    if (opts) { memcpy(&delay, (const char *)opts + 4, 8); memcpy(&timeout, (const char *)opts + 12, 8); }
    if (delay < 1) delay = 1;
    time_t end = time(NULL) + (time_t)timeout;
    for (;;) {
        int rc = status("Várakozás a mobil aláírásra...");
        if (rc) return (uint32_t)rc;
        memset(resp, 0, sizeof *resp);
        int st = http_request("POST", url, "application/json", body, strlen(body), resp, NULL);
        if (!st) return XSR_CONNECTION_ERROR;
        if (st == 200) return XSR_OK;
        buf_free(resp);
        if (st != 202 && st != 204) return st == 404 || st == 410 ? XSR_ACTION_CANCELLED : XSR_PROTOCOL_ERROR;
        if (time(NULL) + delay > end) return XSR_TRY_LATER;
        sleep((unsigned)delay);
    }
}

EXPORT uint32_t XS_ESign_Poll_Certificate(const char *json, XS_BUFFER *out, const void *pollData, const void *opts)
{
    if (!S.initialized) return XSR_NOT_INITIALIZED;
    if (!json || !out || !pollData || !rd_ptr(pollData, 4)) return XSR_ARGUMENTS_BAD;
    buf_t resp;
    uint32_t rc = poll(rd_ptr(pollData, 4), json, opts, &resp);
    if (rc) return rc;
    size_t n;
    uint8_t *der = b64_decode((char *)resp.data, &n);
    buf_free(&resp);
    if (!der || !cert_is_der(der, n)) { free(der); return XSR_PROTOCOL_ERROR; }
    out_reset(S.root, SLOT_IO);
    out->pBuffer = out_alloc(S.root, SLOT_IO, n);
    memcpy(out->pBuffer, der, n);
    out->bufferLength = (uint32_t)n;
    free(der);
    return XSR_OK;
}

/* XS_POLL_SIGNED, Pack=1 {structSize; char* unsignedURL@4; char* signedURL@12;
 * XS_ESIGN_HASH_LIST* hashes@20; uint8 usePKCS7@28}; XS_ESIGN_HASH_LIST, Pack=1
 * {structSize; uint32 count@4; XS_ESIGN_HASH* hashes@8}, XS_ESIGN_HASH {char* hash}. */
static uint32_t signed_hashes(const char *json, void *out, const void *pd, const void *opts, const char *cert_b64)
{
    if (!S.initialized) return XSR_NOT_INITIALIZED;
    if (!json || !out || !pd) return XSR_ARGUMENTS_BAD;
    const void *in = rd_ptr(pd, 20);
    char *sid = json_get(json, "sessionId");
    buf_t b = {0};
    buf_str(&b, "{\"sessionId\":");
    json_str(&b, sid ? sid : "");
    free(sid);
    buf_fmt(&b, ",\"pkcs7\":%s", rd_u8(pd, 28) ? "true" : "false");
    if (cert_b64) { buf_str(&b, ",\"certificate\":"); json_str(&b, cert_b64); }
    buf_str(&b, ",\"hashes\":[");
    uint32_t n = in ? rd_u32(in, 4) : 0;
    const char *arr = in ? rd_ptr(in, 8) : NULL;
    for (uint32_t i = 0; i < n; i++) {
        if (i) buf_str(&b, ",");
        json_str(&b, rd_ptr(arr, 8 * i));
    }
    buf_str(&b, "]}");
    buf_t resp = {0};
    int st = http_request("POST", rd_ptr(pd, 4), "application/json", b.data, b.len, &resp, NULL);
    buf_free(&b);
    buf_free(&resp);
    if (!st) return XSR_CONNECTION_ERROR;
    if (st < 200 || st >= 300) return XSR_PROTOCOL_ERROR;
    uint32_t rc = poll(rd_ptr(pd, 12), json, opts, &resp);
    if (rc) return rc;
    out_reset(S.root, SLOT_HASH);
    char **hashes = out_alloc(S.root, SLOT_HASH, (n + 1) * sizeof(char *));
    uint32_t got = 0;
    char *save, *text = (char *)resp.data;
    for (char *line = strtok_r(text, "\r\n", &save); line && got < n + 1; line = strtok_r(NULL, "\r\n", &save))
        if (*line) hashes[got++] = out_str(S.root, SLOT_HASH, line);
    buf_free(&resp);
    if (got != n) return XSR_PROTOCOL_ERROR;
    wr_u32(out, 0, 16);
    wr_u32(out, 4, got);
    wr_ptr(out, 8, hashes);
    return XSR_OK;
}

EXPORT uint32_t XS_ESign_Poll_SignedHashes(const char *json, void *out, const void *pd, const void *opts)
{
    return signed_hashes(json, out, pd, opts, NULL);
}

/* The same with the signer's certificate handed along (a file or a buffer). */
EXPORT uint32_t XS_ESign_Poll_SignedHashesForTransactional(const char *json, void *out, const void *pd, const void *opts, XS_IO_DATA cert)
{
    uint8_t *data;
    size_t n;
    int rc = io_read(&cert, &data, &n);
    if (rc) return (uint32_t)rc;
    char *b64 = b64_encode(data, n);
    free(data);
    uint32_t r = signed_hashes(json, out, pd, opts, b64);
    free(b64);
    return r;
}

/* XS_ESIGN_DOCUMENT_STATE_LIST, Pack=1 {structSize; count@4; XS_ESIGN_DOCUMENT_STATE*@8},
 * each {char* id; char* state; char* comment}. */
EXPORT uint32_t XS_ESign_SetDocumentState(const char *json, const char *url, const void *list)
{
    if (!S.initialized) return XSR_NOT_INITIALIZED;
    if (!json || !url || !list) return XSR_ARGUMENTS_BAD;
    char *sid = json_get(json, "sessionId");
    buf_t b = {0};
    buf_str(&b, "{\"sessionId\":");
    json_str(&b, sid ? sid : "");
    free(sid);
    buf_str(&b, ",\"states\":[");
    uint32_t n = rd_u32(list, 4);
    const char *arr = rd_ptr(list, 8);
    for (uint32_t i = 0; i < n; i++) {
        buf_str(&b, i ? ",{\"id\":" : "{\"id\":");
        json_str(&b, rd_ptr(arr, 24 * i));
        buf_str(&b, ",\"state\":");
        json_str(&b, rd_ptr(arr, 24 * i + 8));
        buf_str(&b, ",\"comment\":");
        json_str(&b, rd_ptr(arr, 24 * i + 16));
        buf_str(&b, "}");
    }
    buf_str(&b, "]}");
    buf_t resp = {0};
    int st = http_request("POST", url, "application/json", b.data, b.len, &resp, NULL);
    buf_free(&b);
    buf_free(&resp);
    return !st ? XSR_CONNECTION_ERROR : st >= 200 && st < 300 ? XSR_OK : XSR_PROTOCOL_ERROR;
}
