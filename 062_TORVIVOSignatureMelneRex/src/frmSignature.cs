/*
 * Hosts an embedded PDF preview control and wraps it with calls to open, close, print, count and
 * list seals, verify a PIN, and stamp seals at coordinates. SignatureTicks acts as a change token.
 * The control's sign, multi-sign and delete-seal events replace it with a new GUID, and
 * DoCalcSignature can rebuild it from the open file's metadata. GetAllSealInfo builds the seal
 * list whose Index and Sort values AddSignatureToFile matches against positions. The switch button
 * hands the file to frmSelect and, for the shared-CA route, to frmFinish before reopening it.
 */
using TORVIVO.Framework;
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Threading;
using System.Windows.Forms;

namespace TORVIVO.Signature.MelneRex
{
    /// <summary>
    /// Holds one entry of the JSON that GGZY_GetSealInfos returns; GetAllSealInfo reads only
    /// sealname and sealpic from it.
    /// </summary>
    public class gxseal
    {
        public string provider { get; set; }
        public string version { get; set; }
        public string sealid { get; set; }
        public string username { get; set; }
        public List<string> projectcode { get; set; }
        public string sealtype { get; set; }
        public string sealname { get; set; }
        public string createtime { get; set; }

        public string validstart { get; set; }
        public string validend { get; set; }
        public string pictype { get; set; }
        public string sealpic { get; set; }
        public string picwidth { get; set; }
        public string picheight { get; set; }
        public string plaindata { get; set; }
        public string algorithm { get; set; }
        public string signdata { get; set; }
        public string sealmakercert { get; set; }
        public List<string> sealsignercerts { get; set; }
    }
    public partial class frmSignature : Form
    {
        public string PDFFile { get; set; }
        public bool IsSign { get; set; }
        public string SignatureTicks { get; set; }

        public frmSignature()
        {
            InitializeComponent();

            // Hides toolbar buttons by index before any file opens; button 15 is toggled
            // separately in OpenFile.
            this.axNPdfPreview1.GGZY_ShowToolBarButton(0, false); //打开文件 0x00000001
            this.axNPdfPreview1.GGZY_ShowToolBarButton(1, false); //保存文件 0x00000002
            this.axNPdfPreview1.GGZY_ShowToolBarButton(2, false); //打印文件 0x00000004
            this.axNPdfPreview1.GGZY_ShowToolBarButton(3, false); //单页面浏览 0x00000008
            this.axNPdfPreview1.GGZY_ShowToolBarButton(4, false); //双页面浏览 0x00000010
            this.axNPdfPreview1.GGZY_ShowToolBarButton(5, false); //滚动浏览 0x00000020
            this.axNPdfPreview1.GGZY_ShowToolBarButton(9, false); //适合页面 0x00000200
            this.axNPdfPreview1.GGZY_ShowToolBarButton(12, false); //删除印章 0x00008000
            this.axNPdfPreview1.GGZY_ShowToolBarButton(13, false); //印章属性 0x00010000
            //签章后删除印章（AfterDelSignature）
            this.axNPdfPreview1.AfterDelSignature += AxNPdfPreview1_AfterDelSignature;
            //多印章（AfterMultiSign）
            this.axNPdfPreview1.AfterMultiSign += AxNPdfPreview1_AfterMultiSign;
            //单个签章（AfterSignPDF）
            this.axNPdfPreview1.AfterSignPDF += AxNPdfPreview1_AfterSignPDF;
            // With the designed 875-pixel client width and 116-pixel button, this gives x = 749,
            // 10 pixels from the right edge; the top-right anchor keeps that gap on resize.
            this.pBtn_Change.Location = new System.Drawing.Point(this.ClientSize.Width - pBtn_Change.Width - 10, 12);
            this.pBtn_Change.Anchor = ((System.Windows.Forms.AnchorStyles)(System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right));
        }

        /// <summary>
        /// Each of the three event handlers stores a fresh GUID, so SignatureTicks differs from its
        /// previous value after a seal is placed or removed; errors are logged, not rethrown.
        /// </summary>
        private void AxNPdfPreview1_AfterSignPDF(object sender, AxNPdfPreviewLib._DNPdfPreviewEvents_AfterSignPDFEvent e)
        {
            try
            {
                this.SignatureTicks = TORVIVO.Framework.GuidHelper.GetGuid();
            }
            catch (Exception ex)
            {
                Framework.ServiceManager.LogError(ex);
            }
        }

        private void AxNPdfPreview1_AfterMultiSign(object sender, AxNPdfPreviewLib._DNPdfPreviewEvents_AfterMultiSignEvent e)
        {
            try
            {
                this.SignatureTicks = TORVIVO.Framework.GuidHelper.GetGuid();
            }
            catch (Exception ex)
            {
                Framework.ServiceManager.LogError(ex);
            }
        }

        private void AxNPdfPreview1_AfterDelSignature(object sender, EventArgs e)
        {
            try
            {
                this.SignatureTicks = TORVIVO.Framework.GuidHelper.GetGuid();
            }
            catch (Exception ex)
            {
                Framework.ServiceManager.LogError(ex);
            }
        }

        /// <summary>
        /// Polls the open PDF every 50 ms and never returns, blocking whichever thread runs it. The
        /// token joins path, length and the creation, write and access ticks, so any change to the
        /// file alters it. An empty path skips to the next round, but the finally block still
        /// sleeps, so the loop always pauses between rounds.
        /// </summary>
        void DoCalcSignature()
        {
            while (true)
            {
                try
                {
                    if (string.IsNullOrEmpty(axNPdfPreview1.GGZY_GetPdfPath()))
                    {
                        continue;
                    }
                    System.IO.FileInfo fileInfo = new System.IO.FileInfo(axNPdfPreview1.GGZY_GetPdfPath());
                    var curSignatureTicks = $"{axNPdfPreview1.GGZY_GetPdfPath()}_{fileInfo.Length}_{fileInfo.CreationTime.Ticks}_{fileInfo.LastWriteTime.Ticks}_{fileInfo.LastAccessTime.Ticks}";
                    if (SignatureTicks != curSignatureTicks)
                    {
                        SignatureTicks = curSignatureTicks;
                    }
                }
                catch (Exception ex)
                {
                    Framework.ServiceManager.LogError(ex);
                }
                finally
                {
                    System.Threading.Thread.Sleep(50);
                }
            }
        }

        /// <summary>
        /// Records the path and sign mode that pBtn_Change_Click reuses when it reopens the file.
        /// The switch button and toolbar button 15 are shown only in sign mode.
        /// </summary>
        public void OpenFile(string filePath, bool isSign)
        {
            PDFFile = filePath;
            IsSign = isSign;
            pBtn_Change.Visible = isSign;
            //打开文件“另存为”
            this.axNPdfPreview1.GGZY_ShowToolBarButton(15, isSign);
            try
            {
                // If the fast open throws, the error is logged and GGZY_OpenPdfByPath is tried; an
                // exception from that call reaches the caller.
                axNPdfPreview1.GGZY_OpenPdfFastByPath(filePath);
            }
            catch (Exception ex)
            {
                Framework.ServiceManager.LogError(ex);
                axNPdfPreview1.GGZY_OpenPdfByPath(filePath);
            }
        }

        public void Save()
        {
        }

        public void close()
        {
            axNPdfPreview1.GGZY_ClosePdfFile();
        }

        public void Print()
        {
            this.axNPdfPreview1.GGZY_PdfPrint();
        }

        public int GetSealCount()
        {
            return (int)this.axNPdfPreview1.GGZY_GetSealCount();
        }

        public string GetCurrentFilePath()
        {
            return this.axNPdfPreview1.GGZY_GetPdfPath();
        }

        /// <summary>
        /// Reopens the viewer's current path before reading seals; a failure there is logged and
        /// rethrown as a new exception asking for the latest CA driver.
        /// </summary>
        public List<Framework.seal> GetAllSealInfo()
        {
            try
            {
                axNPdfPreview1.GGZY_OpenPdfFastByPath(this.axNPdfPreview1.GGZY_GetPdfPath());
            }
            catch (Exception ex)
            {
                Framework.ServiceManager.LogError(ex);
                throw new Exception("当前驱动不是最新CA驱动，请关闭投标工具并下载更新最新驱动。下载地址 https://portal.example/gb-web/#/login");
            }
            List<Framework.seal> sealList = new List<Framework.seal>();
            var allSealInfoStr = this.axNPdfPreview1.GGZY_GetSealInfos(0);
            var allSealInfoR = Framework.JsonHelper.DeserializeObject<Dictionary<string, List<gxseal>>>(allSealInfoStr);
            var allSealInfo = allSealInfoR.TryGetValue("seallist", null);
            // Index counts every seal in JSON order, including those with Sort 0. It is the value
            // AddSignatureToFile passes to the control as the seal index.
            int index = 0;
            foreach (var item in allSealInfo)
            {
                var name = item.sealname;
                // Names containing 公章 get 1. Names with 法 or 私 but none of 公章, 签名 or 签字 get 2.
                // Names with 签名 or 签字 get 3, and all others stay 0. For example, a name with both
                // 法 and 签字 fails rule 2 and gets 3.
                int sort = 0;
                //printseal sort 印章显示优先级
                if (name.Contains("公章"))
                    sort = 1;
                else if ((name.Contains("法") || name.Contains("私")) && (!name.Contains("公章") && !name.Contains("签名") && !name.Contains("签字")))
                    sort = 2;
                else if (name.Contains("签名") || name.Contains("签字"))
                    sort = 3;
                // The picture is decoded only to read its pixel size; Image keeps the original
                // base64 string, and Width is narrowed to short.
                using (var ms = new System.IO.MemoryStream(Convert.FromBase64String(item.sealpic)))
                {
                    using (var image = Image.FromStream(ms))
                    {
                        sealList.Add(new Framework.seal()
                        {
                            Index = index++,
                            Sort = sort,
                            Name = name,
                            Width = (short)image.Width,
                            Height = image.Height,
                            Image = item.sealpic,
                        });
                    }
                }
            }
            return sealList;
        }

        /// <summary>
        /// Appends the control's raw return code to logs\Signature.log under the base directory
        /// before returning it. File.AppendAllText does not create the folder, so the call throws
        /// if logs is missing.
        /// </summary>
        public int VerifyUserPin(string strUserPin)
        {
            uint result = this.axNPdfPreview1.GGZY_VerifyPin("", strUserPin);
            System.IO.File.AppendAllText(
                System.IO.Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "logs", "Signature.log"),
                $"{DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss.fff")}：智能签章验证密码返回值：{result}\r\n");
            return (int)result;
        }

        public void EnableSignaturePassword(bool bEnable)
        {
            //无需实现
        }

        /// <summary>
        /// Returns the number of stamp calls made, not a result read from the control. The viewer's
        /// current file is swapped for file, and the finally block reopens the previous file, when
        /// there was one, even if stamping throws.
        /// </summary>
        public int AddSignatureToFile(string file, List<Framework.signpos> listPos, List<Framework.seal> listSeals, string password)
        {
            var curFile = GetCurrentFilePath();
            try
            {
                axNPdfPreview1.GGZY_ClosePdfFile();
                axNPdfPreview1.GGZY_OpenPdfFastByPath(file);
                int sealNum = 0;
                foreach (var pos in listPos)
                {
                    // Each position takes the first seal whose Sort equals its type; a position
                    // without such a seal is skipped and not counted.
                    var curSeal = listSeals.FirstOrDefault(p => p.Sort == pos.type);
                    if (curSeal == null)
                        continue;

                    // Both coordinates are scaled by 96/72, and y is first shifted by 10: x = 72,
                    // y = 62 gives posx = 96, posy = 96.
                    short posx = (short)(pos.x * 96 / 72);
                    short posy = (short)((pos.y + 10) * 96 / 72);
                    Framework.ServiceManager.LogDebug($"自动坐标点盖章：{file} - {pos.page},{posx},{posy}");
                    axNPdfPreview1.GGZY_PdfAutoSignByCoordinate((uint)pos.page, posx, posy, (uint)curSeal.Index, password);
                    sealNum++;
                }
                axNPdfPreview1.GGZY_ClosePdfFile();
                return sealNum;
            }
            finally
            {
                if (!string.IsNullOrEmpty(curFile)) axNPdfPreview1.GGZY_OpenPdfFastByPath(curFile);
            }
        }

        /// <summary>
        /// The file is closed and hashed before frmSelect runs, so curMd5 reflects the file before
        /// any shared-CA signing.
        /// </summary>
        private void pBtn_Change_Click(object sender, EventArgs e)
        {
            close();
            var curMd5 = SecurityHelper.MD5FileHash(this.PDFFile);
            DialogResult result = GMessageHelper.ShowFormDialogWithProcessBg(new frmSelect(PDFFile));
            // OK comes from either the CA button or the close button and reopens the file. Any
            // result other than OK or Abort leaves the viewer with no open file.
            if (result == DialogResult.OK)
            {
                OpenFile(PDFFile, IsSign);
            }
            if (result == DialogResult.Abort)
            {
                // Abort means the shared-CA tool was started. This waits 5 s on the calling
                // thread, then frmFinish compares the file's hash with curMd5. Its result is
                // ignored: the token is renewed and the file reopened either way.
                Thread.Sleep(5 * 1000);
                GMessageHelper.ShowFormDialogWithProcessBg(new frmFinish(this.PDFFile, curMd5));
                this.SignatureTicks = GuidHelper.GetGuid();
                OpenFile(this.PDFFile, this.IsSign);
            }
        }
    }
}
