/*
 * Downloads one company's enterprise-library data from a remote HTTP service, saves it as JSON
 * files and adds or merges it as an entry in the shared G7BRIRALIN.企业 collection. DownloadData
 * drives a run: InitParam signs a timestamp through the security service and splits the result
 * into certificate fields, then GetAllQyInfo calls one endpoint per data category. Each request
 * gets its credential from GenerateToken, which posts to the token endpoint only while Token is
 * empty. Paged categories first request one record to learn the total, then fetch every page; most
 * of them also post each page's PIDs to a batch endpoint. Collection changes go through the
 * application dispatcher, and Token is cleared when a run ends, so the next run requests a new
 * one.
 */
using TORVIVO.ComnBidderV5;
using TORVIVO.CompanyPkg;
using TORVIVO.Framework;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows;
using TORVIVO.Bidder.GaldeTra;
using ISecurityExtensionForEpoint = TORVIVO.Bidder.ValreDex.ISecurityExtensionForAlvorio;

namespace TORVIVO.Bidder.ValreDex
{
    /// <summary>
    /// Downloads one company's records from the provincial enterprise database service and merges
    /// them into G7BRIRALIN.企业. The company is identified by the signing key or mobile certificate read
    /// in InitParam. One access token is shared by every request in a single DownloadData run.
    /// </summary>
    public class IxbeVan_BRIRALINWebServiceHelper : IQYKDownload
    {
        /// <summary>
        /// InitQYKQYInfo and MergeBRIRALINItem both delegate to this helper, which turns downloaded
        /// data into QYK企业 objects.
        /// </summary>
        IxbeVan_BRIRALINUtilHelper _IxbeVan_BRIRALINUtilHelper { get; set; }
        /// <summary>
        /// Settings file path: the executing assembly's location with its extension replaced by
        /// "ini", so an assembly Foo.dll reads Foo.ini in the same folder. It is static and
        /// computed once per type.
        /// </summary>
        static string Ini = Path.ChangeExtension(Assembly.GetExecutingAssembly().Location, "ini");
        /// <summary>
        /// Endpoint paths such as "/client/v1/attachments" are appended directly to this base, so a
        /// base value ending in "/" would produce a double slash.
        /// </summary>
        string ServerURL { get; set; }
        string TokenUrl { get; set; }
        string CAName { get; set; }
        /// <summary>
        /// Certificate number from the signed result, used as the file name of the saved JSON and
        /// of the XML checked before prompting.
        /// </summary>
        string CANO { get; set; }

        /// <summary>
        /// Sent as the legal_code query value on every filtered data request.
        /// </summary>
        string OrganizationCode { get; set; }
        string CA锁硬件序列号 { get; set; }

        string 签名公钥 { get; set; }
        /// <summary>
        /// Set by InitParam to the signed timestamp and sent in the token body on the key path.
        /// </summary>
        public string signData = "";
        /// <summary>
        /// Filled only when CAType is "CA锁"; on the mobile path it keeps its previous value.
        /// </summary>
        public string sign = "";
        public IxbeVan_BRIRALINWebServiceHelper()
        {
            // Both URLs are read once per instance, so a changed settings file affects only
            // instances created afterwards.
            ServerURL= IniHelper.Get(Ini, "briralin_serviceUrl", "http://203.0.113.10:7081");
            TokenUrl= IniHelper.Get(Ini, "briralin_tokenUrl", "http://203.0.113.10:7081");
            _IxbeVan_BRIRALINUtilHelper = new IxbeVan_BRIRALINUtilHelper();
        }
        public string CAType { get; set; }
        public string Tid { get; set; }
        public string TradingSystemCode { get; set; }
        /// <summary>
        /// Holds the "Token " prefix followed by the server's token, and is passed as the
        /// credential on every data request; null or empty means no token has been fetched in this
        /// run.
        /// </summary>
        public string Token { get; set; }

        public string ExpireTime { get; set; }

        #region 根据tid-系统提供商代码获取参数
        /// <summary>
        /// Fetches the token lazily on the first request of a run and reuses it for every later
        /// request until DownloadData clears it in its finally block.
        /// </summary>
        public string GenerateToken()
        {
            if (TypeExtension.IsNullOrEmpty(Token))
            {
                InitToken();
            }
            return Token;
        }

        public void InitToken()
        {
            string TokenURL = string.Format("{0}/client/v1/token", TokenUrl);
            HttpRequestResult QyResult;
            // The mobile path sends tid and tradingSystemCode; the nested signInfo is still
            // serialized, with its fields unset.
            if (CAType== "手机盾")
            {
                TokenBody tokenBody = new TokenBody();
                tokenBody.tid = Tid;
                tokenBody.tradingSystemCode = TradingSystemCode;
                 QyResult = HttpHelper.PostUrl(TokenURL, tokenBody.SerializeObject(), "");
            }
            else
            {
                // Any other CAType, including null when InitParam has not run, takes the key path
                // and sends the hardware serial, public key, signed data and signature.
                TokenBody tokenBody = new TokenBody();
                tokenBody.signInfo.hardwareKey = CA锁硬件序列号;
                tokenBody.signInfo.cert = 签名公钥;
                tokenBody.signInfo.signData = signData;
                tokenBody.signInfo.sign = sign;
                QyResult = HttpHelper.PostUrl(TokenURL, tokenBody.SerializeObject(), "");
            }
            // A failed token request throws with the service message, which aborts the current
            // data request and, through DownloadData, the whole run.
            if (QyResult.success == true)
            {
                dynamic dzInfo = QyResult.Content.DeserializeObject<dynamic>();
                ServiceManager.LogError("Token：已获取", new Exception("Token"));
                // The stored value includes its scheme prefix; a server token "abc" becomes "Token
                // abc".
                Token = "Token " + dzInfo["token"].ToString();
                ExpireTime = dzInfo["expireTime"].ToString();

            }
            else
            {
                throw new Exception(QyResult.message);
            }
        }
        public void InitParam()
        {
            try
            {
                // Formatted with the invariant culture, so digits and separators do not depend on
                // the system locale; this exact string is both signed here and sent as signData.
                signData = DateTime.Now.ToString("yyyy-MM-dd'T'HH:mm:ss'Z'", System.Globalization.DateTimeFormatInfo.InvariantInfo);
                string cainfo = GIssuance.SecurityService<ISecurityExtensionForEpoint>().SignData(signData);
                // The result is pipe-separated. Mobile layout is type|tid|name|organization
                // code|certificate number|trading system code. Key layout is
                // type|signature|name|organization code|certificate number|public key|hardware
                // serial. A result without '|' sets no fields, and the CAName check below then
                // throws unless an earlier call on this instance already set CAName.
                if (!string.IsNullOrEmpty(cainfo) && cainfo.Contains('|'))
                {
                    // A result with fewer fields than its layout needs throws an index exception,
                    // which the catch below rethrows with that exception's message.
                    string[] sArray = cainfo.Split('|');
                    CAType = sArray[0];

                    if (CAType == "手机盾")
                    {
                        Tid = sArray[1];
                        CAName = sArray[2];
                        OrganizationCode = sArray[3];
                        CANO = sArray[4];
                        TradingSystemCode = sArray[5];
                    }
                    else if (CAType == "CA锁")
                    {
                        sign = sArray[1];
                        CAName = sArray[2];
                        OrganizationCode = sArray[3];
                        CANO = sArray[4];
                        签名公钥 = sArray[5];
                        CA锁硬件序列号= sArray[6];
                    }
                    else
                    {
                        throw new Exception("未能读取CA锁，请先插入锁并安装正确驱动程序后，再获取企业信息！");
                    }
                }


                // Covers both an empty signing result and an unrecognized layout that left CAName
                // unset.
                if (string.IsNullOrEmpty(CAName))
                {
                    throw new Exception("未能读取CA锁，请先插入锁并安装正确驱动程序后，再获取企业信息！");
                }
                //企业信息需和当前企业信息一致 不一样无需登录直接退出
                BRIRALINCheck.CanGetQyInfo(CANO, CAName);
            }

            catch (Exception ex)
            {
                // Signing failures are turned into the insert-the-lock message. Every other
                // exception is rethrown as a plain Exception carrying only its message, so its
                // original type and stack trace are not kept.
                if (ex.Message.Contains("文件签名失败"))
                {
                    throw new Exception("未能读取CA锁，请先插入锁并安装正确驱动程序后，再获取企业信息！");
                }
                throw new Exception(ex.Message);
            }
        }

        #endregion 根据tid获取参数

        #region 文件下载
        /// <summary>
        /// 根据下载地址将文件从服务器上下载
        /// </summary>
        /// <param name="获取地址">获取地址</param>
        /// <returns></returns>
        internal bool DownloadAttachment(string 获取地址,string onefile)
        {
            // Returns whatever NetworkHelper.HttpDownloadFile reports for downloading the address
            // into onefile.
            if (NetworkHelper.HttpDownloadFile(获取地址, onefile))
            {
                return true;
            }
            else
            {
                return false;
            }
        }
        #endregion
        public void DownloadData()
        {
            // Must run first, because CANO, CAName and OrganizationCode feed every path and query
            // string below.
            InitParam();
            bool isSuccess = false;
            string companyInfoFilePath = Path.Combine(ServiceManager.SlnService.CurrentSln.WorkDir, "企业库", CANO + ".xml");
            var selectedResult = true;
            // Prompts only when the collection already has entries, the company's XML file exists,
            // and the stored flag is not "1". The flag is written only after a successful run, so
            // the user is asked at most once while the flag stays set.
            if (G7BRIRALIN.企业.Count > 0 && File.Exists(companyInfoFilePath) && DModel.Current.ReadValue("同步信息提示标志", "") != "1")
            {
                // G7BRIRALIN.企业 is changed and prompted about on the UI thread, because this method may
                // run off the dispatcher.
                Application.Current.Dispatcher.Invoke(() =>
                {
                    selectedResult = GMessageHelper.ShowDialogWithBg(new frmAsk("为响应中心更换企业库的要求，本次更新为省企业库信息，更新后原数据会被清空，请重新检查文件内容。", "更新", "放弃"));
                });
            }
            // Declining stops the run before any download, file write or collection change.
            if (!selectedResult)
                throw new Exception("企业库更新失败，用户选择了放弃！");
            // The outer try/finally writes the flag only after success and clears Token even when
            // the inner catch rethrows.
            try
            {
                try
                {
                    // Runs every category request in sequence; a failure in any of them lands in
                    // the catch below, and nothing is written.
                    Shen_BRIRALINInfo BRIRALINInfo = GetAllQyInfo();
                    if (BRIRALINInfo != null)
                    {
                        GFileHelper.DirectoryCreate(Path.Combine(ServiceManager.SlnService.CurrentSln.WorkDir, "企业库"), 5);
                        //保存json文件
                        string writePath = Path.Combine(ServiceManager.SlnService.CurrentSln.WorkDir, "企业库", $"{CANO}.json");
                        // The full result is saved as serialized JSON named after the certificate
                        // number.
                        File.WriteAllText(writePath, BRIRALINInfo.SerializeObject());
                        // The same JSON content is copied to localdb under the MD5 hash of CAName
                        // with a .db extension.
                        string targetPath = Path.Combine(ServiceManager.AppRoot, $"localdb", $"{CAName.MD5StringHash()}.db");
                        GFileHelper.FileCopy(writePath, targetPath, 5);
                        // Runs after both files are written, so a check failure still leaves them
                        // on disk but skips the collection update and the flag.
                        BRIRALINCheck.CanUseQyInfo(CANO, CAName, BRIRALINInfo.CorpInfo);
                        QYK企业 企业信息 = InitQYKQYInfo(BRIRALINInfo);
                        // Stores only the file name, which is relative to the 企业库 folder in the
                        // work directory.
                        企业信息.QY_XML = $"{CANO}.json";
                        //原来已经存在这个企业，先删除之前的，再init 企业信息 判断这个里面都有什么

                        if (G7BRIRALIN.企业.Count(p => p.企业名称 == CAName) <= 0)
                            Application.Current.Dispatcher.Invoke(() => G7BRIRALIN.企业.Add(企业信息));
                        else
                        {
                            // Inserting the merged entry at the old item's index and then removing
                            // the old item keeps the entry's position. An item at index 2 gets the
                            // merged entry at 2, is shifted to 3, and is then removed. The break
                            // ends the enumeration right after the collection changes.
                            foreach (QYK企业 item in G7BRIRALIN.企业)
                            {
                                if (item.企业名称.Equals(CAName))
                                {
                                    Application.Current.Dispatcher.Invoke(() =>
                                    {
                                        G7BRIRALIN.企业.Insert(G7BRIRALIN.企业.IndexOf(item), MergeBRIRALINItem(item, 企业信息));
                                        G7BRIRALIN.企业.Remove(item);
                                    });
                                    break;
                                }
                            }
                        }
                        isSuccess = true;
                    }
                }
                catch (Exception ex)
                {
                    // Logs the certificate and signing values with the error, then rethrows with
                    // the sync-failed prefix followed by the original message.
                    ServiceManager.LogError("企业名称：" + CAName + " 锁号：" + CANO + " 组织机构代码：" + OrganizationCode + " CA锁硬件序列号" + CA锁硬件序列号 + " 签名公钥" + 签名公钥 + " 签名数据" + signData + " 签名值：" + sign, ex);
                    throw new Exception("企业信息同步失败，请稍后重新同步！" + ex.Message.ToString());
                }
            }
            finally
            {
                if (isSuccess)
                {
                    DModel.Current.WriteValue("同步信息提示标志", "1");
                }
                // Clearing the token forces GenerateToken to request a new one on the next run.
                Token = "";
            }
        }
        /// <summary>
        /// Categories are fetched one after another with the same token; any failed request throws
        /// and discards the whole result. A paged category with zero records leaves its field null.
        /// </summary>
        public Shen_BRIRALINInfo GetAllQyInfo()
        {
            Shen_BRIRALINInfo ixbeVanQYInfo = new Shen_BRIRALINInfo();
            // Company, personnel-composition and credit-rating data use a single filtered request
            // with per_page=20 and keep the raw response text.
            ixbeVanQYInfo.CorpInfo = GetQYBaseDataInfoFromBRIRALINService("/client/v1/my-legal-entities");
            ixbeVanQYInfo.PersonnelCompositions = GetQYBaseDataInfoFromBRIRALINService("/client/v1/personnel-composition");
            ixbeVanQYInfo.BankInfos = GetAllDataInfoFromBRIRALINService("/client/v1/bank-accounts", 200);
            ixbeVanQYInfo.EnterpriseQualifications = GetAllDataInfoFromBRIRALINService("/client/v1/enterprise-qualifications", 200);
            ixbeVanQYInfo.EnterpriseQualifications_jtsg = GetAllDataInfoFromBRIRALINService("/client/v1/transportation-construction-qualifications", 200);
            ixbeVanQYInfo.EnterpriseCertificates = GetAllDataInfoFromBRIRALINService("/client/v1/enterprise-certificates", 200);
            ixbeVanQYInfo.Awards = GetAllDataInfoFromBRIRALINService("/client/v1/awards", 200);
            ixbeVanQYInfo.EnterprisePerformances = GetAllDataInfoFromBRIRALINService("/client/v1/enterprise-performances", 200);
            ixbeVanQYInfo.EnterprisePerformances_sl = GetAllDataInfoFromBRIRALINService("/client/v1/enterprise-performances-water", 200);
            ixbeVanQYInfo.OngoingProjects = GetAllDataInfoFromBRIRALINService("/client/v1/ongoing-projects", 200);
            ixbeVanQYInfo.OngoingProjects_sl = GetAllDataInfoFromBRIRALINService("/client/v1/ongoing-water-resources-projects", 200);
            ixbeVanQYInfo.FinancialRecords = GetAllDataInfoFromBRIRALINService("/client/v1/financial-records", 200);
            // Attachments are requested without the legal_code and name filters, and their pages
            // are stored as returned, with no batch step.
            ixbeVanQYInfo.Attachments = GetAttachmentsFromBRIRALINService("/client/v1/attachments", 200);
            ixbeVanQYInfo.Rewards = GetAllDataInfoFromBRIRALINService("/client/v1/rewards", 200);
            ixbeVanQYInfo.ProfessionalPersonnel = GetAllDataInfoFromBRIRALINService("/client/v1/professional-personnel", 200);
            ixbeVanQYInfo.PersonnelQualifications = GetAllDataInfoFromBRIRALINService("/client/v1/personnel-qualifications", 200);
            ixbeVanQYInfo.PersonnelAwards = GetAllDataInfoFromBRIRALINService("/client/v1/personnel-awards", 200);
            ixbeVanQYInfo.PersonnelPerformances = GetAllDataInfoFromBRIRALINService("/client/v1/personnel-performances", 200);
            ixbeVanQYInfo.CreditRatings = GetQYBaseDataInfoFromBRIRALINService("/client/v1/credit-rating");
            ixbeVanQYInfo.PersonnelEducations = GetAllDataInfoFromBRIRALINService("/client/v1/personnel-education", 200);
            ixbeVanQYInfo.SocialInsuranceCertificates = GetAllDataInfoFromBRIRALINService("/client/v1/social-insurance-certificates", 200);
            return ixbeVanQYInfo;
        }


        private string GetQYBaseDataInfoFromBRIRALINService(string method)
        {
            // OrganizationCode and CAName are inserted into the query as-is; this method applies
            // no URL encoding.
            string url = string.Format("{0}{1}?legal_code={2}&name_substr={3}&page=1&per_page=20", ServerURL, method, OrganizationCode, CAName);
            string token = GenerateToken();
            HttpRequestResult QYResult = HttpHelper.HttpGetResponseWhthToken(url, token);
            if (QYResult.success == true)
            {
                return QYResult.Content;
            }
            else
            {
                throw new Exception(QYResult.message);
            }
        }

        #region 数据信息
        private string GetDataInfoFromBRIRALINService(string method)
        {
            // Reads one page of up to 200 records, collects their PIDs and posts them to the
            // category's "/batch" endpoint, returning the batch response text.
            string url = string.Format("{0}{1}?legal_code={2}&name_substr={3}&page=1&per_page=200", ServerURL, method, OrganizationCode, CAName);
            string token = GenerateToken();
            HttpRequestResult QYResult = HttpHelper.HttpGetResponseWhthToken(url, token);
            if (QYResult.success == true)
            {
                dynamic dzInfo = QYResult.Content.DeserializeObject<dynamic>();
                string pids = string.Empty;
                foreach (var item in dzInfo["data"])
                {
                    // Each PID is quoted and followed by a comma; PIDs a and b give "a","b" after
                    // the trailing comma is trimmed.
                    pids += "\"" + item["PID"] + "\"";
                    pids += ",";
                }
                pids = pids.TrimEnd(",", StringComparison.Ordinal);
                // A page with no records returns an empty string without calling the batch
                // endpoint.
                if(TypeExtension.IsNullOrEmpty(pids))
                    return "";
                string pidurl = string.Format("{0}{1}/batch", ServerURL, method);
                HttpRequestResult pidResult = HttpHelper.PostUrl(pidurl, "{\"pids\": [" + pids + "]}", token);
                if (pidResult.success == true)
                {
                    return pidResult.Content;
                }
                else
                {
                    throw new Exception(pidResult.message);
                }
            }
            else
            {
                throw new Exception(QYResult.message);
            }
        }


        /// <summary>
        /// 获取指定的全部数据信息
        /// </summary>
        /// <param name="method">方法API</param>
        /// <param name="pageSize">每页显示条数</param>
        /// <returns></returns>
        private List<string> GetAllDataInfoFromBRIRALINService(string method, int pageSize = 200)
        {
            var resultStr = new List<string>();
            // per_page=1 keeps this probe small; it is used only to read pagination.total.
            string url = string.Format("{0}{1}?legal_code={2}&name_substr={3}&page=1&per_page=1", ServerURL, method, OrganizationCode, CAName);
            string token = GenerateToken();
            HttpRequestResult QYResult = HttpHelper.HttpGetResponseWhthToken(url, token);
            if (QYResult.success == true)
            {
                dynamic dzInfo = QYResult.Content.DeserializeObject<dynamic>();

                int total = Convert.ToInt32(dzInfo["pagination"]["total"]);//当前数据集的总记录数
                // An empty data set returns null rather than an empty list, so the matching
                // Shen_BRIRALINInfo field is left null.
                if (total == 0) return null;
                // Integer division plus one gives the page count; a total of 450 with pageSize 200
                // gives 450/200 + 1 = 3 pages of 200, 200 and 50 records.
                var count = Convert.ToInt32(total) / pageSize + 1;


                for (int i = 1; i <= count; i++)
                {
                    // Each list element is one page's batch response text, in page order.
                    resultStr.Add(GetDataInfoFromBRIRALINServiceByPage(method, i, pageSize));

                }


            }
            else
            {
                throw new Exception(QYResult.message);
            }
            return resultStr;
        }


        /// <summary>
        /// 根据分页获取指定的数据信息
        /// </summary>
        /// <param name="method">方法API</param>
        /// <param name="page">当前数据显示的页码，不传默认值是1</param>
        /// <param name="per_Page">每页显示条数</param>
        /// <returns></returns>
        private string GetDataInfoFromBRIRALINServiceByPage(string method, int page, int per_Page)
        {
            // Same filters as the probe, with the requested page number and page size.
            string url = string.Format("{0}{1}?legal_code={2}&name_substr={3}&page={4}&per_page={5}", ServerURL, method, OrganizationCode, CAName, page, per_Page);
            string token = GenerateToken();
            HttpRequestResult QYResult = HttpHelper.HttpGetResponseWhthToken(url, token);
            if (QYResult.success == true)
            {
                dynamic dzInfo = QYResult.Content.DeserializeObject<dynamic>();
                string pids = string.Empty;
                foreach (var item in dzInfo["data"])
                {
                    // Builds the batch body {"pids": ["a","b"]} from this page's records; an empty
                    // page returns an empty string and posts nothing.
                    pids += "\"" + item["PID"] + "\"";
                    pids += ",";
                }
                pids = pids.TrimEnd(",", StringComparison.Ordinal);
                if (TypeExtension.IsNullOrEmpty(pids))
                    return "";
                string pidurl = string.Format("{0}{1}/batch", ServerURL, method);
                HttpRequestResult pidResult = HttpHelper.PostUrl(pidurl, "{\"pids\": [" + pids + "]}", token);
                if (pidResult.success == true)
                {
                    return pidResult.Content;
                }
                else
                {
                    throw new Exception(pidResult.message);
                }
            }
            else
            {
                throw new Exception(QYResult.message);
            }

        }
        /// <summary>
        /// 获取指定的数据信息
        /// </summary>
        /// <param name="method">数据</param>
        /// <param name="pageSize">每页显示条数</param>
        /// <returns></returns>
        private List<string> GetAttachmentsFromBRIRALINService(string method, int pageSize = 200)
        {
            var resultStr = new List<string>();
            // The attachment probe has no legal_code or name filter, only paging.
            string url = string.Format("{0}{1}?page=1&per_page=1", ServerURL, method);
            string token = GenerateToken();
            HttpRequestResult QYResult = HttpHelper.HttpGetResponseWhthToken(url, token);
            if (QYResult.success == true)
            {
                dynamic dzInfo = QYResult.Content.DeserializeObject<dynamic>();

                int total = Convert.ToInt32(dzInfo["pagination"]["total"]);//当前数据集的总记录数
                if (total == 0) return null;
                // Same page-count formula as GetAllDataInfoFromBRIRALINService; a total of 1 gives
                // 1/200 + 1 = 1 page.
                var count = Convert.ToInt32(total) / pageSize + 1;


                for (int i = 1; i <= count; i++)
                {
                    resultStr.Add(GetAttachmentsFromBRIRALINServiceByPage(method, i, pageSize));

                }


            }
            else
            {
                throw new Exception(QYResult.message);
            }
            return resultStr;
        }

        /// <summary>
        /// 根据分页获取指定的数据信息
        /// </summary>
        /// <param name="method">方法API</param>
        /// <param name="page">当前数据显示的页码，不传默认值是1</param>
        /// <param name="per_Page">每页显示条数</param>
        /// <returns></returns>
        private string GetAttachmentsFromBRIRALINServiceByPage(string method, int page, int per_Page)
        {
            // Returns the page's raw response text; attachments are not expanded through a batch
            // request.
            string url = string.Format("{0}{1}?page={2}&per_page={3}", ServerURL, method, page, per_Page);
            string token = GenerateToken();
            HttpRequestResult QYResult = HttpHelper.HttpGetResponseWhthToken(url, token);
            if (QYResult.success == true)
            {
                return QYResult.Content;
            }
            else
            {
                throw new Exception(QYResult.message);
            }

        }

        #endregion

        //解析企业锁信息
        public QYK企业 InitQYKQYInfo(Shen_BRIRALINInfo briralinInfo)
        {
            // Converts the downloaded data into a collection entry; DownloadData then sets its
            // QY_XML.
            return _IxbeVan_BRIRALINUtilHelper.InitQYKQYInfo(briralinInfo);
        }

        //将两种企业对象的信息合并处理
        public QYK企业 MergeBRIRALINItem(QYK企业 sourceBRIRALIN, QYK企业 destBRIRALIN)
        {
            // DownloadData passes the existing collection entry first and the newly built entry
            // second.
            return _IxbeVan_BRIRALINUtilHelper.MergeBRIRALINItem(sourceBRIRALIN, destBRIRALIN);
        }


        #region GXmanageWeb提供的服务接口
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

        #endregion

        public BRIRALIN_FJInfo GetBRIRALINFileIds()
        {
            throw new Exception("企业库不存在相关接口，未实现！");
        }

        #region 类定义
        /// <summary>
        /// Serialized as the token request body. signInfo is created with the object, so the key
        /// path can set its fields without creating it first.
        /// </summary>
        private class TokenBody
        {
            public string tid { get; set; }

            public string tradingSystemCode { get; set; }

            public signInfo signInfo { get; set; }=new signInfo();
        }
        private class signInfo
        {
            /// <summary>
            /// Set from the hardware serial read in InitParam.
            /// </summary>
            public string hardwareKey { get; set; }

            /// <summary>
            /// Set from the signing public key read in InitParam.
            /// </summary>
            public string cert { get; set; }

            public string signData { get; set; }

            public string sign { get; set; }
        }
        #endregion
    }
}
