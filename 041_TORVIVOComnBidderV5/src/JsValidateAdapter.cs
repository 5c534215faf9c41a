/*
 * Checks one bid opening item for the page and answers with a serialized jsResult holding a
 * success flag and a message. The item must exist in 开标信息 and be visible; otherwise an empty
 * string comes back instead of a result. Rules are looked up under the page id of the bidder's
 * PModel. An item-specific rule is used when present, and otherwise a rule keyed by the item's
 * Type tag.
 */
using TORVIVO.Framework;
using System;
using System.Linq;

namespace TORVIVO.ComnBidderV5
{
    public class JsValidateAdapter
    {
        //校验项
        public string validateItem(String itemname, string text, string value, String rule)
        {
            //找到专业中定义的数据
            try
            {
                var item = StructureModel<GModel>.Current.开标信息.FirstOrDefault(p => p.Name == itemname);
                if (item == null || !item.IsVisable) return "";
                //页面规则检查
                var pageid = (ServiceManager.g7JsAdapter.business as JsBusinessAdapter).bidder.PModel.PageId;

                //页面存在校验
                if (ValidateHelper.ContainsRule("Data", pageid, itemname))
                {
                    // The check runs on the stored value from the current data model, and an empty
                    // message means it passed.
                    var check = ValidateHelper.FindExecuteRule("Data", pageid, itemname, DataModel<DModel>.Current.ReadValue(itemname));
                    if (!String.IsNullOrEmpty(check))
                    {
                        return new jsResult(false, check).SerializeObject();
                    }
                    else return new jsResult(true, "校验通过").SerializeObject();
                }

                //页面没有进入子类型的校验
                if (item != null)
                {
                    // With page id P and Type tag T, the fallback rule name is "P.TYPE_T".
                    var type = item.Tags.FirstOrDefault(p => p.Key == "Type").Value;
                    var check = ValidateHelper.FindExecuteRule("Data", pageid,
                        String.Format("{0}.TYPE_{1}", pageid, type), DataModel<DModel>.Current.ReadValue(itemname));
                    if (!string.IsNullOrEmpty(check))
                    {
                        return new jsResult(false, check).SerializeObject();
                    }
                }


                return new jsResult(true, "校验通过").SerializeObject();
            }
            catch (Exception ex)
            {
                // Any exception becomes a failed result carrying the exception's message.
                return new jsResult(false, ex.Message).SerializeObject();
            }
        }
    }

    /// <summary>
    /// Outcome and text pair that validateItem returns in serialized form.
    /// </summary>
    public class jsResult
    {
        public bool success { get; set; }
        public String message { get; set; }

        public jsResult(bool success, string msg)
        {
            this.success = success;
            this.message = msg;
        }
    }
}
