// Stand-in for MahApps.Metro (MetroWindow, the XAML namespace http://metro.mahapps.com/winfx/xaml/controls and
// the Dialogs namespace): a plain WPF Window carries what the parts' windows use.
using System.Windows;
using System.Windows.Markup;

[assembly: XmlnsDefinition("http://metro.mahapps.com/winfx/xaml/controls", "MahApps.Metro.Controls")]
[assembly: XmlnsPrefix("http://metro.mahapps.com/winfx/xaml/controls", "Controls")]

namespace MahApps.Metro.Controls
{
    /// <summary>The Metro-styled window: here a plain Window.</summary>
    public class MetroWindow : Window
    {
    }
}

namespace MahApps.Metro.Controls.Dialogs
{
    /// <summary>The Metro in-window dialogs; the parts only import the namespace.</summary>
    public static class DialogManager
    {
    }
}
