using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using Newtonsoft.Json;

namespace TORVIVO.Framework
{
    /// <summary>The framework's logger (ServiceManager.LoggerFacade).</summary>
    public interface ILoggerFacade
    {
        void Error(Exception ex);
        void Error(string message, Exception ex = null);
    }

    /// <summary>A logger that keeps entries per content id (ServiceManager.LoggerFacade as ILogBox).</summary>
    public interface ILogBox
    {
        void RemoveLog(string id);
    }

    /// <summary>
    /// Writes log lines to &lt;ExesRoot&gt;\logs\&lt;program&gt;.&lt;yyyy-MM-dd&gt;.log (one file per program and day, so the
    /// bidder and the security service never interleave lines). Telemetry (Daldaren) actions go to the same file.
    /// </summary>
    internal sealed class FileLogger : ILoggerFacade
    {
        private static readonly object Sync = new object();
        private readonly string _program;

        public FileLogger()
        {
            string name = null;
            try { name = Assembly.GetEntryAssembly()?.GetName().Name; } catch { }
            if (string.IsNullOrEmpty(name))
            {
                try { name = Process.GetCurrentProcess().ProcessName; } catch { name = "TORVIVO"; }
            }
            _program = name;
        }

        public string LogFile
        {
            get { return Path.Combine(ServiceManager.ExesRoot, "logs", string.Format("{0}.{1:yyyy-MM-dd}.log", _program, DateTime.Now)); }
        }

        public void Error(Exception ex)
        {
            Write("ERROR", null, ex);
        }

        public void Error(string message, Exception ex = null)
        {
            Write("ERROR", message, ex);
        }

        public void Write(string level, string message, Exception ex)
        {
            var sb = new StringBuilder();
            sb.AppendFormat("{0:yyyy-MM-dd HH:mm:ss.fff} [{1}] [{2}] ", DateTime.Now, level, Thread.CurrentThread.ManagedThreadId);
            if (!string.IsNullOrEmpty(message)) sb.Append(message);
            if (ex != null)
            {
                if (!string.IsNullOrEmpty(message)) sb.Append(Environment.NewLine);
                sb.Append(ex.ToString());
            }
            sb.Append(Environment.NewLine);
            string text = sb.ToString();
            lock (Sync)
            {
                // Another process may hold the file for a moment; a few retries, then the line is dropped
                // (logging never throws into the caller).
                for (int i = 0; i < 3; i++)
                {
                    try
                    {
                        string file = LogFile;
                        Directory.CreateDirectory(Path.GetDirectoryName(file));
                        using (var fs = new FileStream(file, FileMode.Append, FileAccess.Write, FileShare.ReadWrite | FileShare.Delete))
                        using (var sw = new StreamWriter(fs, new UTF8Encoding(false)))
                        {
                            sw.Write(text);
                        }
                        return;
                    }
                    catch (IOException)
                    {
                        Thread.Sleep(20);
                    }
                    catch (Exception)
                    {
                        return;
                    }
                }
            }
        }
    }

    /// <summary>Logging, error display, fatal-exit and telemetry members of ServiceManager.</summary>
    public static partial class ServiceManager
    {
        private static readonly FileLogger _logger = new FileLogger();
        private static int _fatalMessagesOpen;
        private static int _fatalMessagesStarted;
        private static ESolutionSort? _daldarenSort;

        /// <summary>The logger every part writes its errors to.</summary>
        public static ILoggerFacade LoggerFacade
        {
            get { return _logger; }
        }

        public static void LogError(Exception ex)
        {
            _logger.Error(ex);
        }

        public static void LogError(string message, Exception ex = null)
        {
            _logger.Error(message, ex);
        }

        /// <summary>Diagnostic line; always written (callers that want it only in debug runs test IsDebug themselves).</summary>
        public static void LogDebug(string message)
        {
            _logger.Write("DEBUG", message, null);
        }

        /// <summary>Logs the exception and shows the message to the user (the exception's message when none is given).</summary>
        public static void LogAndShow(string message, Exception ex)
        {
            _logger.Error(message, ex);
            GMessageHelper.ShowWarningInfo(ShownText(message, ex));
        }

        public static void LogAndShow(Exception ex)
        {
            LogAndShow(null, ex);
        }

        public static void LogAndShow(Exception ex, string message)
        {
            LogAndShow(message, ex);
        }

        /// <summary>Logs always; shows the message only in debug runs.</summary>
        public static void LogAndShowInDebug(Exception ex, string message = null)
        {
            _logger.Error(message, ex);
            if (IsDebug) GMessageHelper.ShowWarningInfo(ShownText(message, ex));
        }

        private static string ShownText(string message, Exception ex)
        {
            if (!string.IsNullOrEmpty(message)) return message;
            if (ex == null) return "操作失败";
            return ex.Message;
        }

        /// <summary>Starts the usage log (telemetry) of this run: which program kind, which version, which machine.</summary>
        public static void InitDaldaren(ESolutionSort sort)
        {
            _daldarenSort = sort;
            var args = new Dictionary<string, string>
            {
                { "程序", sort.ToString() },
                { "版本", (Assembly.GetEntryAssembly() ?? typeof(ServiceManager).Assembly).GetName().Version.ToString() },
                { "系统", Environment.OSVersion.ToString() },
                { "机器", Environment.MachineName },
            };
            WriteAction(0, "InitDaldaren", args);
        }

        /// <summary>Records a framework action (FnSort / ActionDefFramework) in the usage log.</summary>
        public static void DaldarenLogFrameworkAction(Enum action, Dictionary<string, string> args = null)
        {
            if (action == null) return;
            WriteAction(Convert.ToInt64(action), action.Name(), args);
        }

        public static void LogAction(int code, string name, Dictionary<string, string> args = null)
        {
            WriteAction(code, name, args);
        }

        public static void LogAction(Enum action, string name, Dictionary<string, string> args)
        {
            if (action == null) return;
            WriteAction(Convert.ToInt64(action), name, args);
        }

        public static void LogAction(Enum action, Dictionary<string, string> args = null)
        {
            DaldarenLogFrameworkAction(action, args);
        }

        private static void WriteAction(long code, string name, Dictionary<string, string> args)
        {
            string json = args == null || args.Count == 0 ? "" : " " + JsonConvert.SerializeObject(args);
            string sort = _daldarenSort.HasValue ? _daldarenSort.Value.ToString() : "-";
            _logger.Write("ACTION", string.Format("{0} {1} {2}{3}", sort, code, name, json), null);
        }

        /// <summary>Fatal messages by key; an unknown key is shown as it is.</summary>
        private static string FatalText(string key)
        {
            switch (key)
            {
                case "nomem": return "系统可用内存不足，软件即将退出。请关闭其他程序释放内存后重新打开软件。";
                default: return key;
            }
        }

        /// <summary>Shows the fatal message of the key (e.g. "nomem"); QuitForFatalException waits until it is closed.</summary>
        public static void ShowFatalMessage(string key)
        {
            string text = FatalText(key);
            _logger.Write("FATAL", text, null);
            Interlocked.Increment(ref _fatalMessagesStarted);
            Interlocked.Increment(ref _fatalMessagesOpen);
            try
            {
                System.Windows.Forms.MessageBox.Show(text, "错误", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Error);
            }
            catch (Exception ex)
            {
                _logger.Error("显示致命错误消息失败", ex);
            }
            finally
            {
                Interlocked.Decrement(ref _fatalMessagesOpen);
            }
        }

        /// <summary>
        /// Ends the process after a fatal exception. The fatal message is usually shown from a pool thread started
        /// just before, so this waits up to 2 s for it to appear and then until the user has closed it.
        /// </summary>
        public static void QuitForFatalException()
        {
            _logger.Write("FATAL", "因致命异常退出", null);
            var sw = Stopwatch.StartNew();
            while (Volatile.Read(ref _fatalMessagesStarted) == 0 && sw.ElapsedMilliseconds < 2000) Thread.Sleep(50);
            while (Volatile.Read(ref _fatalMessagesOpen) > 0) Thread.Sleep(100);
            Environment.Exit(1);
        }
    }

    /// <summary>
    /// Message boxes and modal dialogs. Plain boxes are WinForms message boxes (they can be raised from any thread);
    /// the WPF overloads expect the UI thread (callers marshal through GApplication.Invoke / the Dispatcher).
    /// </summary>
    public static partial class GMessageHelper
    {
        private const string Caption = "提示";

        private static DialogResult Box(string text, MessageBoxButtons buttons, MessageBoxIcon icon)
        {
            return MessageBox.Show(text ?? string.Empty, Caption, buttons, icon);
        }

        /// <summary>Yes/No question; true for Yes.</summary>
        public static bool Question(string text)
        {
            return Box(text, MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes;
        }

        /// <summary>OK/Cancel question; true for OK.</summary>
        public static bool ShowAsk(string text)
        {
            return Box(text, MessageBoxButtons.OKCancel, MessageBoxIcon.Question) == DialogResult.OK;
        }

        public static void ShowWarningInfo(string text)
        {
            Box(text, MessageBoxButtons.OK, MessageBoxIcon.Warning);
        }

        /// <summary>Success box; the lines are shown one under another, empty ones left out.</summary>
        public static void ShowSuccessInfo(params string[] lines)
        {
            var shown = (lines ?? new string[0]).Where(l => !string.IsNullOrEmpty(l));
            Box(string.Join(Environment.NewLine, shown), MessageBoxButtons.OK, MessageBoxIcon.Information);
        }

        public static void Success(string text)
        {
            ShowSuccessInfo(text);
        }

        public static void ShowFailInfo(string text)
        {
            Box(text, MessageBoxButtons.OK, MessageBoxIcon.Error);
        }

        /// <summary>
        /// After one kind of seal is signed: with next = true asks whether to go on with the next key (true = go on),
        /// otherwise only tells that signing is complete (false).
        /// </summary>
        public static bool ShowNextSignConfirm(string text, bool next)
        {
            if (!next)
            {
                Box(text, MessageBoxButtons.OK, MessageBoxIcon.Information);
                return false;
            }
            return Box(text + Environment.NewLine + "是否继续签署？", MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes;
        }

        /// <summary>Asks for the CA key's password; "" when the user cancels. isFirst = false words it as a retry.</summary>
        public static string ShowPasswordInput(bool isFirst)
        {
            using (var form = new Form())
            {
                form.Text = "CA锁密码";
                form.FormBorderStyle = FormBorderStyle.FixedDialog;
                form.StartPosition = FormStartPosition.CenterScreen;
                form.MinimizeBox = false;
                form.MaximizeBox = false;
                form.ClientSize = new System.Drawing.Size(320, 110);
                var label = new Label { Left = 12, Top = 12, Width = 296, Text = isFirst ? "请输入CA锁密码：" : "密码错误，请重新输入CA锁密码：" };
                var box = new TextBox { Left = 12, Top = 38, Width = 296, UseSystemPasswordChar = true };
                var ok = new Button { Text = "确定", Left = 152, Top = 72, Width = 75, DialogResult = DialogResult.OK };
                var cancel = new Button { Text = "取消", Left = 233, Top = 72, Width = 75, DialogResult = DialogResult.Cancel };
                form.Controls.AddRange(new Control[] { label, box, ok, cancel });
                form.AcceptButton = ok;
                form.CancelButton = cancel;
                return form.ShowDialog() == DialogResult.OK ? box.Text : "";
            }
        }

        /// <summary>Shows the WPF window modally over a dimmed mask that covers the main window; true when it closes with DialogResult true.</summary>
        public static bool ShowDialogWithBg(System.Windows.Window window)
        {
            var main = System.Windows.Application.Current?.MainWindow;
            System.Windows.Window mask = null;
            if (main != null && main != window && main.IsVisible)
            {
                mask = new System.Windows.Window
                {
                    WindowStyle = System.Windows.WindowStyle.None,
                    AllowsTransparency = true,
                    ResizeMode = System.Windows.ResizeMode.NoResize,
                    ShowInTaskbar = false,
                    Background = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromArgb(0x66, 0, 0, 0)),
                    Owner = main,
                    WindowStartupLocation = System.Windows.WindowStartupLocation.Manual,
                };
                if (main.WindowState == System.Windows.WindowState.Maximized)
                {
                    mask.WindowState = System.Windows.WindowState.Maximized;
                }
                else
                {
                    mask.Left = main.Left; mask.Top = main.Top; mask.Width = main.ActualWidth; mask.Height = main.ActualHeight;
                }
                mask.Show();
                window.Owner = mask;
            }
            try
            {
                if (window.WindowStartupLocation == System.Windows.WindowStartupLocation.Manual && double.IsNaN(window.Left) && window.Owner != null)
                    window.WindowStartupLocation = System.Windows.WindowStartupLocation.CenterOwner;
                return window.ShowDialog() == true;
            }
            finally
            {
                mask?.Close();
            }
        }

        /// <summary>Shows the WPF window modally over the main window, without a mask.</summary>
        public static bool ShowDialogWithoutBg(System.Windows.Window window)
        {
            var main = System.Windows.Application.Current?.MainWindow;
            if (main != null && main != window && main.IsVisible) window.Owner = main;
            return window.ShowDialog() == true;
        }

        /// <summary>Shows the form modally over a dimmed mask that covers the owner window (a window of another process, e.g. the bidder).</summary>
        public static DialogResult ShowDialogWithBg(Form form, IntPtr owner)
        {
            using (var mask = NewMask("frmDialogBg"))
            {
                var rect = owner == IntPtr.Zero ? new WinAPIHelper.RECT() : WinAPIHelper.GetWindowRect(owner);
                var bounds = rect.Right > rect.Left && rect.Bottom > rect.Top
                    ? new System.Drawing.Rectangle(rect.Left, rect.Top, rect.Right - rect.Left, rect.Bottom - rect.Top)
                    : Screen.PrimaryScreen.Bounds;
                mask.Bounds = bounds;
                mask.Show();
                form.StartPosition = FormStartPosition.CenterParent;
                return form.ShowDialog(mask);
            }
        }

        /// <summary>
        /// Shows the form modally over a mask of this (service) process. The mask is titled "frmProcessServiceBg": the
        /// service's window hook (057 GlobalHelper) sizes it to the parent program's window.
        /// </summary>
        public static DialogResult ShowFormDialogWithProcessBg(Form form)
        {
            using (var mask = NewMask("frmProcessServiceBg"))
            {
                mask.Bounds = Screen.PrimaryScreen.WorkingArea;
                mask.Show();
                form.StartPosition = FormStartPosition.CenterParent;
                return form.ShowDialog(mask);
            }
        }

        private static Form NewMask(string title)
        {
            return new Form
            {
                Text = title,
                FormBorderStyle = FormBorderStyle.None,
                ShowInTaskbar = false,
                StartPosition = FormStartPosition.Manual,
                BackColor = System.Drawing.Color.Black,
                Opacity = 0.4,
            };
        }
    }

    /// <summary>A failure the user is meant to read (shown as it is, without technical detail).</summary>
    public class G7Exception : Exception
    {
        public G7Exception(string message) : base(message) { }
        public G7Exception(string message, Exception innerException) : base(message, innerException) { }
    }

    /// <summary>A file or package does not match what the template / reader expects.</summary>
    public class GMatchException : G7Exception
    {
        public GMatchException(string message) : base(message) { }
        public GMatchException(string message, Exception innerException) : base(message, innerException) { }
    }

    /// <summary>Merging PDFs failed on one file (MergePath).</summary>
    public class G7MergePdfException : Exception
    {
        public G7MergePdfException(string mergePath, string message, Exception innerException = null)
            : base(message, innerException)
        {
            MergePath = mergePath;
        }

        /// <summary>The file that could not be merged.</summary>
        public string MergePath { get; private set; }
    }

    /// <summary>A remote service could not be reached.</summary>
    public class NetworkException : Exception
    {
        public NetworkException(string message) : base(message) { }
        public NetworkException(string message, Exception innerException) : base(message, innerException) { }
    }
}

namespace TORVIVO
{
    using System;
    using System.Collections.Generic;
    using TORVIVO.Framework;

    /// <summary>Exception helpers (part of the TypeExtension class in namespace TORVIVO, see Conversions.cs).</summary>
    public static partial class TypeExtension
    {
        /// <summary>The message of the exception and of all its inner exceptions, in order, each once.</summary>
        public static string Message(this Exception ex)
        {
            if (ex == null) return string.Empty;
            var messages = new List<string>();
            Collect(ex, messages);
            return string.Join(" -> ", messages);
        }

        private static void Collect(Exception ex, List<string> messages)
        {
            if (ex == null) return;
            if (!string.IsNullOrEmpty(ex.Message) && !messages.Contains(ex.Message)) messages.Add(ex.Message);
            var agg = ex as AggregateException;
            if (agg != null)
            {
                foreach (var inner in agg.InnerExceptions) Collect(inner, messages);
            }
            else
            {
                Collect(ex.InnerException, messages);
            }
        }

        /// <summary>Logs the exception and shows it to the user.</summary>
        public static void LogAndShow(this Exception ex, string message = null)
        {
            ServiceManager.LogAndShow(message, ex);
        }
    }
}
