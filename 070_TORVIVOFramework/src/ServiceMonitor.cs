using System;
using System.Collections.Generic;
using System.Threading;

namespace TORVIVO.Framework
{
    public static partial class ServiceManager
    {
        private static Timer serviceMonitor;
        private static readonly HashSet<string> runningServices = new HashSet<string>();

        /// <summary>
        /// Starts watching the program's service hosts (the CA and signature hosts, TORVIVO.SecurityService.exe): every
        /// 5 s it checks them, and a host that was running and has ended is logged (the next call of its service starts
        /// it anew). Started once, by the shell window when its handle exists.
        /// </summary>
        public static void StartServiceMonitor()
        {
            if (serviceMonitor != null) return;
            serviceMonitor = new Timer(_ => CheckServices(), null, 5000, 5000);
        }

        private static void CheckServices()
        {
            lock (runningServices)
            {
                foreach (var key in new[] { ProcessService.SecurityKey, ProcessService.SignatureKey })
                {
                    if (ProcessService.Running(key) != null) runningServices.Add(key);
                    else if (runningServices.Remove(key)) LogError(string.Format("进程服务[{0}]已退出", key));
                }
            }
        }
    }
}
