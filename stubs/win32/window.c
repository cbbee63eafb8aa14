/* Stand-in for user32's window functions over the X display: CALRODOR enumerates, reads, moves,
 * shows, hides and activates the desktop's top-level windows through these. */
#include <pthread.h>
#include <stdio.h>
#include <stdlib.h>
#include <string.h>
#include <X11/Xatom.h>
#include <X11/Xutil.h>
#include <X11/extensions/Xcomposite.h>
#include "win32.h"

#define WS_OVERLAPPEDWINDOW 0x00CF0000u
#define WS_CAPTION_SYSMENU 0x00C80000u
#define WS_POPUP 0x80000000u
#define WS_MINIMIZE 0x20000000u
#define WS_VISIBLE 0x10000000u
#define WS_MAXIMIZE 0x01000000u
#define WS_EX_TOOLWINDOW 0x00000080u
#define GWL_EXSTYLE (-20)
#define GWL_STYLE (-16)
#define SWP_NOSIZE 0x0001
#define SWP_NOMOVE 0x0002
#define SWP_NOZORDER 0x0004
#define SWP_SHOWWINDOW 0x0040
#define SWP_HIDEWINDOW 0x0080
#define SW_HIDE 0
#define SW_SHOWNORMAL 1
#define SW_SHOWMINIMIZED 2
#define SW_SHOWMAXIMIZED 3
#define SW_MINIMIZE 6
#define SW_SHOWMINNOACTIVE 7
#define SW_FORCEMINIMIZE 11
#define WM_PAINT 0x000F

Display *dpy;
Window root;
static pthread_mutex_t lock;
static pthread_once_t once = PTHREAD_ONCE_INIT;
static int depth, last_error;
static XErrorHandler saved_handler;

static int on_error(Display *d, XErrorEvent *e) { (void)d; last_error = e->error_code; return 0; }

static void init_lock(void)
{
    pthread_mutexattr_t a;
    pthread_mutexattr_init(&a);
    pthread_mutexattr_settype(&a, PTHREAD_MUTEX_RECURSIVE);
    pthread_mutex_init(&lock, &a);
}

int x_enter(void)
{
    pthread_once(&once, init_lock);
    pthread_mutex_lock(&lock);
    if (!dpy) {
        dpy = XOpenDisplay(NULL);
        if (dpy) {
            int ev, err;
            root = DefaultRootWindow(dpy);
            /* Windows moved off the screen keep their pixels, so thumbnails can read them. */
            if (XCompositeQueryExtension(dpy, &ev, &err))
                XCompositeRedirectSubwindows(dpy, root, CompositeRedirectAutomatic);
        }
    }
    if (!dpy) { pthread_mutex_unlock(&lock); return 0; }
    if (depth++ == 0) { saved_handler = XSetErrorHandler(on_error); last_error = 0; }
    return 1;
}

void x_leave(void)
{
    if (--depth == 0) { XSync(dpy, False); XSetErrorHandler(saved_handler); }
    pthread_mutex_unlock(&lock);
}

int x_error(void) { XSync(dpy, False); return last_error; }

/* ---- what is known of each window beyond X: its style words and its show state ---- */
typedef struct {
    Window w;
    int style_set, exstyle_set, showcmd, topmost, framed;
    DWORD style, exstyle;
    RECT normal;
} WinRec;
static WinRec *recs;
static int nrecs;

static WinRec *rec(Window w, int create)
{
    for (int i = 0; i < nrecs; i++) if (recs[i].w == w) return &recs[i];
    if (!create) return NULL;
    recs = realloc(recs, sizeof(WinRec) * (nrecs + 1));
    memset(&recs[nrecs], 0, sizeof(WinRec));
    recs[nrecs].w = w;
    recs[nrecs].showcmd = SW_SHOWNORMAL;
    return &recs[nrecs++];
}

static int showcmd(Window w) { WinRec *r = rec(w, 0); return r ? r->showcmd : SW_SHOWNORMAL; }

Window top_of(HWND h)
{
    Window w = (Window)h, r, parent, *kids;
    unsigned int n;
    if (!h) return 0;
    for (;;) {
        if (!XQueryTree(dpy, w, &r, &parent, &kids, &n)) return 0;
        if (kids) XFree(kids);
        if (parent == root || parent == None) return w;
        w = parent;
    }
}

HWND report(Window top)
{
    XClassHint ch;
    Window r, parent, *kids = NULL;
    unsigned int n = 0;
    HWND h = top;
    if (!top) return 0;
    if (XGetClassHint(dpy, top, &ch)) {
        XFree(ch.res_name);
        XFree(ch.res_class);
        return h;
    }
    if (XQueryTree(dpy, top, &r, &parent, &kids, &n) && n > 0) h = kids[0];
    if (kids) XFree(kids);
    return h;
}

int list_tops(Window **out)
{
    Window r, parent, *kids = NULL;
    unsigned int n = 0;
    *out = NULL;
    if (!XQueryTree(dpy, root, &r, &parent, &kids, &n)) return 0;
    *out = malloc(sizeof(Window) * (n + 1));
    for (unsigned int i = 0; i < n; i++) (*out)[i] = kids[n - 1 - i];
    if (kids) XFree(kids);
    return (int)n;
}

int window_rect(Window top, RECT *r)
{
    XWindowAttributes a;
    if (!top || !XGetWindowAttributes(dpy, top, &a)) return 0;
    r->left = a.x;
    r->top = a.y;
    r->right = a.x + a.width + 2 * a.border_width;
    r->bottom = a.y + a.height + 2 * a.border_width;
    return 1;
}

static int is_mapped(Window top)
{
    XWindowAttributes a;
    return top && XGetWindowAttributes(dpy, top, &a) && a.map_state != IsUnmapped;
}

static char *window_name(Window top)
{
    Atom utf8 = XInternAtom(dpy, "UTF8_STRING", False), type;
    int format;
    unsigned long n, after;
    unsigned char *data = NULL;
    char *name = NULL;
    if (XGetWindowProperty(dpy, top, XInternAtom(dpy, "_NET_WM_NAME", False), 0, 1024, False, utf8,
                           &type, &format, &n, &after, &data) == Success && data && n > 0)
        name = strdup((char *)data);
    if (data) XFree(data);
    if (!name && XFetchName(dpy, top, (char **)&data) && data) {
        name = strdup((char *)data);
        XFree(data);
    }
    return name ? name : strdup("");
}

static char *res_class(Window top)
{
    XClassHint ch;
    char *c;
    if (!XGetClassHint(dpy, top, &ch)) return strdup("");
    c = strdup(ch.res_class ? ch.res_class : "");
    XFree(ch.res_name);
    XFree(ch.res_class);
    return c;
}

/* The tray host that start.sh starts stands for the taskbar's notification area: the top-level
 * windows of the class of the one that owns _NET_SYSTEM_TRAY_S0 are the taskbar, Shell_TrayWnd,
 * which the program leaves where it is, and which Windows keeps above the other windows. */
static int is_tray(Window top)
{
    char sel[32], *c, *tray;
    Window owner;
    int found;
    snprintf(sel, sizeof sel, "_NET_SYSTEM_TRAY_S%d", DefaultScreen(dpy));
    owner = XGetSelectionOwner(dpy, XInternAtom(dpy, sel, False));
    if (!owner) return 0;
    c = res_class(top);
    tray = res_class(owner);
    found = *tray && !strcmp(c, tray);
    free(c);
    free(tray);
    return found;
}

static char *class_name(Window top) { return is_tray(top) ? strdup("Shell_TrayWnd") : res_class(top); }

static DWORD default_style(Window top, DWORD *exstyle)
{
    XWindowAttributes a;
    XSizeHints hints;
    long supplied;
    char *name;
    DWORD style;
    *exstyle = 0;
    if (!XGetWindowAttributes(dpy, top, &a)) return 0;
    if (a.override_redirect) { *exstyle = WS_EX_TOOLWINDOW; return WS_POPUP; }
    name = window_name(top);
    if (!*name) style = WS_POPUP;
    else if (XGetWMNormalHints(dpy, top, &hints, &supplied) && (hints.flags & PMinSize) && (hints.flags & PMaxSize)
             && hints.min_width == hints.max_width && hints.min_height == hints.max_height)
        style = WS_CAPTION_SYSMENU;
    else style = WS_OVERLAPPEDWINDOW;
    free(name);
    return style;
}

static DWORD get_style(Window top, int index)
{
    WinRec *r = rec(top, 0);
    DWORD ex, style = default_style(top, &ex);
    if (index == GWL_EXSTYLE) return (r && r->exstyle_set) ? r->exstyle : ex;
    if (r && r->style_set) style = r->style & ~(WS_VISIBLE | WS_MINIMIZE | WS_MAXIMIZE);
    if (is_mapped(top) || showcmd(top) == SW_SHOWMINIMIZED) style |= WS_VISIBLE;
    if (showcmd(top) == SW_SHOWMINIMIZED) style |= WS_MINIMIZE;
    if (showcmd(top) == SW_SHOWMAXIMIZED) style |= WS_MAXIMIZE;
    return style;
}

/* ---- enumeration and names ---- */
typedef BOOL (*ENUMPROC)(HWND, intptr_t);

static BOOL enum_list(Window *tops, int n, ENUMPROC cb, intptr_t lp)
{
    for (int i = 0; i < n; i++)
        if (!cb((HWND)tops[i], lp)) break;
    free(tops);
    return 1;
}

BOOL EnumDesktopWindows(void *desktop, ENUMPROC cb, intptr_t lp)
{
    Window *tops;
    int n;
    (void)desktop;
    if (!x_enter()) return 0;
    n = list_tops(&tops);
    for (int i = 0; i < n; i++) tops[i] = report(tops[i]);
    x_leave();
    /* The lock is let go before calling back, since the callback calls in again. */
    return enum_list(tops, n, cb, lp);
}

BOOL EnumChildWindows(HWND parent, ENUMPROC cb, intptr_t lp)
{
    Window *all = NULL, *stack, r, p, *kids;
    unsigned int nk;
    int n = 0, top = 0;
    if (!parent) return EnumDesktopWindows(NULL, cb, lp);
    if (!x_enter()) return 0;
    stack = malloc(sizeof(Window));
    stack[top++] = top_of(parent);
    while (top > 0) {
        Window w = stack[--top];
        if (!XQueryTree(dpy, w, &r, &p, &kids, &nk)) continue;
        all = realloc(all, sizeof(Window) * (n + nk + 1));
        stack = realloc(stack, sizeof(Window) * (top + nk + 1));
        for (unsigned int i = 0; i < nk; i++) { all[n++] = kids[nk - 1 - i]; stack[top++] = kids[i]; }
        if (kids) XFree(kids);
    }
    free(stack);
    x_leave();
    return enum_list(all, n, cb, lp);
}

/* Copies a top-level's name or class into the caller's buffer (empty when h is no window). */
static int copy_out(HWND h, char *(*get)(Window), char *buf, int max)
{
    int len = 0;
    if (!buf || max <= 0 || !x_enter()) return 0;
    Window t = top_of(h);
    char *s = t ? get(t) : strdup("");
    len = (int)strlen(s);
    if (len >= max) len = max - 1;
    memcpy(buf, s, len);
    buf[len] = 0;
    free(s);
    x_leave();
    return len;
}

int GetWindowText(HWND h, char *buf, int max) { return copy_out(h, window_name, buf, max); }
int GetClassName(HWND h, char *buf, int max) { return copy_out(h, class_name, buf, max); }

int GetWindowTextLength(HWND h)
{
    int n = 0;
    if (!x_enter()) return 0;
    Window t = top_of(h);
    if (t) { char *s = window_name(t); n = (int)strlen(s); free(s); }
    x_leave();
    return n;
}

HWND FindWindow(const char *cls, const char *title)
{
    Window *tops;
    HWND found = 0;
    if (!x_enter()) return 0;
    int n = list_tops(&tops);
    for (int i = 0; i < n && !found; i++) {
        char *c = class_name(tops[i]), *t = window_name(tops[i]);
        if ((!cls || !strcmp(cls, c)) && (!title || !strcmp(title, t))) found = report(tops[i]);
        free(c);
        free(t);
    }
    free(tops);
    x_leave();
    return found;
}

/* ---- geometry, stacking, state ---- */
BOOL GetWindowRect(HWND h, RECT *r)
{
    BOOL ok;
    if (!x_enter()) return 0;
    ok = window_rect(top_of(h), r);
    x_leave();
    return ok;
}

/* A Windows window rectangle holds the border; an X size does not. */
static void place(Window t, int x, int y, int cx, int cy, UINT flags)
{
    XWindowAttributes a;
    if (XGetWindowAttributes(dpy, t, &a)) { cx -= 2 * a.border_width; cy -= 2 * a.border_width; }
    if (!(flags & SWP_NOMOVE) && !(flags & SWP_NOSIZE) && cx > 0 && cy > 0) XMoveResizeWindow(dpy, t, x, y, cx, cy);
    else if (!(flags & SWP_NOMOVE)) XMoveWindow(dpy, t, x, y);
    else if (!(flags & SWP_NOSIZE) && cx > 0 && cy > 0) XResizeWindow(dpy, t, cx, cy);
}

BOOL SetWindowPos(HWND h, intptr_t after, int x, int y, int cx, int cy, UINT flags)
{
    if (!x_enter()) return 0;
    Window t = top_of(h);
    if (t) {
        place(t, x, y, cx, cy, flags);
        if (!(flags & SWP_NOZORDER)) {
            if (after == -1 || after == -2) rec(t, 1)->topmost = after == -1 ? 1 : -1;
            if (after == 0 || after == -1) XRaiseWindow(dpy, t);
            else if (after == 1) XLowerWindow(dpy, t);
            else if (after != -2) {
                XWindowChanges c;
                c.sibling = top_of((HWND)after);
                c.stack_mode = Below;
                if (c.sibling && c.sibling != t) XConfigureWindow(dpy, t, CWSibling | CWStackMode, &c);
            }
        }
        if (flags & SWP_SHOWWINDOW) XMapWindow(dpy, t);
        if (flags & SWP_HIDEWINDOW) XUnmapWindow(dpy, t);
    }
    BOOL ok = t && !x_error();
    x_leave();
    return ok;
}

BOOL MoveWindow(HWND h, int x, int y, int cx, int cy, BOOL repaint)
{
    (void)repaint;
    return SetWindowPos(h, 0, x, y, cx, cy, SWP_NOZORDER);
}

/* Minimized: unmapped, still counted visible, its normal place kept. Maximized: the screen. */
static void set_show(Window t, int cmd)
{
    WinRec *r = rec(t, 1);
    int was = r->showcmd;
    if (cmd == SW_HIDE) { XUnmapWindow(dpy, t); return; }
    if (cmd == SW_SHOWMINIMIZED || cmd == SW_MINIMIZE || cmd == SW_SHOWMINNOACTIVE || cmd == SW_FORCEMINIMIZE) {
        if (was == SW_SHOWNORMAL) window_rect(t, &r->normal);
        r->showcmd = SW_SHOWMINIMIZED;
        XUnmapWindow(dpy, t);
        return;
    }
    if (cmd == SW_SHOWMAXIMIZED) {
        if (was == SW_SHOWNORMAL) window_rect(t, &r->normal);
        r->showcmd = SW_SHOWMAXIMIZED;
        place(t, 0, 0, DisplayWidth(dpy, DefaultScreen(dpy)), DisplayHeight(dpy, DefaultScreen(dpy)), 0);
        XMapWindow(dpy, t);
        return;
    }
    r->showcmd = SW_SHOWNORMAL;
    if (was != SW_SHOWNORMAL) place(t, r->normal.left, r->normal.top, r->normal.right - r->normal.left, r->normal.bottom - r->normal.top, 0);
    XMapWindow(dpy, t);
}

BOOL ShowWindow(HWND h, int cmd)
{
    BOOL was = 0;
    if (!x_enter()) return 0;
    Window t = top_of(h);
    if (t) { was = is_mapped(t); set_show(t, cmd); }
    x_leave();
    return was;
}

BOOL ShowWindowAsync(HWND h, int cmd) { return ShowWindow(h, cmd); }

BOOL IsWindow(HWND h)
{
    XWindowAttributes a;
    BOOL ok = 0;
    if (!h || !x_enter()) return 0;
    ok = XGetWindowAttributes(dpy, (Window)h, &a) != 0;
    x_leave();
    return ok;
}

BOOL IsWindowVisible(HWND h)
{
    BOOL v = 0;
    if (!x_enter()) return 0;
    Window t = top_of(h);
    v = t && (get_style(t, GWL_STYLE) & WS_VISIBLE) != 0;
    x_leave();
    return v;
}

BOOL IsIconic(HWND h)
{
    BOOL v;
    if (!x_enter()) return 0;
    v = showcmd(top_of(h)) == SW_SHOWMINIMIZED;
    x_leave();
    return v;
}

typedef struct { UINT length, flags, showCmd; POINT ptMin, ptMax; RECT rcNormal; } WINDOWPLACEMENT;

BOOL GetWindowPlacement(HWND h, WINDOWPLACEMENT *wp)
{
    if (!x_enter()) return 0;
    Window t = top_of(h);
    WinRec *r = rec(t, 0);
    wp->flags = 0;
    wp->showCmd = showcmd(t);
    wp->ptMin.x = wp->ptMin.y = wp->ptMax.x = wp->ptMax.y = -1;
    if (r && r->showcmd != SW_SHOWNORMAL) wp->rcNormal = r->normal;
    else if (!window_rect(t, &wp->rcNormal)) memset(&wp->rcNormal, 0, sizeof(RECT));
    x_leave();
    return t != 0;
}

BOOL SetWindowPlacement(HWND h, const WINDOWPLACEMENT *wp)
{
    if (!x_enter()) return 0;
    Window t = top_of(h);
    if (t) {
        RECT n = wp->rcNormal;
        WinRec *r = rec(t, 1);
        r->normal = n;
        if (wp->showCmd == SW_SHOWMINIMIZED || wp->showCmd == SW_SHOWMAXIMIZED) set_show(t, (int)wp->showCmd);
        else {
            r->showcmd = SW_SHOWNORMAL;
            place(t, n.left, n.top, n.right - n.left, n.bottom - n.top, 0);
            XMapWindow(dpy, t);
        }
    }
    x_leave();
    return t != 0;
}

LONG GetWindowLong(HWND h, int index)
{
    LONG v = 0;
    if (!x_enter()) return 0;
    Window t = top_of(h);
    if (t && (index == GWL_STYLE || index == GWL_EXSTYLE)) v = (LONG)get_style(t, index);
    x_leave();
    return v;
}

LONG SetWindowLong(HWND h, int index, LONG value)
{
    LONG old = 0;
    if (!x_enter()) return 0;
    Window t = top_of(h);
    if (t && (index == GWL_STYLE || index == GWL_EXSTYLE)) {
        WinRec *r;
        old = (LONG)get_style(t, index);
        r = rec(t, 1);
        if (index == GWL_STYLE) { r->style = (DWORD)value; r->style_set = 1; }
        else { r->exstyle = (DWORD)value; r->exstyle_set = 1; }
    }
    x_leave();
    return old;
}

/* Windows keeps TOPMOST windows above the others, and open menus and tips above those. X has no
 * such layers without a window manager, so a window is raised again once one of a lower layer has
 * come above it. A window is topmost by SetWindowPos, or else by _NET_WM_STATE_ABOVE, which Mono
 * sets for TopMost forms. The layer: 0 normal, 1 topmost, 2 menu or tip. */
static int layer(Window t)
{
    WinRec *r = rec(t, 0);
    Atom type, *atoms = NULL, above = XInternAtom(dpy, "_NET_WM_STATE_ABOVE", False);
    int format, found = 0;
    unsigned long n = 0, after;
    XWindowAttributes a;
    /* Menus and tips are the override-redirect windows. */
    if (XGetWindowAttributes(dpy, t, &a) && a.override_redirect) return 2;
    if (is_tray(t)) return 1;
    if (r && r->topmost) return r->topmost > 0;
    if (XGetWindowProperty(dpy, t, XInternAtom(dpy, "_NET_WM_STATE", False), 0, 32, False, XA_ATOM, &type, &format,
                           &n, &after, (unsigned char **)&atoms) == Success && atoms) {
        for (unsigned long i = 0; i < n; i++) found |= atoms[i] == above;
        XFree(atoms);
    }
    return found;
}

/* Windows draws the frame of a window; with no window manager X draws none, and Mono makes a
 * form's X window only as big as its inside. A form that asks for a border and no title bar
 * (_MOTIF_WM_HINTS) gets its frame as an X border: 4 pixels when it can be resized, else 1. */
static void frame(Window t)
{
    WinRec *r = rec(t, 1);
    Atom type;
    int format;
    unsigned long n = 0, after;
    long *hints = NULL;
    if (r->framed) return;
    r->framed = 1;
    if (XGetWindowProperty(dpy, t, XInternAtom(dpy, "_MOTIF_WM_HINTS", False), 0, 5, False, AnyPropertyType, &type,
                           &format, &n, &after, (unsigned char **)&hints) == Success && hints) {
        if (n >= 3 && (hints[0] & 2) && hints[2] == 2) {
            XSetWindowBorder(dpy, t, 0xD4D0C8);
            XSetWindowBorderWidth(dpy, t, (hints[0] & 1) && (hints[1] & 2) ? 4 : 1);
        }
        XFree(hints);
    }
}

void keep_topmost(void)
{
    Window *tops;
    int n = list_tops(&tops), lowest_above = 2, need = 0;
    for (int i = 0; i < n; i++)
        if (is_mapped(tops[i])) {
            int l = layer(tops[i]);
            frame(tops[i]);
            if (l > lowest_above) need = 1;
            else lowest_above = l;
        }
    for (int l = 1; l <= 2 && need; l++)
        for (int i = n - 1; i >= 0; i--)
            if (is_mapped(tops[i]) && layer(tops[i]) == l) XRaiseWindow(dpy, tops[i]);
    free(tops);
}

/* ---- focus and activation ---- */
HWND GetForegroundWindow(void)
{
    Window f;
    int revert;
    HWND h = 0;
    if (!x_enter()) return 0;
    input_pump();
    /* Until a window is activated the focus follows the pointer: no window is in front then. */
    XGetInputFocus(dpy, &f, &revert);
    if (f != PointerRoot && f != None) h = report(top_of(f));
    x_leave();
    return h;
}

static HWND focus(HWND h, int raise)
{
    Window f, t;
    int revert;
    HWND prev = 0;
    if (!x_enter()) return 0;
    XGetInputFocus(dpy, &f, &revert);
    if (f != PointerRoot && f != None) prev = report(top_of(f));
    t = top_of(h);
    if (t && is_mapped(t)) {
        if (raise) XRaiseWindow(dpy, t);
        XSetInputFocus(dpy, (Window)h, RevertToPointerRoot, CurrentTime);
    }
    x_leave();
    return prev;
}

BOOL SetForegroundWindow(HWND h) { focus(h, 1); return h != 0; }
HWND SetActiveWindow(HWND h) { return focus(h, 1); }
HWND SetFocus(HWND h) { return focus(h, 0); }

/* ---- the window tree ---- */
HWND GetParent(HWND h)
{
    Window r, parent = 0, *kids;
    unsigned int n;
    HWND p = 0;
    if (!x_enter()) return 0;
    Window t = top_of(h);
    if (t && report(t) != h && XQueryTree(dpy, (Window)h, &r, &parent, &kids, &n)) {
        if (kids) XFree(kids);
        p = (parent == t) ? report(t) : parent;
    }
    x_leave();
    return p;
}

HWND GetAncestor(HWND h, UINT flags)
{
    HWND a;
    if (flags == 1) return GetParent(h);
    if (!x_enter()) return 0;
    a = report(top_of(h));
    x_leave();
    return a;
}

HWND GetLastActivePopup(HWND h) { return h; }

HWND SetParent(HWND child, HWND parent)
{
    HWND old = GetParent(child);
    if (!x_enter()) return 0;
    XReparentWindow(dpy, (Window)child, parent ? (Window)parent : root, 0, 0);
    x_leave();
    return old;
}

HWND WindowFromPoint(POINT p)
{
    Window *tops;
    HWND h = 0;
    if (!x_enter()) return 0;
    int n = list_tops(&tops);
    for (int i = 0; i < n && !h; i++) {
        RECT r;
        if (is_mapped(tops[i]) && window_rect(tops[i], &r) && p.x >= r.left && p.x < r.right && p.y >= r.top && p.y < r.bottom)
            h = report(tops[i]);
    }
    free(tops);
    x_leave();
    return h;
}

static BOOL translate(HWND from, HWND to, POINT *p)
{
    Window child;
    int x, y;
    BOOL ok = 0;
    if (!x_enter()) return 0;
    if (XTranslateCoordinates(dpy, from ? (Window)from : root, to ? (Window)to : root, p->x, p->y, &x, &y, &child) && !x_error()) {
        p->x = x;
        p->y = y;
        ok = 1;
    }
    x_leave();
    return ok;
}

BOOL ClientToScreen(HWND h, POINT *p) { return translate(h, 0, p); }
BOOL ScreenToClient(HWND h, POINT *p) { return translate(0, h, p); }

typedef struct {
    DWORD cbSize;
    RECT rcWindow, rcClient;
    DWORD dwStyle, dwExStyle, dwWindowStatus;
    UINT cxWindowBorders, cyWindowBorders;
    uint16_t atomWindowType, wCreatorVersion;
} WINDOWINFO;

BOOL GetWindowInfo(HWND h, WINDOWINFO *wi)
{
    BOOL ok;
    if (!x_enter()) return 0;
    Window t = top_of(h);
    ok = window_rect(t, &wi->rcWindow);
    if (ok) {
        wi->rcClient = wi->rcWindow;
        wi->dwStyle = get_style(t, GWL_STYLE);
        wi->dwExStyle = get_style(t, GWL_EXSTYLE);
        wi->dwWindowStatus = 0;
        wi->cxWindowBorders = wi->cyWindowBorders = 0;
    }
    x_leave();
    return ok;
}

/* ---- repaint and the rest ---- */
static void expose(HWND h)
{
    if (!x_enter()) return;
    XClearArea(dpy, (Window)h, 0, 0, 0, 0, True);
    x_leave();
}

intptr_t SendMessage(HWND h, UINT msg, intptr_t wp, intptr_t lp)
{
    (void)wp; (void)lp;
    if (msg == WM_PAINT) expose(h);
    return 0;
}

BOOL InvalidateRect(HWND h, const RECT *r, BOOL erase) { (void)r; (void)erase; expose(h); return 1; }

/* Lays the named, shown top-level windows one below and right of the other. */
uint16_t CascadeWindows(HWND parent, UINT how, const RECT *r, UINT nkids, const HWND *kids)
{
    Window *tops;
    uint16_t count = 0;
    (void)parent; (void)how; (void)r; (void)nkids; (void)kids;
    if (!x_enter()) return 0;
    int n = list_tops(&tops);
    for (int i = n - 1; i >= 0; i--) {
        DWORD ex;
        if (is_mapped(tops[i]) && (default_style(tops[i], &ex) & WS_OVERLAPPEDWINDOW) == WS_OVERLAPPEDWINDOW) {
            XMoveWindow(dpy, tops[i], 26 * count, 26 * count);
            XRaiseWindow(dpy, tops[i]);
            count++;
        }
    }
    free(tops);
    x_leave();
    return count;
}

/* X has no per-window alpha without a compositing manager: the value is kept, nothing else. */
static unsigned char layered_alpha;
BOOL SetLayeredWindowAttributes(HWND h, DWORD key, unsigned char alpha, DWORD flags)
{
    (void)h; (void)key; (void)flags;
    layered_alpha = alpha;
    return 1;
}
