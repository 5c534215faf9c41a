/*
 * Static state shared between the service and Program's watchdog: the service key, a quit
 * callback, the module folder, and FuncLogs of calls keyed by name. FuncLoging records when a call
 * starts and, through SetEnd, when it completes.
 */
using System;
using System.Collections.Generic;

namespace TORVIVO.SecurityService
{
    public class RegionService
    {
        public static string ServiceKey { get; set; }
        /// <summary>
        /// Any key other than "security" or "signature" gets the third name.
        /// </summary>
        public static string ServiceName { get => ServiceKey == "security" ? "加解密驱动" : ServiceKey == "signature" ? "签章驱动" : "文件转换服务"; }

        public static Dictionary<string, FuncLoging> FuncLogs = new Dictionary<string, FuncLoging>();
        public static Action QuitFunc { get; internal set; }
        public static string ModulesRoot { get; internal set; }

        internal static void QuitService()
        {
            if (QuitFunc != null) QuitFunc();
        }
    }

    public class FuncLoging
    {
        public string Func { get; private set; }
        public DateTime Start { get; private set; }
        public DateTime End { get; private set; } 
        public bool IsComplete { get; private set; }
        /// <summary>
        /// Before SetEnd is called, End is the default DateTime, so the result is negative.
        /// </summary>
        public TimeSpan ElapsedTime { get => End - Start; }

        public FuncLoging(string name, DateTime start)
        {
            this.Func = name;
            this.Start = start;
        }
        public void SetEnd(DateTime end)
        {
            this.End = end;
            this.IsComplete = true;
        }
    }
}
