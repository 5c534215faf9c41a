/*
 * Downloads one company's records from a remote company-library web service, saves them locally
 * and puts them into the shared company list. DownloadData drives the flow: InitParam reads the
 * lock's name, number and organization code, and InitToken builds a signed token. GetAllQyInfo
 * then makes eleven company-level requests and a parallel batch of per-person requests, all
 * reading the shared ServerURL, OrganizationCode and Token. InitParam and InitToken must run
 * before any request, because request bodies and headers use the state they set. The result is
 * written as JSON, copied into the local database folder, converted by the util helper, and added
 * to or merged into G7BRIRALIN.企业.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Threading.Tasks;
using System.Timers;
using TORVIVO.Framework;
using System.Web;
using System.Security.Cryptography;
using TORVIVO.ComnBidderV5;
using TORVIVO.CompanyPkg;

namespace TORVIVO.Bidder.AlroRex
{
    public class BRIRALINWebServiceHelper : IQYKDownload
    {
        /// <summary>
        /// Same path as the executing assembly with its extension changed to "ini", computed once
        /// when the type is first used and read by the constructor for the service URL.
        /// </summary>
        private static string Ini = System.IO.Path.ChangeExtension(System.Reflection.Assembly.GetExecutingAssembly().Location, "ini");
        private BRIRALINUtilHelper _BRIRALINUtilHelper { get; set; }
        private string ServerURL { get; set; }
        private string CAName { get; set; }
        private string CANO { get; set; }
        private string OrganizationCode { get; set; }
        /// <summary>
        /// Built by InitToken and sent with every request; DownloadData clears it after a run that
        /// did not throw.
        /// </summary>
        private string Token { get; set; }
        private string Appkey = "YOUR_APP_KEY";
        private string AppSecret = "YOUR_APP_SECRET";

        public BRIRALINWebServiceHelper()
        {
            // The URL has no trailing slash, so every endpoint path passed to the request helpers
            // starts with "/".
            ServerURL = ServerURL = IniHelper.Get(Ini, "briralin_serviceUrl", "https://203.0.113.10:8888/zjtcloud-back");
            _BRIRALINUtilHelper = new BRIRALINUtilHelper();
        }

        private string GetPCode()
        {
            // Sent as "pcode" in every POST body: "2" by default, "1" when the region's 专业标识
            // contains the checked text.
            var PCode = "2";
            if (ServiceManager.Region.专业标识.Contains("农业农村"))
                PCode = "1";
            return PCode;
        }

        private string GetOrgCodeFromNet()
        {
            // The lock number is appended to the query string as is, without URL encoding.
            var serverUrl = string.Format("{0}/api/outside/ca/verify?locknumber=", ServerURL) + CANO;
            var cont = HttpHelper.PostUrl(serverUrl, "", Token);
            if (cont.success)
            {
                dynamic caData = JsonHelper.DeserializeObject<object>(cont.Content);
                // A transport success is not enough: the JSON "code" field must be "0" before
                // "legalcode" is returned; otherwise the server's "msg" is logged with the raw
                // body and thrown.
                if (caData["code"].ToString() == "0")
                    return caData["legalcode"].ToString();
                else
                {
                    ServiceManager.LogError($"获取方法：outside/ca/verify?locknumber={CANO} 返回错误数据：" + cont.Content, new Exception(caData["msg"].ToString()));
                    throw new Exception(caData["msg"].ToString());
                }
            }
            else
                throw new Exception(cont.message);
        }

        public void InitToken()
        {
            // The timestamp is taken 300 seconds ahead of the local clock before conversion to
            // UTC.
            DateTime currentDateTime = DateTime.Now.AddSeconds(300);
            // Ticks are 100 ns units, so dividing by 10,000,000 gives whole seconds, and the fixed
            // offset is then subtracted; the result is a plain digit string.
            var timestamp = ((currentDateTime.ToUniversalTime().Ticks) / 10000000 - 62135596800).ToString();
            // URL-encoding leaves a digit string unchanged, so this is the Base64 of the digits;
            // for example "1000" becomes "MTAwMA==".
            var timestampBase64 = Convert.ToBase64String(Encoding.UTF8.GetBytes(HttpUtility.UrlEncode(timestamp, Encoding.UTF8)));
            // HMAC-SHA1 keyed with AppSecret is computed over the Base64 timestamp, not over the
            // raw digits. Only '+' and '/' are replaced, so any '=' padding stays in the
            // signature.
            var sign = Convert.ToBase64String(new HMACSHA1(Encoding.UTF8.GetBytes(AppSecret))
                        .ComputeHash(Encoding.UTF8.GetBytes(timestampBase64))).Replace("+", "-").Replace("/", "_");
            // The token has three '@'-separated parts, key, signature and encoded timestamp, so
            // the server can recompute the signature from the last part.
            Token = Appkey + "@" + sign + "@" + timestampBase64;
        }

        public void InitParam()
        {
            try
            {
                if (ServiceManager.IsDebug)
                {
                    CAName = "示例测试投标单位二";
                    CANO = "JK20241216000556";
                    OrganizationCode = "202412166000556";
                }
                else
                {
                    // The CA info string is split on '|' into name, lock number and organization
                    // code, in that order. A string with fewer than three parts throws an index
                    // error, which the catch below rethrows as a plain exception.
                    var caInfo = GIssuance.SecurityService<ISecurityMultEx>().GetCAInfos();
                    if (string.IsNullOrEmpty(caInfo))
                        throw new Exception("未能读取CA锁，请先插入锁并安装正确驱动程序后，再获取企业信息！");
                    var pars = caInfo.Split('|');
                    CAName = pars[0];
                    CANO = pars[1];
                    OrganizationCode = pars[2];
                }
                if (string.IsNullOrEmpty(CAName))
                    throw new Exception("未能读取CA锁，请先插入锁并安装正确驱动程序后，再获取企业信息！");
                // Runs before any token or request, so a company that may not download stops here
                // without network calls.
                BRIRALINCheck.CanGetQyInfo(CANO, CAName);//优先校验企业能否下载数据
            }
            catch (Exception ex)
            {
                // Only the message is carried over; the original exception and its stack are not
                // attached.
                throw new Exception(ex.Message);
            }
        }

        public void DownloadData()
        {
            // Order matters: InitParam sets OrganizationCode and CANO, which the requests and file
            // names use, and InitToken sets the token they send.
            InitParam();//初始化参数
            InitToken();//初始化Token
            try
            {
                var briralinInfo = GetAllQyInfo();
                if (briralinInfo != null)
                {
                    // The JSON is saved under WorkDir\企业库 as <lock number>.json, then copied to
                    // AppRoot\localdb under the MD5 hash of the company name. Both files exist
                    // before CanUseQyInfo runs, so a failed check still leaves them on disk.
                    GFileHelper.DirectoryCreate(System.IO.Path.Combine(ServiceManager.SlnService.CurrentSln.WorkDir, "企业库"), 5);
                    var briralinJsonFile = System.IO.Path.Combine(ServiceManager.SlnService.CurrentSln.WorkDir, "企业库", CANO + ".json");
                    System.IO.File.WriteAllText(briralinJsonFile, JsonHelper.SerializeObject(briralinInfo));
                    var briralinEnterpriseDBFile = System.IO.Path.Combine(ServiceManager.AppRoot, "localdb", string.Format("{0}.db", SecurityHelper.MD5StringHash(CAName)));
                    GFileHelper.FileCopy(briralinJsonFile, briralinEnterpriseDBFile, 5);
                    BRIRALINCheck.CanUseQyInfo(CANO, CAName, briralinInfo.CorpInfo);//校验企业信息能否使用
                    var qyinfo = InitQYKQYInfo(briralinInfo);
                    qyinfo.QY_XML = CANO + ".xml";
                    // Entries are matched by company name, not by lock number; list changes run
                    // synchronously on the WPF application dispatcher.
                    if (G7BRIRALIN.企业.Count(p => p.企业名称 == CAName) <= 0)
                    {
                        System.Windows.Application.Current.Dispatcher.Invoke(() =>
                        {
                            G7BRIRALIN.企业.Add(qyinfo);
                        });
                    }
                    else
                    {
                        //如果存在
                        foreach (var item in G7BRIRALIN.企业)
                        {
                            if (item.企业名称.Equals(CAName))
                            {
                                System.Windows.Application.Current.Dispatcher.Invoke(() =>
                                {
                                    // Inserting the merged entry at the old entry's index first
                                    // pushes the old one down by one; Remove then deletes it by
                                    // reference, so the merged entry takes its place.
                                    G7BRIRALIN.企业.Insert(G7BRIRALIN.企业.IndexOf(item), MergeBRIRALINItem(item, qyinfo));
                                    G7BRIRALIN.企业.Remove(item);
                                });
                                // The list was changed inside the foreach, so the loop must stop
                                // here; continuing the enumeration of a changed collection would
                                // throw.
                                break;
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                ServiceManager.LogError("企业名称：" + CAName + "锁号：" + CANO + "组织机构代码：" + OrganizationCode, ex);
                throw new Exception("企业信息同步失败：" + ex.Message);
            }
            Token = "";
        }

        public BRIRALINInfos GetAllQyInfo()
        {
            BRIRALINInfos briralinInfo = new BRIRALINInfos();
            // The requests run one after another; the first failure throws, so no partly filled
            // result is returned. Each field holds the full raw response body, not just its data
            // part.
            var corpInfoStr = GetDataInfoFromBRIRALINService("/api/outside/company/info");
            var enterpriseQualificationsStr = GetDataInfoFromBRIRALINService("/api/outside/company/qualifications");
            var enterpriseCertificatesStr = GetDataInfoFromBRIRALINService("/api/outside/company/operations/award");
            var enterpriseRegistrationStr = GetDataInfoFromBRIRALINService("/api/outside/company/lastex");
            var enterpriseInConstructionStr = GetDataInfoFromBRIRALINService("/api/outside/company/project");
            var enterpriseOtherInfosStr = GetDataInfoFromBRIRALINService("/api/outside/company/other");
            var enterprisePerformancesStr = GetDataInfoFromBRIRALINService("/api/outside/company/performance");
            var enterpriseLitigationsStr = GetDataInfoFromBRIRALINService("/api/outside/company/lawsuit");
            // This endpoint is called with GET and an empty parameter, so it does not receive the
            // organization code.
            var personnelDutyStr = GetDataInfoFromBRIRALINService2("/api/outside/person/duty/type/tree");//Get方式

            var professionalPersonnelStr = GetDataInfoFromBRIRALINService("/api/outside/person/info");
            var honorStr = GetDataInfoFromBRIRALINService("/api/outside/company/honor");

            briralinInfo.CorpInfo = corpInfoStr;
            briralinInfo.EnterpriseQualifications = enterpriseQualificationsStr;
            briralinInfo.EnterpriseCertificates = enterpriseCertificatesStr;
            briralinInfo.EnterpriseRegistration = enterpriseRegistrationStr;
            briralinInfo.EnterpriseInConstruction = enterpriseInConstructionStr;
            briralinInfo.EnterpriseOtherInfos = enterpriseOtherInfosStr;
            briralinInfo.EnterprisePerformances = enterprisePerformancesStr;
            briralinInfo.EnterpriseLitigations = enterpriseLitigationsStr;
            briralinInfo.PersonnelDuty = personnelDutyStr;
            briralinInfo.ProfessionalPersonnel = professionalPersonnelStr;
            briralinInfo.Honor = honorStr;

            // This step needs the person list fetched above. It adds per-person data into the same
            // briralinInfo, so it runs after the company fields are set.
            GetRYDataInfosFromBRIRALINService(briralinInfo, professionalPersonnelStr);

            return briralinInfo;
        }

        /// <summary>
        /// 企业库企业信息相关查询Post方式
        /// </summary>
        /// <param name="method"></param>
        /// <returns></returns>
        private string GetDataInfoFromBRIRALINService(string method)
        {
            var serverUrl = string.Format("{0}{1}", ServerURL, method);
            // The JSON body is built by string concatenation, so values are inserted without
            // escaping.
            var strParam = "{\"legalcode\":\"" + OrganizationCode + "\",\"pcode\":\"" + GetPCode() + "\"}";
            // The token is passed under the name "token", and the body is returned only when its
            // "code" field is "0".
            var result = HttpHelper.PostJsonDataWidthParam(serverUrl, strParam, "token", Token);//组织机构代码
            if (result.success)
            {
                dynamic data = JsonHelper.DeserializeObject<object>(result.Content);
                if (data["code"].ToString() == "0")
                    return result.Content;
                else
                {
                    ServiceManager.LogError($"获取方法：{method} 返回错误数据：" + result.Content, new Exception(data["msg"].ToString()));
                    throw new Exception(data["msg"].ToString());
                }
            }
            else
                throw new Exception(result.message);
        }

        /// <summary>
        /// 企业库企业信息相关查询GET方式
        /// </summary>
        /// <param name="method"></param>
        /// <returns></returns>
        private string GetDataInfoFromBRIRALINService2(string method)
        {
            // Same checks as the POST variant: transport success, then "code" equal to "0", else
            // "msg" is logged and thrown.
            var serverUrl = string.Format("{0}{1}", ServerURL, method);
            var result = HttpHelper.GetJsonDataWidthParam(serverUrl, "", "token", Token);
            if (result.success)
            {
                dynamic data = JsonHelper.DeserializeObject<object>(result.Content);
                if (data["code"].ToString() == "0")
                    return result.Content;
                else
                {
                    ServiceManager.LogError($"获取方法：{method} 返回错误数据：" + result.Content, new Exception(data["msg"].ToString()));
                    throw new Exception(data["msg"].ToString());
                }
            }
            else
                throw new Exception(result.message);
        }

        private void GetRYDataInfosFromBRIRALINService(BRIRALINInfos briralinInfo, string ryData)
        {
            List<Task> tasks = new List<Task>();
            Dictionary<string, Exception> exceptions = new Dictionary<string, Exception>();
            dynamic data = JsonHelper.DeserializeObject<object>(ryData);
            // The person list's "data" field is turned back into a string and parsed again, then
            // walked item by item.
            dynamic ryInfos = JsonHelper.DeserializeObject<object>(data["data"].ToString());
            foreach (var item in ryInfos)
            {
                // People without an "idnumber" are skipped, so they get no per-person entries.
                if (item["idnumber"] == null) continue;
                string idNumber = item["idnumber"].ToString();
                // One task is created per person and passed through StartNow. The six requests for
                // a person run in order inside that task, while different people run in parallel.
                tasks.Add(new Task(() =>
                {
                    try
                    {
                        var titleData = GetRYDataInfoFromBRIRALINService("/api/outside/person/title", idNumber);//人员技术职称信息
                        // Each Add locks briralinInfo, so tasks never write the shared result at
                        // the same time; an Add with an existing key throws and is recorded as
                        // that person's failure.
                        lock (briralinInfo) briralinInfo.PersonnelTechnicalTitle.Add(idNumber, titleData);
                        var qualificationData = GetRYDataInfoFromBRIRALINService("/api/outside/person/cyzgxx", idNumber);//人员从业资格信息
                        lock (briralinInfo) briralinInfo.PersonnelQualifications.Add(idNumber, qualificationData);
                        var practicingData = GetRYDataInfoFromBRIRALINService("/api/outside/person/zczyry", idNumber);//人员注册执业人员信息
                        lock (briralinInfo) briralinInfo.PersonnelPracticingQualification.Add(idNumber, practicingData);
                        var honorData = GetRYDataInfoFromBRIRALINService("/api/outside/person/honor", idNumber);//人员获奖情况
                        lock (briralinInfo) briralinInfo.PersonnelHonor.Add(idNumber, honorData);
                        var insuranceData = GetRYDataInfoFromBRIRALINService("/api/outside/person/ss", idNumber);//人员社保情况
                        lock (briralinInfo) briralinInfo.PersonnelInsurance.Add(idNumber, insuranceData);
                        var specialData = GetRYDataInfoFromBRIRALINService("/api/outside/person/special", idNumber);//人员特殊资格信息
                        lock (briralinInfo) briralinInfo.PersonnelSpecialQualification.Add(idNumber, specialData);
                    }
                    catch (Exception ex)
                    {
                        lock (exceptions)
                        {
                            exceptions.Add("解析人员信息异常： 身份证号：" + idNumber, ex);
                        }
                    }
                }).StartNow());
            }

            Task.WaitAll(tasks.ToArray());

            // Failures are only reported after every task has finished; each is logged on its own,
            // then one general exception is thrown.
            if (exceptions.Count() > 0)
            {
                foreach (var item in exceptions)
                {
                    ServiceManager.LogError(string.Format("企业库接口查询异常：{0} ", item.Key), item.Value);
                }
                throw new Exception($"企业库接口查询异常，详情见日志。");
            }
        }

        private string GetRYDataInfoFromBRIRALINService(string method, string idnumber)
        {
            var serverUrl = string.Format("{0}{1}", ServerURL, method);
            var strParam = "{\"legalcode\":\"" + OrganizationCode + "\",\"pcode\":\"" + GetPCode() + "\",\"idnumber\":\"" + idnumber + "\"}";
            var result = HttpHelper.PostJsonDataWidthParam(serverUrl, strParam, "token", Token);
            // Unlike the company-level calls, only transport success is checked; a body whose
            // "code" is not "0" is still returned and stored.
            if (result.success)
            {
                return result.Content;
            }
            else
            {
                throw new Exception(result.message);
            }
        }

        public QYK企业 InitQYKQYInfo(BRIRALINInfos briralinInfo)
        {
            // Conversion and merging are passed through to the shared BRIRALINUtilHelper instance
            // created in the constructor.
            return _BRIRALINUtilHelper.InitQYKQYInfo(briralinInfo);
        }

        public QYK企业 MergeBRIRALINItem(QYK企业 sourceBRIRALIN, QYK企业 destBRIRALIN)
        {
            return _BRIRALINUtilHelper.MergeBRIRALINItem(sourceBRIRALIN, destBRIRALIN);
        }

        /// <summary>
        /// This member and the four below throw on every call with the same message, so no
        /// file-download path works through this class.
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
    }
}
