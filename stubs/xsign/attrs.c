/*
 * Stand-in for the native signing engine xsign.dll: the attributes of an object
 * (XSI_ATTRIBUTES_2) and of a PDF signature (XSI_PDF_ATTRIBUTES).
 */
#include "engine.h"
#include "layout.h"

void *attributes2(obj_t *o, int slot) { (void)o; (void)slot; return NULL; }
void *pdf_attributes(obj_t *o, int slot) { (void)o; (void)slot; return NULL; }
