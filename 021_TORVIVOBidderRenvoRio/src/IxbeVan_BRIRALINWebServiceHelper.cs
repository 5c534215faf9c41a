/*
 * Fetches one company's records from the provincial enterprise database over HTTP and merges them
 * into the shared G7BRIRALIN.企业 collection. DownloadData drives the whole flow. First InitParam
 * signs a timestamp through the security service and parses the pipe-separated reply into the
 * credential fields. Then GetAllQyInfo queries each category, and every request gets its bearer
 * token from GenerateToken, which holds it on the instance. The order matters: query URLs use
 * OrganizationCode and CAName, and the token request uses Tid, sign and the key fields, all of
 * which InitParam sets. DownloadData clears Token when it finishes, so each download signs in
 * again.
 */
using TORVIVO.Bidder.SelnoMex;
using TORVIVO.CompanyPkg;
using TORVIVO.ComnBidderV5;
using TORVIVO.Framework;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows;
using ISecurityExtensionForAlvorio = TORVIVO.Bidder.RenvoRio.ISecurityExtensionForEpoint;
using frmAsk = TORVIVO.Bidder.GaldeTra.frmAsk;

namespace TORVIVO.Bidder.RenvoRio
{
	/// <summary>
	/// Implements IQYKDownload for the provincial enterprise database. It signs in with either a
	/// phone shield or a CA lock, pulls every data category for the signed-in company, saves the
	/// result as JSON and merges it into G7BRIRALIN.企业. Members this database has no endpoint for always
	/// throw.
	/// </summary>
	public class IxbeVan_BRIRALINWebServiceHelper : IQYKDownload
    {
        /// <summary>
        /// JSON body posted to the token endpoint. The phone-shield path fills only tid and
        /// tradingSystemCode and leaves signInfo as an empty object. The CA-lock path fills only
        /// signInfo and leaves tid and tradingSystemCode null.
        /// </summary>
        private class TokenBody
        {
            public string tid { get; set; }
            public string tradingSystemCode { get; set; }
            public signInfo signInfo { get; set; } = new signInfo();
        }
        /// <summary>
        /// Nested signature block of the token request, filled only on the CA-lock path from the
        /// values InitParam read off the lock.
        /// </summary>
        private class signInfo
        {
            public string hardwareKey { get; set; }
            public string cert { get; set; }

            public string signData { get; set; }
            public string sign { get; set; }
        }
        /// <summary>
        /// Builds and merges the company model objects. It is created once in the constructor, and
        /// InitQYKQYInfo and MergeBRIRALINItem pass their calls straight to it.
        /// </summary>
        private IxbeVan_BRIRALINUtilHelper _IxbeVan_BRIRALINUtilHelper { get; set; }

        /// <summary>
        /// Settings file that sits beside the running assembly, with the same name and an .ini
        /// extension. The constructor reads both service addresses from it.
        /// </summary>
        private static string Ini = Path.ChangeExtension(Assembly.GetExecutingAssembly().Location, "ini");
        /// <summary>
        /// Base address that every data query path is appended to, as in ServerURL +
        /// "/client/v1/awards".
        /// </summary>
        private string ServerURL { get; set; }
        /// <summary>
        /// token接口
        /// </summary>
        private string TokenUrl { get; set; }
        private string CAName { get; set; }
        private string CANO { get; set; }
        private string OrganizationCode { get; set; }
        /// <summary>
        /// Hardware serial of the CA lock, taken from field 6 of the signing reply and sent as
        /// signInfo.hardwareKey.
        /// </summary>
        private string CA锁硬件序列号 { get; set; }

        /// <summary>
        /// Public certificate of the CA lock, taken from field 5 of the signing reply and sent as
        /// signInfo.cert.
        /// </summary>
        private string 签名公钥 { get; set; }
        /// <summary>
        /// Timestamp text that InitParam signs. The same text is sent back as signInfo.signData so
        /// the server can check the signature against it.
        /// </summary>
        public string signData = "";
        /// <summary>
        /// Signature from field 1 of the CA-lock reply. It is only set when the reply starts with
        /// "CA锁".
        /// </summary>
        public string sign = "";
        /// <summary>
        /// Reads both addresses from the ini file and falls back to built-in defaults. In debug
        /// mode the ini values are ignored and both addresses are replaced.
        /// </summary>
        public IxbeVan_BRIRALINWebServiceHelper()
        {
            ServerURL = IniHelper.Get(Ini, "briralin_serviceUrl", "http://203.0.113.10:7082");
            TokenUrl = IniHelper.Get(Ini, "briralin_tokenUrl", "http://203.0.113.10:7082");
            if (ServiceManager.IsDebug)
            {
                ServerURL = "http://203.0.113.10:7081";
                TokenUrl = "http://203.0.113.10:7081";
            }
            _IxbeVan_BRIRALINUtilHelper = new IxbeVan_BRIRALINUtilHelper();
        }
        /// <summary>
        /// Credential kind parsed from field 0 of the signing reply. InitToken uses it to choose
        /// between the phone-shield and CA-lock request bodies.
        /// </summary>
        public string CAType { get; set; }
        public string Tid { get; set; }
        public string TradingSystemCode { get; set; }

        #region token

        /// <summary>
        /// Authorization value in the form "Token &lt;value&gt;". It stays valid for the object's
        /// lifetime until DownloadData clears it, and GenerateToken treats empty as "not signed
        /// in".
        /// </summary>
        public string Token { get; set; }
        /// <summary>
        /// 到期时间
        /// </summary>
        public string ExpireTime { get; set; }

        /// <summary>
        /// 生成Token
        /// </summary>
        /// <returns></returns>
        public string GenerateToken()
        {
            // Signs in at most once per cycle. The first query after a reset triggers InitToken,
            // and every later query in the same download reuses the stored value.
            if(Token.IsNullOrEmpty())
            {
                InitToken();
            }
            return Token;
        }

        /// <summary>
        /// 初始化Token
        /// </summary>
        public void InitToken()
        {
            // Both credential kinds post to the same endpoint. Only the body differs.
            var tokenUrl = string.Format("{0}/client/v1/token", TokenUrl);
            HttpRequestResult data;
            if (CAType == "手机盾")
            {
                var postStr = new TokenBody { tid = Tid, tradingSystemCode = TradingSystemCode };
                //判断是不是手机盾，区分接口类型
                data = HttpHelper.PostUrl(tokenUrl, JsonHelper.SerializeObject(postStr), "");
            }
            else
            {
                var postStr = new TokenBody();
                postStr.signInfo.hardwareKey = CA锁硬件序列号;
                postStr.signInfo.cert = 签名公钥;
                postStr.signInfo.signData = this.signData;
                postStr.signInfo.sign = this.sign;
                data = HttpHelper.PostUrl(tokenUrl, JsonHelper.SerializeObject(postStr), "");

            }

            // On success the reply must contain "token" and "expireTime" keys. A missing key fails
            // at the indexer, and the error reaches the caller as an exception. A failed request
            // is rethrown with the HTTP helper's message.
            if (data.success)
            {
                dynamic token = JsonHelper.DeserializeObject<dynamic>(data.Content);
                ServiceManager.LogError("Token：已获取", new Exception("Token"));
                // The "Token " prefix is added here, so callers pass Token to the HTTP helper
                // as-is.
                Token = "Token " + token["token"].ToString();
                ExpireTime = token["expireTime"].ToString();
            }
            else
            {
                throw new Exception(data.message);
            }

        }

        /// <summary>
        /// 初始化参数
        /// </summary>
        public void InitParam()
        {
            //验证锁是否可用
            try
            {

                // Current local time formatted with literal 'T' and 'Z', for example
                // 2024-05-01T09:30:00Z. This text is what the security service signs.
                this.signData = DateTime.Now.ToString("yyyy-MM-dd'T'HH:mm:ss'Z'", DateTimeFormatInfo.InvariantInfo);
                var result = GIssuance.SecurityService<ISecurityExtensionForAlvorio>().SignData(signData);
                // The reply is parsed only if it contains '|'. A reply without it leaves the
                // fields untouched, and the CAName check below then decides whether to fail.
                if (!result.IsNullOrEmpty() && result.Contains('|'))
                {
                    string[] resultArr = result.Split('|');
                    CAType = resultArr[0];
                    // Phone-shield layout: 1=Tid, 2=CAName, 3=OrganizationCode, 4=CANO,
                    // 5=TradingSystemCode. The CA-lock layout below instead puts the signature at
                    // 1 and adds the certificate at 5 and the hardware serial at 6. A reply with
                    // fewer fields throws IndexOutOfRangeException, which the catch block rewraps.
                    if(CAType == "手机盾")
                    {
                        Tid = resultArr[1];
                        CAName = resultArr[2];
                        OrganizationCode = resultArr[3];
                        CANO = resultArr[4];
                        TradingSystemCode= resultArr[5];
                    }
                    else if (CAType == "CA锁")
                    {
                        this.sign = resultArr[1];
                        CAName = resultArr[2];
                        OrganizationCode = resultArr[3];
                        CANO = resultArr[4];
                        签名公钥 = resultArr[5];
                        CA锁硬件序列号 = resultArr[6];
                    }
                    else
                    {
                        throw new Exception("未能读取CA锁，请先插入锁并安装正确驱动程序后，再获取企业信息！");
                    }
                }
                // CAName is the minimum needed for any query. Without it the name_substr filter
                // and the local database file name would both be built from nothing.
                if (string.IsNullOrEmpty(CAName))
                {
                    throw new Exception("未能读取CA锁，请先插入锁并安装正确驱动程序后，再获取企业信息！");
                }
                // Checks the lock number and company name before any download starts. Any
                // exception from it passes through the catch below with its message kept.
                BRIRALINCheck.CanGetQyInfo(CANO, CAName);
            }
            catch (Exception ex)
            {
                // A signing failure from the security service is translated into the "insert the
                // lock and install the driver" message. Every other error is rethrown with its
                // original message only.
                if (ex.Message.Contains("文件签名失败"))
                {
                    throw new Exception("未能读取CA锁，请先插入锁并安装正确驱动程序后，再获取企业信息！");
                }

                throw new Exception(ex.Message);
            }
        }

        #endregion token

        /// <summary>
        /// 下载企业库数据
        /// </summary>
        public void DownloadData()
        {
            //验证密匙是否有效
            InitParam();

            //更新公司信息成功的标志
            bool 是否成功更新公司信息 = false;

            // Starts as true so the download goes ahead when no confirmation is needed. It becomes
            // false only if the user chooses 放弃 in the dialog.
            bool selectedResult = true;

            //企业库完整文件路径
            string briralin_xml = Path.Combine(ServiceManager.SlnService.CurrentSln.WorkDir, "企业库", $"{CANO}.xml");

            // The overwrite prompt appears only when companies are already loaded, an old CANO.xml
            // exists in the work folder, and the 同步信息提示标志 flag has not been set to "1" by an
            // earlier successful download.
            if (G7BRIRALIN.企业.Count > 0 && File.Exists(briralin_xml) && DataModel<DModel>.Current.ReadValue("同步信息提示标志", "") != "1")
            {


                // The dialog is a WPF window, so it is shown through the application dispatcher,
                // which runs it on the UI thread. Invoke blocks until the user answers, so
                // selectedResult is set before the check below.
                Application.Current.Dispatcher.Invoke(() =>
                {
                    //询问是否覆盖，true：确认；false：撤销
                    selectedResult = GMessageHelper.ShowDialogWithBg(new frmAsk("为响应中心更换企业库的要求，本次更新为省企业库信息，更新后原数据会被清空，请重新检查文件内容。", "更新", "放弃"));
                });
            }


            if (selectedResult)
            {
                try
                {
                    var qyInfo = GetAllQyInfo();
                    if (qyInfo != null)
                    {
                        //文件夹是否存在
                        GFileHelper.DirectoryCreate(Path.Combine(ServiceManager.SlnService.CurrentSln.WorkDir, "企业库"));


                        //新企业库更新操作开始
                        var xmlPath = Path.Combine(ServiceManager.SlnService.CurrentSln.WorkDir, "企业库", $"{CANO}.json");
                        // Writes the full downloaded result as <CANO>.json in the 企业库 folder. The
                        // company item later points to this file through QY_XML.
                        File.WriteAllText(xmlPath, JsonHelper.SerializeObject(qyInfo));

                        // Copies the same JSON to AppRoot\localdb, named by the MD5 hash of the
                        // company name with a .db extension. The copy is therefore keyed by
                        // company name, not by lock number.
                        var qxkPath = string.Format(@"{0}\localdb\{1}.db", ServiceManager.AppRoot, (CAName).MD5StringHash());
                        GFileHelper.FileCopy(xmlPath, qxkPath);

                        // Runs after both files are written, so a rejection here throws with the
                        // new files already on disk and no change made to the collection.
                        BRIRALINCheck.CanUseQyInfo(CANO, CAName, qyInfo.CorpInfo);

                        TORVIVO.CompanyPkg.QYK企业 企业信息 = InitQYKQYInfo(qyInfo);
                        ((QYK企业信息)企业信息).QY_XML = $"{CANO}.json";

                        // Companies are matched by name against CAName. With no match the new item
                        // is appended. Otherwise the existing item is merged with the new data and
                        // swapped in at the same position.
                        if ((G7BRIRALIN.企业.Count(p => ((BRIRALINLinkModel)p).企业名称 == CAName)) <= 0)
                            Application.Current.Dispatcher.Invoke(() => G7BRIRALIN.企业.Add(企业信息));
                        else
                        {
                            foreach (var item in G7BRIRALIN.企业)
                            {
                                if (((BRIRALINLinkModel)item).企业名称.Equals(CAName))
                                {
                                    Application.Current.Dispatcher.Invoke(() =>
                                    {
                                        // Inserting the merged item at the old index and then
                                        // removing the old item leaves the merged item at exactly
                                        // that index. For example, with the old item at index 2,
                                        // the insert pushes it to 3, and the remove brings the
                                        // list back to its original order.
                                        G7BRIRALIN.企业.Insert(G7BRIRALIN.企业.IndexOf(item), MergeBRIRALINItem(item, 企业信息));
                                        G7BRIRALIN.企业.Remove(item);
                                    });

                                    // The collection was changed inside the foreach, so leaving at
                                    // once avoids the enumerator throwing on its next step. Only
                                    // the first entry with a matching name is replaced.
                                    break;
                                }
                            }
                        }
                        是否成功更新公司信息 = true;
                    }
                }
                catch (Exception ex)
                {
                    ServiceManager.LogError($"企业名称：{CAName} 锁号：{CANO} 组织机构代码：{OrganizationCode} CA锁硬件序列号{CA锁硬件序列号} 签名公钥{签名公钥} 签名数据{signData}", ex);
                    // Every failure is logged together with the credential values and rethrown
                    // with a retry message in front. The finally block still runs.
                    throw new Exception("企业信息同步失败，请稍后重新同步！" + ex.Message.ToString());
                }
                finally
                {
                    // The flag is written only after a full success, so a failed or partial sync
                    // still prompts the user next time.
                    if (是否成功更新公司信息)
                    {
                        DataModel<DModel>.Current.WriteValue("同步信息提示标志", "1");
                    }
                    // Clearing the token forces the next download to sign in again with a fresh
                    // signature, whether or not this one succeeded.
                    this.Token = "";
                }
            }
            else
            {
                throw new Exception("企业库更新失败，用户选择了放弃！");
            }
        }

        /// <summary>
        /// 获取企业的全部信息
        /// </summary>
        /// <returns></returns>
        public Shen_BRIRALINInfo GetAllQyInfo()
        {
            // Calls are made one after another on the same thread and share one token. Any failing
            // endpoint aborts the whole result, because each helper throws instead of returning
            // partial data.
            Shen_BRIRALINInfo allQYInfo = new Shen_BRIRALINInfo();




            #region 基本信息

            //基本信息
            allQYInfo.CorpInfo = GetQYBaseDataInfoFromBRIRALINService("/client/v1/my-legal-entities");
            //人员构成情况
            allQYInfo.PersonnelCompositions = GetQYBaseDataInfoFromBRIRALINService("/client/v1/personnel-composition");
            //银行账户
            allQYInfo.BankInfos = GetAllDataInfoFromBRIRALINService("/client/v1/bank-accounts");
            //企业资质
            allQYInfo.EnterpriseQualifications = GetAllDataInfoFromBRIRALINService("/client/v1/enterprise-qualifications");


            //交通工程资质
            allQYInfo.EnterpriseQualifications_jtsg = GetAllDataInfoFromBRIRALINService("/client/v1/transportation-construction-qualifications");


            //企业证书
            allQYInfo.EnterpriseCertificates = GetAllDataInfoFromBRIRALINService("/client/v1/enterprise-certificates");
            //企业奖项
            allQYInfo.Awards = GetAllDataInfoFromBRIRALINService("/client/v1/awards");
            //企业业绩
            allQYInfo.EnterprisePerformances = GetAllDataInfoFromBRIRALINService("/client/v1/enterprise-performances");


            //在建项目
            allQYInfo.OngoingProjects = GetAllDataInfoFromBRIRALINService("/client/v1/ongoing-projects");
            //财务记录
            allQYInfo.FinancialRecords = GetAllDataInfoFromBRIRALINService("/client/v1/financial-records");
            //文件或者图片
            allQYInfo.Attachments = GetAttachmentsFromBRIRALINService("/client/v1/attachments");

            //项目经理
            allQYInfo.ProfessionalPersonnel = GetAllDataInfoFromBRIRALINService("/client/v1/professional-personnel");
            //人员资质
            allQYInfo.PersonnelQualifications = GetAllDataInfoFromBRIRALINService("/client/v1/personnel-qualifications");
            //人员奖项
            allQYInfo.PersonnelAwards = GetAllDataInfoFromBRIRALINService("/client/v1/personnel-awards");
            //人员业绩
            allQYInfo.PersonnelPerformances = GetAllDataInfoFromBRIRALINService("/client/v1/personnel-performances");



            //信用等级
            allQYInfo.CreditRatings = GetQYBaseDataInfoFromBRIRALINService("/client/v1/credit-rating");
            //人员学历
            allQYInfo.PersonnelEducations = GetAllDataInfoFromBRIRALINService("/client/v1/personnel-education");

            //社会保险证明
            allQYInfo.SocialInsuranceCertificates = GetAllDataInfoFromBRIRALINService("/client/v1/social-insurance-certificates");
            #endregion
            return allQYInfo;
        }



        /// <summary>
        /// 获取企业库信息
        /// </summary>
        /// <param name="method"></param>
        ///  /client/v1/my-legal-entities 我的企业信息
        ///   /client/v1/personnel-composition 人员构成
        ///   /client/v1/credit-rating 信用等级
        /// <returns></returns>
        private string GetQYBaseDataInfoFromBRIRALINService(string method)
        {
            // Reads only the first page, with up to 20 rows, and returns the body unparsed. The
            // company name is inserted into the query string as-is.
            var qyUrl = $"{ServerURL}{method}?legal_code={OrganizationCode}&name_substr={CAName}&page=1&per_page=20";

            #region Toeken
            var qytoken = GenerateToken();
            HttpRequestResult httpRequestResult = HttpHelper.HttpGetResponseWhthToken(qyUrl, qytoken);
            #endregion

            if (httpRequestResult.success)
            {
                return httpRequestResult.Content;
            }
            else
            {
                throw new Exception(httpRequestResult.message);
            }
        }


  



        /// <summary>
        /// 获取企业库信息
        /// </summary>
        /// <param name="method"></param>
        /// 
        ///  /client/v1/my-legal-entities 我的企业信息
        ///   /client/v1/personnel-composition 人员构成
        ///   /client/v1/credit-rating 信用等级
        ///  
        ///  /client/v1/bank-accounts 银行账户
        ///  /client/v1/enterprise-qualifications 企业资质
        ///  /client/v1/enterprise-certificates  企业证书
        ///  /client/v1/awards, 企业奖项
        ///  /client/v1/enterprise-performances  企业业绩
        ///  /client/v1/ongoing-projects  在建项目
        ///  /client/v1/financial-records, 财务记录
        ///  /client/v1/attachments 文件附件
        ///  
        ///  /client/v1/professional-personnel 专业人员
        ///  /client/v1/personnel-qualifications  人员资质
        ///  /client/v1/personnel-performances  人员业绩
        ///  /client/v1/personnel-awards  人员奖项
        ///  /client/v1/personnel-education 人员学历
        ///  /client/v1/social-insurance-certificates 社会保险证明
        ///  /client/v1/transportation-construction-qualifications  交通工程资质
        /// 
        /// <returns></returns>
        private string GetDataInfoFromBRIRALINService(string method)
        {
            // Two steps: list up to 200 rows to collect their PID values, then POST those ids to
            // <method>/batch to get the full records. For example, PIDs a and b become "a","b",
            // and the body becomes {"pids": ["a","b"]}.
            var qyUrl = $"{ServerURL}{method}?legal_code={OrganizationCode}&name_substr={CAName}&page=1&per_page=200";

            #region Toeken
            var qytoken = GenerateToken();
            HttpRequestResult httpRequestResult = HttpHelper.HttpGetResponseWhthToken(qyUrl, qytoken);
            #endregion

            if (httpRequestResult.success)
            {
                dynamic qyDatas = JsonHelper.DeserializeObject<dynamic>(httpRequestResult.Content);
                string PIds = string.Empty;
                foreach (dynamic qyData in qyDatas["data"])
                {
                    PIds += "\"" + qyData["PID"] + "\"";
                    PIds += ',';
                }
                PIds = PIds.TrimEnd(",", StringComparison.Ordinal);
                // An empty data array yields an empty id list. In that case "" is returned and no
                // batch request is sent.
                if (PIds.IsNullOrEmpty())
                    return "";
                string url = String.Format("{0}{1}/batch", ServerURL, method);

                HttpRequestResult hrr = HttpHelper.PostUrl(url, "{\"pids\": [" + PIds + "]}", qytoken);
                if (hrr.success)
                {
                   
                        return hrr.Content;
                }
                else
                {
                    throw new Exception(hrr.message);
                }
            }
            else
            {
                throw new Exception(httpRequestResult.message);
            }
        }

        /// <summary>
        /// 分页获取对应方法企业的全部信息
        /// </summary>
        /// <param name="method"></param>
        /// <param name="pageSize"></param>
        /// <returns></returns>
        ///  /client/v1/bank-accounts 银行账户
        ///  /client/v1/enterprise-qualifications 企业资质
        ///  /client/v1/enterprise-certificates  企业证书
        ///  /client/v1/awards, 企业奖项
        ///  /client/v1/enterprise-performances  企业业绩
        ///  /client/v1/ongoing-projects  在建项目
        ///  /client/v1/financial-records, 财务记录
        ///  
        ///  /client/v1/professional-personnel 专业人员
        ///  /client/v1/personnel-qualifications  人员资质
        ///  /client/v1/personnel-performances  人员业绩
        ///  /client/v1/personnel-awards  人员奖项
        ///  /client/v1/personnel-education 人员学历
        ///  /client/v1/social-insurance-certificates 社会保险证明
        private List<string> GetAllDataInfoFromBRIRALINService(string method, int pageSize = 200)
        {
            List<string> results = new List<string>();
            // A probe with per_page=1 only reads pagination.total, so the real pages can then be
            // requested at full size.
            var qyUrl = $"{ServerURL}{method}?legal_code={OrganizationCode}&name_substr={CAName}&page=1&per_page=1";

            #region Toeken
            var qytoken = GenerateToken();
            #endregion

            HttpRequestResult httpRequestResult = HttpHelper.HttpGetResponseWhthToken(qyUrl, qytoken);

            if (httpRequestResult.success)
            {
                dynamic qyData = JsonHelper.DeserializeObject<dynamic>(httpRequestResult.Content);

                ////导出数据总条数
                int total = Convert.ToInt32(qyData["pagination"]["total"]);
                // Zero records returns null, not an empty list. The matching category of the
                // result object is then null.
                if (total == 0) return null;

                //分页查询时不管是否有整除余数都要多查一页
                var PageTotal = Convert.ToInt32(total) / pageSize + 1;
                for (int i = 1; i <= PageTotal; i++)
                {
                    // Pages are fetched in order, so the list index matches page number minus one.
                    results.Add(GetDataInfoFromBRIRALINServiceByPage(method, i, pageSize));
                }
            }
            else
            {
                throw new Exception(httpRequestResult.message);
            }
            return results;
        }

        /// <summary>
        ///按条件分页查询信息
        /// </summary>
        /// <param name="method"></param>
        /// <param name="page">分页加载--页数</param>
        /// <param name="per_Page">分页加载，每次请求的数据条数</param>
        /// <returns></returns>
        private string GetDataInfoFromBRIRALINServiceByPage(string method, int page, int per_Page)
        {
            // Same two-step listing and batch lookup as GetDataInfoFromBRIRALINService, but for
            // one given page and page size. The returned string is the batch reply, or "" for a
            // page with no rows.
            var qyUrl = string.Format("{0}{1}?legal_code={2}&name_substr={3}&page={4}&per_page={5}", ServerURL, method, OrganizationCode, CAName, page, per_Page);

            #region Toeken
            var qytoken = GenerateToken();
            #endregion

            HttpRequestResult httpRequestResult = HttpHelper.HttpGetResponseWhthToken(qyUrl, qytoken);
            
            if (httpRequestResult.success)
            {
                dynamic qyDatas = JsonHelper.DeserializeObject<dynamic>(httpRequestResult.Content);
                string PIds = string.Empty;
                foreach (dynamic qyData in qyDatas["data"])
                {
                    PIds += "\"" + qyData["PID"] + "\"";
                    PIds += ',';
                }
                PIds = PIds.TrimEnd(",", StringComparison.Ordinal);
                if (PIds.IsNullOrEmpty())
                    return "";
                string url = String.Format("{0}{1}/batch", ServerURL, method);

                HttpRequestResult hrr = HttpHelper.PostUrl(url, "{\"pids\": [" + PIds + "]}", qytoken);
                if (hrr.success)
                {
                    return hrr.Content;
                }
                else
                {
                    throw new Exception(hrr.message);
                }
            }
            else
            {
                throw new Exception(httpRequestResult.message);
            }
        }

        /// <summary>
        /// 分页获取企业文件或者图片的基本信息
        /// </summary>
        /// <param name="method"></param>
        /// <param name="pageSize"></param>
        /// 
        /// /client/v1/attachments 文件附件
        /// <returns></returns>
        private List<string> GetAttachmentsFromBRIRALINService(string method, int pageSize = 200)
        {
            List<string> results = new List<string>();
            // The attachment probe carries only paging parameters, so the token alone decides
            // which company's files are listed.
            var qyUrl = string.Format("{0}{1}?page=1&per_page=1", ServerURL, method);

            #region Toeken
            var qytoken = GenerateToken();
            #endregion

            HttpRequestResult httpRequestResult = HttpHelper.HttpGetResponseWhthToken(qyUrl, qytoken);

            if (httpRequestResult.success)
            {
                dynamic qyData = JsonHelper.DeserializeObject<dynamic>(httpRequestResult.Content);

                ////导出数据总条数
                int total = Convert.ToInt32(qyData["pagination"]["total"]);
                // As with the other lists, zero attachments leaves the category null, and the page
                // count again adds one extra page.
                if (total == 0) return null;

                //分页查询时不管是否有整除余数都要多查一页
                var PageTotal = Convert.ToInt32(total) / pageSize + 1;
                for (int i = 1; i <= PageTotal; i++)
                {
                    results.Add(GetAttachmentsFromBRIRALINServiceByPage(method, i, pageSize));
                }
            }
            else
            {
                throw new Exception(httpRequestResult.message);
            }
            return results;
        }

        /// <summary>
        ///按条件分页查询信息
        /// </summary>
        /// <param name="method"></param>
        /// <param name="page">分页加载--页数</param>
        /// <param name="per_Page">分页加载，每次请求的数据条数</param>
        /// <returns></returns>
        ///  
        ///  /client/v1/attachments 文件附件
        private string GetAttachmentsFromBRIRALINServiceByPage(string method, int page, int per_Page)
        {

            // Returns the listing page itself, with no PID collection and no batch request.
            var qyUrl = string.Format("{0}{1}?page={2}&per_page={3}", ServerURL, method, page, per_Page);
            
            #region Toeken
            var qytoken = GenerateToken();
            #endregion

            HttpRequestResult httpRequestResult = HttpHelper.HttpGetResponseWhthToken(qyUrl, qytoken);

            if (httpRequestResult.success)
            {
                return httpRequestResult.Content;

            }
            else
            {
                throw new Exception(httpRequestResult.message);
            }
        }


        public TORVIVO.CompanyPkg.QYK企业 InitQYKQYInfo(Shen_BRIRALINInfo briralinInfo)
        {
            // Turns the downloaded JSON bundle into a company item for the collection.
            // DownloadData then sets its QY_XML to the JSON file name.
            return _IxbeVan_BRIRALINUtilHelper.InitQYKQYInfo(briralinInfo);
        }
        public TORVIVO.CompanyPkg.QYK企业 MergeBRIRALINItem(TORVIVO.CompanyPkg.QYK企业 sourceBRIRALIN, TORVIVO.CompanyPkg.QYK企业 destBRIRALIN)
        {
            // In DownloadData the existing collection item is passed as the source and the freshly
            // built one as the destination. The returned object replaces the old item.
            return _IxbeVan_BRIRALINUtilHelper.MergeBRIRALINItem(sourceBRIRALIN, destBRIRALIN);
        }

        #region 企业库不存在的方法重写
        /// <summary>
        /// The interface members in this region have no counterpart in this database, and each of
        /// them throws the same "no such endpoint" message as soon as it is called.
        /// </summary>
        public string GetHyScanFileOnServer(string FileIds)
        {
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
