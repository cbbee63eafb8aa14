/* Stand-in for user32's keyboard, mouse and hook functions over the X display. Key and wheel
 * transitions are recorded with the RECORD extension and handed to the low-level hooks on the
 * thread that set them, from inside that thread's next GetKeyState or GetForegroundWindow call. */
#include <pthread.h>
#include <stdlib.h>
#include <string.h>
#include <X11/XKBlib.h>
#include <X11/keysym.h>
#include <X11/extensions/record.h>
#include <X11/extensions/XTest.h>
#include "win32.h"

#define WH_KEYBOARD_LL 13
#define WH_MOUSE_LL 14
#define WM_KEYDOWN 0x0100
#define WM_KEYUP 0x0101
#define WM_SYSKEYDOWN 0x0104
#define WM_SYSKEYUP 0x0105
#define WM_MOUSEWHEEL 0x020A
#define LLKHF_ALTDOWN 0x20
#define LLKHF_UP 0x80
#define VK_LBUTTON 0x01
#define VK_RBUTTON 0x02
#define VK_MBUTTON 0x04
#define VK_SHIFT 0x10
#define VK_CONTROL 0x11
#define VK_MENU 0x12
#define VK_LSHIFT 0xA0
#define VK_RSHIFT 0xA1
#define VK_LCONTROL 0xA2
#define VK_RCONTROL 0xA3
#define VK_LMENU 0xA4
#define VK_RMENU 0xA5

typedef intptr_t (*HOOKPROC)(int, uintptr_t, intptr_t);
typedef struct { int type; HOOKPROC proc; pthread_t thread; } Hook;
typedef struct { DWORD vkCode, scanCode, flags, time; uintptr_t extra; } KBDLLHOOKSTRUCT;
typedef struct { POINT pt; DWORD mouseData, flags, time; uintptr_t extra; } MSLLHOOKSTRUCT;
typedef struct { int press, key, button, x, y; DWORD time; } Transition;

static Hook hooks[16];
static Display *record_dpy;
static XRecordContext record_ctx;
static Transition *queue;
static int queued, delivering;
static unsigned char down[256];

static int vk_of(int keycode)
{
    KeySym k = XkbKeycodeToKeysym(dpy, (KeyCode)keycode, 0, 0);
    if (k >= XK_a && k <= XK_z) return 'A' + (int)(k - XK_a);
    if (k >= XK_0 && k <= XK_9) return '0' + (int)(k - XK_0);
    if (k >= XK_F1 && k <= XK_F12) return 0x70 + (int)(k - XK_F1);
    switch (k) {
    case XK_BackSpace: return 0x08;
    case XK_Tab: return 0x09;
    case XK_Return: return 0x0D;
    case XK_Escape: return 0x1B;
    case XK_space: return 0x20;
    case XK_Prior: return 0x21;
    case XK_Next: return 0x22;
    case XK_End: return 0x23;
    case XK_Home: return 0x24;
    case XK_Left: return 0x25;
    case XK_Up: return 0x26;
    case XK_Right: return 0x27;
    case XK_Down: return 0x28;
    case XK_Insert: return 0x2D;
    case XK_Delete: return 0x2E;
    case XK_Super_L: return 0x5B;
    case XK_Super_R: return 0x5C;
    case XK_Shift_L: return VK_LSHIFT;
    case XK_Shift_R: return VK_RSHIFT;
    case XK_Control_L: return VK_LCONTROL;
    case XK_Control_R: return VK_RCONTROL;
    case XK_Alt_L: case XK_Meta_L: return VK_LMENU;
    case XK_Alt_R: case XK_Meta_R: case XK_ISO_Level3_Shift: return VK_RMENU;
    }
    return 0;
}

static void on_record(XPointer closure, XRecordInterceptData *d)
{
    (void)closure;
    if (d->category == XRecordFromServer && d->data_len > 0) {
        unsigned char *e = d->data;
        int type = e[0] & 0x7f;
        Transition t;
        memset(&t, 0, sizeof t);
        t.time = (DWORD)d->server_time;
        if (type == KeyPress || type == KeyRelease) {
            t.press = type == KeyPress;
            t.key = vk_of(e[1]);
        } else if (type == ButtonPress && (e[1] == 4 || e[1] == 5)) {
            t.press = 1;
            t.button = e[1];
            t.x = *(int16_t *)(e + 20);
            t.y = *(int16_t *)(e + 22);
        }
        if (t.key || t.button) {
            queue = realloc(queue, sizeof(Transition) * (queued + 1));
            queue[queued++] = t;
        }
    }
    XRecordFreeData(d);
}

static void start_recording(void)
{
    XRecordClientSpec all = XRecordAllClients;
    XRecordRange *range;
    if (record_dpy) return;
    record_dpy = XOpenDisplay(DisplayString(dpy));
    if (!record_dpy) return;
    range = XRecordAllocRange();
    range->device_events.first = KeyPress;
    range->device_events.last = ButtonPress;
    record_ctx = XRecordCreateContext(dpy, 0, &all, 1, &range, 1);
    XFree(range);
    XSync(dpy, False);
    if (!record_ctx || !XRecordEnableContextAsync(record_dpy, record_ctx, on_record, NULL)) {
        XCloseDisplay(record_dpy);
        record_dpy = NULL;
    }
}

static int hook_here(int type)
{
    for (int i = 0; i < 16; i++)
        if (hooks[i].proc && hooks[i].type == type) return pthread_equal(hooks[i].thread, pthread_self()) ? 1 : -1;
    return 0;
}

static void call_hooks(int type, uintptr_t msg, void *data)
{
    for (int i = 0; i < 16; i++)
        if (hooks[i].proc && hooks[i].type == type) hooks[i].proc(0, msg, (intptr_t)data);
}

/* Hands what was recorded to the hooks. Held back while a hook is set on another thread, so that
 * thread gets every transition in order; a key's state changes once its hook has seen it. */
void input_pump(void)
{
    if (delivering || !record_dpy) return;
    XRecordProcessReplies(record_dpy);
    if (hook_here(WH_KEYBOARD_LL) < 0 || hook_here(WH_MOUSE_LL) < 0) return;
    delivering = 1;
    for (int i = 0; i < queued; i++) {
        Transition t = queue[i];
        if (t.key) {
            int alt = down[VK_LMENU] || down[VK_RMENU];
            KBDLLHOOKSTRUCT k = { (DWORD)t.key, 0, (t.press ? 0 : LLKHF_UP) | (alt ? LLKHF_ALTDOWN : 0), t.time, 0 };
            uintptr_t msg = t.press ? (alt ? WM_SYSKEYDOWN : WM_KEYDOWN) : (alt ? WM_SYSKEYUP : WM_KEYUP);
            x_leave();
            call_hooks(WH_KEYBOARD_LL, msg, &k);
            x_enter();
            down[t.key] = (unsigned char)t.press;
        } else {
            MSLLHOOKSTRUCT m = { { t.x, t.y }, (DWORD)((t.button == 4 ? 120 : -120) << 16), 0, t.time, 0 };
            x_leave();
            call_hooks(WH_MOUSE_LL, WM_MOUSEWHEEL, &m);
            x_enter();
        }
    }
    queued = 0;
    delivering = 0;
}

short GetKeyState(int vk)
{
    int on = 0;
    static unsigned calls;
    if (!x_enter()) return 0;
    start_recording();
    input_pump();
    if (calls++ % 8 == 0) keep_topmost();
    if (vk == VK_LBUTTON || vk == VK_RBUTTON || vk == VK_MBUTTON) {
        Window r, c;
        int rx, ry, wx, wy;
        unsigned int mask = 0;
        XQueryPointer(dpy, root, &r, &c, &rx, &ry, &wx, &wy, &mask);
        on = (mask & (vk == VK_LBUTTON ? Button1Mask : vk == VK_RBUTTON ? Button3Mask : Button2Mask)) != 0;
    } else if (vk == VK_SHIFT) on = down[VK_LSHIFT] || down[VK_RSHIFT];
    else if (vk == VK_CONTROL) on = down[VK_LCONTROL] || down[VK_RCONTROL];
    else if (vk == VK_MENU) on = down[VK_LMENU] || down[VK_RMENU];
    else if (vk > 0 && vk < 256) on = down[vk];
    x_leave();
    return on ? (short)0x8000 : 0;
}

void *SetWindowsHookEx(int type, HOOKPROC proc, void *module, DWORD thread)
{
    (void)module; (void)thread;
    if (!x_enter()) return NULL;
    if (type == WH_KEYBOARD_LL || type == WH_MOUSE_LL) start_recording();
    for (int i = 0; i < 16; i++)
        if (!hooks[i].proc) {
            hooks[i].type = type;
            hooks[i].proc = proc;
            hooks[i].thread = pthread_self();
            x_leave();
            return &hooks[i];
        }
    x_leave();
    return NULL;
}

BOOL UnhookWindowsHookEx(void *h)
{
    Hook *hook = h;
    if (!hook || !x_enter()) return 0;
    hook->proc = NULL;
    x_leave();
    return 1;
}

/* Every hook is called by the stand-in itself, so there is no next one to pass to. */
intptr_t CallNextHookEx(void *h, int code, uintptr_t wp, intptr_t lp) { (void)h; (void)code; (void)wp; (void)lp; return 0; }

BOOL SetCursorPos(int x, int y)
{
    if (!x_enter()) return 0;
    XWarpPointer(dpy, None, root, 0, 0, 0, 0, x, y);
    x_leave();
    return 1;
}

void mouse_event(DWORD flags, DWORD dx, DWORD dy, DWORD data, uintptr_t extra)
{
    (void)dx; (void)dy; (void)data; (void)extra;
    if (!x_enter()) return;
    if (flags & 0x02) XTestFakeButtonEvent(dpy, 1, True, CurrentTime);
    if (flags & 0x04) XTestFakeButtonEvent(dpy, 1, False, CurrentTime);
    if (flags & 0x08) XTestFakeButtonEvent(dpy, 3, True, CurrentTime);
    if (flags & 0x10) XTestFakeButtonEvent(dpy, 3, False, CurrentTime);
    x_leave();
}
