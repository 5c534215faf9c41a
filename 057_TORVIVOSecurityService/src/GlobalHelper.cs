/*
 * Reads and writes settings in an INI file, and keeps windows of the current thread attached to a
 * registered parent window. IniHelper works only on the fixed "system" section through the Win32
 * profile-string calls, and its typed getters parse the text result. WindowOwnerHooker installs a
 * CBT hook on the calling thread and, on each window activation, makes the registered parent the
 * window's owner. All of its state is static: RegistParent must supply a nonzero parent before the
 * hook has any effect, Start installs the hook, and Stop removes it.
 */
using TORVIVO.Framework;
using System;
using System.Runtime.InteropServices;
using System.Text;
using System.Threading.Tasks;

namespace TORVIVO.SecurityService
{
    public static class IniHelper
    {
        [DllImport("kernel32", EntryPoint = "WritePrivateProfileString")]
        private static extern Int64 WritePrivateProfileString(string section, string key, string val, string filepath);

        [DllImport("kernel32", EntryPoint = "GetPrivateProfileString")]
        private static extern Int64 GetPrivateProfileString(string section, string key, string def, StringBuilder retVal, int size, string filepath);

        /// <summary>
        /// Every read and write goes to this single section, and no overload takes a different one.
        /// </summary>
        private static string section = "system";
        public static string Get(string file, string item,string def)
        {
            // The API copies at most 254 characters plus a terminator into this buffer, so longer
            // values come back truncated; a missing key yields def.
            StringBuilder sb = new StringBuilder(255);
            GetPrivateProfileString(section, item, def, sb, 255, file);
            return sb.ToString();
        }
        public static int Get(string file, string item, int def)
        {
            // The default is passed as text, so a missing key returns def, while a present
            // non-numeric value makes Convert.ToInt32 throw FormatException.
            return Convert.ToInt32(Get(file, item, def.ToString()));
        }
        public static bool Get(string file, string item, bool def)
        {
            // Convert.ToBoolean accepts only "True" or "False" in any case, so a stored "1" throws
            // FormatException.
            return Convert.ToBoolean(Get(file, item, def.ToString()));
        }

        public static void Set(string file, string name, object value)
        {
            WritePrivateProfileString(section, name, value.ToString(), file);
        }
    }


    public static class WindowOwnerHooker
    {
        /// <summary>
        /// Zero means no hook is installed; Start checks it so the hook is installed only once.
        /// </summary>
        private static IntPtr _hhk = IntPtr.Zero;
        private static string ServiceKey = null;

        private const int WH_CBT = 5;
        private const int HCBT_ACTIVATE = 5;
        /// <summary>
        /// Kept in a static field so the garbage collector cannot reclaim the delegate while native
        /// code still calls it.
        /// </summary>
        private static WinAPIHelper.CBTProc WH_CBT_OwnerHookProc;

        private static IntPtr _parent = IntPtr.Zero;
        private static bool _isProcessServiceBg = false;

        public static void Start(string key)
        {
            ServiceKey = key;
            // A repeated Start only replaces the key used in log lines and leaves the existing
            // hook in place.
            if (_hhk == IntPtr.Zero)
            {
                //设置hook  
                WH_CBT_OwnerHookProc = new WinAPIHelper.CBTProc(WH_CBT_OwnerHookerCallBack); 
                // A null module with the current thread id makes the hook thread-local, so it sees
                // only windows activated on the thread that called Start.
                _hhk = WinAPIHelper.SetWindowsHookEx(WH_CBT, WH_CBT_OwnerHookProc, IntPtr.Zero, WinAPIHelper.GetCurrentThreadId());

            }
        }

        public static void Stop()
        {
            WinAPIHelper.UnhookWindowsHookEx(_hhk);
            // Reset so that a later Start installs a fresh hook.
            _hhk = IntPtr.Zero;
        }

        public static void RegistParent(long handle)
        {
            // A zero handle is ignored and the previous parent is kept.
            if (handle != 0)
            {
                _parent = new IntPtr(handle);
            }
        }


        private static IntPtr WH_CBT_OwnerHookerCallBack(int nCode, IntPtr wParam, IntPtr lParam)
        {
            if (nCode == HCBT_ACTIVATE) //窗体激活  
            {
                if (_parent != IntPtr.Zero)
                {
                    // For an activation, wParam is the window being activated, and the parent
                    // itself is never re-owned.
                    if (wParam == _parent) return IntPtr.Zero;
                    StringBuilder sbClassName = new StringBuilder(512);
                    // This reads the window's title text, and windows whose text starts with
                    // either prefix below are skipped.
                    WinAPIHelper.GetWindowText(wParam, sbClassName, sbClassName.Capacity);
                    var className = sbClassName.ToString();
                    //重签名或重加密时的界面处理
                    if (!string.IsNullOrEmpty(className) && className.StartsWith("frmWeldania7UnHook")) return IntPtr.Zero;
                    if (!string.IsNullOrEmpty(className) && className.StartsWith("frmWeldania8UnHook")) return IntPtr.Zero;

                    // This index makes GetWindowLong and SetWindowLong read and write the window's
                    // owner.
                    int GWL_HWNDPARENT = (-8);
                    //设置为真正父窗口
                    var ret = WinAPIHelper.GetWindowLong(wParam, GWL_HWNDPARENT);
                    //调用其他界面在调用后会改变父窗口，并将当前进程的窗口置为顶层窗口，这需要在这里处理一下
                    _isProcessServiceBg = className == "frmProcessServiceBg";
                    // Ownership changes in two cases: the window has no owner, or it is
                    // frmProcessServiceBg and is owned by something other than the parent. Any
                    // other window that already has an owner is left alone.
                    if ((_isProcessServiceBg && ret != _parent) || ret == IntPtr.Zero)
                    {
                        //此界面父窗口被改变，需要设置为正常的父窗口
                        if (_isProcessServiceBg)
                        {
                            //调整后台界面大小和主界面一致，达到遮罩效果
                            var pRect = WinAPIHelper.GetWindowRect(_parent);
                            // Sizes the background window to the parent's rectangle, so it covers
                            // the parent exactly.
                            WinAPIHelper.MoveWindow(wParam, pRect.Left, pRect.Top, pRect.Right - pRect.Left, pRect.Bottom - pRect.Top, false);
                        }

                        // The work runs on a pool thread, so the sleeps below never block the
                        // hooked thread during activation.
                        Task.Run(() =>
                        {
                            System.Threading.Thread.Sleep(500);
                            int i = 0;
                            // Makes up to 10 attempts and stops as soon as the owner reads back as
                            // the parent; the worst case takes about 500 + 10 × 200 = 2500 ms.
                            while (i < 10)
                            {
                                try
                                {

                                    WinAPIHelper.SetWindowLong(wParam, GWL_HWNDPARENT, _parent);
                                    ret = WinAPIHelper.GetWindowLong(wParam, GWL_HWNDPARENT);
                                    if (ret == _parent)
                                    {
                                        break;
                                    }
                                    System.Threading.Thread.Sleep(200);
                                }
                                finally
                                {
                                    // Because this is in finally, every attempt is logged,
                                    // including the one that breaks out.
                                    ServiceManager.LogDebug(string.Format("进程父窗口：{0}【Parent:{1}, tParent:{2}, this:{3}】", ServiceKey, _parent.ToInt32(), ret.ToInt32(), wParam.ToInt32()));
                                }
                                i++;
                            }
                            // Only a visible window is raised and shown.
                            if (WinAPIHelper.IsWindowVisible(wParam) != 0)
                            {
                                //界面显示时，将其设置为顶端
                                // SWP_NOSIZE | SWP_NOMOVE | SWP_ASYNCWINDOWPOS
                                WinAPIHelper.SetWindowPos(wParam, WinAPIHelper.HWND_TOP, 0, 0, 0, 0, 0x4003u);

                                WinAPIHelper.ShowWindow(wParam, WinAPIHelper.SW_SHOW);
                            }
                        });
                    }
                }
            }
            // Returns zero in every branch, and for a CBT hook zero lets the activation proceed.
            return IntPtr.Zero;
        }
    }
}
