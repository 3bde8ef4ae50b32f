/* Stand-in for FGL.dll, the native drawing library (the device's renderer) of the screen designer's shapes
   (009_FenviDorGraphicsDesignerPresenta/src/Win32/Functions). A renderer is not rebuilt: every drawing call
   leaves the buffer as it is and reports success; the bounds calls give back the rectangle they are given
   (or the points' bounds), the matrix is the identity and points are not rotated; font glyphs and wave/disc
   samples are not loaded. Mono's dllmap in FenviDor.dll.config points FGL.dll here. */
#include <stdint.h>
#include <string.h>

typedef struct { int16_t x1, y1, x2, y2; } TRect;
typedef struct { int16_t x, y; } TPoint;
typedef struct { int16_t ang1, ang2; } TArc;
typedef struct { float a00, a01, a10, a11, b0, b1; } TMatrix;

static int is_invalid(TRect rt) { return rt.x2 < rt.x1 || rt.y2 < rt.y1; }

static TRect points_bounds(const TPoint *pts, int n)
{
    TRect rt = { 0, 0, -1, -1 };
    for (int i = 0; pts && i < n; i++) {
        if (i == 0 || pts[i].x < rt.x1) rt.x1 = pts[i].x;
        if (i == 0 || pts[i].y < rt.y1) rt.y1 = pts[i].y;
        if (i == 0 || pts[i].x > rt.x2) rt.x2 = pts[i].x;
        if (i == 0 || pts[i].y > rt.y2) rt.y2 = pts[i].y;
    }
    return rt;
}

/* drawing: nothing is drawn */
int FGLDrawRect(TRect rt, void *prm, void *dsp) { (void)rt; (void)prm; (void)dsp; return 1; }
int FGLDrawFrame(TRect rt, int frmWd, uint32_t color, void *dsp) { (void)rt; (void)frmWd; (void)color; (void)dsp; return 1; }
int FGLDrawEllipse(TRect rt, void *prm, void *dsp) { (void)rt; (void)prm; (void)dsp; return 1; }
int FGLDrawArc(TRect rt, TArc arc, void *prm, void *dsp) { (void)rt; (void)arc; (void)prm; (void)dsp; return 1; }
int FGLDrawPie(TRect rt, TArc arc, int scale, void *prm, void *dsp) { (void)rt; (void)arc; (void)scale; (void)prm; (void)dsp; return 1; }
int FGLDrawLine(const TPoint *pts, int n, TRect dstRt, void *prm, void *dsp) { (void)pts; (void)n; (void)dstRt; (void)prm; (void)dsp; return 1; }
int FGLDrawPolyg(const TPoint *pts, int n, TRect dstRt, void *prm, void *dsp) { (void)pts; (void)n; (void)dstRt; (void)prm; (void)dsp; return 1; }
int FGLDrawPic(TRect rt, void *bmp, void *msk, void *prm, void *dsp) { (void)rt; (void)bmp; (void)msk; (void)prm; (void)dsp; return 1; }
int FGLDrawBar(const int *pos, void *prm, void *dsp) { (void)pos; (void)prm; (void)dsp; return 1; }
int FGLDrawBar4Percent(const int *pos, int percent, void *prm, void *dsp) { (void)pos; (void)percent; (void)prm; (void)dsp; return 1; }
int FGLDrawTable(const int *pos, void *selPrm, void *prm, void *dsp) { (void)pos; (void)selPrm; (void)prm; (void)dsp; return 1; }
int FGLDrawScrollBar(void *prm, void *dsp) { (void)prm; (void)dsp; return 1; }
int FGLDrawScrollButton(void *prm, void *dsp) { (void)prm; (void)dsp; return 1; }
int FGLDrawGallery(TRect rt, int gWd, int gHt, const int *ids, const void *gs, int nGs, void *dsp)
{ (void)rt; (void)gWd; (void)gHt; (void)ids; (void)gs; (void)nGs; (void)dsp; return 1; }
int FGLDrawDiagram(TRect rt, void *bkgrd, const void *chns, int nCh, void **pts, int nSmp, void **scl, void *dsp)
{ (void)rt; (void)bkgrd; (void)chns; (void)nCh; (void)pts; (void)nSmp; (void)scl; (void)dsp; return 1; }
int FGLDrawDisc(TRect rt, TArc arc, int scale, void *bkgrd, const void *chns, int nCh, void **pts, int nSmp, void **scl, void **labels, void *dsp)
{ (void)rt; (void)arc; (void)scale; (void)bkgrd; (void)chns; (void)nCh; (void)pts; (void)nSmp; (void)scl; (void)labels; (void)dsp; return 1; }
int FGLDrawScaleEx(TRect rt, TArc arc, const double *lmt, void *prm, void *dsp, void *msk)
{ (void)rt; (void)arc; (void)lmt; (void)prm; (void)dsp; (void)msk; return 1; }
int FGLDrawLabelScale(TRect rt, TArc arc, void **labels, void *prm, void *dsp, void *msk)
{ (void)rt; (void)arc; (void)labels; (void)prm; (void)dsp; (void)msk; return 1; }
int FGLDrawList(void **strs, int nRow, int nCol, const void *brhs, void *prm, void *dsp)
{ (void)strs; (void)nRow; (void)nCol; (void)brhs; (void)prm; (void)dsp; return 1; }
int FGLDrawListEx(void **strs, int nRow, int nCol, void **brhs, void *prm, void *dsp)
{ (void)strs; (void)nRow; (void)nCol; (void)brhs; (void)prm; (void)dsp; return 1; }
int FGLDrawList4Pic(void **itms, int nRow, int nCol, void *prm, void *dsp) { (void)itms; (void)nRow; (void)nCol; (void)prm; (void)dsp; return 1; }
int FGLDrawMeterRange(TRect rt, const int *pos, void *prm, void *scl, void *dsp) { (void)rt; (void)pos; (void)prm; (void)scl; (void)dsp; return 1; }
int FGLDrawMeter(TPoint axisPt, int angle, void *prm, void *dsp) { (void)axisPt; (void)angle; (void)prm; (void)dsp; return 1; }

/* bounds: the given rectangle */
TRect FGLGetDstRect(TRect srcRt, void *prm) { (void)prm; return srcRt; }
TRect FGLGetArcRect(TRect rt, TArc arc, void *prm) { (void)arc; (void)prm; return rt; }
TRect FGLGetPieRect(TRect rt, TArc arc, int scale, void *prm) { (void)arc; (void)scale; (void)prm; return rt; }
TRect FGLGetPolygRect(const TPoint *pts, int n, TRect dstRt, void *prm) { (void)prm; return is_invalid(dstRt) ? points_bounds(pts, n) : dstRt; }
TRect FGLGetRectCmp2LabelEx(TRect rt, TArc arc, void *prm) { (void)arc; (void)prm; return rt; }
TRect FGLGetRectCmp2Scale(TRect rt, void *prm) { (void)prm; return rt; }
TRect FGLGetRectScale2LabelEx(TRect rt, TArc arc, void *prm) { (void)arc; (void)prm; return rt; }
TRect FGLGetGalleryRect(TRect rt, int gWd, int gHt, const int *ids, const void *gs, int nGs)
{ (void)gWd; (void)gHt; (void)ids; (void)gs; (void)nGs; return rt; }

TMatrix FGLGetMatrix(TRect srcRt, TRect dstRt, void *prm)
{
    TMatrix m = { 1.0f, 0.0f, 0.0f, 1.0f, 0.0f, 0.0f };
    (void)prm;
    if (!is_invalid(dstRt)) { m.b0 = (float)(dstRt.x1 - srcRt.x1); m.b1 = (float)(dstRt.y1 - srcRt.y1); }
    return m;
}

void FGLRotPts(TPoint *pts, int nPts, void *prm) { (void)pts; (void)nPts; (void)prm; }

/* samples and glyphs: none */
int FGLLoadWavePts(const char *type, TRect rt, int angle, int nCycle, int nSmp, void *pts, uint32_t flag)
{ (void)type; (void)rt; (void)angle; (void)nCycle; (void)nSmp; (void)pts; (void)flag; return 0; }
int FGLLoadDiscPts(const char *type, TRect rt, TArc arc, int scale, int angle, int nCycle, int nSmp, void *pts)
{ (void)type; (void)rt; (void)arc; (void)scale; (void)angle; (void)nCycle; (void)nSmp; (void)pts; return 0; }
int FGLLoadFontInfo4Char(const char *fontFile, uint16_t c, void *ft, void **buf, uint16_t *infs)
{ (void)fontFile; (void)c; (void)ft; (void)infs; if (buf) *buf = 0; return 0; }
