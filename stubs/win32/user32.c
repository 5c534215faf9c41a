/* Stand-in for the window-hook functions of Windows' user32.dll, for programs run under Mono (libuser32.so beside
 * the program). There are no Win32 windows to hook here: SetWindowsHookEx installs nothing and answers NULL, as
 * Windows does when a hook cannot be set. */
#include <stddef.h>

void *SetWindowsHookEx(int idHook, void *lpfn, void *hMod, int dwThreadId)
{
    return NULL;
}

int UnhookWindowsHookEx(void *hhk)
{
    return 0;
}
