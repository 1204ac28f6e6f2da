/*
 * Stand-in for the native signing engine xsign.dll: the network calls. A small HTTP/1.0 client
 * (plain http://host:port/path, as the local stand-in server serves) and XS_SendData, which posts
 * a file and form fields as multipart/form-data and hands back the server's answer.
 */
#include "engine.h"
#include "layout.h"
#include <netdb.h>
#include <sys/socket.h>
#include <sys/time.h>
#include <unistd.h>
#include <errno.h>
#include <poll.h>

/* Sends one request; returns the HTTP status (0 when the server can't be reached) and the body
 * in resp (malloc'd). ctype_out receives the response's Content-Type when not NULL. */
int http_request(const char *method, const char *url, const char *ctype, const void *body, size_t blen,
                 buf_t *resp, char **ctype_out)
{
    char host[256], port[16] = "80";
    const char *path;
    if (strncmp(url, "http://", 7)) return 0;
    const char *h = url + 7, *slash = strchr(h, '/'), *colon = strchr(h, ':');
    path = slash ? slash : "/";
    size_t hl = (size_t)((colon && (!slash || colon < slash) ? colon : slash ? slash : h + strlen(h)) - h);
    if (hl >= sizeof host) return 0;
    memcpy(host, h, hl);
    host[hl] = 0;
    if (colon && (!slash || colon < slash)) {
        size_t pl = (size_t)((slash ? slash : colon + strlen(colon)) - colon - 1);
        if (pl >= sizeof port) return 0;
        memcpy(port, colon + 1, pl);
        port[pl] = 0;
    }
    struct addrinfo hints = {0}, *ai;
    hints.ai_socktype = SOCK_STREAM;
    if (getaddrinfo(host, port, &hints, &ai)) return 0;
    int fd = -1;
    for (struct addrinfo *a = ai; a && fd < 0; a = a->ai_next) {
        fd = socket(a->ai_family, a->ai_socktype, a->ai_protocol);
        if (fd >= 0 && connect(fd, a->ai_addr, a->ai_addrlen)) {
            int err = errno;
            if (err == EINTR) {                   /* interrupted: the connect goes on; wait for it */
                struct pollfd pf = {fd, POLLOUT, 0};
                socklen_t el = sizeof err;
                int pr;
                while ((pr = poll(&pf, 1, 30000)) < 0 && errno == EINTR) {}
                if (pr == 1 && !getsockopt(fd, SOL_SOCKET, SO_ERROR, &err, &el) && !err) continue;
            }
            close(fd);
            fd = -1;
        }
    }
    freeaddrinfo(ai);
    if (fd < 0) return 0;
    struct timeval tv = {60, 0};
    setsockopt(fd, SOL_SOCKET, SO_RCVTIMEO, &tv, sizeof tv);
    buf_t req = {0};
    buf_fmt(&req, "%s %s HTTP/1.0\r\nHost: %s:%s\r\nConnection: close\r\n", method, path, host, port);
    if (body) buf_fmt(&req, "Content-Type: %s\r\nContent-Length: %zu\r\n", ctype ? ctype : "application/octet-stream", blen);
    buf_str(&req, "\r\n");
    if (body && blen) buf_add(&req, body, blen);
    size_t off = 0;
    while (off < req.len) {
        ssize_t w = send(fd, req.data + off, req.len - off, MSG_NOSIGNAL);
        if (w < 0 && errno == EINTR) continue;   /* Mono's signals interrupt blocking calls */
        if (w <= 0) break;
        off += (size_t)w;
    }
    buf_free(&req);
    buf_t r = {0};
    char tmp[16384];
    ssize_t n;
    while ((n = recv(fd, tmp, sizeof tmp, 0)) > 0 || (n < 0 && errno == EINTR))
        if (n > 0) buf_add(&r, tmp, (size_t)n);
    close(fd);
    int status = 0;
    char *hdr_end = r.data ? strstr((char *)r.data, "\r\n\r\n") : NULL;
    if (!hdr_end || sscanf((char *)r.data, "HTTP/%*s %d", &status) != 1) { buf_free(&r); return 0; }
    *hdr_end = 0;
    const uint8_t *b = (uint8_t *)hdr_end + 4;
    size_t bl = r.len - (size_t)(b - r.data);
    int chunked = strcasestr((char *)r.data, "Transfer-Encoding: chunked") != NULL;
    char *ct = strcasestr((char *)r.data, "\r\nContent-Type:");
    if (ctype_out && ct) {
        ct += 15;
        while (*ct == ' ') ct++;
        size_t cl = strcspn(ct, "\r\n");
        *ctype_out = malloc(cl + 1);
        memcpy(*ctype_out, ct, cl);
        (*ctype_out)[cl] = 0;
    }
    memset(resp, 0, sizeof *resp);
    if (!chunked) buf_add(resp, b, bl);
    else {
        const uint8_t *e = b + bl;
        while (b < e) {
            unsigned long cl = strtoul((const char *)b, NULL, 16);
            const uint8_t *nl = memchr(b, '\n', (size_t)(e - b));
            if (!cl || !nl || nl + 1 + cl > e) break;
            buf_add(resp, nl + 1, cl);
            b = nl + 1 + cl + 2;
        }
    }
    if (!resp->data) buf_add(resp, "", 0);
    buf_free(&r);
    return status;
}

/* XS_SEND_DATA {structSize; char* pUrl; char* pMethod (form field of the file); char* pNameOnDisk;
 * XS_IO_DATA inData; XS_IO_DATA outData; XS_MAP* pAdditionalFormData; char** ppMimeType} */
EXPORT uint32_t XS_SendData(const void *data)
{
    if (!S.initialized) return XSR_NOT_INITIALIZED;
    if (!data) return XSR_ARGUMENTS_BAD;
    const char *url = rd_ptr(data, 8), *field = rd_ptr(data, 16), *name = rd_ptr(data, 24);
    const XS_IO_DATA *in = (const XS_IO_DATA *)((const char *)data + 32);
    const XS_IO_DATA *out = (const XS_IO_DATA *)((const char *)data + 56);
    const void *form = rd_ptr(data, 80);
    char **ppmime = rd_ptr(data, 88);
    if (!url) return XSR_ARGUMENTS_BAD;
    const char *bd = "----xsignstubboundary7d3a";
    buf_t body = {0};
    if (form) {
        uint32_t n = rd_u32(form, 0);
        const char *arr = rd_ptr(form, 4);
        for (uint32_t i = 0; i < n; i++) {
            const char *k = rd_ptr(arr, 16 * i), *v = rd_ptr(arr, 16 * i + 8);
            buf_fmt(&body, "--%s\r\nContent-Disposition: form-data; name=\"%s\"\r\n\r\n", bd, k ? k : "");
            buf_str(&body, v ? v : "");
            buf_str(&body, "\r\n");
        }
    }
    if ((in->pFilePath && *in->pFilePath) || (in->pBuffer && in->pBuffer->pBuffer)) {
        uint8_t *file;
        size_t fl;
        int rc = io_read(in, &file, &fl);
        if (rc) { buf_free(&body); return (uint32_t)rc; }
        buf_fmt(&body, "--%s\r\nContent-Disposition: form-data; name=\"%s\"; filename=\"%s\"\r\n"
                       "Content-Type: application/octet-stream\r\n\r\n",
                bd, field && *field ? field : "file", name && *name ? base_name(name) : "file");
        buf_add(&body, file, fl);
        buf_str(&body, "\r\n");
        free(file);
    }
    buf_fmt(&body, "--%s--\r\n", bd);
    char ctype[96], *rtype = NULL;
    snprintf(ctype, sizeof ctype, "multipart/form-data; boundary=%s", bd);
    buf_t resp = {0};
    int st = http_request("POST", url, ctype, body.data, body.len, &resp, &rtype);
    buf_free(&body);
    if (!st) { free(rtype); return XSR_CONNECTION_ERROR; }
    uint32_t rc = st >= 200 && st < 300 ? (uint32_t)io_write(out, S.root, SLOT_IO, resp.data, resp.len) : XSR_PROTOCOL_ERROR;
    if (ppmime) {
        out_reset(S.root, SLOT_MISC);
        *ppmime = rtype ? out_str(S.root, SLOT_MISC, rtype) : NULL;
    }
    free(rtype);
    buf_free(&resp);
    return rc;
}
