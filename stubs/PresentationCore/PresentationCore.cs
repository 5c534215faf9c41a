// Stand-in for WPF's PresentationCore under Mono, which has no WPF (on Windows the real assembly is taken from the
// GAC): the types the parts' classes hold in fields or take in the handlers they override (041's pay dialog
// frmPaySort), so those classes load; nothing is drawn.

namespace System.Windows
{
    public enum Visibility : byte { Visible, Hidden, Collapsed }
}

namespace System.Windows.Media
{
    public abstract class ImageSource : DependencyObject { }
}

namespace System.Windows.Input
{
    public class MouseButtonEventArgs : EventArgs { }
}
