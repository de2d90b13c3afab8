/*
 * Stand-in for USER32.DLL, which Linux lacks. Mono loads it as libuser32.dll.so from the folder of
 * the assembly that imports "user32.dll" (Calvimex.FrameWork.Utilities.Win.User32); it is built with
 * gcc into bin/ by stubs/native/Native.targets.
 *
 * Windows are Mono WinForms windows of this process. SendMessage delivers a message to one the way
 * Mono delivers its own: it calls Mono's internal System.Windows.Forms.XplatUI.SendMessage through the
 * Mono embedding API (the runtime's exported mono_* functions, resolved in the running mono process),
 * which hands the message to every NativeWindow assigned to the handle (the control and, e.g., the
 * ClipboardManager). A null handle or no loaded System.Windows.Forms gives 0, as an invalid window does.
 *
 * WM_DRAWCLIPBOARD: while a viewer is registered, a thread of its own watches the owner of the X
 * display's CLIPBOARD selection (XFixes, through xcb) and, on each change of owner, posts the message
 * to the head of the chain as an X client message in Mono's posted-message form, so that the window's
 * own UI thread receives it from its message queue. The thread never calls into Mono.
 */
#include <pthread.h>
#include <stddef.h>
#include <stdint.h>
#include <stdlib.h>
#include <string.h>
#include <xcb/xcb.h>
#include <xcb/xfixes.h>

/* The Mono embedding API, from the mono runtime that loaded this library. */
extern void *mono_image_loaded(const char *name);
extern void *mono_class_from_name(void *image, const char *name_space, const char *name);
extern void *mono_class_get_method_from_name(void *klass, const char *name, int param_count);
extern void *mono_runtime_invoke(void *method, void *obj, void **params, void **exc);
extern void *mono_object_unbox(void *obj);

/* ---- Message delivery (SendMessage) ---- */

intptr_t SendMessage(intptr_t hWnd, int32_t msg, intptr_t wParam, intptr_t lParam)
{
    static void *method;
    void *params[4] = { &hWnd, &msg, &wParam, &lParam };
    void *exc = NULL, *result;

    if (hWnd == 0)
        return 0;
    if (method == NULL) {
        void *image = mono_image_loaded("System.Windows.Forms");
        void *xplatui = image ? mono_class_from_name(image, "System.Windows.Forms", "XplatUI") : NULL;
        method = xplatui ? mono_class_get_method_from_name(xplatui, "SendMessage", 4) : NULL;
        if (method == NULL)
            return 0;
    }
    result = mono_runtime_invoke(method, NULL, params, &exc);
    return exc == NULL && result != NULL ? *(intptr_t *)mono_object_unbox(result) : 0;
}

/* ---- Clipboard viewer chain ----
 * As in Windows, the system keeps only the head of the chain; each viewer keeps the next one
 * (returned by SetClipboardViewer) and passes WM_DRAWCLIPBOARD and WM_CHANGECBCHAIN on to it.
 * WM_DRAWCLIPBOARD itself comes from the watcher below when the X clipboard changes owner. */

#define WM_DRAWCLIPBOARD 0x0308
#define WM_CHANGECBCHAIN 0x030D

static volatile intptr_t clipboard_viewer;

static xcb_atom_t intern(xcb_connection_t *c, const char *name)
{
    xcb_intern_atom_reply_t *reply = xcb_intern_atom_reply(c, xcb_intern_atom(c, 0, strlen(name), name), NULL);
    xcb_atom_t atom = reply ? reply->atom : XCB_NONE;
    free(reply);
    return atom;
}

static xcb_atom_t post_atom;
static uint8_t selection_notify;

/* Waits for changes of the CLIPBOARD owner and posts WM_DRAWCLIPBOARD to the head of the chain: a
 * client message "_SWF_PostMessageAtom" to its X window holding hwnd, message, wParam and lParam,
 * which Mono's message loop turns into that posted message. */
static void *watch_clipboard(void *connection)
{
    xcb_connection_t *c = connection;
    xcb_generic_event_t *event;

    while ((event = xcb_wait_for_event(c)) != NULL) {
        intptr_t viewer = clipboard_viewer;
        if ((event->response_type & 0x7F) == selection_notify && viewer != 0) {
            xcb_client_message_event_t message = { .response_type = XCB_CLIENT_MESSAGE, .format = 32,
                .window = (xcb_window_t)viewer, .type = post_atom };
            message.data.data32[0] = (uint32_t)viewer;
            message.data.data32[1] = WM_DRAWCLIPBOARD;
            xcb_send_event(c, 0, message.window, XCB_EVENT_MASK_NO_EVENT, (const char *)&message);
            xcb_flush(c);
        }
        free(event);
    }
    return NULL;
}

/* Asks the X server for CLIPBOARD owner changes on a connection of its own and hands it to the
 * watcher thread; without a display or XFixes no change is reported. */
static void start_watcher(void)
{
    xcb_connection_t *c = xcb_connect(NULL, NULL);
    const xcb_query_extension_reply_t *xfixes = xcb_connection_has_error(c) ? NULL : xcb_get_extension_data(c, &xcb_xfixes_id);
    pthread_t watcher;

    if (!xfixes || !xfixes->present) {
        xcb_disconnect(c);
        return;
    }
    free(xcb_xfixes_query_version_reply(c, xcb_xfixes_query_version(c, 1, 0), NULL));
    xcb_xfixes_select_selection_input(c, xcb_setup_roots_iterator(xcb_get_setup(c)).data->root,
        intern(c, "CLIPBOARD"), XCB_XFIXES_SELECTION_EVENT_MASK_SET_SELECTION_OWNER);
    /* A round trip after the request, so that no change made after SetClipboardViewer is missed. */
    post_atom = intern(c, "_SWF_PostMessageAtom");
    selection_notify = xfixes->first_event + XCB_XFIXES_SELECTION_NOTIFY;
    pthread_create(&watcher, NULL, watch_clipboard, c);
}

/* Makes the window the head of the chain and returns the previous head (its next viewer). The
 * first call starts the clipboard watcher. */
intptr_t SetClipboardViewer(intptr_t hWndNewViewer)
{
    static int started;
    intptr_t previous = clipboard_viewer;

    if (!started++)
        start_watcher();
    clipboard_viewer = hWndNewViewer;
    return previous;
}

/* Unlinks hWndRemove: the head is replaced directly by its next viewer; otherwise the head gets
 * WM_CHANGECBCHAIN(hWndRemove, hWndNewNext) and the viewers pass it on to the one before it. */
int32_t ChangeClipboardChain(intptr_t hWndRemove, intptr_t hWndNewNext)
{
    if (hWndRemove == 0)
        return 0;
    if (hWndRemove == clipboard_viewer) {
        clipboard_viewer = hWndNewNext;
        return 1;
    }
    return SendMessage(clipboard_viewer, WM_CHANGECBCHAIN, hWndRemove, hWndNewNext) == 0;
}

/* ---- end of the clipboard viewer chain ---- */
