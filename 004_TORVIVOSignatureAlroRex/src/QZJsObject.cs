using System;
using System.IO;
using System.Text;
using TORVIVO.Framework;

namespace TORVIVO.Signature.AlroRex
{
    /// <summary>
    /// The object the H5 signing page (http://geb8sign/index.html) calls as "g7": it hands the page the file named in its
    /// URL (geb8sign/file/&lt;hex of the ANSI path&gt;), takes the signed file back into the source (keeping the unsigned
    /// copy for re-signing), and tells the window when the signatures changed or the page must reload.
    /// </summary>
    public class QZJsObject
    {
        private readonly string root;

        public object locker = new object();
        public string CurrentSourceFile { get; set; }
        public string UnsignedSourceFile { get; set; }
        public bool IsEnableSignature { get; set; }
        /// <summary>True from the page's start of a signature until the signed file is saved.</summary>
        public bool IsSignatureChanging { get; private set; }

        public event Action DoReload;
        public event Action<string> SignatureChanged;

        /// <param name="root">the driver's folder (the H5 page's files are under geb8sign there)</param>
        public QZJsObject(string root)
        {
            this.root = root;
        }

        /// <summary>Starts a session for the next file: no signature is under way.</summary>
        public void startservice()
        {
            IsSignatureChanging = false;
        }

        /// <summary>The file behind geb8sign/file/&lt;hex&gt;, as Base64.</summary>
        public string getFile(string hex)
        {
            var bytes = new byte[hex.Length / 2];
            for (int i = 0; i < bytes.Length; i++) bytes[i] = Convert.ToByte(hex.Substring(i * 2, 2), 16);
            return Convert.ToBase64String(File.ReadAllBytes(Encoding.Default.GetString(bytes)));
        }

        public bool isEnableSignature()
        {
            return IsEnableSignature;
        }

        public void beginSign()
        {
            IsSignatureChanging = true;
        }

        /// <summary>Writes the signed file (Base64) over the source; the first time keeps the unsigned copy.</summary>
        public void saveFile(string base64)
        {
            string file;
            lock (locker)
            {
                file = CurrentSourceFile;
                if (!File.Exists(UnsignedSourceFile)) GFileHelper.FileCopy(file, UnsignedSourceFile);
                File.WriteAllBytes(file, Convert.FromBase64String(base64));
                IsSignatureChanging = false;
            }
            SignatureChanged?.Invoke(file);
        }

        /// <summary>Puts the unsigned copy back and reloads the page.</summary>
        public void reSign()
        {
            lock (locker)
            {
                if (!File.Exists(UnsignedSourceFile)) throw new G7Exception("当前节点文件不支持清除签章，请重新导入文件");
                GFileHelper.FileCopy(UnsignedSourceFile, CurrentSourceFile);
            }
            SignatureChanged?.Invoke(CurrentSourceFile);
            DoReload?.Invoke();
        }
    }
}
