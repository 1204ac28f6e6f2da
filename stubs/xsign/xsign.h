/*
 * Stand-in for the native signing engine xsign.dll (the e-signature SDK behind
 * Dalbetec.XSign4Net): shared declarations. Strings cross as UTF-8 char*; the struct layouts
 * follow the C# declarations of the wrapper (Pack=1 where they say so), read by offset so that
 * both packings of a struct carrying its own size are understood.
 */
#ifndef XSIGN_STUB_H
#define XSIGN_STUB_H

#ifndef _GNU_SOURCE
#define _GNU_SOURCE
#endif

#include <ctype.h>
#include <stdarg.h>
#include <stdint.h>
#include <stdio.h>
#include <stdlib.h>
#include <string.h>
#include <time.h>

#define EXPORT __attribute__((visibility("default")))

/* Result codes (Dalbetec.XSign4Net.Internal.FunctionResults). */
enum {
    XSR_OK = 0, XSR_ARGUMENTS_BAD = 1, XSR_FUNCTION_FAILED = 2, XSR_INVALID_HANDLE_ERROR = 3,
    XSR_FILE_READ_ERROR = 4, XSR_FILE_WRITE_ERROR = 5, XSR_OUT_OF_MEMORY = 6,
    XSR_NOT_INITIALIZED = 8, XSR_ACTION_CANCELLED = 9, XSR_CERTIFICATE_INVALID = 10,
    XSR_INCOMPLETE_VALIDATION = 11, XSR_END_OF_ITERATION = 12, XSR_NOT_A_DOSSIER = 13,
    XSR_NOT_IMPLEMENTED = 14, XSR_NOT_REGISTERED = 15, XSR_INPUT_NOT_XML = 16,
    XSR_SIGNATURE_CORRUPT = 17, XSR_INVALID_OPERATION = 18, XSR_NO_SUCH_FILE = 20,
    XSR_PROTOCOL_ERROR = 21, XSR_BAD_FILE_FORMAT = 23, XSR_BAD_USER_PASS = 25, XSR_CONNECTION_ERROR = 28,
    XSR_TRY_LATER = 31
};

/* ---- helpers (util.c) ---- */
typedef struct { uint8_t *data; size_t len, cap; } buf_t;
void buf_add(buf_t *b, const void *p, size_t n);
void buf_str(buf_t *b, const char *s);
void buf_fmt(buf_t *b, const char *fmt, ...);
void buf_xml(buf_t *b, const char *s);
void buf_free(buf_t *b);
char *xstrdup(const char *s);
int read_file(const char *path, uint8_t **data, size_t *len);
int write_file(const char *path, const void *data, size_t len);
const char *base_name(const char *path);
void iso_time(time_t t, char out[32]);
void sha256(const void *data, size_t len, uint8_t out[32]);
void sha1(const void *data, size_t len, uint8_t out[20]);
void sha256_hex(const void *data, size_t len, char out[65]);
void to_hex(const uint8_t *p, size_t n, char *out);
char *b64_encode(const uint8_t *p, size_t n);
uint8_t *b64_decode(const char *s, size_t *outlen);
int cert_is_der(const uint8_t *der, size_t n);
int cert_subject(const uint8_t *der, size_t n, char **dn, char **cn);
void cert_not_after(const uint8_t *der, size_t n, char out[32]);
uint8_t *pem_to_der(const uint8_t *p, size_t n, size_t *outlen);

/* ---- unaligned field access by offset ---- */
static inline void *rd_ptr(const void *base, size_t off) { void *p; memcpy(&p, (const char *)base + off, sizeof p); return p; }
static inline uint32_t rd_u32(const void *base, size_t off) { uint32_t v; memcpy(&v, (const char *)base + off, 4); return v; }
static inline uint8_t rd_u8(const void *base, size_t off) { return ((const uint8_t *)base)[off]; }
static inline void wr_ptr(void *base, size_t off, const void *p) { memcpy((char *)base + off, &p, sizeof p); }
static inline void wr_u32(void *base, size_t off, uint32_t v) { memcpy((char *)base + off, &v, 4); }

/* XS_BUFFER {uint8_t *pBuffer; uint32_t bufferLength} */
typedef struct { uint8_t *pBuffer; uint32_t bufferLength; } XS_BUFFER;
/* XS_IO_DATA {uint32_t structSize; char *pFilePath; XS_BUFFER *pBuffer} */
typedef struct { uint32_t structSize; char *pFilePath; XS_BUFFER *pBuffer; } XS_IO_DATA;
/* XS_HANDLE_ARRAY {uint32_t count; int32_t *pHandles} */
typedef struct { uint32_t count; int32_t *pHandles; } XS_HANDLE_ARRAY;

#endif
