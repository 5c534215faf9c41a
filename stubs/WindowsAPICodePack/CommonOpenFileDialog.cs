// Stand-in for Microsoft.WindowsAPICodePack.Dialogs (CommonOpenFileDialog, CommonFileDialogResult): the Vista
// shell folder/file picker is carried by the WinForms FolderBrowserDialog / OpenFileDialog.
using System;
using System.Windows;
using System.Windows.Interop;
using Forms = System.Windows.Forms;

namespace Microsoft.WindowsAPICodePack.Dialogs
{
    public enum CommonFileDialogResult
    {
        None = 0,
        Ok = 1,
        Cancel = 2
    }

    public class CommonOpenFileDialog
    {
        public string Title { get; set; }
        public string InitialDirectory { get; set; }
        /// <summary>True picks a folder, false a file.</summary>
        public bool IsFolderPicker { get; set; }
        /// <summary>The chosen folder or file.</summary>
        public string FileName { get; private set; }

        public CommonFileDialogResult ShowDialog()
        {
            return Show(null);
        }

        public CommonFileDialogResult ShowDialog(Window owner)
        {
            // Mono has no WPF interop helper (and no WPF window to own the dialog): only an owner needs it, in a method of its own.
            return Show(owner == null ? null : Owner(owner));
        }

        private static Forms.IWin32Window Owner(Window owner)
        {
            var handle = new WindowInteropHelper(owner).Handle;
            return handle == IntPtr.Zero ? null : new OwnerHandle(handle);
        }

        private CommonFileDialogResult Show(Forms.IWin32Window owner)
        {
            if (IsFolderPicker)
            {
                using (var dlg = new Forms.FolderBrowserDialog { Description = Title, SelectedPath = InitialDirectory ?? "" })
                {
                    if (dlg.ShowDialog(owner) != Forms.DialogResult.OK) return CommonFileDialogResult.Cancel;
                    FileName = dlg.SelectedPath;
                }
            }
            else
            {
                using (var dlg = new Forms.OpenFileDialog { Title = Title, InitialDirectory = InitialDirectory ?? "" })
                {
                    if (dlg.ShowDialog(owner) != Forms.DialogResult.OK) return CommonFileDialogResult.Cancel;
                    FileName = dlg.FileName;
                }
            }
            return CommonFileDialogResult.Ok;
        }

        private class OwnerHandle : Forms.IWin32Window
        {
            public OwnerHandle(IntPtr handle) { Handle = handle; }
            public IntPtr Handle { get; }
        }
    }
}
