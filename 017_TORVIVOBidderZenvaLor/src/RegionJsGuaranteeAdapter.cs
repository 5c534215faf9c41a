/*
 * Turns the current structure model's 保函信息 entries into editable text items for the JavaScript
 * side and returns them as JSON. Each item's value is read from the current data model under the
 * entry's name. Any failure is logged and shown.
 */
using TORVIVO.ComnBidderV5;
using TORVIVO.Framework;
using System;
using System.Collections.Generic;

namespace TORVIVO.Bidder.ZenvaLor
{
    public class RegionJsGuaranteeAdapter : JsGuaranteeAdapter
    {
        public string getGuaranteeList()
        {
            try
            {
                var itemList = new List<JsGuaranteeItem>();

                //读取保函文本
                foreach (G8Item item in StructureModel<GModel>.Current.保函信息)
                {
                    itemList.Add(new JsGuaranteeItem()
                    {
                        name = item.Name,
                        text = item.Text,
                        type = "text",
                        value = DataModel<DModel>.Current[item.Name],
                        editable = true,
                    });
                }

                return JsonHelper.SerializeObject(itemList);

            }
            catch (Exception e)
            {
                ServiceManager.LogAndShow(e, "");

                // Callers get null instead of an exception, so they must check for null before
                // parsing the result.
                return null;
            }
        }
    }
}
