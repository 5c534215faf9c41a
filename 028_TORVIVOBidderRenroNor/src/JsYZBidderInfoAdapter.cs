/*
 * Compares a bid total price's MD5 with stored hashes. The first time each new changed value is
 * seen, it discards the generated bill output and rebuilds the unimported cover PDF.
 */
using System;
using System.IO;
using System.Linq;
using System.Collections.Concurrent;

using TORVIVO.Framework;
using TORVIVO.ComnBidderV5;

namespace TORVIVO.Bidder.RenroNor
{
    public class JsYZBidderInfoAdapter : JsBidderInfoAdapter
    {
        /// <summary>
        /// 判断投标总价是否改变
        /// </summary>
        public new bool isThePriceChanged(string value)
        {

            // The cleanup runs only when an original hash exists and the value's MD5 differs from
            // the last recorded modified hash, so the same changed value repeated does nothing
            // more.
            if (!String.IsNullOrEmpty(DataModel<DModel>.Current.投标总价Hash) && MD5Helper.GetMD5FromString(value) != DataModel<DModel>.Current.修改后投标总价Hash)
            {
                // The new hash is recorded before the cleanup, so the next call with this value
                // skips it.
                DataModel<DModel>.Current.修改后投标总价Hash = MD5Helper.GetMD5FromString(value);
                //删除 清单文件 强制重新导入总价
                var notes = StructureModel<GModel>.Current.编制清单.FirstOrDefault(p=>p.OutFile != null);
                if (notes != null)
                    notes.OutFile.ClearAndDeleteOutFile();
                //如果清单封面 文件存在 且 未导入,也删除
                string tmpFile = System.IO.Path.Combine(ServiceManager.SlnService.CurrentSln.WorkDir, "投标清单", "封面.html.pdf");
                if (!DataModel<DModel>.Current.清单封面已导入 && System.IO.File.Exists(tmpFile))
                {
                    GFileHelper.FileDelete(tmpFile, 5);
                }
                //重新生成 清单封面.pdf
                tmpFile = System.IO.Path.Combine(ServiceManager.SlnService.CurrentSln.WorkDir, "投标清单", "封面.html");
                // The PDF is written beside the HTML as 封面.html.pdf, the same path deleted above.
                if (!DataModel<DModel>.Current.清单封面已导入 && System.IO.File.Exists(tmpFile))
                {
                    HtmlHelper.SaveHtmlToPDF(tmpFile, HtmlModels.TryGetPageModel(tmpFile), string.Format("{0}.pdf", tmpFile));
                }

            }
            // True means unchanged: no stored hash yet, or the value matches the original hash
            // rather than the modified one.
            return String.IsNullOrEmpty(DataModel<DModel>.Current.投标总价Hash) || MD5Helper.GetMD5FromString(value) == DataModel<DModel>.Current.投标总价Hash;
        }

    }
}
