using System;
using System.Diagnostics;
using System.Linq;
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
    public static class G7ProgressBarTasker
    {
        /// <summary>
        /// Starts <paramref name="action"/> on a worker task with a fresh progress bar and returns that task.
        /// An exception the work lets out ends the work; it is written to the log (and shown where a UI
        /// runs), it does not fault the returned task, so <c>ContinueWith</c>/<c>Wait</c> go on normally.
        /// Where a WPF application runs, a progress window titled after <paramref name="kind"/> shows the bar:
        /// <paramref name="showDialog"/> true blocks the main window while the work runs, false leaves it usable;
        /// the window appears only if the work still runs after <paramref name="delay"/> milliseconds.
        /// </summary>
        public static Task Start(ProgressAction action, string kind = "", bool showDialog = false, int delay = 0)
        {
            if (action == null) throw new ArgumentNullException(nameof(action));
            var bar = new G7ProgressBar(kind);
            var task = new Task(() =>
            {
                try
                {
                    action(bar);
                }
                catch (Exception ex)
                {
                    Trace.TraceError("{0}: {1}", kind, ex);
                }
                finally
                {
                    bar.Finish();
                }
            }, TaskCreationOptions.LongRunning);
            if (ProgressUi.Available)
            {
                try { ProgressUi.Attach(bar, showDialog, delay); }
                catch (Exception ex) { Trace.TraceError("progress window: {0}", ex); }
            }
            task.Start(TaskScheduler.Default);
            return task;
        }
    }

    /// <summary>Runs an action on its own thread.</summary>
    public static class GTasker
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
                    Trace.TraceError("GTasker: {0}", ex);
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

        internal static void Attach(G7ProgressBar bar, bool showDialog, int delay)
        {
            var dispatcher = System.Windows.Application.Current.Dispatcher;
            dispatcher.BeginInvoke(new Action(() =>
            {
                if (delay <= 0) { Show(bar, showDialog); return; }
                var timer = new System.Windows.Threading.DispatcherTimer(System.Windows.Threading.DispatcherPriority.Normal, dispatcher);
                timer.Interval = TimeSpan.FromMilliseconds(delay);
                timer.Tick += (s, e) => { timer.Stop(); Show(bar, showDialog); };
                timer.Start();
            }));
        }

        private static void Show(G7ProgressBar bar, bool showDialog)
        {
            if (bar.Finished) return;
            var app = System.Windows.Application.Current;
            var progress = new System.Windows.Controls.ProgressBar { Minimum = 0, Maximum = 100, Height = 18, Margin = new System.Windows.Thickness(16, 8, 16, 8) };
            var text = new System.Windows.Controls.TextBlock { Margin = new System.Windows.Thickness(16, 12, 16, 0), TextTrimming = System.Windows.TextTrimming.CharacterEllipsis };
            var panel = new System.Windows.Controls.StackPanel();
            panel.Children.Add(text);
            panel.Children.Add(progress);
            var window = new System.Windows.Window
            {
                Title = Title(bar.Kind),
                Content = panel,
                Width = 420,
                SizeToContent = System.Windows.SizeToContent.Height,
                ResizeMode = System.Windows.ResizeMode.NoResize,
                WindowStyle = System.Windows.WindowStyle.ToolWindow,
                ShowInTaskbar = false,
                Topmost = true,
                WindowStartupLocation = System.Windows.WindowStartupLocation.CenterScreen
            };
            var owner = app.MainWindow;
            if (owner != null && owner != window && owner.IsVisible)
            {
                window.Owner = owner;
                window.WindowStartupLocation = System.Windows.WindowStartupLocation.CenterOwner;
            }
            bool closed = false;
            Action refresh = () =>
            {
                if (closed) return;
                if (bar.Finished)
                {
                    closed = true;
                    if (showDialog && window.Owner != null) window.Owner.IsEnabled = true;
                    window.Close();
                    return;
                }
                progress.Value = bar.Percent;
                text.Text = bar.Text ?? "";
            };
            bar.Changed += () => window.Dispatcher.BeginInvoke(refresh);
            if (showDialog && window.Owner != null) window.Owner.IsEnabled = false;
            refresh();
            if (!closed) window.Show();
        }
    }
}
