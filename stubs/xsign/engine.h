/*
 * Stand-in for the native signing engine xsign.dll: the engine's objects and session state.
 */
#ifndef XSIGN_ENGINE_H
#define XSIGN_ENGINE_H
#include "xsign.h"
#include <strings.h>

#define DOSSIER_MAGIC "XSIGNSTUB-DOSSIER 1"
#define ASIC_MAGIC "XSIGNSTUB-ASIC 1"
#define PDF_SIG_MARK "\n%%XSIGNSTUB-PDFSIG "
#define ES_NAMESPACE "urn:xsign-stub:dossier"
#define TIMESTAMP_TEXT "időbélyeg"
#define OUT_SLOTS 72          /* one per information id, plus the extra slots below */
#define SLOT_IO 60            /* buffers written through XS_IO_DATA */
#define SLOT_HANDLES 61       /* handle arrays */
#define SLOT_HASH 62          /* unsigned hashes */
#define SLOT_MISC 63

enum { K_DOSSIER = 1, K_DOC, K_SIG, K_PDF, K_PDFSIG, K_ASIC, K_ASICDOC, K_ASICSIG };
enum { DK_DOSSIER = 0, DK_ACK = 1, DK_FOREIGN = 2 };
enum { ST_SIGNATURE = 0, ST_TIMESTAMP = 1, ST_COUNTER = 2 };
enum { TRF_BASE64 = 1, TRF_ZIP = 2, TRF_ENCRYPT = 4 };

typedef struct obj obj_t;
typedef struct { obj_t **v; int n, cap; } olist_t;
typedef struct { void **v; int n, cap; } pool_t;
typedef struct { char *key, *disp, *val; } meta_t;

struct obj {
    uint32_t h;
    int kind;
    obj_t *owner;                 /* container of a document or signature */
    /* common */
    char *title, *ident, *created, *type, *name;
    meta_t *meta; int nmeta;
    /* document (also the bytes of a PDF) */
    char *mime, *ext;
    uint8_t *data; size_t len;
    int trf, hidden;
    char **recips; int nrecips;
    char *pass;                   /* password encryption: SHA-256 hex of the password */
    /* container: dossier, acknowledgement, foreign dossier, ASiC */
    int dkind, seq, it_doc, it_sig;
    olist_t docs, sigs;
    char *ack_name, *ack_hash, *base_uri, *ns;
    int asic_main, asic_sub, asic_limit;
    char *asic_mime, *asic_comment;
    /* signature */
    int sigtype, ades, pending, comment_type, it_ref;
    int docsig;                   /* over the documents it names, not the dossier (frame) */
    char *cert_b64, *signer_dn, *signer_cn, *sigtime, *uhash, *shash;
    char cert_expiry[32];
    char *props[7];               /* policy, postal code, settlement, province, country, role, commitment */
    obj_t *comment_doc;
    char **ref_id, **ref_hash; int nrefs;
    size_t pdf_start, pdf_end;    /* a PDF signature's record: covered bytes end at pdf_start */
    pool_t outs[OUT_SLOTS];
};

typedef struct {
    int initialized, accept_next;
    uint32_t (*status_cb)(const char *);
    char *cert_b64;               /* signer certificate (Base64 DER) */
    int cert_has_key;             /* set with its key (PFX, PEM, token or store); without one,
                                     signatures wait for a signed hash made elsewhere */
    char *enc_cert_b64;           /* encrypting certificate */
    char **recips; int nrecips;   /* recipient certificates (Base64 DER) of certificate encryption */
    char *pass;                   /* encrypting password (SHA-256 hex) of password encryption */
    char *mass_id;                /* mass signing session id (a transaction reference only) */
    char *ns;                     /* custom namespace new dossiers take (schema dossiers) */
    uint32_t ades, level, ack_version, out_encoding;
    obj_t *root;                  /* keeps session-wide outputs (handle 0) */
} session_t;

extern session_t S;

obj_t *obj_new(int kind, obj_t *owner);
obj_t *obj_get(uint32_t h, int kind);
void obj_free(obj_t *o);
void free_roots(obj_t *keep);
void obj_set(char **field, const char *v);
void list_add(olist_t *l, obj_t *o);
void list_remove(olist_t *l, obj_t *o);
void out_reset(obj_t *o, int slot);
void *out_alloc(obj_t *o, int slot, size_t n);
char *out_str(obj_t *o, int slot, const char *s);
obj_t *find_doc(obj_t *c, const char *ident);
void next_ident(obj_t *c, char **out, const char *prefix);
void now_iso(char out[32]);
int io_read(const XS_IO_DATA *io, uint8_t **data, size_t *len);
int io_write(const XS_IO_DATA *io, obj_t *keeper, int slot, const void *data, size_t len);
void container_serialize(obj_t *c, buf_t *b);
obj_t *container_parse(const uint8_t *data, size_t len, int kind);
void meta_add(obj_t *o, const char *k, const char *d, const char *v);
void meta_clear(obj_t *o);
void sig_add_ref(obj_t *s, obj_t *doc);
void sig_set_cert_b64(obj_t *s, const char *b64);
int session_set_cert(const uint8_t *p, size_t n);
int session_cert_by_thumbprint(const char *thumb);
int status(const char *msg);

/* signing and validation (sign.c) */
int sign_new(obj_t *container, int kind, int sigtype, const void *props, obj_t **out);
int sig_check(obj_t *s);
void sig_unsigned_hash(obj_t *s);
void validation_xml(obj_t *c, int recursive, buf_t *b);
obj_t *pdf_parse(uint8_t *data, size_t len);
const char *tsa_cert_b64(void);
void *attached_ts(obj_t *o, int slot);
void *qc_result(obj_t *o, int slot);

#endif
