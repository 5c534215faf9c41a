// Stand-in for WPF's PresentationCore under Mono, which has no WPF (on Windows the real assembly is taken from the
// GAC): the types the parts' classes hold in fields or take in the handlers they override (041's pay dialog
// frmPaySort), so those classes load; the Loaded/Unloaded events the views hook; and what the framework's window code
// names (ServiceManager.CreateWindow, GMessageHelper.ShowDialogWithBg and its dimmed mask). Nothing is drawn, so no
// element is visible.

namespace System.Windows
{
    public enum Visibility : byte { Visible, Hidden, Collapsed }

    public enum SizeToContent { Manual, Width, Height, WidthAndHeight }

    public class UIElement : DependencyObject
    {
        public bool IsVisible { get { return false; } }
    }

    public class RoutedEventArgs : EventArgs { }

    public delegate void RoutedEventHandler(object sender, RoutedEventArgs e);
}

namespace System.Windows.Media
{
    public abstract class ImageSource : DependencyObject { }

    public struct Color
    {
        public byte A { get; set; }
        public byte R { get; set; }
        public byte G { get; set; }
        public byte B { get; set; }

        public static Color FromArgb(byte a, byte r, byte g, byte b)
        {
            return new Color { A = a, R = r, G = g, B = b };
        }
    }

    public abstract class Brush : DependencyObject { }

    public class SolidColorBrush : Brush
    {
        public SolidColorBrush(Color color) { Color = color; }
        public Color Color { get; }
    }
}

namespace System.Windows.Input
{
    public class MouseButtonEventArgs : EventArgs { }
}
