/*
 * Hosts a PDF signing ActiveX control in a borderless form and wraps its calls for opening,
 * closing, printing, PIN checks, reading seals and stamping at given positions. A background
 * thread polls the control's current file every 50 ms and stores a fingerprint of its path and
 * file metadata in SignatureTicks, so other code can detect when the open document changes.
 * AddSignatureToFile swaps the control over to another file for stamping and then reopens whatever
 * was open before. The switch button closes the document, runs a selection dialog on PDFFile, and
 * reopens it according to the dialog result.
 */
using TORVIVO.Framework;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Threading;
using System.Windows.Forms;
using TORVIVO.Signature.MelneRex;

namespace TORVIVO.Signature.JiangSuAlvorio2MobileCA
{
    public partial class frmSignature : Form
    {
        private Thread tCalcSignatureThread;//增加一个线程检查，检查网页内的盖章是否有变化

        private string CLicense = "YOUR_LICENSE_KEY";

        public frmSignature()
        {
            InitializeComponent();
            // The license is added right after InitializeComponent and before any toolbar calls,
            // so the control is configured before it is shown.
            axActiveX1.AddLicense(this.CLicense);        //增加license
            //========屏蔽不需要显示的按钮==========
            axActiveX1.ShowToolBarButton(0, false);
            axActiveX1.ShowToolBarButton(1, false);
            axActiveX1.ShowToolBarButton(2, false);
            axActiveX1.ShowToolBarButton(3, true);
            axActiveX1.ShowToolBarButton(5, false);
            axActiveX1.ShowToolBarButton(6, false);
            axActiveX1.ShowToolBarButton(7, false);
            axActiveX1.ShowToolBarButton(8, false);
            axActiveX1.ShowToolBarButton(13, false);
            axActiveX1.ShowToolBarButton(14, false);
            axActiveX1.ShowToolBarButton(16, false);
            axActiveX1.ShowToolBarButton(17, false);
            //=========放开需要显示隐藏的按钮=========
            axActiveX1.ShowToolBarButton(18, true);
            axActiveX1.ShowToolBarButton(19, true);
            axActiveX1.ShowToolBarButton(21, true);
            axActiveX1.ShowToolBarButton(22, true);
            axActiveX1.ShowToolBarButton(23, true);
            axActiveX1.ShowToolBarButton(25, true);
            axActiveX1.ShowToolBarButton(26, true);
            axActiveX1.ShowToolBarButton(28, false);
            axActiveX1.ShowToolBarButton(29, false);
            axActiveX1.ShowToolBarButton(30, false);
            axActiveX1.ShowToolBarButton(31, false);
            axActiveX1.ShowToolBarButton(35, false);
            axActiveX1.ShowToolBarButton(36, true);
            axActiveX1.ShowToolBarButton(37, false);
            axActiveX1.ShowToolBarButton(39, false);
            axActiveX1.ShowToolBarButton(40, false);
            axActiveX1.ShowToolBarButton(42, false);
            axActiveX1.ShowToolBarButton(46, false);

            // The thread is a background thread, so it never keeps the process alive after the
            // form's owner exits.
            this.tCalcSignatureThread = new Thread(this.DoCalcSignature);
            this.tCalcSignatureThread.IsBackground = true;
            this.tCalcSignatureThread.Start();

            // Places the button 10 pixels from the right edge of the client area, and the right
            // anchor keeps that gap when the form is resized.
            this.pBtn_Change.Location = new Point(this.ClientSize.Width - this.pBtn_Change.Width - 10, 12);
            this.pBtn_Change.Anchor = AnchorStyles.Top | AnchorStyles.Right;
        }

        private void DoCalcSignature()
        {
            while (true)
            {
                try
                {
                    // The continue still runs the finally block, so an empty path also waits 50 ms
                    // instead of spinning.
                    if (string.IsNullOrEmpty(this.axActiveX1.GetCurrentFilePath()))
                        continue;

                    var fileInfo = new FileInfo(this.axActiveX1.GetCurrentFilePath());

                    // The fingerprint joins path, length and creation, write and access ticks, so
                    // any change to one of them yields a new string.
                    var ticks = $"{axActiveX1.GetCurrentFilePath()}_{fileInfo.Length}_{fileInfo.CreationTime.Ticks}_{fileInfo.LastWriteTime.Ticks}_{fileInfo.LastAccessTime.Ticks}";
                    if (this.SignatureTicks != ticks)
                    {
                        this.SignatureTicks = ticks;
                    }
                }
                catch (Exception e)
                {
                    ServiceManager.LogError(e);
                }
                finally
                {
                    Thread.Sleep(50);
                }
            }
        }


        public string PDFFile { get; set; }
        public bool IsSign { get; set; }


        /// <summary>
        /// Stores the path and mode so the switch button can reopen the same file in the same mode
        /// later.
        /// </summary>
        public void OpenFile(string filePath, bool isSign)
        {
            this.PDFFile = filePath;
            this.IsSign = isSign;
            this.axActiveX1.ShowToolBarButton(33, isSign);
            this.axActiveX1.ShowToolBarButton(34, isSign);
            this.axActiveX1.OpenFile(filePath, "");
        }

        public void Save()
        {
        }

        public void close()
        {
            axActiveX1.CloseFile();
        }

        public void Print()
        {
            axActiveX1.PrintFile();
        }
        public int GetSealCount()
        {
            return axActiveX1.GetCurrentSignatureCount();
        }
        public string GetCurrentFilePath()
        {
            return axActiveX1.Ep_GetCurrentFilePath();
        }

        public bool Open(string file_path, string password)
        {
            return axActiveX1.OpenFile(file_path, password);
        }


        /// <summary>
        /// Parses the control's seal list: records are split on "|||", and each record's fields are
        /// split on "@@@" or "-" as index, name and Base64 image.
        /// </summary>
        public List<seal> GetAllSealInfo()
        {
            List<seal> sealList = new List<seal>();

            string allSealInfo = axActiveX1.ReadSealInfoBase64();
            var seals = allSealInfo.Split(new []{"|||"} ,StringSplitOptions.RemoveEmptyEntries);

            for (int i = 0; i < seals.Length; i++)
            {
                var sealText = seals[i];
                var info = sealText.Split(new [] { "@@@","-"}, StringSplitOptions.RemoveEmptyEntries);
                // Records with fewer than three fields are skipped rather than failing.
                if (info.Length < 3) continue;
                var name = info[1];
                var sort = 0;
                // Sort is 1 for official seals, 2 for names with 法 or 私 but no signature words, 3
                // for signature names, and 0 otherwise; for example, "法人章" gets 2.
                if (name.Contains("公章")) sort = 1;
                else if ((name.Contains("法") || name.Contains("私")) && !name.Contains("公章") && !name.Contains("签名") && !name.Contains("签字")) sort = 2;
                else if (name.Contains("签名") || name.Contains("签字")) sort = 3;

                // The image is decoded only to read its size; both the stream and the image are
                // disposed, and the Base64 text itself is stored.
                using (var frm = new MemoryStream(Convert.FromBase64String(info[2])))
                using (var img = Image.FromStream(frm))
                {
                    sealList.Add(new seal()
                    {
                        Index = info[0].ToSafeInt(),
                        Sort = sort,
                        Name = name,
                        Width = (short)img.Width,
                        Height = img.Height,
                        Image = info[2]
                    });
                }
            }
            return sealList;
        }


        public int VerifyUserPin(string strUserPin)
        {
            int ret = (int)axActiveX1.XSVerifyUserPin(strUserPin);
            return ret;
        }

        public void EnableSignaturePassword(bool bEnable)
        {
            axActiveX1.EnableSignaturePassword(bEnable);
        }

        /// <summary>
        /// Remembers the file shown now so the finally block can restore it after stamping another
        /// file.
        /// </summary>
        public int AddSignatureToFile(string file, List<signpos> listPos, List<seal> listSeals, string password)
        {
            var currentFile = this.GetCurrentFilePath();
            try{
                axActiveX1.CloseFile();

                axActiveX1.OpenFile(file, "");

                int count = 0;
                foreach (var pos in listPos)
                {
                    // Each position uses the first seal whose Sort matches the position type;
                    // positions with no match are skipped and not counted.
                    var seal = listSeals.FirstOrDefault(p => p.Sort == pos.type);
                    if (seal == null)
                        continue;

                    // Centers the seal on the point: with pos.x 300 and a width of 120, x is 300 -
                    // 60 = 240.
                    var x = (short)(pos.x - seal.Width * 0.5);
                    var y = (short)(pos.y - seal.Height * 0.5);

                    ServiceManager.LogDebug($"自动坐标点盖章：{file} - {pos.page},{x},{y}");

                    axActiveX1.Ep_AddSignatureFromKeyPosition(pos.page, x, y, (short)seal.Index, password);

                    // Counts calls made, not confirmed signatures, because the control's result is
                    // not checked.
                    count++;
                }

                axActiveX1.CloseFile();

                return count;
            }
            finally
            {
                // Runs even if stamping throws; when no file was open beforehand, the control is
                // left empty.
                if (!string.IsNullOrEmpty(currentFile)) axActiveX1.OpenFile(currentFile, "");
            }
        }

        private void pBtn_Change_Click(object sender, EventArgs e)
        {
            this.close();

            // The hash is taken before the dialog runs and passed to frmFinish, so that dialog can
            // compare against the file as it was.
            var beforeFileHash = SecurityHelper.MD5FileHash(this.PDFFile);

            var result = GMessageHelper.ShowFormDialogWithProcessBg(new frmSelect(this.PDFFile));
            if (result == DialogResult.OK)
            {
                this.OpenFile(this.PDFFile, this.IsSign);
            }

            // Any result other than OK or Abort leaves the document closed.
            if (result == DialogResult.Abort)
            {
                Thread.Sleep(5000);
                GMessageHelper.ShowFormDialogWithProcessBg(new frmFinish(this.PDFFile, beforeFileHash));
                // A fresh GUID makes SignatureTicks differ from every earlier fingerprint until
                // the polling thread overwrites it.
                this.SignatureTicks = GuidHelper.GetGuid();
                this.OpenFile(this.PDFFile, this.IsSign);
            }
        }
    }
}
