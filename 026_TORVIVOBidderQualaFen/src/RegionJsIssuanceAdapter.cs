/*
 * Builds a JSON description of stored output files for a JavaScript-facing adapter.
 * readLastBuildInfo checks that the path in 最后一次标书位置 is set and exists on disk, then emits two
 * BuildFileInfo entries sharing the 最后一次生成时间 timestamp; any exception is logged and yields null.
 */
using TORVIVO.ComnBidderV5;
using TORVIVO.Framework;
using System;
using System.Collections.Generic;
using System.IO;


namespace TORVIVO.Bidder.QualaFen
{
    public class RegionJsIssuanceAdapter : JsIssuanceAdapter
    {
        JsYCBidderInfoAdapter jbiderinfo{get;set;}
        public string readLastBuildInfo()
        {
            try
            {
                // A wrong type for business makes the direct cast throw. A bidder that is not a
                // JsYCBidderInfoAdapter makes the as-cast give null, which then throws at
                // isUploadWithOutWarn. Both cases end in the catch.
                jbiderinfo = ((((JsBusinessAdapter)ServiceManager.g7JsAdapter.business).bidder) as JsYCBidderInfoAdapter);

                if (!string.IsNullOrEmpty(DataModel<DModel>.Current.最后一次标书位置) && File.Exists(DataModel<DModel>.Current.最后一次标书位置))
                {

                    List<BuildFileInfo> data = new List<BuildFileInfo>();
                    BuildFileInfo info = new BuildFileInfo()
                    {
                        date = DataModel<DModel>.Current.最后一次生成时间.ToString("yyyy年M月d日HH:mm"),
                        path = Path.GetDirectoryName(DataModel<DModel>.Current.最后一次标书位置),
                        name = Path.GetFileName(DataModel<DModel>.Current.最后一次标书位置),
                        status = jbiderinfo.isUploadWithOutWarn().ToString()//是否为已提交标书
                    };

                    data.Add(info);

                    // The second entry's path is not checked for existence, and its status stays
                    // null.
                    BuildFileInfo infoXML = new BuildFileInfo()
                    {
                        date = DataModel<DModel>.Current.最后一次生成时间.ToString("yyyy年M月d日HH:mm"),
                        path = Path.GetDirectoryName(DataModel<DModel>.Current.最后一次未加密标书文件路径),
                        name = Path.GetFileName(DataModel<DModel>.Current.最后一次未加密标书文件路径),
                    };
                    data.Add(infoXML);

                    return JsonHelper.SerializeObject(data);
                }
                // A missing or unset path returns the same null as an error, so callers cannot
                // tell the two apart.
                return null;
            }
            catch (Exception e)
            {
                ServiceManager.LogError(e);
                return null;
            }
        }
    }
    public class BuildFileInfo
    {
        public string date { get; set; }
        public string path { get; set; }
        public string name { get; set; }
        public string status { get; set; }
    }
}
