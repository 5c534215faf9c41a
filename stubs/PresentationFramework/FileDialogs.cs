// Stand-in for WPF's PresentationFramework under Mono (see PresentationFramework.cs): the file pickers the parts show
// (Microsoft.Win32.OpenFileDialog: a chapter's or a material's file, a batch import's file; SaveFileDialog: where an
// export is written), carried by the WinForms ones as stubs/WindowsAPICodePack carries the folder picker.
using Forms = System.Windows.Forms;

namespace Microsoft.Win32
{
    public abstract class CommonDialog
    {
        /// <summary>True when the user picked, false when cancelled.</summary>
        public bool? ShowDialog()
        {
            return RunDialog();
        }

        protected abstract bool RunDialog();
    }

    public abstract class FileDialog : CommonDialog
    {
        public string FileName { get; set; } = "";
        public string[] FileNames { get; private set; } = new string[0];
        public string Filter { get; set; }
        public string InitialDirectory { get; set; }
        public string Title { get; set; }
        public bool ValidateNames { get; set; } = true;

        internal abstract Forms.FileDialog Create();

        protected override bool RunDialog()
        {
            using (var dlg = Create())
            {
                dlg.Filter = Filter ?? "";
                // Mono's picker refuses every pick while the folder it starts in (the last one used, else the Desktop) is missing.
                dlg.InitialDirectory = string.IsNullOrEmpty(InitialDirectory) ? System.Environment.CurrentDirectory : InitialDirectory;
                dlg.Title = Title ?? "";
                dlg.FileName = FileName ?? "";
                dlg.ValidateNames = ValidateNames;
                if (dlg.ShowDialog() != Forms.DialogResult.OK) return false;
                FileName = dlg.FileName;
                FileNames = dlg.FileNames;
                return true;
            }
        }
    }

    public sealed class OpenFileDialog : FileDialog
    {
        public bool Multiselect { get; set; }

        internal override Forms.FileDialog Create()
        {
            return new Forms.OpenFileDialog { Multiselect = Multiselect };
        }
    }

    public sealed class SaveFileDialog : FileDialog
    {
        internal override Forms.FileDialog Create()
        {
            return new Forms.SaveFileDialog();
        }
    }
}
