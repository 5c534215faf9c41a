// Stand-in for WPF's WindowsFormsIntegration under Mono, which has no WPF (on Windows the real assembly is taken from
// the GAC): the WinForms host the parts' views hold in fields, so those classes load; nothing is shown.

namespace System.Windows.Forms.Integration
{
    public class WindowsFormsHost : System.Windows.FrameworkElement { }
}
