/*
 * Connects the bidder to the enterprise-library web service. The constructor builds one
 * BRIRALINConfig and picks its server URLs from the tool version, debug mode and region, and every
 * remote call reads its address from that shared config. GetAllQyInfo derives a Base64 key from
 * the lock number and fixed settings, fetches the enterprise XML through the ToolWebGLDService
 * proxy, then refreshes the static server date. CanGetQyInfo and CanUseQyInfo compare the lock's
 * company name with the project bidder, the consortium members, or the name inside the downloaded
 * XML. Scan files arrive in 262144-byte chunks, and each remote call makes up to three attempts,
 * two seconds apart.
 */
using System;
using System.Collections.ObjectModel;
using System.IO;
using System.Text;
using System.Windows;
using System.Xml;
using TORVIVO.Bidder.QualaFen.BraletorWebService;
using TORVIVO.CompanyPkg;
using TORVIVO.ComnBidderV5;
using TORVIVO.Framework;

namespace TORVIVO.Bidder.QualaFen
{
    /// <summary>
    /// 企业库服务
    /// </summary>
    public class ElreTix_BRIRALINWebServiceHelper : IQYKWebService
    {


        /// <summary>
        /// Static, so one cached server date is shared by every instance of this helper; only
        /// GetSysDate assigns it, and GetAllQyInfo refreshes it after each attempt.
        /// </summary>
        public static string _SysDate { get; private set; }

        /// <summary>
        /// GetAllQyInfo writes AssID here on every call, so the value set in the constructor lasts
        /// only until the first fetch.
        /// </summary>
        public BRIRALINConfig _BRIRALINConfig { get; set; }

        /// <summary>
        /// Receives the config before the URL overrides further down are applied; InitQYKQYInfo and
        /// MergeBRIRALINItem delegate to it.
        /// </summary>
        public ElreTix_BRIRALINUtilHelper _ElreTix_BRIRALINUtilHelper { get; private set; }

        /// <summary>
        /// URL precedence follows the order of the blocks below, and each later block overwrites
        /// the earlier ones. The version setting comes first, then debug mode, then the region
        /// address, which wins whenever it is set.
        /// </summary>
        public ElreTix_BRIRALINWebServiceHelper()
        {
            //线上企业库 20250703
            BRIRALINConfig config = new BRIRALINConfig
            {
                DownData_ServerURL = "http://203.0.113.10:880/gfm/ws/GLDWebService",
                ImgViewer_ServerURL = "http://203.0.113.10:880/gfmweb/#/showImMirror?",
                SoftName = "BRALETOR",//必传固定值
                AssID = Framework.GIssuance.SecurityService<ISecurityAutoXml>().GetSelectCAType(),//每次获取数据时需要根据锁的信息，动态赋值
                LoginID = "",//部分企业库接口需要传用户名和密码，此处传空即可
                SN = "YOUR_BRIRALIN_SN",//必传固定值
                DanWeiType = "13",//可调用接口GetUserTypeList查看对应的代码
            };
            // This is the same object as config, so the URL changes made below are seen through
            // _BRIRALINConfig too.
            this._BRIRALINConfig = config;
            this._ElreTix_BRIRALINUtilHelper = new ElreTix_BRIRALINUtilHelper(config);

            // An empty value or "1.0.1" keeps the URLs set above. Any other version value switches
            // both URLs to the portal addresses in the else branch.
            string toolVersion = DataModel<DModel>.Current.ReadValue("工具版本", "");


            //旧
            if (string.IsNullOrEmpty(toolVersion) || toolVersion == "1.0.1")
            {
            }
            //新
            else
            {
                //线上企业库原始地址
                config.DownData_ServerURL = "https://briralin-portal.example/gfm/ws/GLDWebService";
                config.ImgViewer_ServerURL = "https://briralin-portal.example/gfmweb/#/showImMirror?";
            }


            //插入调试盘锁时使用
            if (Framework.ServiceManager.IsDebug)
            {
                // Debug mode forces the portal addresses even for old tool versions, but a region
                // address below still replaces the host.
                config.DownData_ServerURL = "https://briralin-portal.example/gfm/ws/GLDWebService";
                config.ImgViewer_ServerURL = "https://briralin-portal.example/gfmweb/#/showImMirror?";
            }

            // The server is the region's 企业库地址 (its add-in JSON) when it names one; the paths stay the platform's.
            if (!string.IsNullOrEmpty(ServiceManager.Region?.企业库地址))
            {
                config.DownData_ServerURL = ServiceManager.Region.企业库地址.TrimEnd('/') + config.DownData_ServerURL.Substring(config.DownData_ServerURL.IndexOf('/', 8));
                config.ImgViewer_ServerURL = ServiceManager.Region.企业库地址.TrimEnd('/') + config.ImgViewer_ServerURL.Substring(config.ImgViewer_ServerURL.IndexOf('/', 8));
            }

        }



        /// <summary>
        /// 验证
        /// </summary>
        /// <param name="dogNum"></param>
        /// <param name="company"></param>
        public void CanGetQyInfo(string dogNum, string company)
        {
            // In debug mode every lock is accepted, whatever the bidder or consortium data says.
            if (Framework.ServiceManager.IsDebug)
            {
                return;
            }

            //联合体
            if (DataModel<DModel>.Current.是否联合体投标 == "是")
            {
                //当读取牵头人的企业库数据为空时
                //1.则判断是否为牵头人，如果不是提示先请牵头人获取企业库数据
                if (TORVIVO.CompanyPkg.G7BRIRALIN.企业.Count == 0)
                {
                    // While no enterprise data has been loaded, only the lead bidder's lock may
                    // fetch, so the lead's data always comes first.
                    if (company != DataModel<DModel>.Current.投标人)
                        throw new Exception(string.Format("请先获取牵头人的企业信息，当前锁名称为[{0}]", company));
                }
                else
                {
                    //读取到企业库数据了，那就表示已经获取到牵头人的锁

                    bool bLHTIn = false;
                    // The lead bidder passes at once; the member loop below can only add further
                    // accepted names.
                    bLHTIn = bLHTIn || company == DataModel<DModel>.Current.投标人;//是否是牵头人
                    //联合投标人列表非空时
                    //2.则判断是否为牵头人，如果是牵头人则进入以下判断流程
                    if (!String.IsNullOrEmpty(DataModel<DModel>.Current.联合体列表))
                    {
                        // A 联合体列表 that fails to deserialize is ignored, and then only the lead
                        // bidder's name is accepted.
                        try
                        {
                            ObservableCollection<TORVIVO.ComnBidderV5.联合体信息> alHtxx = JsonHelper.DeserializeObject<ObservableCollection<TORVIVO.ComnBidderV5.联合体信息>>(DataModel<DModel>.Current.联合体列表);
                            // The match is an exact string comparison against each member's 单位名称,
                            // and any single match is enough.
                            foreach (TORVIVO.ComnBidderV5.联合体信息 xx in alHtxx)
                            {
                                //3.则判断当前企业锁是否联合体投标人中的某个投标企业锁，如果是则通过，否则则提示请插入牵头人锁或者联合体成员锁
                                bLHTIn = bLHTIn || xx.单位名称 == company;
                            }
                        }
                        catch {
                        }
                    }
                    if (!bLHTIn)
                        throw new Exception(string.Format("请插入联合体牵头人或者联合体成员的锁，当前锁名称为[{0}]",
                            company));
                }
            }                 //非联合体投标时判断是否为项目投标人
            else
            {
                //4.则判断是否为牵头人，不是则提示请插入牵头人锁
                if (company != DataModel<DModel>.Current.投标人)
                    throw new Exception(string.Format("锁名称和投标人名称不同，当前锁名称为[{0}]",
                        company));
            }
        }

        /// <summary>
        /// Compares, as exact strings, the company name in the downloaded XML with the lock's
        /// company name, and throws on a missing node or a mismatch; dogNum is not used.
        /// </summary>
        public void CanUseQyInfo(string dogNum, string company, XmlDocument xml)
        {
            if (Framework.ServiceManager.IsDebug)
            {
                return;
            }

            // The path is relative to the document element, so the XML must hold
            // Main/DanWeiItem/DanWeiName directly under its root.
            XmlNode nodeName = xml.DocumentElement.SelectSingleNode("Main/DanWeiItem/DanWeiName");
            if (nodeName == null)
            {
                throw new Exception(string.Format("主体库数据异常，未找到企业名称节点！"));
            }
            if (company != nodeName.InnerText)
                throw new Exception(string.Format("主体库企业名称[{0}]和锁名称[{1}]不一致！", nodeName.InnerText, company));
        }
        /// <summary>
        /// 获取企业项目的数据，返回Xml字符串
        /// </summary>
        /// <param name="dogNum"></param>
        /// <returns></returns>
        public string GetAllQyInfo(string dogNum)
        {
            // A value like "a@123@7" has three parts: the middle part becomes the lock number and
            // the last becomes AssID, while the first is read but not used. Any other shape keeps
            // dogNum whole and sets AssID to "0".
            string[] splitArr = dogNum.Split('@');
            if (splitArr.Length == 3)
            {
                string casm1 = splitArr[0].ToString();
                dogNum = splitArr[1].ToString();
                string secID = splitArr[2].ToString();
                _BRIRALINConfig.AssID = secID;
            }
            else
            {
                _BRIRALINConfig.AssID = "0";
            }
            // 获取原始字符串
            string Orginalstr = string.Format("**{0}{1}00{2}##", _BRIRALINConfig.SoftName, dogNum, _BRIRALINConfig.SN);
            // The MD5 hex string is lowercased before the characters are rearranged, so the key
            // does not depend on the case the helper returns.
            string Orginalstr_MD5 = MD5Helper.CreateMD5Hash(Orginalstr).ToLower();
            int length = Orginalstr_MD5.Length;
            // For hash characters h0…h31, the key becomes h31 h30 h2…h29 h1 h0. The Substring(2,
            // length-4) keeps indexes 2 to 29, so the length stays 32.
            string m1 = Orginalstr_MD5[length - 1].ToString();
            string m2 = Orginalstr_MD5[length - 2].ToString();
            string m3 = Orginalstr_MD5.Substring(2, length - 4);
            string m4 = Orginalstr_MD5[0].ToString();
            string m5 = Orginalstr_MD5[1].ToString();
            //最终的秘钥
            string miyao = m1 + m2 + m3 + m5 + m4;
            //最后还需要进行base64编码，实际调用时采用的秘钥是经加密的，也就是先MD5加密转为小写然后将首位移步到末尾，最后再base64。
            byte[] miyaoBytes = Encoding.Default.GetBytes(miyao);
            // The 32 hex characters become 32 bytes, which encode to a 44-character Base64 string;
            // that string is sent as MiYao.
            string miyaoBase64 = Convert.ToBase64String(miyaoBytes);

            // The counter allows three attempts: failures leave j at 2 and then 1, so those
            // attempts retry after a log entry and a 2-second sleep, and the third failure throws.
            int j = 3;

            while (true)
            {
                try
                {
                    // A new proxy is created on each attempt, and its Url is taken from the config
                    // at that moment.
                    ToolWebGLDService instance = new ToolWebGLDService();
                    instance.Url = _BRIRALINConfig.DownData_ServerURL;
                    return instance.GetAllQyInfo(miyaoBase64, _BRIRALINConfig.SoftName, _BRIRALINConfig.AssID, dogNum, _BRIRALINConfig.LoginID, _BRIRALINConfig.DanWeiType);
                }
                catch (Exception ex)
                {
                    if (--j <= 0)
                        throw new Exception("调用获取企业库接口GetAllQyInfo失败：" + _BRIRALINConfig.DownData_ServerURL + ex.Message.ToString());//获取失败提示出来，不跳过
                    ServiceManager.LoggerFacade.Error(ex);
                    System.Threading.Thread.Sleep(2000);
                }
                finally
                {
                    // This runs after every attempt, successful or not, so each call refetches the
                    // server date into the util helper.
                    try
                    {
                        // GetSysDate(true) makes up to three attempts of its own, so each fetch
                        // attempt can add up to about four seconds of sleeping. A date failure is
                        // only logged, so it neither hides the fetch result nor replaces the fetch
                        // exception.
                        this._ElreTix_BRIRALINUtilHelper._SysDate = GetSysDate(true);
                    }
                    catch (Exception sysDateEx)
                    {
                        ServiceManager.LoggerFacade.Error(sysDateEx);
                    }
                }
            }
        }

        /// <summary>
        /// 获取单位类型列表
        /// </summary>
        public string GetUserTypeList()
        {
            // Uses the generic WSHelper invoker with fixed arguments rather than the config's
            // SoftName and SN. A null result makes ToString throw, and that counts as a failed
            // attempt.
            string webServiceName = "ToolWebGLDService";
            string callMethName = "GetUserTypeList";
            object[] par = new object[] { "YOUR_USERTYPE_KEY", "EPOINT", "", "YOUR_SEC_ID", "", "" };
            int j = 3;
            while (true)
            {
                try
                {
                    return ((object)WSHelper.InvokeWebService(_BRIRALINConfig.DownData_ServerURL, webServiceName, callMethName, par)).ToString();
                }
                catch (Exception ex)
                {
                    if (--j <= 0)
                        throw new Exception("调用获取企业库接口GetUserTypeList失败：" + _BRIRALINConfig.DownData_ServerURL + ex.Message.ToString());//获取失败提示出来，不跳过
                    ServiceManager.LoggerFacade.Error(ex);
                    System.Threading.Thread.Sleep(2000);
                }
            }
        }

        /// <summary>
        /// 获取当前时间
        /// </summary>
        /// <returns></returns>
        public string GetSysDate(bool isMustGetDate = false)
        {
            // Goes to the server only when forced or when nothing is cached yet; otherwise the
            // static value from any earlier call is returned without a request.
            if (isMustGetDate || string.IsNullOrEmpty(_SysDate))
            {
                int j = 3;
                while (true)
                {
                    try
                    {
                        ToolWebGLDService instance = new ToolWebGLDService();
                        instance.Url = _BRIRALINConfig.DownData_ServerURL;
                        _SysDate = instance.GetSysDate();
                        return _SysDate;
                    }
                    catch (Exception ex)
                    {
                        if (--j <= 0)
                            throw new Exception("调用获取企业库接口GetSysDate失败：" + _BRIRALINConfig.DownData_ServerURL + ex.Message.ToString());//获取失败提示出来，不跳过
                        ServiceManager.LoggerFacade.Error(ex);
                        System.Threading.Thread.Sleep(2000);
                    }
                }
            }
            return _SysDate;
        }

        /// <summary>
        /// 初始化企业库数据
        /// </summary>
        /// <returns></returns>
        public QYK企业 InitQYKQYInfo(XmlNode mainNode)
        {
            return _ElreTix_BRIRALINUtilHelper.InitQYKQYInfo(mainNode);
        }

        /// <summary>
        /// 全局切换单位，其实是合并数据，然后保存
        /// </summary>
        /// <param name="sourceBRIRALIN"></param>
        public QYK企业 MergeBRIRALINItem(QYK企业 sourceBRIRALIN, QYK企业 destBRIRALIN)
        {
            return _ElreTix_BRIRALINUtilHelper.MergeBRIRALINItem(sourceBRIRALIN, destBRIRALIN);
        }

        /// <summary>
        /// 获取企业库的远程文件
        /// </summary>
        /// <param name="FileIds"></param>
        /// <returns></returns>
        public string GetHyScanFileOnServer(string FileIds)
        {
            // A null service result comes back as an empty string. After the third failure the
            // message names no URL and says nothing of the underlying error, which is only logged.
            string webServiceName = "ToolWebGLDService";
            string callMethName = "GetHyScanFileOnServer";
            object[] par = new object[] { FileIds };
            int j = 3;

            while (true)
            {
                try
                {
                    object obj = WSHelper.InvokeWebService(_BRIRALINConfig.DownData_ServerURL, webServiceName, callMethName, par);
                    if (obj == null)
                        return "";
                    return obj.ToString();
                }
                catch (Exception ex)
                {
                    if (--j <= 0)
                        throw new Exception("企业库扫描件下载失败：请检查网络是否正常并确保已插入可用的CA锁！");//获取失败提示出来，不跳过
                    ServiceManager.LoggerFacade.Error(ex);
                    System.Threading.Thread.Sleep(2000);
                }
            }
        }

        /// <summary>  
        /// 分段下载扫描件并写入文件  
        /// </summary>  
        /// <param name="fileName">服务器上的文件名</param>  
        /// <param name="datasLength">文件总长度</param>  
        /// <param name="zipOutPath">输出文件路径</param>  
        public void getImgPDFs(string fileName, int datasLength, string zipOutPath)
        {
            // FileMode.Create truncates any existing file. The finally block flushes and closes it
            // even when a chunk fails, so a failed download leaves a partial file behind.
            FileStream FsMod = new FileStream(zipOutPath, FileMode.Create);
            try
            {
                //计算分割次数
                decimal a = datasLength / 262144;
                // Integer division drops the remainder before the +1. For datasLength 600000:
                // 600000/262144 = 2, so cout = 3.
                decimal floatNum = decimal.Parse(((int)a).ToString()) + 1;
                int cout = (int)floatNum;
                string ReturnValue = string.Empty;
                int i = 1;
                // The loop variable k is reset from i each time and i grows at the end of the
                // body, so the body runs for i = 1 through cout.
                for (int k = i; k <= cout; k = i)
                {
                    int length = 262144;
                    int end = i * 262144;
                    if (i == cout)
                    {
                        // Only the last chunk is shortened. In the 600000 example the chunks start
                        // at offsets 0, 262144 and 524288, with lengths 262144, 262144 and 600000
                        // % 262144 = 75712.
                        length = datasLength % 262144;
                    }
                    byte[] oneData = this.getOneDats(fileName, length, (i - 1) * 262144) as byte[];
                    FsMod.Write(oneData, 0, oneData.Length);   //写入文件流  

                    i++;
                }
            }
            catch (Exception)
            {
                throw;
            }
            finally
            {
                FsMod?.Flush();
                FsMod?.Close();
            }
        }

        /// <summary>
        /// Requests dataLength bytes starting at Index from the named server file, and returns
        /// whatever object the service gives back, which the caller casts to byte[].
        /// </summary>
        private object getOneDats(string fileName, int dataLength, int Index)
        {
            string webServiceName = "ToolWebGLDService";
            string callMethName = "GetHyScanFileStepsByte";
            object[] par = new object[] { fileName, dataLength, Index };
            int j = 3;

            while (true)
            {
                try
                {
                    object obj = WSHelper.InvokeWebService(_BRIRALINConfig.DownData_ServerURL, webServiceName, callMethName, par);
                    if (obj == null)
                        return null;
                    return obj;
                }
                catch (Exception ex)
                {
                    if (--j <= 0)
                        throw new Exception("获取企业库失败：请检查网络是否正常并确保已插入CA锁！");//获取失败提示出来，不跳过
                    ServiceManager.LoggerFacade.Error(ex);
                    System.Threading.Thread.Sleep(2000);
                }
            }
        }

        /// <summary>
        /// Tells the server the named file has been fully downloaded; the returned value is
        /// ignored, and only an exception counts as failure.
        /// </summary>
        public void HyScanFileDownFinish(string fileName)
        {
            string webServiceName = "ToolWebGLDService";
            string callMethName = "HyScanFileDownFinish";
            object[] par = new object[] { fileName };
            int j = 3;

            while (true)
            {
                try
                {
                    object obj = WSHelper.InvokeWebService(_BRIRALINConfig.DownData_ServerURL, webServiceName, callMethName, par);
                    return;
                }
                catch (Exception ex)
                {
                    if (--j <= 0)
                        throw new Exception("获取企业库失败：请检查网络是否正常并确保已插入CA锁！");//获取失败提示出来，不跳过
                    ServiceManager.LoggerFacade.Error(ex);
                    System.Threading.Thread.Sleep(2000);
                }
            }
        }

        public BRIRALIN_FJInfo GetBRIRALINFileIds()
        {
            StringBuilder sb = new StringBuilder();
            BRIRALIN_FJInfo briraLin_FJInfo = new BRIRALIN_FJInfo();

            string _AllImgFileIDs = string.Empty;

            briraLin_FJInfo.AllImgFileIDs = sb.ToString().TrimEnd(new char[] { ',' });

            return briraLin_FJInfo;
        }
    }
}
