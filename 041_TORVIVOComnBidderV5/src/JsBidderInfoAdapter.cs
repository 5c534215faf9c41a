/*
 * Gives a front-end page the bid opening items and the CA validity period of the current project.
 * getBidOpeningList serializes each visible item of the structure's 开标信息 list together with its
 * current value from the data model. setBidOpeningValue writes a value back only for items whose
 * From is "BidOpening". getCATermOfValidity and reGetCATermOfValidity share the CATermOfValidity
 * property as a cache: while it holds the "未检测到CA锁" text, a get starts a background read and
 * answers with a waiting message, and reGet puts that text back so the next get reads again.
 * Failures are logged and returned as null.
 */
using TORVIVO.Framework;
using static TORVIVO.Framework.ServiceManager;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace TORVIVO.ComnBidderV5
{
    public class JsBidderInfoAdapter
    {
        #region 开标、CA时间、投标申明
        public String getBidOpeningList()
        {
            try
            {
                var list = new List<JsBidderItem>();
                foreach (var p in StructureModel<GModel>.Current.开标信息)
                {
                    // Hidden items are left out, so every entry sent has visable set to true.
                    if (!p.IsVisable) continue;
                    // editable needs both a writable item and a BidOpening source; the source is
                    // the same test setBidOpeningValue applies on write.
                    list.Add(new JsBidderItem()
                    {
                        name = p.Name,
                        text = p.Text,
                        type = "text",
                        value = DataModel<DModel>.Current[p.Name],
                        unit = p.Unit,
                        editable = (!p.IsReadonly && p.From == "BidOpening"),
                        visable = p.IsVisable
                    });
                }
                return list.SerializeObject();
            }
            catch (Exception ex)
            {
                ServiceManager.LogAndShow(ex);
                return null;
            }
        }

        public void setBidOpeningValue(String name, String value)
        {
            try
            {
                var item = StructureModel<GModel>.Current.开标信息.FirstOrDefault(p => p.Name == name);
                // Unknown names and items from another source both throw, and the catch turns that
                // into a logged message without writing anything.
                if (item == null)
                {
                    throw new Exception(String.Format("没有找到投标信息项：{0}", name));
                }
                if (item.From != "BidOpening")
                    throw new Exception(String.Format("{0}是只读信息项，不能编辑！", name));
                DataModel<DModel>.Current[name] = value;
            }
            catch (Exception ex)
            {
                ServiceManager.LogAndShow(ex);
            }
        }

        public String getOpeningDate()
        {
            try
            {
                return DataModel<DModel>.Current.开标时间;
            }
            catch (Exception ex)
            {
                ServiceManager.LogAndShow(ex);
                return null;
            }
        }

        public String getCATermOfValidity()
        {
            try
            {
                // Regions with no 加解密 setting get an empty string and never start a read.
                if (string.IsNullOrEmpty(ServiceManager.Region?.加解密)) return "";
                if (CATermOfValidity == "未检测到CA锁")
                {
                    // The read result overwrites the property when the task finishes, and until
                    // then callers keep getting the waiting text.
                    GTasker.Run(() =>
                    {
                        CATermOfValidity = GIssuance.SecurityService<ISecurityAutoXmlJALRIREN_GetCATermOfValidity>().GetCATermOfValidity();
                    }, true);
                    return "读取中，请稍后...";
                }
                else return CATermOfValidity;
            }
            catch (Exception ex)
            {
                ServiceManager.LogAndShowInDebug(ex);
                return null;
            }
        }

        public void reGetCATermOfValidity()
        {
            try
            {
                CATermOfValidity = "未检测到CA锁";
            }
            catch (Exception ex)
            {
                ServiceManager.LogAndShowInDebug(ex);
            }
        }
        #endregion

        #region 投标人信息编辑
        /// <summary>
        /// Built once per adapter from tenderInfo.html under the current solution's work directory;
        /// JsValidateAdapter takes its PageId to look up validation rules.
        /// </summary>
        public HtmlStandardPageModel PModel { get; } =
            new HtmlStandardPageModel(Path.Combine(ServiceManager.SlnService.CurrentSln.WorkDir, "Resource", "tenderInfo.html"));
        public String CATermOfValidity { get; set; } = "未检测到CA锁";//CA有效期
        #endregion
    }
}
