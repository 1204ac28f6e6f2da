/*
 * Stand-in for the Windows Simple MAPI library MAPI32.DLL (MAPISendMail, which 010's
 * Shared.MAPI calls to open a new message of the user's mail program with a file attached).
 * On Windows this library hands each call on to the user's mail program, which sends the message.
 * Here the stand-in does the mail program's part itself, without a window: MAPISendMail writes the
 * message it is handed (recipients, subject, body text and each attachment's bytes under its
 * name) as one MIME message (attachments base64) into an outbox folder, the folder that
 * $MAPI32_OUTBOX names, else $XDG_DATA_HOME/mapi32/outbox, else ~/.local/share/mapi32/outbox,
 * as <time>-<pid>-<n>.eml, and answers SUCCESS_SUCCESS (0). As Simple MAPI does, an attachment
 * it cannot read is MAPI_E_ATTACHMENT_NOT_FOUND (11) and nothing is written; a missing message,
 * or an outbox it cannot write, is MAPI_E_FAILURE (2). Strings arrive as UTF-8 (Mono's Ansi).
 */
#include <errno.h>
#include <stddef.h>
#include <stdint.h>
#include <stdio.h>
#include <stdlib.h>
#include <string.h>
#include <strings.h>
#include <sys/stat.h>
#include <time.h>
#include <unistd.h>

#define SUCCESS_SUCCESS 0
#define MAPI_E_FAILURE 2
#define MAPI_E_ATTACHMENT_NOT_FOUND 11
#define MAPI_TO 1
#define MAPI_CC 2
#define MAPI_BCC 3

typedef unsigned int ULONG;

typedef struct {
    ULONG ulReserved, ulRecipClass;
    char *lpszName, *lpszAddress;
    ULONG ulEIDSize;
    void *lpEntryID;
} MapiRecipDesc;

typedef struct {
    ULONG ulReserved, flFlags, nPosition;
    char *lpszPathName, *lpszFileName;
    void *lpFileType;
} MapiFileDesc;

typedef struct {
    ULONG ulReserved;
    char *lpszSubject, *lpszNoteText, *lpszMessageType, *lpszDateReceived, *lpszConversationID;
    ULONG flFlags;
    MapiRecipDesc *lpOriginator;
    ULONG nRecipCount;
    MapiRecipDesc *lpRecips;
    ULONG nFileCount;
    MapiFileDesc *lpFiles;
} MapiMessage;

static void base64(FILE *f, const unsigned char *p, size_t n, int lines)
{
    static const char t[] = "ABCDEFGHIJKLMNOPQRSTUVWXYZabcdefghijklmnopqrstuvwxyz0123456789+/";
    for (size_t i = 0; i < n; i += 3) {
        unsigned v = p[i] << 16 | (i + 1 < n ? p[i + 1] << 8 : 0) | (i + 2 < n ? p[i + 2] : 0);
        fprintf(f, "%c%c%c%c", t[v >> 18], t[v >> 12 & 63], i + 1 < n ? t[v >> 6 & 63] : '=', i + 2 < n ? t[v & 63] : '=');
        if (lines && (i + 3 >= n || (i + 3) % 57 == 0)) fputs("\r\n", f);
    }
}

static int plain(const char *s)
{
    for (; *s; s++) if ((unsigned char)*s >= 0x80 || *s < 0x20 || *s == '"' || *s == '\\') return 0;
    return 1;
}

/* A header text: as it is (quoted when asked) when plain ASCII, else RFC 2047 encoded words of
 * whole UTF-8 characters. */
static void header_text(FILE *f, const char *s, int quoted)
{
    size_t n = strlen(s), i = 0;
    if (plain(s)) { fprintf(f, quoted ? "\"%s\"" : "%s", s); return; }
    while (i < n) {
        size_t end = i + 45 < n ? i + 45 : n;
        while (end < n && ((unsigned char)s[end] & 0xC0) == 0x80) end--;
        fputs(i ? "\r\n =?UTF-8?B?" : "=?UTF-8?B?", f);
        base64(f, (const unsigned char *)s + i, end - i, 0);
        fputs("?=", f);
        i = end;
    }
}

static void address(FILE *f, const MapiRecipDesc *r)
{
    const char *a = r->lpszAddress && *r->lpszAddress ? r->lpszAddress : r->lpszName ? r->lpszName : "";
    if (strncasecmp(a, "SMTP:", 5) == 0) a += 5;
    if (r->lpszName && *r->lpszName && strcmp(r->lpszName, a) != 0) {
        header_text(f, r->lpszName, 1);
        fputc(' ', f);
    }
    fprintf(f, "<%s>", a);
}

/* A header parameter: quoted when plain ASCII, else in RFC 2231's UTF-8 form. */
static void parameter(FILE *f, const char *key, const char *s)
{
    if (plain(s)) { fprintf(f, "%s=\"%s\"", key, s); return; }
    fprintf(f, "%s*=UTF-8''", key);
    for (; *s; s++) {
        unsigned char c = (unsigned char)*s;
        if ((c >= '0' && c <= '9') || (c >= 'A' && c <= 'Z') || (c >= 'a' && c <= 'z') || strchr("!#$&+-.^_`|~", c)) fputc(c, f);
        else fprintf(f, "%%%02X", c);
    }
}

static void recipients(FILE *f, const MapiMessage *m, const char *header, ULONG cls)
{
    int first = 1;
    for (ULONG i = 0; i < m->nRecipCount; i++) {
        const MapiRecipDesc *r = &m->lpRecips[i];
        if (r->ulRecipClass != cls) continue;
        fputs(first ? header : ",\r\n ", f);
        address(f, r);
        first = 0;
    }
    if (!first) fputs("\r\n", f);
}

/* The outbox folder, made when missing; 0 when it cannot be. */
static int outbox(char *dir, size_t size)
{
    const char *env = getenv("MAPI32_OUTBOX"), *data = getenv("XDG_DATA_HOME"), *home = getenv("HOME");
    if (env && *env) snprintf(dir, size, "%s", env);
    else if (data && *data == '/') snprintf(dir, size, "%s/mapi32/outbox", data);
    else snprintf(dir, size, "%s/.local/share/mapi32/outbox", home ? home : ".");
    for (char *p = dir + 1; *p; p++) {
        if (*p != '/') continue;
        *p = 0;
        mkdir(dir, 0700);
        *p = '/';
    }
    return mkdir(dir, 0700) == 0 || errno == EEXIST;
}

static unsigned char *read_file(const char *path, size_t *n)
{
    FILE *f = path ? fopen(path, "rb") : NULL;
    if (!f) return NULL;
    unsigned char *b = NULL;
    size_t cap = 0;
    *n = 0;
    for (;;) {
        if (*n == cap) {
            unsigned char *nb = realloc(b, cap = cap * 2 + 65536);
            if (!nb) { free(b); fclose(f); return NULL; }
            b = nb;
        }
        size_t r = fread(b + *n, 1, cap - *n, f);
        *n += r;
        if (r == 0) break;
    }
    int bad = ferror(f);
    fclose(f);
    if (bad) { free(b); return NULL; }
    return b;
}

ULONG MAPISendMail(uintptr_t session, uintptr_t uiParam, MapiMessage *message, ULONG flags, ULONG reserved)
{
    (void)session;
    (void)uiParam;
    (void)flags;
    (void)reserved;
    if (message == NULL) return MAPI_E_FAILURE;
    ULONG files = message->lpFiles ? message->nFileCount : 0;
    unsigned char **data = calloc(files + 1, sizeof *data);
    size_t *sizes = calloc(files + 1, sizeof *sizes);
    ULONG rc = SUCCESS_SUCCESS;
    for (ULONG i = 0; i < files && rc == SUCCESS_SUCCESS; i++)
        if (!(data[i] = read_file(message->lpFiles[i].lpszPathName, &sizes[i]))) rc = MAPI_E_ATTACHMENT_NOT_FOUND;

    static unsigned counter;
    char dir[4096], path[4200], temp[4300], stamp[32], boundary[64];
    time_t now = time(NULL);
    struct tm tm;
    localtime_r(&now, &tm);
    strftime(stamp, sizeof stamp, "%Y%m%d-%H%M%S", &tm);
    unsigned n = __sync_add_and_fetch(&counter, 1);
    FILE *f = NULL;
    if (rc == SUCCESS_SUCCESS && outbox(dir, sizeof dir)) {
        snprintf(path, sizeof path, "%s/%s-%d-%u.eml", dir, stamp, (int)getpid(), n);
        snprintf(temp, sizeof temp, "%s/.%s-%d-%u.tmp", dir, stamp, (int)getpid(), n);
        f = fopen(temp, "wb");
    }
    if (rc == SUCCESS_SUCCESS && !f) rc = MAPI_E_FAILURE;
    if (f) {
        static const char *days[] = {"Sun", "Mon", "Tue", "Wed", "Thu", "Fri", "Sat"};
        static const char *months[] = {"Jan", "Feb", "Mar", "Apr", "May", "Jun", "Jul", "Aug", "Sep", "Oct", "Nov", "Dec"};
        long off = tm.tm_gmtoff / 60;
        snprintf(boundary, sizeof boundary, "=_mapi32_%s_%d_%u", stamp, (int)getpid(), n);
        fprintf(f, "Date: %s, %02d %s %d %02d:%02d:%02d %c%02ld%02ld\r\n", days[tm.tm_wday], tm.tm_mday, months[tm.tm_mon],
                tm.tm_year + 1900, tm.tm_hour, tm.tm_min, tm.tm_sec, off < 0 ? '-' : '+', labs(off) / 60, labs(off) % 60);
        if (message->lpOriginator) { fputs("From: ", f); address(f, message->lpOriginator); fputs("\r\n", f); }
        if (message->lpRecips) {
            recipients(f, message, "To: ", MAPI_TO);
            recipients(f, message, "Cc: ", MAPI_CC);
            recipients(f, message, "Bcc: ", MAPI_BCC);
        }
        fputs("Subject: ", f);
        header_text(f, message->lpszSubject ? message->lpszSubject : "", 0);
        fprintf(f, "\r\nMIME-Version: 1.0\r\nContent-Type: multipart/mixed; boundary=\"%s\"\r\n\r\n", boundary);
        const char *text = message->lpszNoteText ? message->lpszNoteText : "";
        fprintf(f, "--%s\r\nContent-Type: text/plain; charset=UTF-8\r\nContent-Transfer-Encoding: base64\r\n\r\n", boundary);
        base64(f, (const unsigned char *)text, strlen(text), 1);
        for (ULONG i = 0; i < files; i++) {
            const MapiFileDesc *d = &message->lpFiles[i];
            const char *name = d->lpszFileName && *d->lpszFileName ? d->lpszFileName : strrchr(d->lpszPathName, '/') ? strrchr(d->lpszPathName, '/') + 1 : d->lpszPathName;
            fprintf(f, "\r\n--%s\r\nContent-Type: application/octet-stream; ", boundary);
            parameter(f, "name", name);
            fputs("\r\nContent-Transfer-Encoding: base64\r\nContent-Disposition: attachment; ", f);
            parameter(f, "filename", name);
            fputs("\r\n\r\n", f);
            base64(f, data[i], sizes[i], 1);
        }
        fprintf(f, "\r\n--%s--\r\n", boundary);
        if (fclose(f) != 0 || rename(temp, path) != 0) {
            unlink(temp);
            rc = MAPI_E_FAILURE;
        }
    }
    for (ULONG i = 0; i < files; i++) free(data[i]);
    free(data);
    free(sizes);
    return rc;
}
