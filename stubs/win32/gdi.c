/* Stand-in for gdi32's and user32's window capture, dwmapi, shell32's SHAppBarMessage and the
 * program's native helper CALRODORLib32, over the X display. Window pixels are read from the
 * Composite pixmap and drawn through libgdiplus, whose Graphics is what Mono hands out as an HDC. */
#include <dlfcn.h>
#include <stdlib.h>
#include <X11/Xutil.h>
#include <X11/extensions/Xcomposite.h>
#include "win32.h"

#define S_OK 0
#define DWM_E_COMPOSITIONDISABLED ((int32_t)0x80263001u)
#define PixelFormat32bppRGB 0x00022009

typedef int (*GdipCreateBitmapFromScan0_t)(int, int, int, int, void *, void **);
typedef int (*GdipDrawImageRectI_t)(void *, void *, int, int, int, int);
typedef int (*GdipDisposeImage_t)(void *);
typedef int (*GdipCreateFromXDrawable_t)(Drawable, Display *, void **);
typedef int (*GdipDeleteGraphics_t)(void *);
typedef int (*GdipCreateRegionRectI_t)(const void *, void **);
typedef int (*GdipDC_t)(void *, void **);
static void *gdiplus;

static void *gdip(const char *name)
{
    if (!gdiplus) gdiplus = dlopen("libgdiplus.so.0", RTLD_LAZY);
    if (!gdiplus) gdiplus = dlopen("libgdiplus.so", RTLD_LAZY);
    return gdiplus ? dlsym(gdiplus, name) : NULL;
}

/* Draws the part (sx, sy, w, h) of a top-level window into a libgdiplus Graphics at (dx, dy). */
static BOOL draw_window(Window top, void *graphics, int dx, int dy, int sx, int sy, int w, int h)
{
    GdipCreateBitmapFromScan0_t create = (GdipCreateBitmapFromScan0_t)gdip("GdipCreateBitmapFromScan0");
    GdipDrawImageRectI_t draw = (GdipDrawImageRectI_t)gdip("GdipDrawImageRectI");
    GdipDisposeImage_t dispose = (GdipDisposeImage_t)gdip("GdipDisposeImage");
    XWindowAttributes a;
    XImage *img;
    Pixmap pix;
    void *bmp = NULL;
    BOOL ok = 0;
    if (!top || !graphics || !create || !draw || !dispose || !XGetWindowAttributes(dpy, top, &a)) return 0;
    if (a.map_state != IsViewable) return 0;
    if (w <= 0 || w > a.width - sx) w = a.width - sx;
    if (h <= 0 || h > a.height - sy) h = a.height - sy;
    if (w <= 0 || h <= 0) return 0;
    pix = XCompositeNameWindowPixmap(dpy, top);
    x_error();
    img = XGetImage(dpy, pix, sx, sy, (unsigned)w, (unsigned)h, AllPlanes, ZPixmap);
    if (!img) img = XGetImage(dpy, top, sx, sy, (unsigned)w, (unsigned)h, AllPlanes, ZPixmap);
    if (img && img->bits_per_pixel == 32) {
        /* As from PrintWindow on Windows, the pixels come without alpha. */
        int format = PixelFormat32bppRGB;
        /* libgdiplus marks a Graphics busy while its HDC is handed out: it is given back for
         * the drawing and taken out again, as the program still holds it. */
        GdipDC_t release_dc = (GdipDC_t)gdip("GdipReleaseDC"), get_dc = (GdipDC_t)gdip("GdipGetDC");
        void *hdc = NULL;
        int busy = release_dc && release_dc(graphics, graphics) == 0;
        /* X leaves the fourth byte 0, which libgdiplus reads as transparent whatever the format. */
        for (int y = 0; y < h; y++)
            for (int x = 0; x < w; x++) ((uint32_t *)(img->data + y * img->bytes_per_line))[x] |= 0xFF000000u;
        if (create(w, h, img->bytes_per_line, format, img->data, &bmp) == 0) {
            ok = draw(graphics, bmp, dx, dy, w, h) == 0;
            dispose(bmp);
        }
        if (busy && get_dc) get_dc(graphics, &hdc);
    }
    if (img) XDestroyImage(img);
    if (pix) XFreePixmap(dpy, pix);
    return ok;
}

BOOL PrintWindow(HWND h, void *hdc, UINT flags)
{
    BOOL ok;
    (void)flags;
    if (!x_enter()) return 0;
    ok = draw_window(top_of(h), hdc, 0, 0, 0, 0, 0, 0);
    x_leave();
    return ok;
}

/* A window's DC is a libgdiplus Graphics on the window; BitBlt knows it by this list. */
static struct { void *dc; Window w; } dcs[32];

void *GetWindowDC(HWND h)
{
    GdipCreateFromXDrawable_t create = (GdipCreateFromXDrawable_t)gdip("GdipCreateFromXDrawable_linux");
    void *g = NULL;
    if (!create || !x_enter()) return NULL;
    Window t = top_of(h);
    if (t && create(t, dpy, &g) == 0)
        for (int i = 0; i < 32; i++)
            if (!dcs[i].dc) { dcs[i].dc = g; dcs[i].w = t; break; }
    x_leave();
    return g;
}

int ReleaseDC(HWND h, void *dc)
{
    GdipDeleteGraphics_t del = (GdipDeleteGraphics_t)gdip("GdipDeleteGraphics");
    (void)h;
    for (int i = 0; i < 32; i++)
        if (dc && dcs[i].dc == dc) {
            dcs[i].dc = NULL;
            if (del) del(dc);
            return 1;
        }
    return 0;
}

BOOL BitBlt(void *dest, int x, int y, int w, int h, void *src, int sx, int sy, DWORD rop)
{
    BOOL ok = 0;
    (void)rop;
    if (!x_enter()) return 0;
    for (int i = 0; i < 32; i++)
        if (src && dcs[i].dc == src) ok = draw_window(dcs[i].w, dest, x, y, sx, sy, w, h);
    x_leave();
    return ok;
}

void *CreateRectRgn(int l, int t, int r, int b)
{
    GdipCreateRegionRectI_t create = (GdipCreateRegionRectI_t)gdip("GdipCreateRegionRectI");
    int rect[4] = { l, t, r - l, b - t };
    void *region = NULL;
    if (create) create(rect, &region);
    return region;
}

/* X windows here are rectangles: none has a region of its own (ERROR). */
int GetWindowRgn(HWND h, void *rgn) { (void)h; (void)rgn; return 0; }

/* ---- dwmapi: composition is on only while a compositing manager holds _NET_WM_CM_S0 ----
 * The program declares these with PreserveSig = false. Mono off Windows passes no pointer for
 * the value that becomes the managed result and returns the native result as it is, so a NULL
 * result pointer gets the value itself back instead of an HRESULT. */
static int composition_on(void)
{
    int on = 0;
    if (!x_enter()) return 0;
    on = XGetSelectionOwner(dpy, XInternAtom(dpy, "_NET_WM_CM_S0", False)) != None;
    x_leave();
    return on;
}

int32_t DwmIsCompositionEnabled(BOOL *enabled)
{
    if (!enabled) return composition_on();
    *enabled = composition_on();
    return S_OK;
}
int32_t DwmEnableComposition(UINT enable) { (void)enable; return S_OK; }

int32_t DwmGetColorizationColor(DWORD *color, BOOL *opaque)
{
    *color = 0;
    *opaque = 1;
    return composition_on() ? S_OK : DWM_E_COMPOSITIONDISABLED;
}

/* No thumbnails or glass are drawn here: with a compositor they are accepted and not shown. */
int32_t DwmEnableBlurBehindWindow(HWND h, const void *bb) { (void)h; (void)bb; return composition_on() ? S_OK : DWM_E_COMPOSITIONDISABLED; }
int32_t DwmExtendFrameIntoClientArea(HWND h, const void *m) { (void)h; (void)m; return composition_on() ? S_OK : DWM_E_COMPOSITIONDISABLED; }

intptr_t DwmRegisterThumbnail(HWND dest, HWND src, uintptr_t *thumb)
{
    uintptr_t t = composition_on() ? src : 0;
    (void)dest;
    if (!thumb) return (intptr_t)t;
    *thumb = t;
    return t ? S_OK : DWM_E_COMPOSITIONDISABLED;
}

int32_t DwmUnregisterThumbnail(uintptr_t thumb) { (void)thumb; return composition_on() ? S_OK : DWM_E_COMPOSITIONDISABLED; }
int32_t DwmUpdateThumbnailProperties(uintptr_t thumb, const void *p) { (void)thumb; (void)p; return composition_on() ? S_OK : DWM_E_COMPOSITIONDISABLED; }

int32_t DwmQueryThumbnailSourceSize(uintptr_t thumb, int32_t *size)
{
    RECT r = { 0, 0, 0, 0 };
    if (!composition_on()) return DWM_E_COMPOSITIONDISABLED;
    if (!size) return S_OK;
    if (x_enter()) { window_rect(top_of(thumb), &r); x_leave(); }
    size[0] = r.right - r.left;
    size[1] = r.bottom - r.top;
    return S_OK;
}

/* ---- shell32: there is no taskbar; ABM_GETSTATE answers 0 and the rest do nothing ---- */
uintptr_t SHAppBarMessage(DWORD msg, void *data) { (void)msg; (void)data; return 0; }

/* ---- CALRODORLib32 ---- */
static int wnd_info_count, wnd_lock;

/* No glass on X: nothing to subclass. */
BOOL AeroAutoSubclass(HWND h, DWORD flags, DWORD reserved, RECT rc) { (void)h; (void)flags; (void)reserved; (void)rc; return 1; }
void SetWndInfo(void *info, int count) { (void)info; wnd_info_count = count; }
void SetWndLock(BOOL lock) { wnd_lock = lock; }
