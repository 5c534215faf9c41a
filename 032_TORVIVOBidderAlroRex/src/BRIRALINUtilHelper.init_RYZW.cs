/*
 * Rebuilds the personnel duty list from the JSON held on the info object and stores it in the
 * shared data model as a JSON string. Each top-level entry becomes a record, and its direct
 * children are attached beneath it, giving a two-level tree.
 */
using TORVIVO.ComnBidderV5;
using TORVIVO.Framework;
using System.Collections.ObjectModel;
using System.Web.UI.WebControls;

namespace TORVIVO.Bidder.AlroRex
{
    public partial class BRIRALINUtilHelper
    {
        /// <summary>
        /// 从企业库中下载的json重置数据字段
        /// </summary>
        private void init_RYZW(BRIRALINInfos briralinInfo)
        {
            // Starting empty means that when no data array is found, an empty collection is still
            // serialized and written.
            ObservableCollection<PersionDuty> persionDutys = new ObservableCollection<PersionDuty>();

            var dataArr = GetdataFromInfos(briralinInfo.PersonnelDuty, "data");
            if (dataArr != null)
            {
                foreach (var item in dataArr)
                {
                    PersionDuty persionDuty = new PersionDuty();
                    // A missing key becomes an empty string, and any present value is stored as
                    // text, so a level of 2 becomes "2".
                    persionDuty.唯一标识 = item["id"] == null ? "" : item["id"].ToString();
                    persionDuty.职务编码 = item["code"] == null ? "" : item["code"].ToString();
                    persionDuty.职务名称 = item["name"] == null ? "" : item["name"].ToString();
                    persionDuty.层级 = item["level"] == null ? "" : item["level"].ToString();

                    // Children are read one level deep, and nested children under a child are not
                    // copied.
                    var children = item["children"] == null ? "" : item["children"].ToString();
                    if (!string.IsNullOrEmpty(children))
                    {
                        var dataArr_children = JsonHelper.DeserializeObject<dynamic>(children);
                        foreach (var child in dataArr_children)
                        {
                            PersionDuty persionDuty_Child = new PersionDuty();

                            persionDuty_Child.唯一标识 = child["id"] == null ? "" : child["id"].ToString();
                            persionDuty_Child.职务编码 = child["code"] == null ? "" : child["code"].ToString();
                            persionDuty_Child.职务名称 = child["name"] == null ? "" : child["name"].ToString();
                            persionDuty_Child.层级 = child["level"] == null ? "" : child["level"].ToString();
                            persionDuty.下级数据.Add(persionDuty_Child);
                        }
                    }
                    persionDutys.Add(persionDuty);
                }
            }

            // The stored value under this key is replaced in full on each call.
            DataModel<DModel>.Current.WriteValue("人员职务数据", JsonHelper.SerializeObject(persionDutys));
        }
    }
}
