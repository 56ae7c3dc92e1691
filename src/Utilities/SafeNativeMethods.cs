/*
 * Declares Win32 imports that give the process a console, get a window's system menu, and enable
 * or disable an item of that menu.
 */
using System;
using System.Runtime.InteropServices;

namespace DRAVEVIO.TELRINIA.ABInstaller.Utilities
{
    internal static class SafeNativeMethods
    {
        [DllImport("kernel32.dll")]
        internal static extern bool AllocConsole();

        [DllImport("user32.dll")]
        internal static extern IntPtr GetSystemMenu(IntPtr hWnd, bool bRevert);

        [DllImport("user32.dll")]
        internal static extern int EnableMenuItem(IntPtr hMenu, uint uIDEnableItem, uint uEnable);
    }
}
