using System;
using System.Runtime.InteropServices;
using System.Threading;

namespace TORVIVO.Signature.Demo
{
    /// <summary>
    /// The Win32 calls that reach the embedded reader window. Where user32 is missing (Mono on Linux) no window is found
    /// and nothing is sent or moved.
    /// </summary>
    internal static class NativeMethods
    {
        public const int WM_COPYDATA = 0x004A;

        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
        public struct COPYDATASTRUCT
        {
            public IntPtr dwData;
            public int cbData;
            [MarshalAs(UnmanagedType.LPWStr)]
            public string lpData;
        }

        [DllImport("user32.dll", CharSet = CharSet.Unicode, EntryPoint = "FindWindowExW")]
        private static extern IntPtr FindWindowEx(IntPtr parent, IntPtr childAfter, string className, string windowTitle);

        [DllImport("user32.dll", CharSet = CharSet.Unicode, EntryPoint = "SendMessageW")]
        private static extern IntPtr SendMessageNative(IntPtr hWnd, int msg, int wParam, ref COPYDATASTRUCT lParam);

        [DllImport("user32.dll", EntryPoint = "MoveWindow")]
        private static extern bool MoveWindowNative(IntPtr hWnd, int x, int y, int width, int height, bool repaint);

        /// <summary>The first child window of <paramref name="parent"/> that matches, looked for again every 100 ms for up to
        /// <paramref name="timeout"/> seconds (the reader makes its window a moment after it starts).</summary>
        public static IntPtr FindWindowWithTimeOut(IntPtr parent, IntPtr childAfter, string className, string windowTitle, int timeout)
        {
            var deadline = DateTime.Now.AddSeconds(timeout);
            try
            {
                while (true)
                {
                    var handle = FindWindowEx(parent, childAfter, className, windowTitle);
                    if (handle != IntPtr.Zero || DateTime.Now > deadline) return handle;
                    Thread.Sleep(100);
                }
            }
            catch (Exception ex) when (ex is DllNotFoundException || ex is EntryPointNotFoundException)
            {
                return IntPtr.Zero;
            }
        }

        public static IntPtr SendMessage(IntPtr hWnd, int msg, int wParam, ref COPYDATASTRUCT lParam)
        {
            try { return SendMessageNative(hWnd, msg, wParam, ref lParam); }
            catch (Exception ex) when (ex is DllNotFoundException || ex is EntryPointNotFoundException) { return IntPtr.Zero; }
        }

        public static bool MoveWindow(IntPtr hWnd, int x, int y, int width, int height, bool repaint)
        {
            try { return MoveWindowNative(hWnd, x, y, width, height, repaint); }
            catch (Exception ex) when (ex is DllNotFoundException || ex is EntryPointNotFoundException) { return false; }
        }
    }
}
