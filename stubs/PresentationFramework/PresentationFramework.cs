// Stand-in for WPF's PresentationFramework under Mono, which has no WPF (on Windows the real assembly is taken from
// the GAC). No application runs under Mono: Application.Current is null, so the framework's GApplication.Invoke runs
// the work directly, as it does off the UI thread. The control classes are the base and field types of the parts'
// views and windows, so those classes load when code lists an assembly's types (ValidateHelper, page routing);
// nothing is drawn. A view keeps its DataContext; compiled XAML's LoadComponent reads nothing. The window members are
// those the framework's window code names (ServiceManager.CreateWindow, GMessageHelper.ShowDialogWithBg and its
// dimmed mask), which Mono compiles whole. A plain stand-in that lets the project's dialogs run: a window's ShowDialog
// draws nothing, it raises Loaded; a window with a model of its own (a DataContext other than itself, as
// ServiceManager.CreateWindow makes them) waits until it is closed (Close, or DialogResult set, e.g. by the page the
// model holds, through geb7.window, or by the model, from any thread); any other, which nothing here can close, is
// closed at once unanswered (DialogResult null, as its close button would). A window raises Closed once when it
// closes. Then ShowDialog raises Unloaded and returns the DialogResult.
using System.Threading;

namespace System.Windows
{
    public enum ShutdownMode { OnLastWindowClose, OnMainWindowClose, OnExplicitShutdown }

    public class StartupEventArgs : EventArgs
    {
        public string[] Args { get; } = new string[0];
    }

    public enum WindowStartupLocation { Manual, CenterScreen, CenterOwner }
    public enum WindowStyle { None, SingleBorderWindow, ThreeDBorderWindow, ToolWindow }
    public enum WindowState { Normal, Minimized, Maximized }
    public enum ResizeMode { NoResize, CanMinimize, CanResize, CanResizeWithGrip }

    public class FrameworkElement : UIElement
    {
        public object DataContext { get; set; }
        public string Name { get; set; } = "";
        public double Width { get; set; } = double.NaN;
        public double Height { get; set; } = double.NaN;
        public double ActualWidth { get { return 0; } }
        public double ActualHeight { get { return 0; } }
        public event RoutedEventHandler Loaded;
        public event RoutedEventHandler Unloaded;

        internal void Raise(bool loaded)
        {
            (loaded ? Loaded : Unloaded)?.Invoke(this, new RoutedEventArgs());
        }
    }

    /// <summary>No window is shown under Mono: Show draws nothing, activating one (041's signing mask) does nothing.</summary>
    public class Window : Controls.ContentControl
    {
        private readonly ManualResetEvent closed = new ManualResetEvent(false);
        private bool? dialogResult;
        private int isClosed;
        public string Title { get; set; }
        public SizeToContent SizeToContent { get; set; }
        public WindowStartupLocation WindowStartupLocation { get; set; }
        public WindowStyle WindowStyle { get; set; }
        public WindowState WindowState { get; set; }
        public ResizeMode ResizeMode { get; set; }
        public bool AllowsTransparency { get; set; }
        public bool ShowInTaskbar { get; set; }
        public double Left { get; set; } = double.NaN;
        public double Top { get; set; } = double.NaN;
        public Window Owner { get; set; }
        public bool? DialogResult { get { return dialogResult; } set { dialogResult = value; Close(); } }
        public void Show() { }
        /// <summary>Raised once, when the window closes (also one closed unanswered).</summary>
        public event EventHandler Closed;
        public void Close()
        {
            if (Interlocked.Exchange(ref isClosed, 1) == 0) { closed.Set(); Closed?.Invoke(this, EventArgs.Empty); }
        }
        public bool Activate() { return true; }

        public bool? ShowDialog()
        {
            Raise(true);
            if (DataContext == null || DataContext == this) DialogResult = null;
            closed.WaitOne();
            Raise(false);
            return dialogResult;
        }
    }

    public class Application : Threading.DispatcherObject
    {
        public static Application Current { get { return null; } }
        public Window MainWindow { get; set; }
        public ShutdownMode ShutdownMode { get; set; }
        protected virtual void OnStartup(StartupEventArgs e) { }
        public static void LoadComponent(object component, Uri resourceLocator) { }
    }
}

namespace System.Windows.Controls
{
    public class Control : FrameworkElement
    {
        public Media.Brush Background { get; set; }
    }
    /// <summary>The content is kept (041's chapter page empties its PDF viewer before an import), not drawn.</summary>
    public class ContentControl : Control
    {
        public object Content { get; set; }
    }
    public class UserControl : ContentControl { }
    public class Decorator : FrameworkElement { }
    public class Border : Decorator { }
    public class Panel : FrameworkElement { }
    public class StackPanel : Panel { }
    public class Grid : Panel { }
    public class Image : FrameworkElement { }
    public class TextBlock : FrameworkElement { }
    public class TextBox : Control { }
    public class Label : ContentControl { }
    public class ItemsControl : Control { }
    public class ComboBox : ItemsControl { }
    public class DataGrid : ItemsControl { }
    public class Button : ContentControl { }
    public class CheckBox : ContentControl { }
    public class WebBrowser : FrameworkElement { }
}

namespace System.Windows.Controls.Primitives
{
    public class Popup : FrameworkElement { }
}

namespace System.Windows.Markup
{
    public interface IStyleConnector
    {
        void Connect(int connectionId, object target);
    }
}
