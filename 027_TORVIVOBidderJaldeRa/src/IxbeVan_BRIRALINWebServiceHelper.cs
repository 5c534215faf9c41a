/*
 * Downloads an enterprise's records from a remote enterprise-library service and merges them into
 * the shared in-memory enterprise list. DownloadData drives the flow. InitParam signs a timestamp
 * through the security service and reads the certificate identity from its result; GetAllQyInfo
 * then pulls every category page by page, and the result is saved as JSON, copied into the local
 * database folder, converted and merged. All HTTP calls share one token, which GenerateToken
 * fetches on first use and DownloadData clears after a successful run. InitParam must run before
 * any fetch, because the URLs and the token request read the identity it fills in.
 */
using Microsoft;
using System;
using System.Collections.Generic;
using System.IO;
using System.Windows;
using System.Reflection;
using System.Web;
using System.Linq;
using System.Globalization;
using TORVIVO.Framework;
using TORVIVO.CompanyPkg;
using TORVIVO.ComnBidderV5;
using IxbeVan_BRIRALINUtilHelper = TORVIVO.Bidder.RenvoRio.IxbeVan_BRIRALINUtilHelper;

namespace TORVIVO.Bidder.JaldeRa
{
    public class IxbeVan_BRIRALINWebServiceHelper : IQYKDownload
    {
        #region 私有属性及构造函数

        /// <summary>
        /// Settings come from an ini file next to the executing assembly, with the same file name
        /// and the extension changed to "ini".
        /// </summary>
        private static string Ini = Path.ChangeExtension(Assembly.GetExecutingAssembly().Location, "ini");
        private IxbeVan_BRIRALINUtilHelper _IxbeVan_BRIRALINUtilHelper { get; set; }

        private string ServerURL { get; set; }
        private string TokenUrl { get; set; }

        //CA信息
        private string CAName { get; set; }
        private string CANO { get; set; }
        private string OrganizationCode { get; set; }
        private string CA锁硬件序列号 { get; set; }
        private string 签名公钥 { get; set; }

        public string signData = "";
        public string sign = "";

        public IxbeVan_BRIRALINWebServiceHelper()
        {
            // The ini values are only fallbacks: in debug mode the next block replaces both URLs.
            ServerURL = IniHelper.Get(Ini, "briralin_serviceUrl", "http://203.0.113.10:7081");
            TokenUrl = IniHelper.Get(Ini, "briralin_tokenUrl", "http://203.0.113.10:7081");

            if (ServiceManager.IsDebug)
            {
                ServerURL = "http://203.0.113.11:7081";
                TokenUrl = "http://203.0.113.11:7081";
            }

            _IxbeVan_BRIRALINUtilHelper = new IxbeVan_BRIRALINUtilHelper();
        }
        #endregion

        #region token接口相关
        /// <summary>
        /// These, together with the private certificate fields, are filled by InitParam and read by
        /// InitToken and every request URL.
        /// </summary>
        public string CAType { get; set; }
        public string Tid { get; set; }
        public string TradingSystemCode { get; set; }

        /// <summary>
        /// Holds the value with its "Token " prefix, so it can be passed to the HTTP helper as it
        /// is; an empty value makes GenerateToken request a new one.
        /// </summary>
        public string Token { get; set; }
        public string ExpireTime { get; set; }

        /// <summary>
        /// Serialized as the token request body. signInfo starts as an empty object, so it is sent
        /// even in 手机盾 mode, where only tid and tradingSystemCode are set.
        /// </summary>
        private class TokenBody
        {
            public string tid { get; set; }
            public string tradingSystemCode { get; set; }
            public signInfo signInfo { get; set; } = new signInfo();
        }

        private class signInfo
        {
            public string hardwareKey { get; set; }
            public string cert { get; set; }
            public string signData { get; set; }
            public string sign { get; set; }
        }

        /// <summary>
        /// Lazily obtains the token, so every request in one download reuses the first one fetched
        /// until Token is reset.
        /// </summary>
        public string GenerateToken()
        {
            if (string.IsNullOrEmpty(Token))
            {
                InitToken();
            }
            return Token;
        }

        /// <summary>
        /// Posts to {TokenUrl}/client/v1/token and stores the returned token and expireTime. A
        /// failed response is raised as an exception carrying the helper's message.
        /// </summary>
        public void InitToken() {
            string url = string.Format("{0}/client/v1/token", TokenUrl);
            HttpRequestResult result;

            // 手机盾 identifies itself by tid and trading system code. Every other CAType falls
            // through to the certificate-lock body built from the signature values.
            if (CAType == "手机盾")
            {
                TokenBody body = new TokenBody();
                body.tid = Tid;
                body.tradingSystemCode = TradingSystemCode;
                result = HttpHelper.PostUrl(url, JsonHelper.SerializeObject(body), "");
            }
            else
            {
                // signData and sign must come from the same InitParam call, since the service
                // receives both the signed text and its signature.
                TokenBody body = new TokenBody();
                body.signInfo.hardwareKey = CA锁硬件序列号;
                body.signInfo.cert = 签名公钥;
                body.signInfo.signData = signData;
                body.signInfo.sign = sign;
                result = HttpHelper.PostUrl(url, JsonHelper.SerializeObject(body), "");
            }
            if (result.success)
            {
                dynamic json = JsonHelper.DeserializeObject<object>(result.Content);

                ServiceManager.LogError("Token：已获取", new Exception("Token"));

                Token = "Token " + json["token"].ToString();
                ExpireTime = json["expireTime"].ToString();
            }
            else
            {
                throw new Exception(result.message);
            }
        }
        #endregion

        /// <summary>
        /// Signs a timestamp and parses the result into the identity fields. Any failure is
        /// rethrown as a plain Exception carrying only the message.
        /// </summary>
        public void InitParam() {
            try
            {
                // This timestamp is the text that gets signed, and it is later sent as signData in
                // the token request.
                signData = DateTime.Now.ToString("yyyy-MM-dd'T'HH:mm:ss'Z'", DateTimeFormatInfo.InvariantInfo);
                string result = GIssuance.SecurityService<ISecurityServiceExtension>().SignData(signData);

                // The result is '|'-separated, with the type first. For example,
                // "CA锁|s|name|org|no|cert|hw" gives sign "s", CAName "name", OrganizationCode
                // "org", CANO "no", 签名公钥 "cert" and CA锁硬件序列号 "hw". A 手机盾 result puts tid, name,
                // org, number and trading system code in positions 1 to 5.
                if (!string.IsNullOrWhiteSpace(result) && result.Contains("|")) {
                    string[] arr_signresult = result.Split('|');
                    CAType = arr_signresult[0];
                    if (CAType == "手机盾")
                    {
                        Tid = arr_signresult[1];
                        CAName = arr_signresult[2];
                        OrganizationCode = arr_signresult[3];
                        CANO = arr_signresult[4];
                        TradingSystemCode = arr_signresult[5];
                    }
                    else if (CAType == "CA锁")
                    {
                        sign = arr_signresult[1];
                        CAName = arr_signresult[2];
                        OrganizationCode = arr_signresult[3];
                        CANO = arr_signresult[4];
                        签名公钥 = arr_signresult[5];
                        CA锁硬件序列号 = arr_signresult[6];

                    } else
                    {
                        throw new Exception("未能读取CA锁，请先插入锁并安装正确驱动程序后，再获取企业信息！");
                    }
                        
                }

                // Catches results without '|', which skip the parsing above. CAName stays as it
                // was, so a value from an earlier call on the same instance would pass this check.
                if (string.IsNullOrEmpty(CAName))
                {
                    throw new Exception("未能读取CA锁，请先插入锁并安装正确驱动程序后，再获取企业信息！");
                }

                // Checked before any network call. An exception thrown here reaches the catch
                // below and is rethrown with its message.
                BRIRALINCheck.CanGetQyInfo(this.CANO, CAName);
            }
            catch (Exception eexx)
            {
                // A signing failure is reported as the same "insert the lock and install the
                // driver" message used above.
                if (eexx.Message.Contains("文件签名失败"))
                {
                    throw new Exception("未能读取CA锁，请先插入锁并安装正确驱动程序后，再获取企业信息！");
                }
                throw new Exception(eexx.Message);
            }

        }

        /// <summary>
        /// 获取企业数据
        /// </summary>
        public void DownloadData() {
            // Runs outside the try, so its errors reach the caller with their own message and are
            // not replaced by the generic sync-failure message.
            InitParam();
            try
            {
                Shen_BRIRALINInfo briralin = GetAllQyInfo();

                if (briralin != null)
                {
                    // Saved as {WorkDir}\企业库\{CANO}.json; writing again for the same certificate
                    // number overwrites the file.
                    var fullpath_folder = Path.Combine(TORVIVO.Framework.ServiceManager.SlnService.CurrentSln.WorkDir, "企业库");
                    GFileHelper.DirectoryCreate(fullpath_folder, 5);

                    string fullpath_file = Path.Combine(fullpath_folder, CANO + ".json");
                    File.WriteAllText(fullpath_file, JsonHelper.SerializeObject(briralin));

                    // The local copy is named by the MD5 hash of the enterprise name, so all
                    // certificates with one CAName share a single .db file.
                    var dest = Path.Combine(ServiceManager.AppRoot, $@"localdb\{SecurityHelper.MD5StringHash(CAName)}.db");
                    GFileHelper.FileCopy(fullpath_file, dest, 5);

                    // Runs after both files are written, so a rejection here still leaves them on
                    // disk before the catch block reports failure.
                    BRIRALINCheck.CanUseQyInfo(this.CANO, CAName, briralin.CorpInfo);

                    QYK企业 企业信息 = InitQYKQYInfo(briralin);
                    企业信息.QY_XML = CANO + ".xml";

                    // Enterprises are matched by name. A new name is appended; an existing one is
                    // replaced by the merge of the old and new entries.
                    if (G7BRIRALIN.企业.Count(p => p.企业名称 == CAName) <= 0)
                    {
                        Application.Current.Dispatcher.Invoke(() => { G7BRIRALIN.企业.Add(企业信息); });
                    }
                    else
                    {
                        foreach (var item in G7BRIRALIN.企业)
                        {
                            if (item.企业名称.Equals(CAName))
                            {
                                Application.Current.Dispatcher.Invoke(() =>
                                {
                                    // Inserting at the old item's index before removing it keeps
                                    // the merged entry at the old position. Both steps run on the
                                    // UI dispatcher because the list is changed on the UI thread.
                                    G7BRIRALIN.企业.Insert(G7BRIRALIN.企业.IndexOf(item), MergeBRIRALINItem(item, 企业信息));
                                    G7BRIRALIN.企业.Remove(item);
                                });
                                // Stops iterating right after the collection is modified, and also
                                // limits the replacement to the first entry with that name.
                                break;
                            }
                        }
                    }
                }
            } catch (Exception eexx)
            {
                // Every failure in the sync is logged with the identity fields and then replaced
                // by one generic message, so callers see no specific cause.
                ServiceManager.LogError("企业名称："+CAName + " 锁号："+this.CANO + " 组织机构代码：" + this.OrganizationCode + " CA锁硬件序列号" + this.CA锁硬件序列号 + " 签名公钥"+ this.签名公钥 + " 签名数据" + this.signData +" 签名值："+ this.sign,eexx);
                throw new Exception("企业信息同步失败，请稍后重新同步！");
            }
            // Reached only on success. Clearing the token makes the next download request a fresh
            // one.
            Token = "";
        }

        /// <summary>
        /// Fetches each category one after another with the shared token, and the first failing
        /// request aborts the whole set. A category whose total is zero is left null instead of
        /// holding an empty list.
        /// </summary>
        public Shen_BRIRALINInfo GetAllQyInfo() {
            Shen_BRIRALINInfo briralin = new Shen_BRIRALINInfo();
            // The base record is one raw response, limited to the first page of 20 entries.
            briralin.CorpInfo = GetQYBaseDataInfoFromBRIRALINService(@"/client/v1/my-legal-entities");
            briralin.BankInfos = GetAllDataInfoFromBRIRALINService(@"/client/v1/bank-accounts");
            briralin.EnterpriseQualifications = GetAllDataInfoFromBRIRALINService(@"/client/v1/enterprise-qualifications");
            briralin.EnterpriseQualifications_jtsg = GetAllDataInfoFromBRIRALINService(@"/client/v1/transportation-construction-qualifications");
            briralin.EnterpriseQualifications_jtjl = GetAllDataInfoFromBRIRALINService(@"/client/v1/traffic-supervision-qualifications");
            briralin.EnterpriseQualifications_jtkcsj = GetAllDataInfoFromBRIRALINService(@"/client/v1/traffic-design-qualifications");
            briralin.EnterpriseQualifications_jtsyjc = GetAllDataInfoFromBRIRALINService(@"/client/v1/traffic-test-qualifications");
            briralin.EnterpriseQualifications_jtclcg = GetAllDataInfoFromBRIRALINService(@"/client/v1/traffic-materials-procurement-qualifications");
            briralin.EnterpriseQualifications_jtgcsj = GetAllDataInfoFromBRIRALINService(@"/client/v1/traffic-engineering-audit-and-cost-consultation-qualifications");
            briralin.EnterpriseQualifications_jtglyh = GetAllDataInfoFromBRIRALINService(@"/client/v1/traffic-road-maintenance-qualifications");
            briralin.EnterpriseQualifications_jtzxfw = GetAllDataInfoFromBRIRALINService(@"/client/v1/traffic-other-consulting-services-qualifications");
            briralin.EnterpriseCertificates = GetAllDataInfoFromBRIRALINService(@"/client/v1/enterprise-certificates");
            briralin.Awards = GetAllDataInfoFromBRIRALINService(@"/client/v1/awards");
            briralin.EnterprisePerformances = GetAllDataInfoFromBRIRALINService(@"/client/v1/enterprise-performances");
            briralin.EnterprisePerformances_jt = GetAllDataInfoFromBRIRALINService(@"/client/v1/enterprise-performances-traffic");
            briralin.EnterprisePerformances_sl = GetAllDataInfoFromBRIRALINService(@"/client/v1/enterprise-performances-water");
            briralin.OngoingProjects = GetAllDataInfoFromBRIRALINService(@"/client/v1/ongoing-projects");
            briralin.OngoingProjects_jt = GetAllDataInfoFromBRIRALINService(@"/client/v1/ongoing-traffic-construction-projects");
            briralin.OngoingProjects_sl = GetAllDataInfoFromBRIRALINService(@"/client/v1/ongoing-water-resources-projects");
            briralin.FinancialRecords = GetAllDataInfoFromBRIRALINService(@"/client/v1/financial-records");
            //获取附件
            briralin.Attachments = GetAttachmentsFromBRIRALINService(@"/client/v1/attachments");
            briralin.ProfessionalPersonnel = GetAllDataInfoFromBRIRALINService(@"/client/v1/professional-personnel");
            briralin.PersonnelQualifications = GetAllDataInfoFromBRIRALINService(@"/client/v1/personnel-qualifications");
            briralin.PersonnelAwards = GetAllDataInfoFromBRIRALINService(@"/client/v1/personnel-awards");
            briralin.PersonnelPerformances = GetAllDataInfoFromBRIRALINService(@"/client/v1/personnel-performances");
            briralin.PersonnelPerformances_jt = GetAllDataInfoFromBRIRALINService(@"/client/v1/personnel-performances-traffic");
            briralin.PersonnelPerformances_sl = GetAllDataInfoFromBRIRALINService(@"/client/v1/personnel-performances-water");
            briralin.PersonnelEducations = GetAllDataInfoFromBRIRALINService(@"/client/v1/personnel-education");
            briralin.SocialInsuranceCertificates = GetAllDataInfoFromBRIRALINService(@"/client/v1/social-insurance-certificates");

            return briralin;
        }

        /// <summary>
        /// Returns the raw listing response with no PID batch lookup, unlike the other categories.
        /// </summary>
        private string GetQYBaseDataInfoFromBRIRALINService(string method) {
            string requestUrl = $@"{ServerURL}{method}?legal_code={OrganizationCode}&name_substr={CAName}&page=1&per_page=20";

            var token = GenerateToken();
            var result = HttpHelper.HttpGetResponseWhthToken(requestUrl, token);
            if (result.success)
            {
                return result.Content;
            }
            else
            {
                throw new Exception(result.message);
            }
        }

        /// <summary>
        /// 批量获取pid对应的数据
        /// </summary>
        /// <param name="method"></param>
        private string GetDataInfoFromBRIRALINService(string method) {
            // Reads one listing page of up to 200 entries and then fetches their full records by
            // PID; rows beyond the first page are not requested.
            string requestUrl = $@"{ServerURL}{method}?legal_code={OrganizationCode}&name_substr={CAName}&page=1&per_page=200";

            var token = GenerateToken();
            var result = HttpHelper.HttpGetResponseWhthToken(requestUrl, token);
            if (result.success)
            {
                dynamic qyjson = JsonHelper.DeserializeObject<object>(result.Content);
                string pids = string.Empty;
                // Builds a quoted, comma-joined PID list. For PIDs A and B, "\"A\",\"B\"," is
                // trimmed to "\"A\",\"B\"", and the batch body becomes {"pids": ["A","B"]}.
                foreach (dynamic item in qyjson["data"])
                {
                    pids += ("\"" + item["PID"] + "\"");
                    pids += ",";
                }
                pids = pids.TrimEnd(",", StringComparison.Ordinal);
                // A page with no rows returns an empty string without calling the batch endpoint.
                if (string.IsNullOrEmpty(pids)) return "";
                string url = $@"{ServerURL}{method}/batch";
                HttpRequestResult qyresult = HttpHelper.PostUrl(url, @"{""pids"": [" + pids + @"]}", token);
                if (qyresult.success)
                {
                    return qyresult.Content;
                }
                else
                {
                    throw new Exception(qyresult.message);
                }

            } else
            {
                throw new Exception(result.message);
            }
            
        }

        /// <summary>
        /// 批量获取对应的数据
        /// </summary>
        /// <param name="method"></param>
        private List<string> GetAllDataInfoFromBRIRALINService(string method,int pageSize=200)
        {
            // A first request with per_page=1 is made only to read pagination.total, from which
            // the number of pages is worked out.
            List<string> qyInfos = new List<string>();
            string requestUrl1 = $@"{ServerURL}{method}?legal_code={OrganizationCode}&name_substr={CAName}&page=1&per_page=1";

            var token = GenerateToken();
            var result = HttpHelper.HttpGetResponseWhthToken(requestUrl1, token);
            if (result.success)
            {
                dynamic qyjson = JsonHelper.DeserializeObject<object>(result.Content);
                int iCount = Convert.ToInt32(qyjson["pagination"]["total"]);
                if (iCount == 0) return null;
                // The page count is total / pageSize + 1 in integer division. For example, total
                // 250 with pageSize 200 gives 1 + 1 = 2 pages.
                int iCeiling = (Convert.ToInt32(iCount) / pageSize) + 1;

                for (int i = 1; i <= iCeiling; i++) {
                    // Each element of the returned list is the raw batch response for one page, in
                    // page order.
                    qyInfos.Add(GetDataInfoFromBRIRALINServiceByPage(method, i,pageSize));
                }
                
            }
            else
            {
                throw new Exception(result.message);
            }
            return qyInfos;
            
        }

        /// <summary>
        /// 批量获取对应的数据
        /// </summary>
        /// <param name="method"></param>
        private string GetDataInfoFromBRIRALINServiceByPage(string method,int page,int per_Page)
        {
            // Two requests per page: the listing page supplies the PIDs, then a POST to
            // {method}/batch returns the full records. Both use the same token.
            string requestUrl = $@"{ServerURL}{method}?legal_code={OrganizationCode}&name_substr={CAName}&page={page}&per_page={per_Page}";

            var token = GenerateToken();
            var result = HttpHelper.HttpGetResponseWhthToken(requestUrl, token);
            if (result.success)
            {
                dynamic qyjson = JsonHelper.DeserializeObject<object>(result.Content);
                string pids = string.Empty;
                foreach (dynamic item in qyjson["data"])
                {
                    pids += ("\"" + item["PID"] + "\"");
                    pids += ",";
                }
                pids = pids.TrimEnd(",", StringComparison.Ordinal);
                if (string.IsNullOrEmpty(pids)) return "";
                string url = $@"{ServerURL}{method}/batch";
                HttpRequestResult qyresult = HttpHelper.PostUrl(url, @"{""pids"": [" + pids + @"]}", token);
                if (qyresult.success)
                {
                    return qyresult.Content;
                }
                else
                {
                    throw new Exception(qyresult.message);
                }

            }
            else
            {
                throw new Exception(result.message);
            }

        }

        /// <summary>
        /// 批量获取对应的数据
        /// </summary>
        /// <param name="method"></param>
        private List<string> GetAttachmentsFromBRIRALINService(string method, int pageSize = 200)
        {
            List<string> qyInfos = new List<string>();
            // Attachments are listed without the legal_code and name filters, so they are scoped
            // by the token alone.
            string requestUrl1 = $@"{ServerURL}{method}?page=1&per_page=1";

            var token = GenerateToken();
            var result = HttpHelper.HttpGetResponseWhthToken(requestUrl1, token);
            if (result.success)
            {
                dynamic qyjson = JsonHelper.DeserializeObject<object>(result.Content);
                int iCount = Convert.ToInt32(qyjson["pagination"]["total"]);
                if (iCount == 0) return null;
                int iCeiling = (Convert.ToInt32(iCount) / pageSize) + 1;

                for (int i = 1; i <= iCeiling; i++)
                {
                    qyInfos.Add(GetAttachmentsFromBRIRALINServiceByPage(method, i, pageSize));
                }

            }
            else
            {
                throw new Exception(result.message);
            }
            return qyInfos;

        }

        /// <summary>
        /// 批量获取对应的数据
        /// </summary>
        /// <param name="method"></param>
        private string GetAttachmentsFromBRIRALINServiceByPage(string method, int page, int per_Page)
        {
            // The listing page content is returned directly; attachments skip the PID batch step.
            string requestUrl = $@"{ServerURL}{method}?page={page}&per_page={per_Page}";
            var token = GenerateToken();
            var result = HttpHelper.HttpGetResponseWhthToken(requestUrl, token);
            if (result.success)
            {
                return result.Content;
            }
            else
            {
                throw new Exception(result.message);
            }

        }

        /// <summary>
        /// Conversion and merging are handed to the shared utility helper created in the
        /// constructor.
        /// </summary>
        public QYK企业 InitQYKQYInfo(Shen_BRIRALINInfo briralinInfo)
        {
            return _IxbeVan_BRIRALINUtilHelper.InitQYKQYInfo(briralinInfo);
        }

        public QYK企业 MergeBRIRALINItem(QYK企业 sourceBRIRALIN, QYK企业 destBRIRALIN) {
            return _IxbeVan_BRIRALINUtilHelper.MergeBRIRALINItem(sourceBRIRALIN, destBRIRALIN);
        }

        #region 扫描件相关
        /// <summary>
        /// 获取指定PID的PDF格式的文档
        /// </summary>
        /// <param name="FileIds"></param>
        public string GetHyScanFileOnServer(string FileIds)
        {
            // The scan-file members in this region all throw at once, stating that the enterprise
            // library has no such interface.
            throw new Exception("企业库不存在相关接口，未实现！");
        }

        public void getImgPDFs(string fileName, int datasLength, string zipOutPath)
        {
            throw new Exception("企业库不存在相关接口，未实现！");
        }

        private object getOneDats(string fileName, int dataLength, int Index)
        {
            throw new Exception("企业库不存在相关接口，未实现！");
        }

        public void HyScanFileDownFinish(string fileName)
        {
            throw new Exception("企业库不存在相关接口，未实现！");
        }

        public BRIRALIN_FJInfo GetBRIRALINFileIds()
        {
            throw new Exception("企业库不存在相关接口，未实现！");
        }
        #endregion


    }
}
