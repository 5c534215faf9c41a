// Stand-in for WPF's PresentationFramework under Mono, which has no WPF (on Windows the real assembly is taken from
// the GAC). No application runs under Mono: Application.Current is null, so the framework's GApplication.Invoke runs
// the work directly, as it does off the UI thread. The control classes are the base and field types of the parts'
// views and windows, so those classes load when code lists an assembly's types (ValidateHelper, page routing);
// nothing is drawn.

namespace System.Windows
{
    public enum ShutdownMode { OnLastWindowClose, OnMainWindowClose, OnExplicitShutdown }

    public class StartupEventArgs : EventArgs
    {
        public string[] Args { get; } = new string[0];
    }

    public class FrameworkElement : DependencyObject { }

    /// <summary>No window is shown under Mono: closing and activating one (041's signing mask) do nothing.</summary>
    public class Window : Controls.ContentControl
    {
        public void Close() { }
        public bool Activate() { return true; }
    }

    public class Application : Threading.DispatcherObject
    {
        public static Application Current { get { return null; } }
        public Window MainWindow { get; set; }
        public ShutdownMode ShutdownMode { get; set; }
        protected virtual void OnStartup(StartupEventArgs e) { }
    }
}

namespace System.Windows.Controls
{
    public class Control : FrameworkElement { }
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
