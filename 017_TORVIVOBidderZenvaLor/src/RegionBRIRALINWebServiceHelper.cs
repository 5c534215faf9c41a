/*
 * Wraps calls to the enterprise-library web service (ToolWebServiceService): the company list,
 * user types, server time, scanned attachments, and gathering attachment IDs from the loaded
 * company data. Every remote call goes through WSHelper.InvokeWebService against the
 * DownData_ServerURL built in the constructor. Each call makes up to three attempts, logging the
 * error and pausing two seconds after each failure but the last. The server time is cached in a
 * static field shared by all instances, and GetAllQyInfo refreshes the util helper's copy after
 * each attempt. Scanned files come down in fixed-size chunks that are written in order to one
 * output file.
 */
using TORVIVO.ComnBidderV5;
using TORVIVO.CompanyPkg;
using TORVIVO.Framework;
using System;
using System.IO;
using System.Xml;
using System.Text;
using System.Threading;

namespace TORVIVO.Bidder.ZenvaLor
{
    public class RegionBRIRALINWebServiceHelper : IQYKWebService
    {
        /// <summary>
        /// Cached server time, static so every instance shares it. Only GetSysDate sets it, and its
        /// spaces are already replaced by "%20".
        /// </summary>
        public static string _SysDate { get; private set; }

        /// <summary>
        /// Every remote call reads DownData_ServerURL from this object at the moment of the call,
        /// so a replaced config takes effect on the next call.
        /// </summary>
        public BRIRALINConfig _BRIRALINConfig { get; set; }
        public RegionBRIRALINUtilHelper _XuZhou_BRIRALINUtilHelper { get; private set; }

        /// <summary>
        /// The same config object goes to the util helper. Replacing _BRIRALINConfig later does not
        /// change the one the helper holds.
        /// </summary>
        public RegionBRIRALINWebServiceHelper()
        {
            // The server is the region's 企业库地址 (its add-in JSON); the platform's own address when the region names none.
            var 企业库地址 = string.IsNullOrEmpty(ServiceManager.Region?.企业库地址) ? "http://203.0.113.10:8186/" : ServiceManager.Region.企业库地址.TrimEnd('/') + "/";
            // TrimEnd('/') plus "/" leaves exactly one slash before each path, so a base ending in
            // "/", "//" or no slash gives the same URLs.
            var briraLinConfig = new BRIRALINConfig
            {
                DownData_ServerURL = 企业库地址 + "EpointWebService/services/WebService",
                ImgViewer_ServerURL = 企业库地址 + "PSPBidder/showImMirror?",

                SoftName = "BRALETOR",
                AssID = "",
                LoginID = "",
                SN = "YOUR_BRIRALIN_SN",
                DanWeiType = "13"
            };

            _BRIRALINConfig = briraLinConfig;
            _XuZhou_BRIRALINUtilHelper = new RegionBRIRALINUtilHelper(briraLinConfig);
        }


        /// <summary>
        /// 根据狗号获取企业库的企业列表  
        /// </summary>
        /// <param name="dogNum"></param>
        /// <returns></returns>
        public string GetAllQyInfo(string dogNum)
        {
            // In debug builds the caller's dog number is replaced by a fixed one, both in the hash
            // and in the arguments.
            if (ServiceManager.IsDebug)
            {
                dogNum = "1428680972";
            }
            // Hashes the text "**" + SoftName + dogNum + "00" + SN + "##". For SoftName "BRALETOR"
            // and dog number D, that is "**BRALETOR" + D + "00" + SN + "##", sent as lowercase MD5
            // hex.
            var md5_source = string.Format("**{0}{1}00{2}##", _BRIRALINConfig.SoftName, dogNum, _BRIRALINConfig.SN);
            var verify_md5 = MD5Helper.CreateMD5Hash(md5_source).ToLower();

            string sServName = "ToolWebServiceService";
            string sMethodName = "GetAllQyInfo";
            // The arguments are passed by position, so their order is the service method's
            // parameter order.
            object[] aArgs = new object[] {
                verify_md5,
                _BRIRALINConfig.SoftName,
                _BRIRALINConfig.AssID,
                dogNum,
                _BRIRALINConfig.LoginID,
                _BRIRALINConfig.DanWeiType
            };
            // Three attempts in all: failures take the count to 2, then 1, then 0, and the third
            // throws. That means at most two pauses of two seconds.
            int retryCount = 3;
            string reti;
            while (true)
            {
                try
                {
                    reti = WSHelper.InvokeWebService(_BRIRALINConfig.DownData_ServerURL, sServName, sMethodName, aArgs).ToString();
                    break;
                }
                catch (Exception ex)
                {
                    // The thrown exception keeps only the message of the last failure plus the
                    // URL. The earlier failures are only in the log.
                    if (--retryCount <= 0)
                        throw new Exception("调用获取企业库接口GetAllQyInfo失败：" + _BRIRALINConfig.DownData_ServerURL + ex.Message.ToString());

                    ServiceManager.LoggerFacade.Error(ex);
                    Thread.Sleep(2000);
                }
                finally
                {
                    #region 设置许州企业库用的时间
                    // The finally block runs after every attempt, successful or not, and before a
                    // final exception leaves. So the util helper's server time is refreshed up to
                    // three times per call.
                    try
                    {
                        // GetSysDate(true) bypasses the cache, so this makes its own retried call.
                        // It also overwrites the static _SysDate shared by all instances.
                        _XuZhou_BRIRALINUtilHelper._SysDate = GetSysDate(true);
                    }
                    catch (Exception sysDateEx)
                    {
                        // A failed time refresh is logged and swallowed. It never masks the result
                        // or the exception of the main call.
                        ServiceManager.LoggerFacade.Error(sysDateEx);
                    }
                    #endregion
                }
            }

            return reti;
        }

        public string GetUserTypeList()
        {
            string sServName = "ToolWebServiceService";
            string sMethodName = "GetUserTypeList";
            // These arguments are fixed and do not come from _BRIRALINConfig; only the server URL
            // does.
            object[] aArgs = new object[] {
                "YOUR_VERIFY_HASH", "EPOINT", "", "YOUR_DOG_NUMBER", "", ""
            };
            int retryCount = 3;
            string ret;
            while (true)
            {
                try
                {
                    ret = WSHelper.InvokeWebService(_BRIRALINConfig.DownData_ServerURL, sServName, sMethodName, aArgs).ToString();
                    break;
                }
                catch (Exception ex)
                {
                    if (--retryCount <= 0)
                        throw new Exception("调用获取企业库接口GetSysDate失败：" + _BRIRALINConfig.DownData_ServerURL + ex.Message.ToString());

                    ServiceManager.LoggerFacade.Error(ex);
                    Thread.Sleep(2000);
                }
            }

            return ret;
        }

        /// <summary>
        /// 获取系统时间
        /// </summary>
        /// <returns></returns>
        public string GetSysDate(bool isMustGetDate = false)
        {
            // The service is called when the caller forces it or when nothing is cached yet.
            // Otherwise the cached value returns with no network traffic.
            if (isMustGetDate || string.IsNullOrEmpty(_SysDate))
            {
                string serviceName = "ToolWebServiceService";
                string methodName = "GetSysDate";
                object[] arrArg = new object[0];
                int retryCount = 3;
                while (true)
                {
                    try
                    {
                        // Spaces become "%20", so a value like "A B" is stored as "A%20B". The
                        // cached value is set only on success, so a failed refresh leaves the
                        // earlier value in place.
                        _SysDate = WSHelper.InvokeWebService(_BRIRALINConfig.DownData_ServerURL, serviceName, methodName, arrArg).ToString().Replace(" ", "%20");
                        return _SysDate;
                    }
                    catch (Exception ex)
                    {
                        if (--retryCount <= 0)
                            throw new Exception("调用获取企业库接口GetSysDate失败：" + _BRIRALINConfig.DownData_ServerURL + ex.Message.ToString());

                        ServiceManager.LoggerFacade.Error(ex);
                        Thread.Sleep(2000);
                    }
                }
            }

            return _SysDate;
        }



        /// <summary>
        /// 初始化数据到企业库  返回企业指针   目前只有在协助办理中用到 
        /// </summary>
        /// <param name="mainNode"></param>
        /// <returns></returns>
        public QYK企业 InitQYKQYInfo(XmlNode mainNode)
        {
            // Delegates to the util helper, which holds the same config object this instance
            // started with.
            return _XuZhou_BRIRALINUtilHelper.InitQYKQYInfo(mainNode);
        }

        /// <summary>
        /// 同步合并企业库qyk
        /// </summary>
        /// <param name="sourceBRIRALIN"></param>
        /// <param name="destBRIRALIN"></param>
        /// <returns></returns>
        public QYK企业 MergeBRIRALINItem(QYK企业 sourceBRIRALIN, QYK企业 destBRIRALIN)
        {
            // Delegates to the util helper, which returns the merged company.
            return _XuZhou_BRIRALINUtilHelper.MergeBRIRALINItem(sourceBRIRALIN, destBRIRALIN);
        }

        public string GetHyScanFileOnServer(string FileIds)
        {
            string sServName = "ToolWebServiceService";
            string sMethodName = "GetHyScanFileOnServer";
            object[] aArgs = new object[] { FileIds };
            int retryCount = 3;
            while (true)
            {
                try
                {
                    object Obj = WSHelper.InvokeWebService(_BRIRALINConfig.DownData_ServerURL, sServName, sMethodName, aArgs);
                    // A null service result becomes an empty string, so callers never get null
                    // from this method.
                    if (Obj == null)
                        return "";
                    return Obj.ToString();
                }
                catch (Exception ex)
                {
                    if (--retryCount <= 0)
                        throw new Exception("企业库扫描件下载失败：请检查网络是否正常并确保已插入可用的CA锁！");

                    ServiceManager.LoggerFacade.Error(ex);
                    Thread.Sleep(2000);
                }
            }
        }

        /// <summary>
        /// Downloads a file in 262144-byte chunks and writes them in order to zipOutPath, which is
        /// created or truncated first. For datasLength 600000 the count is 600000 / 262144 + 1 = 3.
        /// The chunks start at offsets 0, 262144 and 524288, and the last one asks for 600000 %
        /// 262144 = 75712 bytes.
        /// </summary>
        public void getImgPDFs(string fileName, int datasLength, string zipOutPath)
        {
            FileStream fs = new FileStream(zipOutPath, FileMode.Create);
            try
            {
                int charCount = datasLength / 262144 + 1;
        
                for (int i = 1; i <= charCount; i++)
                {
                    int startChar = 262144;
                    if (i == charCount)
                        startChar = datasLength % 262144;
        
                    // Each chunk's offset is (i - 1) * 262144, so the chunks are requested and
                    // written strictly in sequence.
                    byte[] startDats = getOneDats(fileName, startChar, (i - 1) * 262144) as byte[];
                    fs.Write(startDats, 0, startDats.Length);
                }
            }
            catch (Exception)
            {
                throw;
            }
            finally { if (fs != null) fs.Flush(); if (fs != null) fs.Close(); }
        }

        /// <summary>
        /// Requests dataLength bytes starting at Index of the named file, with the same
        /// three-attempt retry. The raw result is returned, and the caller casts it to byte[].
        /// </summary>
        private object getOneDats(string fileName, int dataLength, int Index)
        {
            string sServName = "ToolWebServiceService";
            string sMethodName = "GetHyScanFileStepsByte";
            object[] aArgs = new object[] { fileName, dataLength, Index };
            int retryCount = 3;
            
            while (true)
            {
                try
                {
                    object Obj = WSHelper.InvokeWebService(_BRIRALINConfig.DownData_ServerURL, sServName, sMethodName, aArgs);
                    if (Obj == null)
                        return null;
                    return Obj;
                }
                catch (Exception ex)
                {
                    if (--retryCount <= 0)
                        throw new Exception("获取企业库失败：请检查网络是否正常并确保已插入CA锁！");

                    ServiceManager.LoggerFacade.Error(ex);
                    Thread.Sleep(2000);
                }
            }
        }

        /// <summary>
        /// Notifies the service about the named file and discards any result, retrying like the
        /// other calls.
        /// </summary>
        public void HyScanFileDownFinish(string fileName)
        {
            string sServName = "ToolWebServiceService";
            string sMethodName = "HyScanFileDownFinish";
            object[] aArgs = new object[] { fileName };
            int retryCount = 3;
            while (true)
            {
                try
                {
                    WSHelper.InvokeWebService(_BRIRALINConfig.DownData_ServerURL, sServName, sMethodName, aArgs);
                    break;
                }
                catch (Exception ex)
                {
                    if (--retryCount <= 0)
                        throw new Exception("获取企业库失败：请检查网络是否正常并确保已插入CA锁！");

                    ServiceManager.LoggerFacade.Error(ex);
                    Thread.Sleep(2000);
                }
            }
        }

        /// <summary>
        /// Walks every company in G7BRIRALIN.企业 and collects the PicFileIDs of eight attachment
        /// groups. Each non-empty ID string is appended with a trailing comma, both to an overall
        /// list and to a per-chapter entry. The chapter keys are fixed texts that do not always
        /// match the property names: 财务状况 goes under 财务信息, and 企业信誉 goes under 信誉相关材料. If there are
        /// no companies or no IDs, the dictionary stays empty and AllImgFileIDs is "".
        /// </summary>
        public BRIRALIN_FJInfo GetBRIRALINFileIds()
        {
            StringBuilder sb = new StringBuilder();
            BRIRALIN_FJInfo retBRIRALIN_FJInfo = new BRIRALIN_FJInfo();
            string strStrCheck = string.Empty;
            // The same chapter key is shared by all companies, so the loop appends later
            // companies' IDs to earlier ones. IDs are never deduplicated.
            foreach (var item in G7BRIRALIN.企业)
            {
                // strStrCheck is reset before each group, so it holds only the current company's
                // IDs for the current chapter.
                strStrCheck = "";
                foreach (var itemFj in item.企业资质.Selection)
                {
                    if (!string.IsNullOrEmpty(itemFj.PicFileIDs))
                    {

                        sb.Append(itemFj.PicFileIDs + ",");

                        strStrCheck = strStrCheck + itemFj.PicFileIDs + ",";
                    }
                }

                if (!string.IsNullOrEmpty(strStrCheck))
                {
                    // The entry is created on first use and appended to afterwards. For IDs "a"
                    // and "b" in one company and "c" in the next, the value becomes "a,b,c,".
                    if (retBRIRALIN_FJInfo.EachChapterNameAndImgFileID.ContainsKey("投标人基本情况信息"))
                        retBRIRALIN_FJInfo.EachChapterNameAndImgFileID["投标人基本情况信息"] += strStrCheck;
                    else
                        retBRIRALIN_FJInfo.EachChapterNameAndImgFileID.Add("投标人基本情况信息", strStrCheck);
                }
                strStrCheck = "";
                // For project leads, only attachments under each person's 基本证件 are collected.
                foreach (var itemXMPer in item.项目负责人.Selection)
                {
                    foreach (var itemFj in itemXMPer.基本证件.Selection)
                    {
                        if (!string.IsNullOrEmpty(itemFj.PicFileIDs))
                        {
                            sb.Append(itemFj.PicFileIDs + ",");
                            strStrCheck = strStrCheck + itemFj.PicFileIDs + ",";

                        }
                    }


                }

                if (!string.IsNullOrEmpty(strStrCheck))
                {
                    if (retBRIRALIN_FJInfo.EachChapterNameAndImgFileID.ContainsKey("项目经理基本信息"))
                        retBRIRALIN_FJInfo.EachChapterNameAndImgFileID["项目经理基本信息"] += strStrCheck;
                    else
                        retBRIRALIN_FJInfo.EachChapterNameAndImgFileID.Add("项目经理基本信息", strStrCheck);
                }
                strStrCheck = "";
                // Operating qualifications hold their attachments in 附件列表 rather than 附件.
                foreach (var itemJY in item.企业经营资质.Selection)
                {
                    foreach (var itemFj in itemJY.附件列表.Selection)
                    {
                        if (!string.IsNullOrEmpty(itemFj.PicFileIDs))
                        {
                            sb.Append(itemFj.PicFileIDs + ",");
                            strStrCheck = strStrCheck + itemFj.PicFileIDs + ",";
                        }
                    }
                }
                if (!string.IsNullOrEmpty(strStrCheck))
                {
                    if (retBRIRALIN_FJInfo.EachChapterNameAndImgFileID.ContainsKey("企业经营资质"))
                        retBRIRALIN_FJInfo.EachChapterNameAndImgFileID["企业经营资质"] += strStrCheck;
                    else
                        retBRIRALIN_FJInfo.EachChapterNameAndImgFileID.Add("企业经营资质", strStrCheck);
                }

                //项目管理人员信息 
                strStrCheck = "";
                // Project management staff use the same 基本证件 layout as project leads but go under
                // their own chapter key.
                foreach (var fz in item.项目管理人员.Selection)
                {
                    foreach (var itemFj in fz.基本证件.Selection)
                    {
                        if (!string.IsNullOrEmpty(itemFj.PicFileIDs))
                        {
                            sb.Append(itemFj.PicFileIDs + ",");
                            strStrCheck = strStrCheck + itemFj.PicFileIDs + ",";
                        }
                    }
                }
                if (!string.IsNullOrEmpty(strStrCheck))
                {
                    if (retBRIRALIN_FJInfo.EachChapterNameAndImgFileID.ContainsKey("项目管理人员信息"))
                        retBRIRALIN_FJInfo.EachChapterNameAndImgFileID["项目管理人员信息"] += strStrCheck;
                    else
                        retBRIRALIN_FJInfo.EachChapterNameAndImgFileID.Add("项目管理人员信息", strStrCheck);
                }
                //财务状况 
                strStrCheck = "";
                foreach (var itemFj in item.财务状况.Selection)
                {
                    foreach (var dzClmbx in itemFj.附件.Selection)
                    {
                        if (!string.IsNullOrEmpty(dzClmbx.PicFileIDs))
                        {
                            sb.Append(dzClmbx.PicFileIDs + ",");
                            strStrCheck = strStrCheck + dzClmbx.PicFileIDs + ",";
                        }
                    }
                }
                if (!string.IsNullOrEmpty(strStrCheck))
                {
                    if (retBRIRALIN_FJInfo.EachChapterNameAndImgFileID.ContainsKey("财务信息"))
                        retBRIRALIN_FJInfo.EachChapterNameAndImgFileID["财务信息"] += strStrCheck;
                    else
                        retBRIRALIN_FJInfo.EachChapterNameAndImgFileID.Add("财务信息", strStrCheck);
                }

                //企业信誉 
                strStrCheck = "";
                // Reputation and litigation items carry PicFileIDs directly, with no nested
                // attachment list.
                foreach (var xyxgclmbx in item.企业信誉.Selection)
                {
                    if (!string.IsNullOrEmpty(xyxgclmbx.PicFileIDs))
                    {
                        sb.Append(xyxgclmbx.PicFileIDs + ",");
                        strStrCheck = strStrCheck + xyxgclmbx.PicFileIDs + ",";
                    }
                }

                if (!string.IsNullOrEmpty(strStrCheck))
                {
                    if (retBRIRALIN_FJInfo.EachChapterNameAndImgFileID.ContainsKey("信誉相关材料"))
                        retBRIRALIN_FJInfo.EachChapterNameAndImgFileID["信誉相关材料"] += strStrCheck;
                    else
                        retBRIRALIN_FJInfo.EachChapterNameAndImgFileID.Add("信誉相关材料", strStrCheck);
                }

                //诉讼及仲裁情况 
                strStrCheck = "";
                foreach (var ssjzcqk in item.诉讼仲裁.Selection)
                {
                    if (!string.IsNullOrEmpty(ssjzcqk.PicFileIDs))
                    {
                        sb.Append(ssjzcqk.PicFileIDs + ",");
                        strStrCheck = strStrCheck + ssjzcqk.PicFileIDs + ",";
                    }
                }

                if (!string.IsNullOrEmpty(strStrCheck))
                {
                    if (retBRIRALIN_FJInfo.EachChapterNameAndImgFileID.ContainsKey("诉讼及仲裁情况"))
                        retBRIRALIN_FJInfo.EachChapterNameAndImgFileID["诉讼及仲裁情况"] += strStrCheck;
                    else
                        retBRIRALIN_FJInfo.EachChapterNameAndImgFileID.Add("诉讼及仲裁情况", strStrCheck);
                }


                //正在建项目和新承接项目信息 
                strStrCheck = "";
                foreach (var zjjXQK in item.正在施工项目和新承接项目情况.Selection)
                {
                    foreach (var itemFj in zjjXQK.附件.Selection)
                    {
                        if (!string.IsNullOrEmpty(itemFj.PicFileIDs))
                        {
                            sb.Append(itemFj.PicFileIDs + ",");
                            strStrCheck = strStrCheck + itemFj.PicFileIDs + ",";
                        }
                    }
                }

                if (!string.IsNullOrEmpty(strStrCheck))
                {
                    if (retBRIRALIN_FJInfo.EachChapterNameAndImgFileID.ContainsKey("在建项目和新承接项目信息"))
                        retBRIRALIN_FJInfo.EachChapterNameAndImgFileID["在建项目和新承接项目信息"] += strStrCheck;
                    else
                        retBRIRALIN_FJInfo.EachChapterNameAndImgFileID.Add("在建项目和新承接项目信息", strStrCheck);
                }

                //业绩信息 
                strStrCheck = "";
                foreach (var itemTb in item.企业业绩.Selection)
                {
                    foreach (var itemFj in itemTb.附件.Selection)
                    {
                        if (!string.IsNullOrEmpty(itemFj.PicFileIDs))
                        {
                            sb.Append(itemFj.PicFileIDs + ",");
                            strStrCheck = strStrCheck + itemFj.PicFileIDs + ",";
                        }
                    }
                }
                if (!string.IsNullOrEmpty(strStrCheck))
                {
                    if (retBRIRALIN_FJInfo.EachChapterNameAndImgFileID.ContainsKey("业绩信息"))
                        retBRIRALIN_FJInfo.EachChapterNameAndImgFileID["业绩信息"] += strStrCheck;
                    else
                        retBRIRALIN_FJInfo.EachChapterNameAndImgFileID.Add("业绩信息", strStrCheck);
                }

            }
            // Only the combined list loses its trailing comma. Each dictionary value keeps its
            // own, so the per-chapter value "a,b," appears as "a,b" within AllImgFileIDs.
            retBRIRALIN_FJInfo.AllImgFileIDs = (sb.ToString()).TrimEnd(',');
            return retBRIRALIN_FJInfo;
        }

        public void CanGetQyInfo(string dogNum, string company)
        {

        }
        public void CanUseQyInfo(string dogNum, string company, XmlDocument xml)
        { }
    }
}
