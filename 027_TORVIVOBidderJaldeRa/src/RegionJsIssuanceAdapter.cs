/*
 * Reports the most recently generated bid file as JSON and sends a bid-check request to the GBA
 * service. readLastBuildInfo reads the last output path and generation time from the shared
 * DataModel<DModel>.Current and serializes them into a list of BuildFileInfo. gbaCheckBid builds a
 * list of file paths from the same stored values and posts it. Both depend on an earlier build
 * having stored those paths.
 */
using System;
using System.Collections.Generic;
using TORVIVO.Framework;
using System.Windows;
using System.Windows.Threading;
using System.IO;
using TORVIVO.ComnBidderV5;
using TORVIVO.CompanyPkg;
using JsYCBidderInfoAdapter = TORVIVO.Bidder.QualaFen.JsYCBidderInfoAdapter;

namespace TORVIVO.Bidder.JaldeRa
{
	public class RegionJsIssuanceAdapter : JsIssuanceAdapter
	{
		JsYCBidderInfoAdapter jbiderinfo { get; set; }
		public string readLastBuildInfo()
		{
			try
			{
				// If either cast fails, a later member access throws a NullReferenceException,
				// which the catch turns into a null result.
				jbiderinfo = (ServiceManager.g7JsAdapter.business as TORVIVO.ComnBidderV5.JsBusinessAdapter).bidder as JsYCBidderInfoAdapter;
                List<BuildFileInfo> resList = new List<BuildFileInfo>();
                // Only the encrypted file's path is checked for existence. Without it, no JSON is
                // produced and the method returns null.
                if (!string.IsNullOrEmpty(DataModel<DModel>.Current.最后一次标书位置) && System.IO.File.Exists(DataModel<DModel>.Current.最后一次标书位置))
                {
                    BuildFileInfo generProj = new BuildFileInfo
                    {
                        date = DataModel<DModel>.Current.最后一次生成时间.ToString("yyyy年M月d日HH:mm"),
                        path = System.IO.Path.GetDirectoryName(DataModel<DModel>.Current.最后一次标书位置),
                        name = System.IO.Path.GetFileName(DataModel<DModel>.Current.最后一次标书位置),
                        status = jbiderinfo.isUploadWithOutWarn().ToString()
                    };
                    resList.Add(generProj);

                    // The unencrypted entry reuses the same generation time but has no existence
                    // check and leaves status null.
                    BuildFileInfo non_encrypted_file = new BuildFileInfo
                    {
                        date = DataModel<DModel>.Current.最后一次生成时间.ToString("yyyy年M月d日HH:mm"),
                        path = System.IO.Path.GetDirectoryName(DataModel<DModel>.Current.最后一次未加密标书文件路径),
                        name = System.IO.Path.GetFileName(DataModel<DModel>.Current.最后一次未加密标书文件路径)
                    };
                    resList.Add(non_encrypted_file);

                    return JsonHelper.SerializeObject(resList);
                }
                return null;
            }
			catch (Exception ex)
			{
				// Any failure is logged and returns null, the same result as when no built file
				// exists.
				ServiceManager.LogError(ex);
				return null;
			}
		}

        /// <summary>
        /// 标书检查功能
        /// </summary>
        public void gbaCheckBid()
        {
            if (!ServiceManager.IsGBA) return;

            List<string> files = new List<string>();
            string first_Path = "";

            files.Add("江苏省-盐城市");

            //加密的生产文件
            first_Path = Path.Combine(ServiceManager.SlnService.CurrentSln.WorkDir, DataModel<DModel>.Current.ReadValue("最后一次标书位置", ""));
            // Paths are resolved against the solution work directory, unlike readLastBuildInfo,
            // which uses the stored value as it is.
            if (!File.Exists(first_Path))
            {
                GMessageHelper.ShowWarningInfo("请先生成投标文件，仅支持对加密后的投标文件进行检查。");
                return;
            }
            else
            {
                files.Add(File.Exists(first_Path) ? first_Path : "");
            }

            //非加密产生的文件
            first_Path = Path.Combine(ServiceManager.SlnService.CurrentSln.WorkDir, DataModel<DModel>.Current.ReadValue("最后一次未加密标书文件路径", ""));
            // A missing file is sent as an empty string, so the list keeps its fixed order: region
            // label, encrypted, unencrypted, tender file.
            files.Add(File.Exists(first_Path) ? first_Path : "");

            //获取招标文件
            first_Path = Path.Combine(ServiceManager.SlnService.CurrentSln.WorkDir, DataModel<DModel>.Current.ReadValue("招标文件位置", ""));
            files.Add(File.Exists(first_Path) ? first_Path : "");

            //GBA服务 - 向GBA发送消息
            ServiceManager.GBAService.PostMessage_CheckBid(files);
            ServiceManager.DaldarenLogFrameworkAction(FnSort.FN_BID_SECTION_11_SELF_CHECKING, null);
        }

	}

    /// <summary>
    /// Carries one row of readLastBuildInfo's JSON output.
    /// </summary>
    public class BuildFileInfo
    {
        public string date { get; set; }
        public string path { get; set; }
        public string name { get; set; }
        public string status { get; set; }
    }


}
