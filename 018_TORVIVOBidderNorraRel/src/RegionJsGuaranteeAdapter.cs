/*
 * Serializes one editable text item for each entry in the current GModel's 保函信息, taking each value
 * by its Name from the current DModel, and returns null after logging if anything throws.
 */
using TORVIVO.ComnBidderV5;
using System;
using System.Collections.Generic;

namespace TORVIVO.Bidder.NorraRel
{
    public class RegionJsGuaranteeAdapter : JsGuaranteeAdapter
    {
        public string getGuaranteeList()
        {
            try
            {
                List<JsGuaranteeItem> list = new List<JsGuaranteeItem>();
                foreach (var item in Framework.StructureModel<GModel>.Current.保函信息)
                {
                    list.Add(new JsGuaranteeItem
                    {
                        name = item.Name,
                        text = item.Text,
                        type = "text",
                        value = Framework.DataModel<DModel>.Current[item.Name],
                        editable = true
                    });
                }
                // An empty 保函信息 still gives the JSON of an empty list here, not null.
                return Framework.JsonHelper.SerializeObject(list);
            }
            catch (Exception ex)
            {
                Framework.ServiceManager.LogAndShow(ex, "");
                // Null, unlike an empty list, marks a failure once the exception has been logged
                // and shown.
                return null;
            }
        }
    }
}
