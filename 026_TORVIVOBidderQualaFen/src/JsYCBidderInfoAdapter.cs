/*
 * Talks to a remote bid-submission service for the current project and section, and checks a local
 * bid file against that service. The base address comes from the tool version stored in the data
 * model. Every remote call first passes a CA/network check, which reloads OrganizationCode and
 * fetches the public IP into WebIP once; the request bodies are built from those two values.
 * Upload validates the packed bid file, then posts it inside a progress-bar task. Status queries
 * compare the server's recorded hash with the MD5 of the local file. Most public operations end by
 * logging an action code through ServiceManager.DaldarenLogFrameworkAction.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Threading.Tasks;
using TORVIVO.ComnBidderV5;
using TORVIVO.Framework;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace TORVIVO.Bidder.QualaFen
{
    public class JsYCBidderInfoAdapter : JsBidderInfoAdapter
    {
        /// <summary>
        /// Settings file path: the executing assembly's location with its extension swapped to
        /// "ini". It is read by _BaseUrl for the per-version service address.
        /// </summary>
        private static string Ini = System.IO.Path.ChangeExtension(Assembly.GetExecutingAssembly().Location, "ini");

        /// <summary>
        /// Public IP sent as the operator or upload IP. It is filled lazily by the CA/network
        /// checks and kept across calls, so GetIP's slow lookup runs only while it is still empty.
        /// </summary>
        public string WebIP { get; set; }
        /// <summary>
        /// Overwritten on every CA/network check from the data model key
        /// "OrganizationCode_单位代码组织机构代码". It is sent as enterpriseCode or enterPriseCode.
        /// </summary>
        public string OrganizationCode { get; set; }
        /// <summary>
        /// Read on each use, so a version change in the data model takes effect on the next
        /// request. Versions "1.0.1" and "1.0.2" each read their own INI key, with a built-in
        /// address passed as the third argument. An empty, "1.0.3" or unknown version gives "", so
        /// endpoint URLs collapse to bare paths like "/viewReceiptByParam".
        /// </summary>
        public string _BaseUrl
        {
            get
            {
                var version = DataModel<DModel>.Current.ReadValue("工具版本", "");
                if (version.IsNullOrEmpty())
                {
                    return "";
                }
                if (version == "1.0.1")
                {

                    return IniHelper.Get(Ini, "tyy_serviceUrl", "http://203.0.113.10:880/gb/openapi/bidingtools");
                }
                else if (version == "1.0.2")
                {
                    return IniHelper.Get(Ini, "zwy_serviceUrl", "https://tender-portal.example/gb/openapi/bidingtools");
                }
                else if (version == "1.0.3")
                {
                    return "";
                }
                return "";
            }
        }

        /// <summary>
        /// Returns false when the check fails, when the server reports failure, or on any
        /// exception; the last two also show a message. The CA/network check sits inside the try,
        /// so the finally log runs even on that early return.
        /// </summary>
        public bool viewReceipt()
        {
            var result = true;
            try
            {
                if (!checkCAIntenet()) return false;
                var model = new CallBackClass();
                model.bidSectionCode = DataModel<DModel>.Current.标段编号;
                model.enterpriseCode = OrganizationCode;
                model.tenderProjectCode = DataModel<DModel>.Current.项目编号;
                var url = $"{_BaseUrl}/viewReceiptByParam";
                var params1 = HtmlRequstHelper.PostRequstUrl(url, JsonHelper.SerializeObject(model));
                // The response is parsed as a JObject and read dynamically, so a missing success,
                // data or message member surfaces as an exception caught below.
                dynamic datajson = JsonConvert.DeserializeObject<JObject>(params1);
                if (datajson.success == "true")
                {
                    // The receipt always lands at the same temp path, GEB8Files\投标文件递交回执单.pdf.
                    // Each successful query overwrites the previous download before Process.Start
                    // opens it.
                    var folder = System.IO.Path.Combine(System.IO.Path.GetTempPath(), "GEB8Files");
                    GFileHelper.DirectoryCreate(folder);
                    var filepath = System.IO.Path.Combine(folder, "投标文件递交回执单.pdf");
                    NetworkHelper.HttpDownloadFile((Convert.ToString(datajson.data)), filepath);
                    Process.Start(filepath);
                }
                else
                {
                    result = false;
                    GMessageHelper.ShowFailInfo("回执查询失败：" + datajson.message);
                }
            }
            catch (Exception ex)
            {
                result = false;
                GMessageHelper.ShowFailInfo("回执查询失败：" + ex.Message.ToString());
            }
            finally
            {
                Dictionary<string, string> dicInfo = new Dictionary<string, string>();
                dicInfo.Add("项目地区", ServiceManager.Region.地区.名称);
                ServiceManager.DaldarenLogFrameworkAction(FnSort.查询回执单, dicInfo);
            }
            return result;
        }

        /// <summary>
        /// Returns the raw JSON text from docRecordTool, or "" if the CA/network check fails. That
        /// check is outside the try, so it skips the log. There is no catch: request exceptions
        /// propagate to the caller after the finally block logs 获取递交状态.
        /// </summary>
        public string docRecord()
        {
            if (!checkCAIntenet()) return "";
            try
            {
                var model = new CallBackClass();
                model.bidSectionCode = DataModel<DModel>.Current.标段编号;
                model.enterpriseCode = OrganizationCode;
                model.operatorNetIp = WebIP;
                model.tenderProjectCode = DataModel<DModel>.Current.项目编号;
                var url = $"{_BaseUrl}/docRecordTool";
                var params1 = HtmlRequstHelper.PostRequstUrl(url, JsonHelper.SerializeObject(model));
                return params1;
            }
            finally
            {
                Dictionary<string, string> dicInfo = new Dictionary<string, string>();
                dicInfo.Add("项目地区", ServiceManager.Region.地区.名称);
                ServiceManager.DaldarenLogFrameworkAction(FnSort.获取递交状态, dicInfo);
            }
        }
        /// <summary>
        /// Same request as docRecord, with no try/finally and no log entry. It is used by the
        /// status checks below, which supply their own exception handling.
        /// </summary>
        public string docRecordWithOutLog()
        {
            if (!checkCAIntenet()) return "";

            var model = new CallBackClass();
            model.bidSectionCode = DataModel<DModel>.Current.标段编号;
            model.enterpriseCode = OrganizationCode;
            model.operatorNetIp = WebIP;
            model.tenderProjectCode = DataModel<DModel>.Current.项目编号;

            var url = $"{_BaseUrl}/docRecordTool";
            var params1 = HtmlRequstHelper.PostRequstUrl(url, JsonHelper.SerializeObject(model));
            return params1;
        }
        /// <summary>
        /// 递交状态 -1查询失败 1未上传 2已上传，并且匹配 3已上传，但不匹配
        /// </summary>
        /// <returns></returns>
        public int isUpload()
        {
            if (!checkCAIntenet()) return -1;
            try
            {
                var content = this.docRecordWithOutLog();
                dynamic datajson = JsonConvert.DeserializeObject<JObject>(content);
                if (datajson.success == "true")
                {
                    if (datajson.data.status != "已递交")
                    {
                        return 1;
                    }
                    else
                    {
                        string res = Convert.ToString(datajson.data.docRecordList[0].validateCode);
                        string mdstr = SecurityHelper.MD5FileHash(DataModel<DModel>.Current.最后一次标书位置).ToLower();
                        if (res == mdstr)
                        {
                            return 2;
                        }
                        else
                        {
                            return 3;
                        }
                    }
                }
                else
                {
                    ServiceManager.LogError(new Exception("递交状态获取失败：" + Convert.ToString(datajson.message)));
                    return -1;
                }
            }
            catch (Exception ex)
            {
                ServiceManager.LogError(new Exception("递交状态获取失败：" + ex.Message.ToString()));
                return -1;
            }
        }
        /// <summary>
        /// 递交状态 -1查询失败 1未上传 2已上传，并且匹配 3已上传，但不匹配
        /// </summary>
        /// <returns></returns>
        public int isUploadWithOutWarn()
        {
            if (!checkCAIntenetWithOutWarn()) return -1;
            try
            {
                var content = this.docRecordWithOutLog();
                dynamic datajson = JsonConvert.DeserializeObject<JObject>(content);
                if (datajson.success == "true")
                {
                    if (datajson.data.status != "已递交")
                    {
                        return 1;
                    }
                    else
                    {
                        string res = Convert.ToString(datajson.data.docRecordList[0].validateCode);
                        string mdstr = SecurityHelper.MD5FileHash(DataModel<DModel>.Current.最后一次标书位置).ToLower();
                        if (res == mdstr)
                        {
                            return 2;
                        }
                        else
                        {
                            return 3;
                        }
                    }
                }
                else
                {
                    ServiceManager.LogError(new Exception("递交状态获取失败：" + Convert.ToString(datajson.message)));
                    return -1;
                }
            }
            catch (Exception ex)
            {
                ServiceManager.LogError(new Exception("递交状态获取失败：" + ex.Message.ToString()));
                return -1;
            }
        }

        /// <summary>
        /// True only when the server answers success "true" and status "已递交". Unlike isUpload, it
        /// does not compare the file hash, so a submitted but different file still counts as
        /// uploaded.
        /// </summary>
        public bool CheckIsFileUpload()
        {
            try
            {
                if (!checkCAIntenetWithOutWarn()) return false;
                var content = this.docRecordWithOutLog();
                dynamic datajson = JsonConvert.DeserializeObject<JObject>(content);
                return datajson.success == "true" && datajson.data.status == "已递交";
            }
            catch (Exception ex)
            {
                ServiceManager.LogError(new Exception(ex.Message.ToString()));
                return false;
            }
        }

        /// <summary>
        /// 撤销
        /// </summary>
        /// <returns></returns>
        public string callBackUpload()
        {
            if (!checkCAIntenet()) return "{\"success\":false,\"code\":11,\"message\":\"撤销失败，请检查网络或CA锁是否正常！\",\"data\":null}";
            try
            {
                var model = new CallBackClass();
                model.bidSectionCode = DataModel<DModel>.Current.标段编号;
                model.enterpriseCode = OrganizationCode;
                model.operatorNetIp = WebIP;
                model.tenderProjectCode = DataModel<DModel>.Current.项目编号;
                var url = $"{_BaseUrl}/callBackDocTool";
                var params1 = HtmlRequstHelper.PostRequstUrl(url, JsonHelper.SerializeObject(model));
                return params1;

            }
            catch (Exception ex)
            {
                // The exception message is concatenated into the JSON text unescaped.
                return "{\"success\":false,\"code\":11,\"message\":\"撤销失败：" + ex.Message.ToString() + "\",\"data\":null}";
            }
            finally
            {
                Dictionary<string, string> dicInfo = new Dictionary<string, string>();
                dicInfo.Add("项目地区", ServiceManager.Region.地区.名称);
                ServiceManager.DaldarenLogFrameworkAction(FnSort.撤销投标, dicInfo);
            }



        }

        /// <summary>
        /// Withdraws the current submission and then uploads the local file again. It returns true
        /// only if the payment step passes, the withdrawal reports success, and uploadBidderFile
        /// succeeds. Any other outcome is logged, shown and returned as false.
        /// </summary>
        public bool cancelAndReLoadBiderFile()
        {
            try
            {
                try
                {
                    // The payment check is marshalled through GApplication.Invoke. A false result
                    // stops the whole operation before anything is withdrawn.
                    if (!GApplication.Invoke(() => BraletorPayHelper.CheckAndPayOrder("upload"))) return false;
                    ServiceManager.HasPay = BraletorPayHelper.CheckHasPay(false);
                }
                catch (Exception ex)
                {
                    ServiceManager.LogAndShow(ex);
                    return false;

                }
                var content = this.callBackUpload();
                dynamic datajson = JsonConvert.DeserializeObject<JObject>(content);
                // The && short-circuits, so the upload runs only after a successful withdrawal.
                // uploadBidderFile repeats the CA and payment checks itself.
                if (datajson.success == "true" && this.uploadBidderFile())
                {
                    return true;
                }
                else
                {
                    // Thrown into the outer catch, which shows it. When the withdrawal succeeded
                    // but the upload failed, the message carries the withdrawal's reply message.
                    throw new Exception("操作失败：" + datajson.message);
                }
            }
            catch (Exception ex)
            {
                ServiceManager.LogAndShow(ex);
                return false;
            }
        }

        /// <summary>
        /// 上传
        /// </summary>
        public bool uploadBidderFile()
        {
            if (!checkCAIntenet()) return false;
            bool result = true;
            try
            {
                if (!GApplication.Invoke(() => BraletorPayHelper.CheckAndPayOrder("upload"))) return false;
                ServiceManager.HasPay = BraletorPayHelper.CheckHasPay(false);
            }
            catch (Exception ex)
            {
                ServiceManager.LogAndShow(ex);
                return false;

            }
            if (!CheckBiderFile()) return false;
            // The lambda assigns the captured local result, so the value returned after Wait
            // reflects the upload outcome or an exception caught inside the task.
            var task = G7ProgressBarTasker.Start((pbar) =>
             {
                 try
                 {
                     pbar.SetPercent(5, "正在上传投标文件...");
                     var dic = new Dictionary<string, String>();
                     //标书路径
                     var bookpath = DataModel<DModel>.Current.最后一次标书位置;
                     //file的MD5值
                     string filemd5 = SecurityHelper.MD5FileHash(bookpath).ToLower();
                     dic.Add("enterPriseCode", OrganizationCode);
                     dic.Add("fileMd5", filemd5);
                     dic.Add("uploadFileNetIp", WebIP);
                     var url = $"{_BaseUrl}/uploadBidderFile";
                     // The form fields carry the organization code, the lowercase MD5 of the file
                     // and the cached public IP, alongside the file itself.
                     result= HtmlRequstHelper.UpLoadFile(url, bookpath, dic);
                 }
                 catch (Exception ex)
                 {
                     ServiceManager.LogAndShow(ex);
                     result = false;
                 }
                 finally
                 {
                     Dictionary<string, string> dicInfo = new Dictionary<string, string>();
                     dicInfo.Add("项目地区", ServiceManager.Region.地区.名称);
                     ServiceManager.DaldarenLogFrameworkAction(FnSort.上传投标文件, dicInfo);
                 }

             }, "Signature");
            //设置异步执行，所以上面的线等待进度条执行完毕
            task?.Wait();
            return result;
        }

        /// <summary>
        /// 检查标书
        /// </summary>
        /// <returns></returns>
        private bool CheckBiderFile()
        {
            var ret = false;
            try
            {
                var bookpath = DataModel<DModel>.Current.最后一次标书位置; //投标文件的路径
                var fileHeader = GIssuance.Zip.ReadComment(bookpath);//投标文件的表头

                var tempDir = System.IO.Path.Combine(System.IO.Path.GetTempPath(), "GEB8BiderFiles");//解压缩临时文件夹
                // The temp folder is deleted first so leftovers from an earlier bid cannot be
                // hashed in place of newly extracted files.
                GFileHelper.DirectoryDelete(tempDir);//删除临时文件夹
                GIssuance.Zip.UnZip(bookpath, tempDir);//开始解压缩

                var filelist = "";
                //循环表头md5所有记录,比对解压缩文件md5
                foreach (var item in fileHeader.文件列表)
                {
                    if (SecurityHelper.MD5FileHash(System.IO.Path.Combine(tempDir, item.File)) != item.MD5)
                        throw new Exception($"投标加密文件校验失败！" + System.IO.Path.GetFileNameWithoutExtension(item.File) + " 文件已损坏，检查不通过！");
                    // Builds the list signature in header order. For entries a.x (hash m1) and b.x
                    // (hash m2), the hashed string is "###a.xm1@#b.xm2@@@".
                    filelist += $"#{item.File}{item.MD5}@";
                }
                //比对文件列表md5
                var filelistmd5 = SecurityHelper.MD5StringHash("##" + filelist + "@@");
                // The header's 文件列表校验码 must equal that MD5, so a reordered, added or removed
                // header entry also fails even if every file hash matches.
                ret = fileHeader.文件列表校验码 == filelistmd5;
            }
            catch (Exception ex)
            {
                GMessageHelper.ShowFailInfo(ex.Message.ToString());
                ret = false;
            }
            return ret;
        }



        /// <summary>
        /// 检查CA和网络连接
        /// </summary>
        public bool checkCAIntenet()
        {
            //文件地址
            var filepath = DataModel<DModel>.Current.最后一次标书位置;
            if (filepath.IsNullOrEmpty() || !System.IO.File.Exists(filepath))
            {
                return false;
            }
            //读取组织机构代码
            OrganizationCode = DataModel<DModel>.Current.ReadValue("OrganizationCode_单位代码组织机构代码", null);
            if (OrganizationCode.IsNullOrEmpty())
            {
                return false;
            }
            if (!NetworkHelper.IsConnectInternet())
            {
                GMessageHelper.ShowWarningInfo("当前网络未连接或不可用，请确认网络连接后重试！");
                return false;
            }
            //读取外网Ip可能会比较耗费时间，放在这个方法的最后
            if (WebIP.IsNullOrEmpty())
            {
                //获取外网IP
                WebIP = GetIP();
                if (WebIP.IsNullOrEmpty())
                {
                    GMessageHelper.ShowWarningInfo("当前网络IP获取失败，请确认网络连接后重试！");
                    return false;
                }
            }
            return true;
        }
        /// <summary>
        /// Same checks and side effects as checkCAIntenet, with every warning dialog removed, for
        /// background status polling.
        /// </summary>
        public bool checkCAIntenetWithOutWarn()
        {
            //文件地址
            var filepath = DataModel<DModel>.Current.最后一次标书位置;
            if (filepath.IsNullOrEmpty() || !System.IO.File.Exists(filepath))
            {
                return false;
            }
            //读取组织机构代码
            OrganizationCode = DataModel<DModel>.Current.ReadValue("OrganizationCode_单位代码组织机构代码", null);
            if (OrganizationCode.IsNullOrEmpty())
            {
                return false;
            }
            if (!NetworkHelper.IsConnectInternet())
            {
                return false;
            }
            //读取外网Ip可能会比较耗费时间，放在这个方法的最后
            if (WebIP.IsNullOrEmpty())
            {
                //获取外网IP
                WebIP = GetIP();
                if (WebIP.IsNullOrEmpty())
                {
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// 定时获取公网IP
        /// </summary>
        private string GetIP()
        {
            var k = 6;
            var ip = string.Empty;
            while (ip.IsNullOrEmpty())
            {
                System.Threading.Thread.Sleep(500);
                ip = GetWebIP();
                if (--k < 0) return "";
            }
            return ip;
        }

        /// <summary>
        /// Queries three pages concurrently and collects whatever each returns, including "".
        /// Polling stops after 10 seconds, at the first non-empty result, or once all three tasks
        /// have reported. The first non-empty entry is returned.
        /// </summary>
        public string GetWebIP()
        {
            var list = new List<string>();
            var tasks = new List<Task>();
            tasks.Add(new Task(() => AddLocked(list, TryReadWebIP("http://www.ip111.cn/"))).StartNow());
            tasks.Add(new Task(() => AddLocked(list, TryReadWebIP(@"https://www.so.com/s?q=IP%E5%9C%B0%E5%9D%80"))).StartNow());
            tasks.Add(new Task(() => AddLocked(list, TryReadWebIP(@"http://www.net.cn/static/customercare/yourip.asp"))).StartNow());

            var dateOut = DateTime.Now.AddSeconds(10);
            // Every read goes through Snapshot because the tasks may still be appending to list
            // while this loop inspects it.
            while (DateTime.Now < dateOut && !Snapshot(list).Contains(p => !p.IsNullOrEmpty()) && tasks.Count != Snapshot(list).Count)
                System.Threading.Thread.Sleep(50);

            return Snapshot(list).FirstOrDefault(p => !p.IsNullOrEmpty()).ToSafeString();
        }

        /// <summary>
        /// Both helpers lock on the list instance itself, so adds from the tasks and copies for the
        /// poller never overlap.
        /// </summary>
        private static void AddLocked(List<string> list, string ip)
        {
            lock (list) list.Add(ip);
        }

        private static List<string> Snapshot(List<string> list)
        {
            lock (list) return list.ToList();
        }

        private string TryReadWebIP(string url)
        {
            try
            {
                var wc = new System.Net.WebClient();
                var hml = wc.DownloadString(url);
                wc.Encoding = Encoding.UTF8;
                hml += wc.DownloadString(url);
                var reg = new System.Text.RegularExpressions.Regex(@"((25[0-5]|2[0-4]\d|1\d\d|[1-9]\d|\d)\.){3}(25[0-5]|2[0-4]\d|1\d\d|[1-9]\d|[1-9])");
                var match = reg.Match(hml);
                return match.Success ? match.Groups[0].Value : "";
            }
            catch (Exception ex)
            {
                ServiceManager.LogError(new Exception("WebIP获取失败：" + url + ex.Message));
                return "";
            }
        }
    }
}
