/*
 * Stand-in for the native signing engine xsign.dll: the QR code of a remote signing session's
 * URI (XS_ESign_GetQRCode). Byte mode, error correction level L, versions 1-10, mask 0, drawn
 * as a 1-bit BMP (whichever type is asked for) with a four-module quiet zone.
 */
#include "engine.h"

static const struct { int ec, b1, d1, b2, d2; } QV[11] = {
    {0}, {7, 1, 19, 0, 0}, {10, 1, 34, 0, 0}, {15, 1, 55, 0, 0}, {20, 1, 80, 0, 0}, {26, 1, 108, 0, 0},
    {18, 2, 68, 0, 0}, {20, 2, 78, 0, 0}, {24, 2, 97, 0, 0}, {30, 2, 116, 0, 0}, {18, 2, 68, 2, 69}};
static const int ALIGN[11][3] = {{0}, {0}, {6, 18}, {6, 22}, {6, 26}, {6, 30}, {6, 34},
                                 {6, 22, 38}, {6, 24, 42}, {6, 26, 46}, {6, 28, 50}};

static uint8_t gf_mul(uint8_t a, uint8_t b)
{
    uint8_t r = 0;
    while (b) {
        if (b & 1) r ^= a;
        a = (uint8_t)((a << 1) ^ (a & 0x80 ? 0x1d : 0));
        b >>= 1;
    }
    return r;
}

/* Reed-Solomon remainder of data (n bytes) for ec codewords. */
static void rs_ec(const uint8_t *data, int n, int ec, uint8_t *out)
{
    uint8_t gen[32] = {1};
    int gl = 1;
    for (int i = 0, root = 1; i < ec; i++) {            /* generator = prod (x - a^i) */
        uint8_t ng[32] = {0};
        for (int j = 0; j < gl; j++) { ng[j] ^= gen[j]; ng[j + 1] ^= gf_mul(gen[j], (uint8_t)root); }
        gl++;
        memcpy(gen, ng, sizeof gen);
        root = gf_mul((uint8_t)root, 2);
    }
    memset(out, 0, (size_t)ec);
    for (int i = 0; i < n; i++) {
        uint8_t f = data[i] ^ out[0];
        memmove(out, out + 1, (size_t)ec - 1);
        out[ec - 1] = 0;
        for (int j = 0; j < ec; j++) out[j] ^= gf_mul(gen[j + 1], f);
    }
}

typedef struct { int n; uint8_t m[57][57], fixed[57][57]; } qr_t;

static void put(qr_t *q, int r, int c, int dark) { q->m[r][c] = (uint8_t)dark; q->fixed[r][c] = 1; }

static void finder(qr_t *q, int r, int c)
{
    for (int i = -1; i <= 7; i++)
        for (int j = -1; j <= 7; j++) {
            int rr = r + i, cc = c + j;
            if (rr < 0 || cc < 0 || rr >= q->n || cc >= q->n) continue;
            int d = i >= 0 && i <= 6 && j >= 0 && j <= 6 &&
                    (i == 0 || i == 6 || j == 0 || j == 6 || (i >= 2 && i <= 4 && j >= 2 && j <= 4));
            put(q, rr, cc, d);
        }
}

static int bch(int data, int gen, int bits)
{
    int v = data << bits, glen = 0;
    for (int g = gen; g; g >>= 1) glen++;
    for (int i = 31; i >= glen - 1; i--)
        if (v & (1 << i)) v ^= gen << (i - glen + 1);
    return (data << bits) | v;
}

/* Encodes text; returns 0 and a BMP in out, or -1 when the text is too long. */
int qr_bmp(const char *text, int scale, buf_t *out)
{
    int len = (int)strlen(text), ver = 1;
    for (; ver <= 10; ver++) {
        int cap = (QV[ver].b1 * QV[ver].d1 + QV[ver].b2 * QV[ver].d2) * 8;
        if (4 + (ver < 10 ? 8 : 16) + 8 * len <= cap) break;
    }
    if (ver > 10) return -1;
    int ndata = QV[ver].b1 * QV[ver].d1 + QV[ver].b2 * QV[ver].d2;
    uint8_t data[400] = {0}, all[460];
    int bit = 0;
#define PUSH(v, nb) for (int _i = (nb) - 1; _i >= 0; _i--, bit++) if (((v) >> _i) & 1) data[bit >> 3] |= (uint8_t)(0x80 >> (bit & 7))
    PUSH(4, 4);
    PUSH(len, ver < 10 ? 8 : 16);
    for (int i = 0; i < len; i++) PUSH((uint8_t)text[i], 8);
    int term = ndata * 8 - bit < 4 ? ndata * 8 - bit : 4;
    bit += term;
    bit = (bit + 7) / 8 * 8;
    for (int i = bit / 8, k = 0; i < ndata; i++, k++) data[i] = k & 1 ? 0x11 : 0xec;
#undef PUSH
    /* blocks, interleaved */
    int nb = QV[ver].b1 + QV[ver].b2, ec = QV[ver].ec, pos = 0, off[8], dl[8];
    uint8_t ecb[8][32];
    for (int b = 0, o = 0; b < nb; b++) {
        dl[b] = b < QV[ver].b1 ? QV[ver].d1 : QV[ver].d2;
        off[b] = o;
        rs_ec(data + o, dl[b], ec, ecb[b]);
        o += dl[b];
    }
    for (int i = 0; i < QV[ver].d2 + QV[ver].d1; i++)
        for (int b = 0; b < nb; b++)
            if (i < dl[b]) all[pos++] = data[off[b] + i];
    for (int i = 0; i < ec; i++)
        for (int b = 0; b < nb; b++) all[pos++] = ecb[b][i];
    /* function patterns */
    qr_t q;
    memset(&q, 0, sizeof q);
    q.n = 17 + 4 * ver;
    finder(&q, 0, 0);
    finder(&q, 0, q.n - 7);
    finder(&q, q.n - 7, 0);
    for (int i = 8; i < q.n - 8; i++) { put(&q, 6, i, !(i & 1)); put(&q, i, 6, !(i & 1)); }
    int na = ver == 1 ? 0 : ver < 7 ? 2 : 3;
    for (int a = 0; a < na; a++)
        for (int b = 0; b < na; b++) {
            if ((!a && !b) || (!a && b == na - 1) || (a == na - 1 && !b)) continue;  /* finder corners */
            int r = ALIGN[ver][a], c = ALIGN[ver][b];
            for (int i = -2; i <= 2; i++)
                for (int j = -2; j <= 2; j++)
                    put(&q, r + i, c + j, i == -2 || i == 2 || j == -2 || j == 2 || (!i && !j));
        }
    int fmt = bch(1 << 3 | 0, 0x537, 10) ^ 0x5412;       /* level L (01), mask 0 */
    for (int i = 0; i < 15; i++) {
        int b = (fmt >> i) & 1;
        if (i < 6) put(&q, i, 8, b);
        else if (i == 6) put(&q, 7, 8, b);
        else if (i == 7) put(&q, 8, 8, b);
        else if (i == 8) put(&q, 8, 7, b);
        else put(&q, 8, 14 - i, b);
        if (i < 8) put(&q, 8, q.n - 1 - i, b);
        else put(&q, q.n - 15 + i, 8, b);
    }
    put(&q, q.n - 8, 8, 1);                              /* dark module */
    if (ver >= 7) {
        int v = bch(ver, 0x1f25, 12);
        for (int i = 0; i < 18; i++) {
            int b = (v >> i) & 1;
            put(&q, q.n - 11 + i % 3, i / 3, b);
            put(&q, i / 3, q.n - 11 + i % 3, b);
        }
    }
    /* data in the zigzag, mask 0: (r + c) % 2 == 0 */
    int k = 0, total = pos * 8;
    for (int right = q.n - 1; right >= 1; right -= 2) {
        if (right == 6) right = 5;
        for (int vert = 0; vert < q.n; vert++)
            for (int j = 0; j < 2; j++) {
                int c = right - j, up = ((right + 1) & 2) == 0, r = up ? q.n - 1 - vert : vert;
                if (q.fixed[r][c]) continue;
                int d = k < total ? (all[k >> 3] >> (7 - (k & 7))) & 1 : 0;
                k++;
                q.m[r][c] = (uint8_t)(d ^ ((r + c) % 2 == 0));
            }
    }
    /* 1-bit BMP, bottom-up rows padded to 4 bytes */
    int side = (q.n + 8) * scale, row = (side + 31) / 32 * 4;
    uint32_t size = 62 + (uint32_t)(row * side);
    uint8_t h[62] = {'B', 'M'};
    memcpy(h + 2, &size, 4);
    h[10] = 62;
    h[14] = 40;
    memcpy(h + 18, &side, 4);
    memcpy(h + 22, &side, 4);
    h[26] = 1;
    h[28] = 1;
    uint32_t img = size - 62;
    memcpy(h + 34, &img, 4);
    h[54] = h[55] = h[56] = 0xff;                        /* palette: 0 white, 1 black */
    buf_add(out, h, 62);
    uint8_t *line = malloc((size_t)row);
    for (int y = side - 1; y >= 0; y--) {
        memset(line, 0, (size_t)row);
        for (int x = 0; x < side; x++) {
            int r = y / scale - 4, c = x / scale - 4;
            if (r >= 0 && c >= 0 && r < q.n && c < q.n && q.m[r][c]) line[x >> 3] |= (uint8_t)(0x80 >> (x & 7));
        }
        buf_add(out, line, (size_t)row);
    }
    free(line);
    return 0;
}
