/*
 * Registers the module's startup helpers and a debug version tool, and talks to a guarantee
 * platform over HTTP form posts. Applying for a guarantee posts signed enterprise and tender
 * fields, stores the returned accept number in DataModel<DModel>.Current.保函申请编号, and returns the
 * decoded page_flow text. Querying posts that stored number, so it depends on an earlier
 * successful apply, and yields a download URL or an empty string. DownloadGuarantee chains the
 * query with a file download and a save dialog; the result_* classes are the JSON shapes the two
 * calls deserialize.
 */
using TORVIVO.CompanyPkg;
using TORVIVO.Framework;
using Newtonsoft.Json.Linq;
using RestSharp;
using RestSharp.Authenticators;
using RestSharp.Authenticators.OAuth;
using RestSharp.Extensions;
using RestSharp.Serializers;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Data;
using System.Windows.Forms;

namespace TORVIVO.ComnBidderV5
{
	/// <summary>
	/// 入口类
	/// </summary>
	public static class G8ComnBidderV5
	{
		/// <summary>
		/// Calls each helper's Init in sequence, then adds a 版本 entry to the workbench debug tools
		/// that opens frmDetailedVersion in a modal dialog.
		/// </summary>
		public static void Init()
		{
			HtmlModels.Init();
			ValidateHelper.Init();
			HtmlItemsHelper.Init();
			HtmlFieldsHelper.Init();
			HtmlExpButtonHelper.Init();
			FileSegmentPageHelper.Init();
			// 版本工具：the module's version, the region's specialty and where the region came from.
			ServiceManager.WorkBenchService.DebugTools.Add(new NavTool("版本")
			{
				Command = (sender) => GMessageHelper.ShowDialogWithBg(new frmDetailedVersion(ServiceManager.RModule.Version, ServiceManager.Region.专业.名称, string.Format("{0} {1}", ServiceManager.Region.专业标识, ServiceManager.Region.当前版本)))
			});
		}
	}

	/// <summary>
	/// 保函申请类
	/// </summary>
	public class GuaranteeHelper
	{
		/// <summary>
		/// 申请保函接口
		/// </summary>
		/// <returns></returns>
		public string ApplyGuaranteeURL()
		{
			return apply_guarantee_index();
		}

		/// <summary>
		/// 查询保函接口
		/// </summary>
		/// <returns></returns>
		public string QueryGuarantee()
		{
			return query_guarantee();
		}

		/// <summary>
		/// 下载保函
		/// </summary>
		/// <returns></returns>
		public bool DownloadGuarantee()
		{
			// An empty URL from the query, which has already warned the user, ends with false; a
			// null download throws; cancelling the save dialog also returns false.
			string 地址 = QueryGuarantee();
			if (string.IsNullOrEmpty(地址)) return false;
			RestClient rc = new RestClient(地址);
			byte[] data = rc.DownloadData(new RestRequest());
			if (data == null) throw new Exception("未能下载保函文件");
			var saveFileDialog = new SaveFileDialog();
			// The filter and suggested name reuse the URL's extension, e.g. a URL ending in .pdf
			// suggests "<标段名称>-电子保函.pdf".
			saveFileDialog.Filter = string.Format("文件(*{0})|*{1}", Path.GetExtension(地址), Path.GetExtension(地址));
			saveFileDialog.FileName = string.Format("{0}-电子保函{1}", DataModel<DModel>.Current.标段名称, Path.GetExtension(地址));
			if (saveFileDialog.ShowDialog() == DialogResult.OK)
			{
                File.WriteAllBytes(saveFileDialog.FileName, data);
				return true;
			}
			return false;
		}

		/// <summary>
		/// 申请保函接口http方式以form形式传递参数
		/// </summary>
		/// <returns></returns>
		public string apply_guarantee_index()
		{
			// Looks up the bidder's enterprise record by exact name match against
			// DataModel<DModel>.Current.投标人 to fill the identity and bank fields.
			var 企业 = G7BRIRALIN.QYData.企业.FirstOrDefault(p => p.企业名称 == DataModel<DModel>.Current.投标人);
			SortedDictionary<string, string> param = new SortedDictionary<string, string>();
			param.Add("identity_symbol", string.Format("{0}:{1}:{2}", 企业.统一社会信用代码, 企业.企业名称, 企业.统一社会信用代码));
			param.Add("enterprise_name", DataModel<DModel>.Current.投标人);
			param.Add("enterprise_code", 企业.统一社会信用代码);
			param.Add("basic_account", 企业.基本账户银行账号);
			param.Add("basic_account_name", DataModel<DModel>.Current.投标人);
			param.Add("basic_bank_name", 企业.基本账户开户银行);

			// Only these six enterprise fields get "-1" for null or empty values; fields added
			// after this loop keep empty strings as they are.
			foreach (var item in param.Keys.ToArray())
			{
                // 处理空值问题
                param[item] = string.IsNullOrEmpty(param[item]) ? "-1" : param[item];
			}
			// 固定参数
			param.Add("version", "5.1.0");
			param.Add("method", "apply_guarantee_index");
			param.Add("access_key", StructureModel<GModel>.Current.金融平台AK);
			param.Add("created", DateTime.Now.ToString("yyyyMMddHHmmss")); // 20190221154435
			param.Add("platform_id", StructureModel<GModel>.Current.金融平台);
			param.Add("apply_no", DateTime.Now.Ticks.ToString());
			param.Add("tenderer", DataModel<DModel>.Current.招标人);
			param.Add("project_name", DataModel<DModel>.Current.项目名称);
			param.Add("project_code", DataModel<DModel>.Current.项目编号);
			param.Add("section_name", DataModel<DModel>.Current.标段名称);
			param.Add("section_code", DataModel<DModel>.Current.标段编号);
			param.Add("legal_id_type", "01");
			param.Add("project_area", StructureModel<GModel>.Current.金融地区编码);
			param.Add("tender_type", "A");
			param.Add("tender_notice_time", "19700101000000");
			// 保函其他选项,与商定后，目前给定的接口只支持这些参数
			param.Add("tenderer_code", "-1"); // 招标人证件类型 字符 招标人代码
			param.Add("tenderer_address", "-1"); // 招标单位注册地址
			param.Add("basic_need", "1"); // 是否入账一般账户是1，否则是0
			param.Add("basic_bank_code", "-1"); // 基本账户开户行编号
			param.Add("tender_bond_end_time", "19700101000000"); // 保证金截止到期时间
			param.Add("agent_id_type", "01"); // 投标代理人证件类型
			// 保函其他选项,与商定后，目前只支持这些参数
			param.Add("enterprise_address", 企业.注册地址);
			param.Add("enterprise_email", "");
			param.Add("legal_name", 企业.法定代表人姓名);
			param.Add("legal_id_no", "");
			param.Add("enterprise_performances", ""); // 已终止履行合同情况
			param.Add("tender_expire", "");
			param.Add("agent_name", "");
			param.Add("agent_id_no", "");
			param.Add("agent_phone", "");
			param.Add("business_license_url", "");
			param.Add("tender_file_url", "");
			// 数字公差保函申请需要的参数
			decimal 保证金;
			// tender_bond sends the original 保证金 text when it parses as a decimal, otherwise "-1";
			// tender_start_time likewise is the reformatted 开标时间 or "-1".
			if (decimal.TryParse(DataModel<DModel>.Current["保证金"], out 保证金)) param.Add("tender_bond", DataModel<DModel>.Current["保证金"]);
			else param.Add("tender_bond", "-1");
			DateTime 开标时间;
			if (DateTime.TryParse(DataModel<DModel>.Current.开标时间, out 开标时间)) param.Add("tender_start_time", 开标时间.ToString("yyyyMMddHHmmss")); // 格式:20190221154435
			else param.Add("tender_start_time", "-1");

			var client = new RestClient(StructureModel<GModel>.Current.金融平台地址);
			client.Timeout = -1;
			var request = new RestRequest(Method.POST);
			foreach (var key in param.Keys)
			{
				request.AddParameter(key, param[key] ?? "");
			}
			// The sign is the lower-case MD5 of all parameters joined as key=value with & in the
			// dictionary's sorted key order, with "&" and the SK appended; e.g. {a=1, b=2} hashes
			// "a=1&b=2&" followed by the SK. The sign itself is sent but not part of the hash.
			request.AddParameter("sign", SecurityHelper.MD5StringHash(param.Select(p => string.Format("{0}={1}", p.Key, p.Value ?? "")).Join("&") + string.Format("&{0}", StructureModel<GModel>.Current.金融平台SK)).ToLower()); // 最后位置添加sk
			IRestResponse response = client.Execute(request);
			// A transport failure, an empty body, or a result other than "success" with code "200"
			// each throw, the last with the platform's result_msg.
			if (response == null || !response.IsSuccessful) throw new Exception("申请保函请求失败，请稍后再试一次。");
			// Debug模式下查看返回的结果
			if (ServiceManager.IsDebug) ServiceManager.LogDebug(string.Format("{0}apply接收：{1}", DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"), response.Content));
			Debug.WriteLine(string.Format("{0}apply接收：{1}", DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"), response.Content));
			if (string.IsNullOrEmpty(response.Content)) throw new Exception("金融后台返回空数据包");
			var resultModel = JsonHelper.DeserializeObject<result_apply_guarantee_index>(response.Content);
			if (resultModel.result != "success" || resultModel.result_code != "200") throw new Exception(resultModel.result_msg);
			// page_flow is Base64 text; its bytes go to SecurityHelper.UnDes with the SK's UTF-8
			// bytes as both the second and third arguments, and the output is read as UTF-8.
			byte[] resultBytes = SecurityHelper.UnDes(Convert.FromBase64String(resultModel.page_flow), Encoding.UTF8.GetBytes(StructureModel<GModel>.Current.金融平台SK), Encoding.UTF8.GetBytes(StructureModel<GModel>.Current.金融平台SK));
			string resultString = Encoding.UTF8.GetString(resultBytes);
			Debug.WriteLine(string.Format("{0}apply解密结果：{1}", DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"), resultString));
			// Stored so query_guarantee can send it as accept_no.
			DataModel<DModel>.Current.保函申请编号 = resultModel.accept_no;
			return resultString;
		}

		/// <summary>
		/// 查询保函接口
		/// </summary>
		/// <returns></returns>
		public string query_guarantee()
		{
			SortedDictionary<string, string> param = new SortedDictionary<string, string>();
			param.Add("version", "5.1.0");
			param.Add("method", "query_guarantee");
			param.Add("access_key", StructureModel<GModel>.Current.金融平台AK);
			param.Add("created", DateTime.Now.ToString("yyyyMMddHHmmss"));
			param.Add("platform_id", StructureModel<GModel>.Current.金融平台);
			// Comes from the last successful apply_guarantee_index call.
			param.Add("accept_no", DataModel<DModel>.Current.保函申请编号);  // 其他受理回执，如申请接口提供
			var client = new RestClient(StructureModel<GModel>.Current.金融平台地址);
			client.Timeout = -1;
			var request = new RestRequest(Method.POST);
			foreach (var key in param.Keys)
			{
				request.AddParameter(key, param[key] ?? "");
			}
			request.AddParameter("sign", SecurityHelper.MD5StringHash(param.Select(p => string.Format("{0}={1}", p.Key, p.Value ?? "")).Join("&") + string.Format("&{0}", StructureModel<GModel>.Current.金融平台SK)).ToLower());
			var response = client.Execute(request);
			if (response == null || !response.IsSuccessful) throw new Exception("下载保函请求失败，请稍后再试一次。");
			// Debug模式下查看返回的结果
			if (ServiceManager.IsDebug) ServiceManager.LogDebug(string.Format("{0}query接收：{1}", DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"), response.Content));
			Debug.WriteLine(string.Format("{0}query接收：{1}", DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"), response.Content));
			if (string.IsNullOrEmpty(response.Content)) throw new Exception("金融后台返回空数据包");
			var resultModel = JsonHelper.DeserializeObject<result_query_guarantee>(response.Content);
			if (resultModel.result != "success" || resultModel.result_code != "200") throw new Exception(resultModel.result_msg);
			// An empty data array throws; otherwise only the first entry whose guarantee_status is
			// "1" is used.
			if (resultModel.data == null || resultModel.data.Length == 0) throw new Exception("金融后台未返回保函数据");
			var temp = resultModel.data.FirstOrDefault(p => p.guarantee_status == "1");
			// A completed guarantee without a URL has to be fetched from the issuer manually, so
			// the user is warned and an empty string returned.
			if (temp != null && string.IsNullOrEmpty(temp.guarantee_url))
			{
				GMessageHelper.ShowWarningInfo("请到出函机构下载，下载后请上传至投标保证金章节。");
				return "";
			}
			else if (temp != null)
			{
				return temp.guarantee_url;
			}
			else
			{
				// With no completed entry, the statuses seen are logged joined by 、 for diagnosis,
				// e.g. "0、2", and the user is warned.
				ServiceManager.LogDebug(string.Format("没有已完成申请的保函，请申请完成后再尝试下载。[guarantee_status：{0}]", resultModel.data.Select(p => p.guarantee_status).Join("、")));
				GMessageHelper.ShowWarningInfo("没有已完成申请的保函，请申请完成后再尝试下载。");
				return "";
			}
		}
	}

	/// <summary>
	/// 申请保函反馈
	/// </summary>
	public class result_apply_guarantee_index
	{
		/// <summary>
		/// Response shape of apply_guarantee_index; result and result_code together decide success,
		/// accept_no feeds later queries, page_flow is the encrypted payload.
		/// </summary>
		public string result_code { get; set; }
		public string result { get; set; }
		public string result_msg { get; set; }
		public string accept_no { get; set; }
		public string page_flow { get; set; }
	}

	/// <summary>
	/// 查询保函反馈
	/// </summary>
	public class result_query_guarantee
	{
		public string result_code { get; set; }
		public string result { get; set; }
		public string result_msg { get; set; }
		public string page_flow { get; set; }
		/// <summary>
		/// Guarantee records returned by query_guarantee; null or empty is treated by the query as
		/// an error.
		/// </summary>
		public result_query_guarantee_data[] data { get; set; }
	}

	/// <summary>
	/// 查询保函数据
	/// </summary>
	public class result_query_guarantee_data
	{
		/// <summary>
		/// Compared against "1" to pick a completed guarantee; guarantee_url is the download
		/// address used by DownloadGuarantee.
		/// </summary>
		public string guarantee_status { get; set; }
		public string guarantee_msg { get; set; }
		public string guarantee_no { get; set; }
		public string guarantee_url { get; set; }
		public string create_time { get; set; }
		public string guarantee_start_time { get; set; }
		public string guarantee_end_time { get; set; }
		public string guarantee_fee { get; set; }
		public string annual_rate { get; set; }
		public string guarantee_type { get; set; }
		public string encrypt_status { get; set; }
		public string merchant_name { get; set; }
	}
}
