/*
 * Stand-in for the native signing engine xsign.dll: XS_GetInformation / XS_SetInformation, the
 * information items the wrapper reads of the session and of each object.
 */
#include "engine.h"
#include "layout.h"

#define VERSION_TEXT "xsign stand-in 1.0"

static XS_STRING_LIST empty_list(obj_t *o, int slot)
{
    XS_STRING_LIST l = {0, out_alloc(o, slot, sizeof(char *))};
    return l;
}

static void *reginfo(obj_t *o)
{
    XS_REGINFO *r = out_alloc(o, 44, sizeof *r);
    r->structSize = sizeof *r;
    r->pExpiryDate = NULL;                  /* no expiry date */
    r->pVersion = out_str(o, 44, VERSION_TEXT);
    r->pSDKPasswordHash = out_str(o, 44, "");
    r->runMode = 2;                         /* SERVER_MODE */
    r->pUserNotice = out_str(o, 44, "");
    r->sdkIsRegistered = 1;
    r->clientIsRegistered = 0;
    r->interfaces = empty_list(o, 44);
    r->parentServices = empty_list(o, 44);
    r->operatingSystems = empty_list(o, 44);
    r->pMacAddress = out_str(o, 44, "");
    r->signingCerts = empty_list(o, 44);
    r->trustedCerts = empty_list(o, 44);
    r->enabledTSAURLs = empty_list(o, 44);
    return r;
}

EXPORT uint32_t XS_GetEnabledTSAURLs(void **pp)
{
    if (!S.initialized) return XSR_NOT_INITIALIZED;
    if (!pp) return XSR_ARGUMENTS_BAD;
    out_reset(S.root, SLOT_MISC);
    XS_ENABLED_TS_URLS_DATA *d = out_alloc(S.root, SLOT_MISC, sizeof *d);
    d->urls = empty_list(S.root, SLOT_MISC);
    *pp = d;
    return XSR_OK;
}

static char *num_str(obj_t *o, int slot, long v)
{
    char t[32];
    snprintf(t, sizeof t, "%ld", v);
    return out_str(o, slot, t);
}

/* An object's information item; NULL when the object has no such item. */
void *object_info(obj_t *o, uint32_t id, uint32_t *rc);

EXPORT uint32_t XS_GetInformation(uint32_t h, uint32_t id, void **pp)
{
    if (!pp) return XSR_ARGUMENTS_BAD;
    if (h == 0) {
        if (id == 49) {                     /* version, readable before initialization */
            static const char v[] = VERSION_TEXT;
            *pp = (void *)v;
            return XSR_OK;
        }
        if (!S.initialized) return XSR_NOT_INITIALIZED;
        out_reset(S.root, (int)(id % SLOT_IO));
        if (id == 44) { *pp = reginfo(S.root); return XSR_OK; }
        if (id == 50) { *pp = out_str(S.root, 50, ""); return XSR_OK; }
        return XSR_INVALID_OPERATION;
    }
    if (!S.initialized) return XSR_NOT_INITIALIZED;
    obj_t *o = obj_get(h, 0);
    if (!o) return XSR_INVALID_HANDLE_ERROR;
    uint32_t rc = XSR_OK;
    if (id < SLOT_IO) out_reset(o, (int)id);
    if (id == 51 || id == 52 || id == 53) {                 /* transformations: count, by index */
        static const char *names[] = {"base64", "zip", "encrypt"};
        const char *list[3];
        int n = 0;
        for (int i = 0; i < 3; i++) if (o->trf & (1 << i)) list[n++] = names[i];
        uintptr_t index = (uintptr_t)*pp;
        if (id == 52) { *pp = num_str(o, 52, n); return XSR_OK; }
        if (index >= (uintptr_t)n) return XSR_ARGUMENTS_BAD;
        *pp = out_str(o, (int)id, id == 53 ? list[index] : "");
        return XSR_OK;
    }
    void *v = object_info(o, id, &rc);
    if (rc) return rc;
    *pp = v;                                /* NULL: the object has no such item */
    return XSR_OK;
}

void *object_info(obj_t *o, uint32_t id, uint32_t *rc)
{
    int s = (int)(id < SLOT_IO ? id : SLOT_MISC);
    obj_t *c = o->owner ? o->owner : o;
    (void)c;
    switch (id) {
    case 0:                                                 /* title / signer name */
        return out_str(o, s, o->kind == K_SIG || o->kind == K_ASICSIG || o->kind == K_PDFSIG ? o->signer_cn : o->title);
    case 2:                                                 /* type */
        if (o->kind == K_SIG || o->kind == K_ASICSIG || o->kind == K_PDFSIG)
            return out_str(o, s, o->sigtype == ST_TIMESTAMP ? TIMESTAMP_TEXT : o->sigtype == ST_COUNTER ? "ellenjegyzés" : "aláírás");
        return out_str(o, s, o->kind == K_DOC ? (o->ext && *o->ext ? o->ext : "dokumentum") : o->type);
    case 3: {                                               /* size */
        long n = (long)o->len;
        if (o->kind == K_DOSSIER || o->kind == K_ASIC) {
            buf_t b = {0};
            container_serialize(o, &b);
            n = (long)b.len;
            buf_free(&b);
        }
        return num_str(o, s, n);
    }
    case 4:                                                 /* creation / signing date */
        return out_str(o, s, o->sigtime ? o->sigtime : o->created);
    case 5:
        return out_str(o, s, o->mime ? o->mime : o->kind == K_ASIC ? o->asic_mime : "");
    case 17:                                                /* revocation information */
        return out_str(o, s, "");
    case 24:
        return out_str(o, s, o->base_uri);
    case 25:                                                /* unsigned hash, Base64 */
        return o->uhash ? out_str(o, s, o->uhash) : NULL;
    case 27:
        return out_str(o, s, o->signer_dn);
    case 43:
        return out_str(o, s, o->ns ? o->ns : ES_NAMESPACE);
    }
    return info_struct(o, id, rc);
}

/* XS_SetInformation(h, id, value): strings as char*, the metadata map, PDF signing data (kept
 * by the session as every option is), ASiC container properties. */
EXPORT uint32_t XS_SetInformation(uint32_t h, uint32_t id, void *v)
{
    if (!S.initialized) return XSR_NOT_INITIALIZED;
    obj_t *o = h ? obj_get(h, 0) : S.root;
    if (!o) return XSR_INVALID_HANDLE_ERROR;
    switch (id) {
    case 0: obj_set(&o->title, v); return XSR_OK;
    case 24: obj_set(&o->base_uri, v); return XSR_OK;
    case 26:                                                /* signed hash completes a signature */
        if (!o->pending && o->kind != K_SIG && o->kind != K_ASICSIG) return XSR_INVALID_OPERATION;
        obj_set(&o->shash, v);
        o->pending = 0;
        return XSR_OK;
    case 31: return XSR_OK;
    }
    return set_info_struct(o, id, v);
}
