using TORVIVO.Framework;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading;
using System.Windows.Forms;

namespace TORVIVO.Signature.RennoTo
{
    /// <summary>
    /// 签章类：the host's entry to SignBrowser (the epTools page served by iWebNet2), on 060's pattern. InitService lets the
    /// user choose the CA key or phone-scan (QR) signing. The seal list, PIN check and stamping by position go to the
    /// page's epTools functions as 060's do; the page hands results back to jsSetResult (published to it as "g7Adapter").
    /// </summary>
    public class SignatureService : SignDocumentService<SignBrowser>
    {
        public SignatureService() : base(() => new SignBrowser("4"))
        {
        }

        /// <summary>The CA key, or a confirmed phone scan; false when the user cancels.</summary>
        public override bool InitService()
        {
            using (var select = new frmSelect())
            {
                if (select.ShowDialog() != DialogResult.OK) return false;
                if (select.Sort != "QR") return true;
            }
            using (var qr = new frmQRCode())
            {
                return qr.ShowDialog() == DialogResult.OK;
            }
        }

        public override void Open(string path, bool sign, bool bookmark)
        {
            frm.Invoke(new MethodInvoker(() =>
            {
                frm.OpenFile(path, sign, bookmark);
                frm.Show();
            }));
        }

        public override void Print()
        {
            frm.qzApi.print(null);
        }

        public override void Save()
        {
            frm.Invoke(new MethodInvoker(() => frm.SaveFile()));
        }

        public override void Close()
        {
            frm.Invoke(new MethodInvoker(() =>
            {
                frm.CloseFile();
                frm.Hide();
            }));
        }

        public override int GetSealCount(string file)
        {
            return PDFHelperOfIText7.isSignature(file) ? 1 : 0;
        }

        public override string SignatureTicks()
        {
            return frm.SignatureTicks;
        }

        private string jsResult;

        /// <summary>The page hands a script's result back here.</summary>
        public void jsSetResult(string result)
        {
            jsResult = result;
        }

        /// <summary>Polls every 30 ms up to the timeout; true when done.</summary>
        private static bool Wait(Func<bool> done, int seconds)
        {
            for (var dt = DateTime.Now.AddSeconds(seconds); !done() && DateTime.Now < dt;) Thread.Sleep(30);
            return done();
        }

        /// <summary>Runs the script in the page; what it hands back, or null after the timeout.</summary>
        private string ExecuteScript(string cmd, int timeout = 10)
        {
            frm.wb.RegisterJsObjectWithoutCheck("g7Adapter", this);
            jsResult = null;
            frm.qzApi.evalScript(cmd);
            Wait(() => !string.IsNullOrEmpty(jsResult), timeout);
            return jsResult;
        }

        /// <summary>The key's seals (060's reading: Sort 2 for a legal person's 章, else 1 for an organisation's
        /// certificate, else 3); empty when the page does not answer in 15 seconds.</summary>
        public override List<seal> GetAllSealInfo()
        {
            var result = new List<seal>();
            var str = ExecuteScript("epTools._H5CaImpl.init(); epTools._H5CaImpl.getSealImg(function(seals){ g7Adapter.jsSetResult(JSON.stringify(seals)); })", 15);
            if (string.IsNullOrEmpty(str)) return result;
            var sealList = JsonHelper.DeserializeObject<List<Dictionary<string, string>>>(str);
            for (int i = 0; i < sealList.Count; i++)
            {
                var name = sealList[i]["sealname"];
                var cert = Encoding.UTF8.GetString(Convert.FromBase64String(sealList[i]["signcert"]));
                int type = 3;
                if ((name.Contains("法定代表人") || name.Contains("法人")) && name.EndsWith("章")) type = 2;
                else if (cert.Contains("机构")) type = 1;
                using (var stream = new MemoryStream(Convert.FromBase64String(sealList[i]["sealimg"])))
                using (var image = System.Drawing.Image.FromStream(stream))
                    result.Add(new seal { Index = i, Sort = type, Name = name, Width = (short)image.Width, Height = image.Height, Image = sealList[i]["sealimg"] });
            }
            return result;
        }

        /// <summary>0 when the page accepts the PIN (it then keeps it for stamping), -1 otherwise.</summary>
        public override int VerifyUserPin(string strUserPin)
        {
            var safePin = (strUserPin ?? string.Empty).Replace("\\", "\\\\").Replace("'", "\\'");
            if (ExecuteScript(string.Format("g7Adapter.jsSetResult(epTools._H5CaImpl.CheckPin('{0}'))", safePin)) != "1") return -1;
            frm.qzApi.evalScript(string.Format("epTools.privatePin='{0}';", safePin));
            return 0;
        }

        /// <summary>Opens the file in the window and stamps the first seal of each position's type there (positions with
        /// none are skipped); each stamp the page reports is saved into the file. Returns the stamps reported.</summary>
        public override int AddSignatureToFile(string file, List<signpos> listPos, List<seal> listSeals, string password)
        {
            frm.Invoke(new MethodInvoker(() => frm.OpenFile(file, true, false)));
            int index = 0;
            foreach (var pos in listPos)
            {
                var seal = listSeals.FirstOrDefault(p => p.Sort == pos.type);
                if (seal == null) continue;
                short x = (short)((pos.x - seal.Width * 0.5) * 1.25);
                short y = (short)((pos.y + seal.Height * 0.5) * 1.25);
                var ticks = frm.SignatureTicks;
                frm.qzApi.evalScript(string.Format("epTools.positionSignInternal({0},{1},PDFViewerApplication.pdfViewer._pages[{2}].height / PDFViewerApplication.pdfViewer._pages[{2}].scale - {3},{4});", pos.page, x, pos.page - 1, y, seal.Index + 1));
                if (Wait(() => frm.SignatureTicks != ticks, 20)) index++;
            }
            return index;
        }
    }
}
