/*
 * Stand-in for the two Win32 user32.dll calls of Utility.EnableWinCloseButton (GetSystemMenu,
 * EnableMenuItem), which do not exist on Linux. Mono maps DllImport("user32.dll") to libuser32.so
 * beside the exe. Linux has no system menu, so this is deliberately trivial:
 *   GetSystemMenu returns the window handle itself (non-null);
 *   EnableMenuItem records nothing and always returns 0 (MF_ENABLED) as the "previous state".
 * Build: gcc -shared -fPIC -o libuser32.so user32.c
 */
#include <stdint.h>

void *GetSystemMenu(void *hWnd, int bRevert)
{
    (void)bRevert;
    return hWnd;
}

int EnableMenuItem(void *hMenu, uint32_t uIDEnableItem, uint32_t uEnable)
{
    (void)hMenu;
    (void)uIDEnableItem;
    (void)uEnable;
    return 0; /* MF_ENABLED */
}
