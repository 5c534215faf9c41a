using System;
using System.Linq;
using System.Runtime.ExceptionServices;
using System.Threading;
using System.Threading.Tasks;

namespace TORVIVO.Framework
{
    /// <summary>The work run by <see cref="G7ProgressBarTasker.Start"/>; it reports through the bar it is given.</summary>
    public delegate void ProgressAction(G7ProgressBar pbar);

    /// <summary>
    /// The progress of one piece of work: a percentage (0..100) and the text of the current step.
    /// The work sets it from its own thread; a progress window, where a WPF application runs, shows it.
    /// </summary>
    public class G7ProgressBar
    {
        private readonly object _lock = new object();
        private int _percent;
        private string _text;

        internal G7ProgressBar(string kind)
        {
            Kind = kind ?? "";
        }

        /// <summary>The kind of work given to the tasker ("Solution", "Download", "Import", "Signature" ...).</summary>
        internal string Kind { get; private set; }

        /// <summary>Text of the current step.</summary>
        internal string Text { get { lock (_lock) return _text; } }

        /// <summary>True once the work has ended.</summary>
        internal bool Finished { get; private set; }

        /// <summary>Raised (on the worker's thread) after the percentage or the text changed, and when the work ended.</summary>
        internal event Action Changed;

        /// <summary>The percentage, kept within 0..100.</summary>
        public int Percent
        {
            get { lock (_lock) return _percent; }
            set
            {
                lock (_lock) _percent = Math.Max(0, Math.Min(100, value));
                Changed?.Invoke();
            }
        }

        /// <summary>Sets the percentage and, when given, the text of the current step (a null text keeps the last one).</summary>
        public void SetPercent(double percent, string text = null)
        {
            lock (_lock)
            {
                _percent = (int)Math.Max(0, Math.Min(100, Math.Round(percent)));
                if (text != null) _text = text;
            }
            Changed?.Invoke();
        }

        internal void Finish()
        {
            Finished = true;
            Changed?.Invoke();
        }
    }

    /// <summary>Runs work on a worker task and shows its progress.</summary>
    public static partial class G7ProgressBarTasker
    {
        /// <summary>
        /// Runs <paramref name="action"/> on a worker task with a fresh progress bar and returns that task.
        /// <paramref name="isAsync"/> true: returns at once; an exception the work lets out ends the work and is
        /// written to the log (and shown where a WPF application runs), the returned task still completes normally (so <c>ContinueWith</c>/<c>Wait</c> go on).
        /// false: returns when the work has ended (a WPF caller on the UI thread keeps the UI painting meanwhile,
        /// with the main window disabled), and an exception of the work is thrown on to the caller.
        /// Where a WPF application runs, a progress window titled after <paramref name="kind"/> shows the bar
        /// once the work has run <paramref name="delay"/> milliseconds.
        /// </summary>
        public static Task Start(ProgressAction action, string kind = "", bool isAsync = true, int delay = 0)
        {
            if (action == null) throw new ArgumentNullException(nameof(action));
            var bar = new G7ProgressBar(kind);
            Exception failure = null;
            bool ui = ProgressUi.Available;
            var task = new Task(() =>
            {
                try
                {
                    action(bar);
                }
                catch (Exception ex)
                {
                    failure = ex;
                    if (isAsync)
                    {
                        // Nobody waits for an async run: the failure goes to the log, and to the user where a UI runs.
                        if (ui) ServiceManager.LogAndShow(ex);
                        else ServiceManager.LogError(kind, ex);
                    }
                }
                finally
                {
                    bar.Finish();
                }
            }, TaskCreationOptions.LongRunning);
            if (ui)
            {
                try { ProgressUi.Attach(bar, !isAsync, delay); }
                catch (Exception ex) { ServiceManager.LogError("progress window", ex); ui = false; }
            }
            task.Start(TaskScheduler.Default);
            if (isAsync) return task;

            bool waited = false;
            if (ui)
            {
                try { waited = ProgressUi.WaitPumping(task); }
                catch (Exception ex) { ServiceManager.LogError("progress wait", ex); }
            }
            if (!waited) task.Wait();
            if (failure != null) ExceptionDispatchInfo.Capture(failure).Throw();
            return task;
        }
    }

    /// <summary>Runs an action on its own thread.</summary>
    public static partial class GTasker
    {
        /// <summary>
        /// Runs <paramref name="action"/> on a new thread and returns at once. <paramref name="isBackground"/>
        /// false makes a foreground thread, which the process waits for on exit (e.g. a save in progress).
        /// An exception the action lets out is written to the log; it does not end the process.
        /// </summary>
        public static void Run(Action action, bool isBackground = true)
        {
            if (action == null) throw new ArgumentNullException(nameof(action));
            var thread = new Thread(() =>
            {
                try
                {
                    action();
                }
                catch (Exception ex)
                {
                    ServiceManager.LogError(ex);
                }
            });
            thread.IsBackground = isBackground;
            thread.SetApartmentState(ApartmentState.STA);
            thread.Start();
        }
    }

    /// <summary>
    /// The WPF progress window. Kept in its own class, so the WPF assemblies are only touched where a WPF
    /// application runs (they do not exist under Mono, where the bar works without a window).
    /// </summary>
    internal static class ProgressUi
    {
        internal static bool Available
        {
            get
            {
                if (!AppDomain.CurrentDomain.GetAssemblies().Any(a => a.GetName().Name == "PresentationFramework")) return false;
                try { return HasApplication(); }
                catch { return false; }
            }
        }

        private static bool HasApplication()
        {
            return System.Windows.Application.Current != null && System.Windows.Application.Current.Dispatcher != null;
        }

        internal static string Title(string kind)
        {
            switch (kind)
            {
                case "Solution": return "正在打开工程";
                case "Download": return "正在下载";
                case "Import": return "正在导入";
                case "ImportBQ": return "正在导入清单";
                case "Issuance": return "正在生成投标文件";
                case "Signature": return "正在签章";
                case "AutoSignature": return "正在自动签章";
                case "Edit": return "正在编辑";
                default: return "请稍候";
            }
        }

        /// <summary>On the UI thread: waits for <paramref name="task"/> while the dispatcher keeps running; false elsewhere (the caller then just waits).</summary>
        internal static bool WaitPumping(Task task)
        {
            var dispatcher = System.Windows.Application.Current.Dispatcher;
            if (!dispatcher.CheckAccess()) return false;
            var frame = new System.Windows.Threading.DispatcherFrame();
            task.ContinueWith(t => frame.Continue = false, TaskScheduler.Default);
            System.Windows.Threading.Dispatcher.PushFrame(frame);
            return true;
        }

        /// <summary>
        /// Shows the bar in a progress window (after <paramref name="delay"/> ms, if the work still runs) and closes it
        /// when the work ends; <paramref name="modal"/> disables the main window for the whole run.
        /// </summary>
        internal static void Attach(G7ProgressBar bar, bool modal, int delay)
        {
            var dispatcher = System.Windows.Application.Current.Dispatcher;
            dispatcher.BeginInvoke(new Action(() =>
            {
                var owner = System.Windows.Application.Current.MainWindow;
                if (owner != null && !owner.IsVisible) owner = null;
                System.Windows.Window window = null;
                bool ended = false;
                Action refresh = () =>
                {
                    if (ended) return;
                    if (bar.Finished)
                    {
                        ended = true;
                        if (modal && owner != null) owner.IsEnabled = true;
                        window?.Close();
                        return;
                    }
                    if (window == null) return;
                    var panel = (System.Windows.Controls.StackPanel)window.Content;
                    ((System.Windows.Controls.TextBlock)panel.Children[0]).Text = bar.Text ?? "";
                    ((System.Windows.Controls.ProgressBar)panel.Children[1]).Value = bar.Percent;
                };
                Action show = () =>
                {
                    if (ended || bar.Finished) { refresh(); return; }
                    window = Create(bar.Kind, owner);
                    refresh();
                    window.Show();
                };
                if (modal && owner != null) owner.IsEnabled = false;
                bar.Changed += () => dispatcher.BeginInvoke(refresh);
                if (delay <= 0) { show(); return; }
                var timer = new System.Windows.Threading.DispatcherTimer(System.Windows.Threading.DispatcherPriority.Normal, dispatcher);
                timer.Interval = TimeSpan.FromMilliseconds(delay);
                timer.Tick += (s, e) => { timer.Stop(); show(); };
                timer.Start();
                refresh();
            }));
        }

        private static System.Windows.Window Create(string kind, System.Windows.Window owner)
        {
            var panel = new System.Windows.Controls.StackPanel();
            panel.Children.Add(new System.Windows.Controls.TextBlock { Margin = new System.Windows.Thickness(16, 12, 16, 0), TextTrimming = System.Windows.TextTrimming.CharacterEllipsis });
            panel.Children.Add(new System.Windows.Controls.ProgressBar { Minimum = 0, Maximum = 100, Height = 18, Margin = new System.Windows.Thickness(16, 8, 16, 12) });
            var window = new System.Windows.Window
            {
                Title = Title(kind),
                Content = panel,
                Width = 420,
                SizeToContent = System.Windows.SizeToContent.Height,
                ResizeMode = System.Windows.ResizeMode.NoResize,
                WindowStyle = System.Windows.WindowStyle.ToolWindow,
                ShowInTaskbar = false,
                Topmost = true,
                WindowStartupLocation = System.Windows.WindowStartupLocation.CenterScreen
            };
            if (owner != null)
            {
                window.Owner = owner;
                window.WindowStartupLocation = System.Windows.WindowStartupLocation.CenterOwner;
            }
            return window;
        }
    }
}
