/*
 * Pulls bid-guarantee (保证金) details for the current section from a remote margin service and
 * writes them into Current's 保证金_ fields, or clears those fields. downloadBidGuarantee builds a
 * request from the section id, unit code and bond type, and signs it with a token from CalcToken.
 * It posts the request and reads the same JSON reply into xbox_result for field values and into
 * xbox_result_attachs for the attachment list. It then lets the user pick attachments, fetches
 * each through DownloadAttachment and attaches them to the page node matching pageId.
 * clearBidGuarantee removes the same key set and the node's attachments, so a key written on
 * download is cleared only if both removal lists name it.
 */
using static TORVIVO.Framework.DataModel<TORVIVO.ComnBidderV5.DModel>;
using TORVIVO.Bidder.AlroRex;
using TORVIVO.CompanyPkg;
using TORVIVO.Framework;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using System.Threading;
using System.Web;

namespace TORVIVO.ComnBidderV5
{
    /// <summary>
    /// Each public method takes a page id passed from the front end and works on Current's
    /// key/value store and on the 编制文件 node whose template file name, without extension, equals
    /// that id.
    /// </summary>
    public class JsRegionTemplateExtensionAdapter : JsTemplateExtensionAdapter
    {
        //清除保证金
        public void clearBidGuarantee(string pageId)
        {
            // Removes every 保证金_ field that downloadBidGuarantee can write for any of the three
            // bond types, so no value from a previously chosen type lingers.
            Current.RemoveValue("保证金_收款账户");
            Current.RemoveValue("保证金_收款账号");
            Current.RemoveValue("保证金_汇款账户");

            Current.RemoveValue("保证金_汇款账号");

            Current.RemoveValue("保证金_企业开户基本账号");
            Current.RemoveValue("保证金_汇款金额（元）");
            Current.RemoveValue("保证金_汇款证明材料");
            Current.RemoveValue("保证金_汇款时间");
            Current.RemoveValue("保证金_保证金金额");
            Current.RemoveValue("保证金_保函编号");
            Current.RemoveValue("保证金_失效时间");
            Current.RemoveValue("保证金_保函附件地址");
            Current.RemoveValue("保证金_保证金基本户信息");
            Current.RemoveValue("保证金_保函付款账号名称");
            Current.RemoveValue("保证金_保函付款账号");
            Current.RemoveValue("保证金_保函办理平台");
            Current.RemoveValue("保证金_保函缴纳时间");
            Current.RemoveValue("保证金_保函编号");
            Current.RemoveValue("保证金_承保单位");
            Current.RemoveValue("保证金_支付账户名称");
            Current.RemoveValue("保证金_支付账号");

            Current.RemoveValue("保证金_保函生效时间");
            Current.RemoveValue("保证金_保函额度（元）");
            Current.RemoveValue("保证金_验真地址");
            Current.RemoveValue("保证金_保函失效时间");
            Current.RemoveValue("保证金_保函办理时间");
            Current.RemoveValue("保证金_保函附件地址");
            Current.RemoveValue("保证金_承保单位联系人");
            Current.RemoveValue("保证金_承保单位联系人电话");
            Current.RemoveValue("保证金_承保单位地址");

            // Matches the page by comparing the template file name without extension to pageId; a
            // template path ending in 'bond.html' matches pageId 'bond'. The node's FileSegment is
            // cast to HTML节点.
            HTML节点 hTML节点 = StructureModel<GModel>.Current.编制文件.FirstOrDefault((p) => p.FileSegment != null && Path.GetFileNameWithoutExtension(p.FileSegment.TemplateFilePath()) == pageId).FileSegment as HTML节点;
            // The list is cleared before the mark is recalculated, so FileMark reflects the
            // now-empty attachment list.
            hTML节点.ClearAttachList();
            hTML节点.Documents.FileMark = hTML节点.CalcValueMarkWithUserAttachList();

        }
        /// <summary>
        /// 从接口下载保证金
        /// </summary>
        public bool downloadBidGuarantee(string pageId)
        {
            try
            {
                // The empty-pageId check runs only when ServiceManager.IsDebug is set; otherwise
                // an empty id goes on to the node lookup.
                if (ServiceManager.IsDebug && string.IsNullOrEmpty(pageId))
                    throw new Exception("前端传入pageId为空");

                // A bond type must be chosen first; its value ('1', '2' or '3') selects which
                // fields are written below and which development ids are used.
                if (string.IsNullOrEmpty(Current.ReadValue("保证金类型", "")))
                    throw new Exception("请先选择投标保证金类型");

                string unitCode = "";
                // Outside development mode the unit code comes from the CA info string: it is
                // split on '|' and the third field is used, so 'a|b|c' gives 'c'. Fewer than three
                // fields throws, and the outer catch reports it.
                if (!ServiceManager.IsInDevelop)
                {
                    //获取证书
                    string cainfo = GIssuance.SecurityService<ISecurityMultEx>().GetCAInfos();
                    if (string.IsNullOrEmpty(cainfo))
                        throw new Exception("未能读取CA锁，请先插入锁并安装正确驱动程序后，再同步保证金信息！");
                    unitCode = cainfo.Split('|')[2];
                }

                DocumentNode documentNode = StructureModel<GModel>.Current.编制文件.FirstOrDefault((p) => p.FileSegment != null && Path.GetFileNameWithoutExtension(p.FileSegment.TemplateFilePath()) == pageId);
                // The IsEnsurance tag is added before any network call, so it stays on the node
                // even if the sync later fails.
                documentNode.Tags.Add(new Tag("IsEnsurance", "1"));



                //获取地址
                string exePath = Path.ChangeExtension(System.Reflection.Assembly.GetExecutingAssembly().Location, "ini");
                // Settings come from an .ini file beside the executing assembly with the same base
                // name; the _zj keys are the default, and the industry name 农业农村 switches to the
                // _ny keys. The third argument is used when a key is missing.
                string appkey = IniHelper.Get(exePath, "appkey_zj", "YOUR_APP_KEY");
                string appsecret = IniHelper.Get(exePath, "appsecret_zj", "YOUR_APP_SECRET");
                string service_url = IniHelper.Get(exePath, "service_url_zj", "https://xbox.tender.example:8888/xbox-back/");
                if (ServiceManager.Region.行业.名称 == "农业农村")
                {
                    appkey = IniHelper.Get(exePath, "appkey_ny", "YOUR_APP_KEY");
                    appsecret = IniHelper.Get(exePath, "appsecret_ny", "YOUR_APP_SECRET");
                    service_url = IniHelper.Get(exePath, "service_url_ny", "https://203.0.113.10:8888/xbox-back/");
                }


                // 获取保证金
                xbox_result xbox_Result = null;
                xbox_result_attachs xbox_Result_attachs = null;
                // Request body of section id, unit code, bond type and a token valid for 300
                // seconds. The same dictionary later picks the field branch, so its bondType keeps
                // the value read here.
                Dictionary<string, string> datas = new Dictionary<string, string>() {
                { "biaoduanGuid", Current.ReadValue("标段唯一标识码","") },
                { "unitCode",unitCode},
                { "bondType", Current.ReadValue("保证金类型","")},
                { "token",CalcToken(appkey,appsecret,300) }
                };

                // In development mode fixed section ids and unit codes replace the real ones per
                // bond type; any other bond type keeps the values read above.
                if (ServiceManager.IsInDevelop)
                {
                    if (datas["bondType"] == "1")
                    {
                        datas["biaoduanGuid"] = "9500101012411131742337992L112017";
                        datas["unitCode"] = "20230703002275";

                    }
                    if (datas["bondType"] == "2")
                    {
                        datas["biaoduanGuid"] = "1100114032504101744435925K112001";
                        datas["unitCode"] = "91211421120865615W";

                    }
                    if (datas["bondType"] == "3")
                    {
                        datas["biaoduanGuid"] = "9500101012411131742337992J112004";
                        datas["unitCode"] = "20230703002275";
                    }
                }

                // For the 农业农村 industry this block runs after the one above and overrides it; only
                // type '2' ends up with different values.
                if (ServiceManager.IsInDevelop && ServiceManager.Region.行业.名称 == "农业农村")
                {
                    if (datas["bondType"] == "1")
                    {
                        datas["biaoduanGuid"] = "9500101012411131742337992L112017";
                        datas["unitCode"] = "20230703002275";
                    }
                    if (datas["bondType"] == "2")
                    {
                        datas["biaoduanGuid"] = "9500101012411131742337992H112001";
                        datas["unitCode"] = "20231018005022";
                    }
                    if (datas["bondType"] == "3")
                    {
                        datas["biaoduanGuid"] = "9500101012411131742337992J112004";
                        datas["unitCode"] = "20230703002275";
                    }
                }

                //开发环境测试
                string testIni = Path.Combine(ServiceManager.AppRoot, "ln_test.ini");
                // When ln_test.ini exists in the app root it overrides section id and unit code in
                // any mode, after all earlier overrides; a missing key yields an empty string.
                if (File.Exists(testIni))
                {
                    datas["biaoduanGuid"] = IniHelper.Get(testIni, "biaoduanGuid", "");
                    datas["unitCode"] = IniHelper.Get(testIni, "unitCode", "");
                }


                try
                {
                    // TrimEnd('/') keeps a configured base that ends in '/' from producing a
                    // double slash before the path.
                    string url = $"{service_url.TrimEnd('/')}/pullMargin/publickMarginInfoToBid";
                    string res = HttpHelper.PostJsonData(url, JsonHelper.SerializeObject(datas));
                    if (string.IsNullOrEmpty(res))
                        throw new Exception("盲盒平台未返回有效数据");

                    try
                    {
                        // The same JSON is read twice: once with data as a flat dictionary for the
                        // field values, once with data as an object holding sysAttachList for the
                        // attachments.
                        xbox_Result = JsonHelper.DeserializeObject<xbox_result>(res);
                        xbox_Result_attachs = JsonHelper.DeserializeObject<xbox_result_attachs>(res);
                    }
                    catch (Exception xerr)
                    {
                        // The raw reply is logged ahead of the parse error so the payload can be
                        // inspected.
                        ServiceManager.LogDebug(res);
                        ServiceManager.LogError(xerr);
                        throw new Exception("盲盒平台返回错误的协议格式");
                    }

                    if (xbox_Result == null || xbox_Result_attachs == null)
                        throw new Exception("盲盒平台返回错误的协议格式");

                    // Only the first view's code is checked; any value other than 200 becomes an
                    // error carrying the service's code and msg.
                    if (xbox_Result.code != 200)
                        throw new Exception($"盲盒平台：{xbox_Result.code}.{xbox_Result.msg}");

                    if (xbox_Result.data == null || xbox_Result_attachs.data == null)
                        throw new Exception("盲盒平台返回保证金数据为空");
                }
                catch (Exception err)
                {
                    // Every failure in this block, including HTTP and parse errors, is logged and
                    // replaced by one user-facing message, which the outer catch then shows.
                    ServiceManager.LogError(err);
                    throw new Exception("保证金信息同步失败，请核对投标盲盒系统是否登记保证金信息");
                }

                // Fields are cleared only after a valid reply has arrived, so a failed sync leaves
                // earlier values in place; all types' fields go, so switching type leaves none of
                // the old type's values.
                Current.RemoveValue("保证金_收款账户");
                Current.RemoveValue("保证金_收款账号");
                Current.RemoveValue("保证金_汇款账户");
                Current.RemoveValue("保证金_汇款账号");
                Current.RemoveValue("保证金_企业开户基本账号");
                Current.RemoveValue("保证金_汇款金额（元）");
                Current.RemoveValue("保证金_汇款证明材料");
                Current.RemoveValue("保证金_汇款时间");
                Current.RemoveValue("保证金_保证金金额");
                Current.RemoveValue("保证金_保函编号");
                Current.RemoveValue("保证金_失效时间");
                Current.RemoveValue("保证金_保函附件地址");
                Current.RemoveValue("保证金_保证金基本户信息");
                Current.RemoveValue("保证金_保函付款账号名称");
                Current.RemoveValue("保证金_保函付款账号");
                Current.RemoveValue("保证金_保函办理平台");
                Current.RemoveValue("保证金_保函缴纳时间");
                Current.RemoveValue("保证金_保函编号");
                Current.RemoveValue("保证金_承保单位");
                Current.RemoveValue("保证金_支付账户名称");
                Current.RemoveValue("保证金_支付账号");
                Current.RemoveValue("保证金_保函生效时间");
                Current.RemoveValue("保证金_保函额度（元）");
                Current.RemoveValue("保证金_验真地址");
                Current.RemoveValue("保证金_保函失效时间");
                Current.RemoveValue("保证金_保函办理时间");
                Current.RemoveValue("保证金_保函附件地址");
                Current.RemoveValue("保证金_承保单位联系人");
                Current.RemoveValue("保证金_承保单位联系人电话");
                Current.RemoveValue("保证金_承保单位地址");

                //按类型
                if (datas["bondType"] == "1")
                {
                    Current.WriteValue("保证金_收款账户", xbox_Result.data.TryGetValue("collectionAccount", "").ToSafeString(""));
                    Current.WriteValue("保证金_收款账号", xbox_Result.data.TryGetValue("collectionAccountNumber", "").ToSafeString(""));
                    Current.WriteValue("保证金_汇款账户", xbox_Result.data.TryGetValue("remittanceAccount", "").ToSafeString(""));
                    Current.WriteValue("保证金_汇款账号", xbox_Result.data.TryGetValue("remittanceAccountNumber", "").ToSafeString(""));
                    Current.WriteValue("保证金_企业开户基本账号", xbox_Result.data.TryGetValue("basicAccount", "").ToSafeString(""));
                    Current.WriteValue("保证金_汇款金额（元）", xbox_Result.data.TryGetValue("marginPay", "").ToSafeString(""));
                    Current.WriteValue("保证金_汇款证明材料", xbox_Result.data.TryGetValue("url", "").ToSafeString(""));

                    Current.WriteValue("保证金_汇款时间", xbox_Result.data.TryGetValue("marginPayTime", "").ToSafeString(""));
                }
                if (datas["bondType"] == "2")
                {
                    Current.WriteValue("保证金_保证金金额", xbox_Result.data.TryGetValue("guaranteeAmount", "").ToSafeString(""));
                    Current.WriteValue("保证金_保函编号", xbox_Result.data.TryGetValue("bhNo", "").ToSafeString(""));
                    Current.WriteValue("保证金_失效时间", xbox_Result.data.TryGetValue("failureTime", "").ToSafeString(""));
                    // For type '2' the guarantee file URL is stored here, and the attachment step
                    // below reads it back to add an extra entry.
                    Current.WriteValue("保证金_保函附件地址", xbox_Result.data.TryGetValue("url", "").ToSafeString(""));
                    Current.WriteValue("保证金_保证金基本户信息", xbox_Result.data.TryGetValue("bhcurrbasicaccountno", "").ToSafeString(""));
                    Current.WriteValue("保证金_保函付款账号名称", xbox_Result.data.TryGetValue("paymentAccountName", "").ToSafeString(""));
                    Current.WriteValue("保证金_保函付款账号", xbox_Result.data.TryGetValue("paymentAccount", "").ToSafeString(""));
                    Current.WriteValue("保证金_保函办理平台", xbox_Result.data.TryGetValue("underwritingUnit", "").ToSafeString(""));
                    Current.WriteValue("保证金_保函缴纳时间", xbox_Result.data.TryGetValue("takingEffectTime", "").ToSafeString(""));
                }
                if (datas["bondType"] == "3")
                {
                    Current.WriteValue("保证金_保函编号", xbox_Result.data.TryGetValue("guaranteeLetterNo", "").ToSafeString(""));
                    Current.WriteValue("保证金_承保单位", xbox_Result.data.TryGetValue("underwritingUnit", "").ToSafeString(""));
                    Current.WriteValue("保证金_支付账户名称", xbox_Result.data.TryGetValue("paymentAccountName", "").ToSafeString(""));
                    Current.WriteValue("保证金_支付账号", xbox_Result.data.TryGetValue("paymentAccount", "").ToSafeString(""));
                    Current.WriteValue("保证金_保函生效时间", xbox_Result.data.TryGetValue("takingEffectTime", "").ToSafeString(""));
                    Current.WriteValue("保证金_保函额度（元）", xbox_Result.data.TryGetValue("guaranteeAmount", "").ToSafeString(""));
                    Current.WriteValue("保证金_验真地址", xbox_Result.data.TryGetValue("verificationPlatform", "").ToSafeString(""));
                    Current.WriteValue("保证金_保函失效时间", xbox_Result.data.TryGetValue("failureTime", "").ToSafeString(""));
                    Current.WriteValue("保证金_保函办理时间", xbox_Result.data.TryGetValue("processingTime", "").ToSafeString(""));
                    Current.WriteValue("保证金_保函附件地址", xbox_Result.data.TryGetValue("url", "").ToSafeString(""));
                    Current.WriteValue("保证金_承保单位联系人", xbox_Result.data.TryGetValue("underwritingContacts", "").ToSafeString(""));
                    Current.WriteValue("保证金_承保单位联系人电话", xbox_Result.data.TryGetValue("underwritingTelephone", "").ToSafeString(""));
                    Current.WriteValue("保证金_承保单位地址", xbox_Result.data.TryGetValue("underwritingAddress", "").ToSafeString(""));
                } 

                //下载文件
                GApplication.Invoke(() =>
                {
                    // The shared 保证金附件 list is rebuilt on every sync, so the dialog shows only
                    // this reply's files.
                    G7BRIRALIN.QYData.保证金附件.Clear();

                    // 额外加上URL
                    if (datas["bondType"] == "2")
                    {
                        // Read back from the field written above; the entry gets the fixed remark
                        // 保函附件.pdf, which DownloadAttachment later uses as the saved file name.
                        string url = Current.ReadValue("保证金_保函附件地址", null);
                        G7BRIRALIN.QYData.保证金附件.Add(new QYK附件
                        {
                            唯一标识 = url,
                            材料名称 = "保函附件",
                            获取地址 = url,
                            备注 = "保函附件.pdf"
                        });
                    }

                    // 其他附件
                    foreach (var it in xbox_Result_attachs.data.sysAttachList)
                    {
                        // The url serves as both id and download address, and sysAttachcol goes
                        // into 备注, which becomes the local file name when downloaded.
                        G7BRIRALIN.QYData.保证金附件.Add(new QYK附件
                        {
                            唯一标识 = it.TryGetValue("url", "").ToSafeString(""),
                            材料名称 = it.TryGetValue("attachmentName", "").ToSafeString(""),
                            获取地址 = it.TryGetValue("url", "").ToSafeString(""),
                            备注 = it.TryGetValue("sysAttachcol", "").ToSafeString(""),
                        });
                    }

                    // All entries start unchecked, so only files the user ticks are imported.
                    G7BRIRALIN.QYData.保证金附件.SetIsCheckedTo(false);

                    //选择附件
                    if (GMessageHelper.ShowDialogWithBg(ServiceManager.CreateWindow(new SelectGuaranteePageModel(() => new PM_原件复印件(G7BRIRALIN.QYData.保证金附件)))))
                    {
                        // 加入附件
                        HTML节点 targetNode = documentNode.FileSegment as HTML节点;
                        // Only when the dialog is confirmed are the node's existing attachments
                        // cleared and its mark recomputed; cancelling leaves them as they were.
                        targetNode.ClearAttachList();
                        targetNode.Documents.FileMark = targetNode.CalcValueMarkWithUserAttachList();
                        foreach (var att in G7BRIRALIN.QYData.保证金附件.Selection)
                        {
                            // Each selected file gets up to five download attempts; a file that
                            // fails all of them throws out of the loop, and files added before it
                            // stay attached.
                            const int tryCount = 5;
                            var localFile = DownloadAttachment(att.备注, att.获取地址, tryCount);
                            targetNode.CommitAndAddToAttachList(localFile, att.材料名称, "");
                        }
                    }

                });
                // Reaching here means the fields were written; whether the user confirmed the
                // dialog does not change the result.
                return true;

            }
            catch (Exception ex)
            {
                // Every exception, including the checks above, is logged and shown, and false
                // tells the caller the sync did not finish.
                ServiceManager.LogAndShow(ex);
                return false;
            }
        }

        //下载多次尝试
        private string DownloadAttachment(string name, string url, int times = 5)
        {
            string attachDir = Path.GetFullPath(Path.Combine(ServiceManager.TempDatas, "Attachments"));
            string newpath = Path.GetFullPath(Path.Combine(attachDir, name ?? ""));
            // A trailing separator is added so the prefix test needs a real child path: a name of
            // '' resolves to the folder itself and '..\x.pdf' to its parent, and both are
            // rejected.
            string attachRoot = attachDir.TrimEnd(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar) + Path.DirectorySeparatorChar;
            if (!newpath.StartsWith(attachRoot, StringComparison.OrdinalIgnoreCase))
                throw new Exception($"保证金附件文件名无效：{name}");

            // The finally block counts every attempt, so times = 5 allows five tries with a 300 ms
            // pause after each failure; times of 0 or less skips the loop and throws at once.
            int index = 0;
            while (index < times)
            {
                try
                {
                    if (ServiceManager.IsDebug)
                        ServiceManager.LogDebug($"保证金附件下载：{url}");
                    // 下载，另存为文件名
                    string tmp = Path.Combine(ServiceManager.TempDatas, "Attachments", $"{GuidHelper.GetGuid()}{Path.GetExtension(name)}");
                    // The temp folder is created if absent, and any file already at the temp path
                    // is removed before downloading.
                    GFileHelper.DirectoryCreate(Path.GetDirectoryName(tmp), 5);
                    GFileHelper.FileDelete(tmp, 5);
                    NetworkHelper.HttpDownloadFile(url, tmp);

                    // The download lands in a fresh GUID-named temp file and is converted into
                    // newpath, so the saved name comes from name rather than the URL.
                    GFileHelper.ConvertFileToPDF(tmp, newpath);
                    return newpath;
                }
                catch (Exception ex)
                {
                    ServiceManager.LogError($"保证金附件下载异常", ex);
                    Thread.Sleep(300);
                }
                finally
                {
                    index++;
                }
            }
            throw new Exception($"保证金信息附件下载失败，请核对网络连接及投标盲盒系统登记附件是否正常");           
        }

        //计算token
        private string CalcToken(string appkey, string appsecret, int timeout = 300)
        {
            // The token expires timeout seconds from now; the default 300 gives five minutes.
            DateTime dt = DateTime.Now.AddSeconds(timeout);
            // UTC ticks divided by 10,000,000 give seconds since year 1, and subtracting
            // 62135596800 turns them into Unix seconds.
            string tick = (dt.ToUniversalTime().Ticks / 10000000 - 62135596800).ToString();//GetTime(实效时间)
            // URL encoding leaves decimal digits unchanged, so this is the base64 of the ASCII
            // seconds string.
            string encryptTime = Convert.ToBase64String(Encoding.UTF8.GetBytes(HttpUtility.UrlEncode(tick, Encoding.UTF8)));//Key(base64(urlcode(GetTime)))
            // HMAC-SHA1 of the encoded time keyed by appsecret, then base64 with '+' mapped to '-'
            // and '/' to '_'; '=' padding is kept.
            string sign = Convert.ToBase64String(new HMACSHA1(Encoding.UTF8.GetBytes(appsecret)).ComputeHash(Encoding.UTF8.GetBytes(encryptTime))).Replace("+", "-").Replace("/", "_");//Secret(base64(sha1(encryptTime, appsecret)))
            // The layout is appkey@signature@encodedTime, so the encoded time travels alongside
            // the signature computed from it.
            return appkey + "@" + sign + "@" + encryptTime;
        }
    }

    /// <summary>
    /// First view of the reply, used for the status code and the field values; data is read as a
    /// flat key/value map.
    /// </summary>
    public class xbox_result
    {
        public int code { get; set; }
        public string msg { get; set; }
        public Dictionary<string, object> data { get; set; }
    }

    /// <summary>
    /// Second view of the same reply, in which data carries the attachment list; its code is never
    /// checked.
    /// </summary>
    public class xbox_result_attachs
    {
        public int code { get; set; }
        public string msg { get; set; }
        public xbox_result_data data { get; set; }
    }

    public class xbox_result_data
    {
        /// <summary>
        /// Each entry is read for its url, attachmentName and sysAttachcol keys.
        /// </summary>
        public List<Dictionary<string, object>> sysAttachList { get; set; }
    }
}
