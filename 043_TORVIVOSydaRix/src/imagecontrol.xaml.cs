/*
 * Displays the image at a file path by loading it with System.Drawing, turning it into a GDI
 * bitmap handle and building a WPF BitmapSource for img_Attach from that handle. If the file does
 * not exist, the image is left empty.
 */
using System;
using System.IO;
using System.Runtime.InteropServices;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Interop;
using System.Windows.Media;
using System.Windows.Media.Imaging;

namespace TORVIVO.SydaRix
{
    /// <summary>
    /// ImageControl.xaml 的交互逻辑
    /// </summary>
    public partial class ImageControl : UserControl
    {
        /// <summary>
        /// GetHbitmap allocates a GDI object that the garbage collector does not release, and this
        /// import frees it.
        /// </summary>
        [DllImport("gdi32.dll")]
        [return: MarshalAs(UnmanagedType.Bool)]
        private static extern bool DeleteObject(IntPtr hObject);

        public ImageControl(string filepath)
        {
            InitializeComponent();

            if (File.Exists(filepath))
            {
                using (var tempbbg = new System.Drawing.Bitmap(filepath))
                {
                    IntPtr hBitmap = tempbbg.GetHbitmap();
                    try
                    {
                        img_Attach.Source = Imaging.CreateBitmapSourceFromHBitmap(
                                               hBitmap,
                                               IntPtr.Zero,
                                               Int32Rect.Empty,
                                               BitmapSizeOptions.FromEmptyOptions());
                    }
                    finally
                    {
                        // This runs in finally, so the handle is freed even when the conversion
                        // throws.
                        DeleteObject(hBitmap);
                    }
                }
            }
        }
    }
}
