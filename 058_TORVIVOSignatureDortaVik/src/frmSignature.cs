/*
 * Hosts a PDF ActiveX control that fills a borderless form, and wraps it with methods to open,
 * save, print, close and stamp seals on documents. The constructor builds and configures the
 * control, then starts a background thread that polls the open file every 50 ms and stores a
 * fingerprint of it in SignatureTicks. GetAllSealInfo parses the control's seal list into seal
 * objects, each with a Sort category. AddSignatureToFile uses that category to pick a seal for
 * each signpos, swapping in the target document for the duration and then reopening the previous
 * one.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using TORVIVO.Framework;

namespace TORVIVO.Signature.DortaVik
{
    public class frmSignature : Form
    {
        /// <summary>
        /// Holds path_length_creationTicks_lastWriteTicks_lastAccessTicks for the current file and
        /// is rewritten by the polling thread. It stays null until a file is open, and any change
        /// to the file's size or timestamps yields a new value.
        /// </summary>
        public string SignatureTicks { get; set; }
        Thread tCalcSignatureThread;
        private AxXSPDFComSDKEpUDLib.AxActiveX ax_PDFCtr_Obj;
        private string CLicense = "YOUR_LICENSE_KEY";
        private System.ComponentModel.IContainer components = null;

        public frmSignature()
        {
            // Must run first, because it creates ax_PDFCtr_Obj, which every following call uses.
            InitializeComponent();
            ax_PDFCtr_Obj.InitSignature2(2);
            ax_PDFCtr_Obj.XS_API_SetLayeoutDesignMode("1");
            ax_PDFCtr_Obj.Ep_AddAboutLicense(this.CLicense);

            //隐藏相关按钮
            ax_PDFCtr_Obj.Ep_ShowToolBarButton(0, 0);
            ax_PDFCtr_Obj.Ep_ShowToolBarButton(1, 0);
            ax_PDFCtr_Obj.Ep_ShowToolBarButton(2, 0);
            ax_PDFCtr_Obj.Ep_ShowToolBarButton(3, 1);
            ax_PDFCtr_Obj.Ep_ShowToolBarButton(5, 0);
            ax_PDFCtr_Obj.Ep_ShowToolBarButton(6, 0);
            ax_PDFCtr_Obj.Ep_ShowToolBarButton(7, 0);
            ax_PDFCtr_Obj.Ep_ShowToolBarButton(8, 0);
            ax_PDFCtr_Obj.Ep_ShowToolBarButton(13, 0);
            ax_PDFCtr_Obj.Ep_ShowToolBarButton(14, 0);

            ax_PDFCtr_Obj.Ep_ShowToolBarButton(16, 0);

            ax_PDFCtr_Obj.Ep_ShowToolBarButton(17, 0);

            //隐藏工具条下拉菜单
            ax_PDFCtr_Obj.Ep_ShowToolBarButton(18, 1);
            ax_PDFCtr_Obj.Ep_ShowToolBarButton(19, 1);
            ax_PDFCtr_Obj.Ep_ShowToolBarButton(21, 1);
            ax_PDFCtr_Obj.Ep_ShowToolBarButton(22, 1);
            ax_PDFCtr_Obj.Ep_ShowToolBarButton(23, 1);
            ax_PDFCtr_Obj.Ep_ShowToolBarButton(25, 1);
            ax_PDFCtr_Obj.Ep_ShowToolBarButton(26, 1);
            ax_PDFCtr_Obj.Ep_ShowToolBarButton(28, 0);
            ax_PDFCtr_Obj.Ep_ShowToolBarButton(29, 0);
            ax_PDFCtr_Obj.Ep_ShowToolBarButton(30, 0);
            ax_PDFCtr_Obj.Ep_ShowToolBarButton(31, 0);
            ax_PDFCtr_Obj.Ep_ShowToolBarButton(35, 0);
            ax_PDFCtr_Obj.Ep_ShowToolBarButton(36, 1);
            ax_PDFCtr_Obj.Ep_ShowToolBarButton(37, 0);
            ax_PDFCtr_Obj.Ep_ShowToolBarButton(39, 0);
            ax_PDFCtr_Obj.Ep_ShowToolBarButton(40, 0);
            ax_PDFCtr_Obj.Ep_ShowToolBarButton(42, 0);
            ax_PDFCtr_Obj.Ep_ShowToolBarButton(46, 0);

            // Started only after the control is configured. IsBackground lets the process exit
            // while this endless loop is still running.
            tCalcSignatureThread = new Thread(DoCalcSignature)
            {
                IsBackground = true
            };
            tCalcSignatureThread.Start();
        }

        private void DoCalcSignature()
        {
            while (true)
            {
                try
                {
                    if (string.IsNullOrEmpty(ax_PDFCtr_Obj.Ep_GetCurrentFilePath()))
                    {
                        // The continue still passes through finally, so the 50 ms sleep applies
                        // even while no file is open.
                        continue;
                    }

                    var fileInfo = new FileInfo(ax_PDFCtr_Obj.Ep_GetCurrentFilePath());
                    var str = string.Format("{0}_{1}_{2}_{3}_{4}",
                        ax_PDFCtr_Obj.Ep_GetCurrentFilePath(), fileInfo.Length,
                        fileInfo.CreationTime.Ticks, fileInfo.LastWriteTime.Ticks, fileInfo.LastAccessTime.Ticks);
                    // Assigns only on a change, so SignatureTicks is replaced only when the
                    // fingerprint differs.
                    if (this.SignatureTicks != str)
                    {
                        this.SignatureTicks = str;
                    }
                }
                catch (Exception ex)
                {
                    // Errors, such as the file vanishing between the path read and the FileInfo
                    // calls, are logged and the loop keeps going.
                    ServiceManager.LogError(ex);
                }
                finally
                {
                    Thread.Sleep(50);
                }
            }
        }

        /// <summary>
        /// The isSign flag shows or hides toolbar buttons 33 and 34 before the document loads. The
        /// path is passed both as the file and as the third argument.
        /// </summary>
        public void OpenFile(string filePath, bool isSign)
        {
            //打开文档
            ax_PDFCtr_Obj.ShowToolBarButton(33, isSign);
            ax_PDFCtr_Obj.ShowToolBarButton(34, isSign);
            ax_PDFCtr_Obj.Ep_OpenFile(filePath, "", filePath);
        }

        /// <summary>
        /// 保存
        /// </summary>
        public void Save() //保存
        {
            ax_PDFCtr_Obj.Ep_SaveFile();
        }

        /// <summary>
        /// 关闭
        /// </summary>
        public void close()//关闭
        {
            ax_PDFCtr_Obj.Ep_CloseFile();
        }

        /// <summary>
        /// 文档打印
        /// </summary>
        public void Print() //打印
        {
            ax_PDFCtr_Obj.Ep_PrintFile();
        }

        /// <summary>
        /// 签章个数
        /// </summary>
        /// <returns></returns>
        public int GetSealCount()//签章个数
        {
            return ax_PDFCtr_Obj.Ep_GetSignatureCount();
        }

        public string GetCurrentFilePath()
        {
            return ax_PDFCtr_Obj.Ep_GetCurrentFilePath();
        }

        public List<seal> GetAllSealInfo()
        {
            var result = new List<seal>();
            var sealInfo = ax_PDFCtr_Obj.ReadSealInfoBase64();
            // Entries are separated by "|||". Each entry is split on "@@@" and "-" into index,
            // name and Base64 image, so "2@@@name@@@<data>" gives the parts ["2", "name",
            // "<data>"].
            var items = sealInfo.Split(new[] { "|||" }, StringSplitOptions.RemoveEmptyEntries);

            foreach (var item in items)
            {
                var parts = item.Split(new[] { "@@@", "-" }, StringSplitOptions.RemoveEmptyEntries);
                // Entries with fewer than three pieces are skipped without notice.
                if (parts.Length < 3)
                {
                    continue;
                }

                var name = parts[1];
                // Sort is 1 when the name contains 公章, and 2 when it contains 法 or 私 but none of
                // 公章, 签名 or 签字. It is 3 when the name contains 签名 or 签字, and 0 otherwise.
                // AddSignatureToFile matches signpos.type against this value.
                var sort = 0;
                if (name.Contains("公章"))
                {
                    sort = 1;
                }
                else if ((name.Contains("法") || name.Contains("私")) && !name.Contains("公章") && !name.Contains("签名") && !name.Contains("签字"))
                {
                    sort = 2;
                }
                else if (name.Contains("签名") || name.Contains("签字"))
                {
                    sort = 3;
                }

                // The image is decoded only to read its size, and the seal keeps the original
                // Base64 text. Invalid Base64 or image data throws out of the whole method.
                using (var stream = new MemoryStream(Convert.FromBase64String(parts[2])))
                {
                    using (var image = Image.FromStream(stream))
                    {
                        result.Add(new seal()
                        {
                            Index = parts[0].ToSafeInt(0),
                            Sort = sort,
                            Name = name,
                            Width = (short)image.Width,
                            Height = image.Height,
                            Image = parts[2]
                        });
                    }
                }
            }

            return result;
        }

        /// <summary>
        /// 校验用户口令
        /// </summary>
        /// <param name="strUserPin">用户口令</param>
        /// <returns>-1:初始化失败；0:成功；1：错误</returns>
        public int VerifyUserPin(string strUserPin)
        {
            return ax_PDFCtr_Obj.XSVerifyUserPin(strUserPin);
        }

        /// <summary>
        /// 开启数字签名口令
        /// </summary>
        /// <param name="bEnable"></param>
        public void EnableSignaturePassword(bool bEnable)
        {
            ax_PDFCtr_Obj.EnableSignaturePassword(bEnable);
        }

        /// <summary>
        /// 通过坐标位置电子签章
        /// </summary>
        /// <param name="nPage">签章位置</param>
        /// <param name="nXPos">X轴坐标</param>
        /// <param name="nYPos">Y轴坐标</param>
        /// <param name="nSignIndex">签章索引</param>
        /// <param name="password">口令</param>
        public void AddSignatureByPosition(short nPage, short nXPos, short nYPos, short nSignIndex, string password)
        {
        }

        /// <summary>
        /// Returns the number of stamp calls issued, one for each position whose type matched a
        /// seal; positions with no matching Sort are skipped. The document open on entry is closed,
        /// and the finally block reopens it even when stamping throws.
        /// </summary>
        public int AddSignatureToFile(string file, List<signpos> listPos, List<seal> listSeals, string password)
        {
            var fileCurrent = GetCurrentFilePath();

            try
            {
                ax_PDFCtr_Obj.Ep_CloseFile();

                ax_PDFCtr_Obj.Ep_OpenFile(file, "", file);

                var result = 0;

                foreach (var pos in listPos)
                {
                    // Only the first seal with a given Sort is ever used.
                    var seal = listSeals.FirstOrDefault(p => p.Sort == pos.type);
                    if (seal == null)
                    {
                        continue;
                    }

                    //印章以印章左上角为基准点盖章
                    //把基准点调整为印章中心
                    var width = (short)(pos.x - seal.Width * 0.5);
                    var height = (short)(pos.y - seal.Height * 0.5);

                    ServiceManager.LogDebug($"自动坐标点盖章：{file} - {pos.page},{width},{height}");
                    ax_PDFCtr_Obj.Ep_AddSignatureFromKeyPosition(pos.page, width, height, (short)seal.Index, password);
                    result++;
                }

                // The target is closed before the finally block reopens the earlier file. When no
                // file was open on entry, the control is left empty.
                ax_PDFCtr_Obj.Ep_CloseFile();
                return result;
            }
            finally
            {
                if (!string.IsNullOrEmpty(fileCurrent)) ax_PDFCtr_Obj.Ep_OpenFile(fileCurrent, "", fileCurrent);
            }
        }

        /// <summary>
        /// The ActiveX control sits in Controls, so base.Dispose disposes it along with the form.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// The resource key "AX_PDFCtr_Obj.OcxState" follows the control's Name rather than the
        /// field name, and must match the stored resource entry. BeginInit and EndInit bracket the
        /// setup so the control takes the settings together.
        /// </summary>
        private void InitializeComponent()
        {
            var resources = new System.ComponentModel.ComponentResourceManager(typeof(frmSignature));
            this.ax_PDFCtr_Obj = new AxXSPDFComSDKEpUDLib.AxActiveX();
            ((System.ComponentModel.ISupportInitialize)(this.ax_PDFCtr_Obj)).BeginInit();
            this.SuspendLayout();
            // 
            // ax_PDFCtr_Obj
            // 
            this.ax_PDFCtr_Obj.Dock = DockStyle.Fill;
            this.ax_PDFCtr_Obj.Enabled = true;
            this.ax_PDFCtr_Obj.Location = new Point(0, 0);
            this.ax_PDFCtr_Obj.Name = "AX_PDFCtr_Obj";
            this.ax_PDFCtr_Obj.OcxState = ((AxHost.State)(resources.GetObject("AX_PDFCtr_Obj.OcxState")));
            this.ax_PDFCtr_Obj.Size = new Size(875, 387);
            this.ax_PDFCtr_Obj.TabIndex = 0;
            // 
            // frmSignature
            // 
            this.AutoScaleDimensions = new SizeF(6F, 12F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.ClientSize = new Size(875, 387);
            this.Controls.Add(this.ax_PDFCtr_Obj);
            this.FormBorderStyle = FormBorderStyle.None;
            this.Name = "frmSignature";
            this.Text = "frmGeb8UnHookSign";
            ((System.ComponentModel.ISupportInitialize)(this.ax_PDFCtr_Obj)).EndInit();
            this.ResumeLayout(false);
        }
    }
}
