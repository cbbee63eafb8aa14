/* Stand-in for the Windows desktop (user32, gdi32, dwmapi, shell32 and CALRODORLib32) over the
 * X display, so that CALRODOR runs under Mono and Xvfb. Shared declarations of its three files. */
#ifndef WIN32_STANDIN_H
#define WIN32_STANDIN_H

#include <stdint.h>
#include <X11/Xlib.h>

typedef uintptr_t HWND;
typedef int BOOL;
typedef int32_t LONG;
typedef uint32_t DWORD;
typedef uint32_t UINT;

typedef struct { LONG x, y; } POINT;
typedef struct { LONG left, top, right, bottom; } RECT;

/* The one connection to the display; every entry point runs between x_enter and x_leave, which
 * hold a recursive lock and keep X errors (a window that went away) from reaching the program. */
extern Display *dpy;
extern Window root;
int x_enter(void);
void x_leave(void);
int x_error(void);

/* A handle is an X window id. top_of gives the root's child that holds it; report gives the
 * handle the program knows a top-level by (a Mono form: its client window). */
Window top_of(HWND h);
HWND report(Window top);
int list_tops(Window **out); /* topmost first; caller frees */
int window_rect(Window top, RECT *r);

/* Key and wheel transitions, handed to the low-level hooks on the thread that set them. */
void input_pump(void);
/* What a window manager would keep up: the frames of forms, and the layers of topmost windows. */
void keep_topmost(void);

#endif
