/* Stand-in for user32.dll's thread keyboard hook: SetWindowsHookEx (WH_KEYBOARD), CallNextHookEx,
   UnhookWindowsHookEx; and DeliverKey, through which a host program hands a key to the installed
   hooks as Windows does for its thread's keyboard messages (newest hook first, each passing it on
   with CallNextHookEx). Built into libuser32.dll.so with the other user32*.c files. */
#include <stdint.h>

typedef intptr_t (*HOOKPROC)(int code, uintptr_t wParam, intptr_t lParam);

#define WH_KEYBOARD 2
#define MAX_HOOKS 16
static HOOKPROC hooks[MAX_HOOKS];

/* The hook handle is the slot number + 1. */
void *SetWindowsHookEx(int idHook, HOOKPROC proc, void *hMod, uint32_t threadId)
{
    if (idHook != WH_KEYBOARD || !proc)
        return 0;
    for (int i = 0; i < MAX_HOOKS; i++)
        if (!hooks[i]) {
            hooks[i] = proc;
            return (void *)(intptr_t)(i + 1);
        }
    return 0;
}

int UnhookWindowsHookEx(void *hhk)
{
    intptr_t i = (intptr_t)hhk - 1;
    if (i < 0 || i >= MAX_HOOKS || !hooks[i])
        return 0;
    hooks[i] = 0;
    return 1;
}

/* Calls the next older hook, if any. */
intptr_t CallNextHookEx(void *hhk, int code, uintptr_t wParam, intptr_t lParam)
{
    for (intptr_t i = (intptr_t)hhk - 2; i >= 0; i--)
        if (hooks[i])
            return hooks[i](code, wParam, lParam);
    return 0;
}

/* A virtual key pressed (up = 0) or released (up != 0); lParam as Windows gives it: repeat count 1,
   bits 30 and 31 set on release. Returns what the newest hook returns (non-zero: swallowed). */
intptr_t DeliverKey(uint32_t vk, int up)
{
    intptr_t lParam = 1 | (up ? (intptr_t)0xC0000000u : 0);
    for (int i = MAX_HOOKS - 1; i >= 0; i--)
        if (hooks[i])
            return hooks[i](0, vk, lParam);
    return 0;
}
