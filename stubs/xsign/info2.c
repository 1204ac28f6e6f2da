/*
 * Stand-in for the native signing engine xsign.dll: the struct-valued information items
 * (metadata map, transformations, comment document, attributes, PDF attributes, ASiC container
 * properties) for XS_GetInformation / XS_SetInformation.
 */
#include "engine.h"
#include "layout.h"

size_t pdf_unsigned_bytes(obj_t *s);

/* XS_METADATA_MAP {uint32 count; XS_METADATA* array} with XS_METADATA {char* key, displayName, value} */
static void *metadata_map(obj_t *o, int s)
{
    char *map = out_alloc(o, s, MDMAP_SIZE);
    char **arr = out_alloc(o, s, (size_t)(o->nmeta + 1) * 3 * sizeof(char *));
    for (int i = 0; i < o->nmeta; i++) {
        arr[3 * i] = out_str(o, s, o->meta[i].key);
        arr[3 * i + 1] = out_str(o, s, o->meta[i].disp);
        arr[3 * i + 2] = out_str(o, s, o->meta[i].val);
    }
    wr_u32(map, 0, (uint32_t)o->nmeta);
    wr_ptr(map, MDMAP_ARRAY, arr);
    return map;
}

static uint32_t set_metadata(obj_t *o, const void *map)
{
    if (!map) return XSR_ARGUMENTS_BAD;
    uint32_t n = rd_u32(map, 0);
    char **arr = rd_ptr(map, MDMAP_ARRAY);
    meta_clear(o);
    for (uint32_t i = 0; i < n; i++)
        if (arr[3 * i]) meta_add(o, arr[3 * i], arr[3 * i + 1], arr[3 * i + 2]);
    return XSR_OK;
}

/* XS_TRANSFORMATIONS {uint32 count; char** list} */
static void *transformations(obj_t *o, int s)
{
    static const char *names[] = {"base64", "zip", "encrypt"};
    XS_STRING_LIST *l = out_alloc(o, s, sizeof *l);
    l->pp = out_alloc(o, s, 4 * sizeof(char *));
    for (int i = 0; i < 3; i++)
        if (o->trf & (1 << i)) l->pp[l->count++] = out_str(o, s, names[i]);
    return l;
}

static void *int_info(obj_t *o, int s, int32_t v)
{
    int32_t *p = out_alloc(o, s, sizeof *p);
    *p = v;
    return p;
}

void *info_struct(obj_t *o, uint32_t id, uint32_t *rc)
{
    int s = (int)(id < SLOT_IO ? id : SLOT_MISC);
    switch (id) {
    case 19:
        return o->kind == K_DOC ? transformations(o, s) : NULL;
    case 33:
        return metadata_map(o, s);
    case 29: {                                             /* XS_COMMENT_DOC, Pack=1 */
        XS_COMMENT_DOC *c = out_alloc(o, s, sizeof *c);
        obj_t *d = o->comment_doc;
        c->documentHandle = d ? d->h : 0;
        c->fileSize = d ? (uint32_t)d->len : 0;
        c->pTitle = out_str(o, s, d ? d->title : "");
        c->pExtension = out_str(o, s, d ? d->ext : "");
        c->pMimeType = out_str(o, s, d ? d->mime : "");
        return c;
    }
    case 32:
        return attributes2(o, s);
    case 21:
        return attached_items(o, s);
    case 34:
        return cert_chain(o, s);
    case 30:
        return o->kind == K_PDFSIG ? pdf_attributes(o, s) : NULL;
    case 35: return o->kind == K_ASIC ? int_info(o, s, o->asic_main) : NULL;
    case 36: return o->kind == K_ASIC ? int_info(o, s, o->asic_sub) : NULL;
    case 42: return o->kind == K_ASIC ? int_info(o, s, o->asic_limit) : NULL;
    case 45: return int_info(o, s, o->ades);
    case 37: return o->kind == K_ASIC ? out_str(o, s, o->asic_mime) : NULL;
    case 38: return o->kind == K_ASIC ? out_str(o, s, o->asic_comment) : NULL;
    case 39: return o->kind == K_ASICDOC ? out_str(o, s, o->title) : NULL;
    case 40: return o->kind == K_ASICSIG ? out_str(o, s, o->ident) : NULL;
    case 41: return o->kind == K_ASICSIG ? out_str(o, s, o->name) : NULL;
    }
    (void)rc;
    return NULL;
}

uint32_t set_info_struct(obj_t *o, uint32_t id, void *v)
{
    switch (id) {
    case 33: return set_metadata(o, v);
    case 35: if (o->kind != K_ASIC) break; o->asic_main = INT_ARG(v); return XSR_OK;
    case 36: if (o->kind != K_ASIC) break; o->asic_sub = INT_ARG(v); return XSR_OK;
    case 42: if (o->kind != K_ASIC) break; o->asic_limit = INT_ARG(v); return XSR_OK;
    case 37: if (o->kind != K_ASIC) break; obj_set(&o->asic_mime, v); return XSR_OK;
    case 38: if (o->kind != K_ASIC) break; obj_set(&o->asic_comment, v); return XSR_OK;
    }
    return XSR_INVALID_OPERATION;
}
