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
 */
#include <stddef.h>
#include <stdint.h>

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
 * WM_DRAWCLIPBOARD itself is sent by whoever changes the clipboard (Windows, here a host or test). */

#define WM_CHANGECBCHAIN 0x030D

static intptr_t clipboard_viewer;

/* Makes the window the head of the chain and returns the previous head (its next viewer). */
intptr_t SetClipboardViewer(intptr_t hWndNewViewer)
{
    intptr_t previous = clipboard_viewer;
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
