/*
 * Calls a regional company-library web service. It builds the service endpoint from the region's
 * address and fetches all company information for a lock number, using a rearranged MD5 token. It
 * also reads and caches the server time and downloads scanned attachment files in fixed-size
 * pieces. Every remote call goes to DownData_ServerURL through WSHelper.InvokeWebService with the
 * same pattern: three attempts, two-second pauses, and a wrapped exception on the last failure.
 * Parsing and merging of company records go to the helper built in the constructor, which also
 * receives a fresh server time after each GetAllQyInfo attempt. GetBRIRALINFileIds gathers
 * attachment IDs from G7BRIRALIN by chapter.
 */
using TORVIVO.CompanyPkg;
using TORVIVO.ComnBidderV5;
using TORVIVO.Framework;
using System;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading;
using System.Xml;
using HuaiAn_BRIRALINUtilHelper = TORVIVO.Bidder.ZenvaLor.RegionBRIRALINUtilHelper;

namespace TORVIVO.Bidder.NorraRen
{
    /// <summary>
    /// Every networked method here uses the same endpoint, _BRIRALINConfig.DownData_ServerURL, and
    /// the same service name, HuaiAnToolWebServiceService.
    /// </summary>
    public class HuaiAn_BRIRALINWebServiceHelper : IQYKWebService
    {
        /// <summary>
        /// Static, so one cached server time is shared by every instance in the process; only
        /// GetSysDate writes it, and it stays empty until a call succeeds.
        /// </summary>
        public static string _SysDate { get; private set; }

        /// <summary>
        /// Read on every call for the endpoint and the GetAllQyInfo arguments, so a replacement
        /// takes effect here on the next call.
        /// </summary>
        public BRIRALINConfig _BRIRALINConfig { get; set; }
        /// <summary>
        /// Does the XML parsing and record merging behind InitQYKQYInfo and MergeBRIRALINItem, and
        /// holds its own _SysDate that GetAllQyInfo refreshes.
        /// </summary>
        public HuaiAn_BRIRALINUtilHelper _XuZhou_BRIRALINUtilHelper { get; private set; }


        public HuaiAn_BRIRALINWebServiceHelper()
        {
            // Both this class and the helper hold the same BRIRALINConfig object. Assigning a new
            // _BRIRALINConfig later does not reach the helper, which keeps the original.
            // The server is the region's 企业库地址 (its add-in JSON); the platform's own address when the region names none.
            var 企业库地址 = string.IsNullOrEmpty(ServiceManager.Region?.企业库地址) ? "http://203.0.113.10:50088/" : ServiceManager.Region.企业库地址.TrimEnd('/') + "/";
            // DownData_ServerURL is the endpoint for every call below; SoftName and SN go into the
            // GetAllQyInfo token, while AssID, LoginID and DanWeiType are sent as plain arguments
            // of that call.
            BRIRALINConfig config = new BRIRALINConfig()
            {
                DownData_ServerURL = 企业库地址 + @"EpointWebService/services/WebService",
                ImgViewer_ServerURL = 企业库地址 + @"TPBidder/showImMirror?",
                SoftName = "BRALETOR",
                AssID = "",
                LoginID = "",//不用就传空字符串
                SN = "QyInfo_HA_GLD",
                DanWeiType = "13"
            };
            this._BRIRALINConfig = config;
            _XuZhou_BRIRALINUtilHelper = new HuaiAn_BRIRALINUtilHelper(config);
        }

        /// <summary>
        /// Returns at once without contacting the server, so this check raises no error for any
        /// lock number or company.
        /// </summary>
        public void CanGetQyInfo(string dogNum, string company)
        {
            return;
        }
        /// <summary>
        /// Likewise returns at once and ignores the XML.
        /// </summary>
        public void CanUseQyInfo(string dogNum, string company, XmlDocument xml)
        {
            return;
        }

        /// <summary>
        /// Returns the raw string the service gives for the lock number; after every attempt,
        /// successful or not, the server time is fetched again and copied into the helper.
        /// </summary>
        public string GetAllQyInfo(string dogNum)
        {
            // In development mode the fixed lock number replaces the caller's, both in the token
            // and in the call arguments.
            if (ServiceManager.IsInDevelop)
                //测试
                dogNum = "<DEV_DOG_NUMBER>";

            // With this config the text is "**BRALETOR" + dogNum + "00QyInfo_HA_GLD##".
            var cmd = string.Format("**{0}{1}00{2}##", _BRIRALINConfig.SoftName, dogNum, _BRIRALINConfig.SN);

            // The hash text is lower-cased so the token does not depend on the helper's letter
            // case; the rearrangement below needs at least four characters.
            string md5 = MD5Helper.CreateMD5Hash(cmd).ToLower();
            int indexLast = md5.Length;
            string lastMD5 = md5[indexLast - 1].ToString();
            string lastSecondMD5 = md5[indexLast - 2].ToString();
            string middleMD5 = md5.Substring(2, indexLast - 4);
            string firstMD5 = md5[0].ToString();
            string firstSecondMD5 = md5[1].ToString();
            // The first two and last two characters swap ends, each pair reversed, and the middle
            // is kept: 0123456789abcdef0123456789abcdef becomes fe23456789abcdef0123456789abcd10.
            string NewMd5 = lastMD5 + lastSecondMD5 + middleMD5 + firstSecondMD5 + firstMD5;

            // Base64 is taken over the bytes in the default encoding; hex digits are ASCII, so
            // each character gives one byte.
            string encoding = Convert.ToBase64String(Encoding.Default.GetBytes(NewMd5));

            string address = "HuaiAnToolWebServiceService";
            string method = "GetAllQyInfo";
            // Arguments are positional for the web method: token, SoftName, AssID, lock number,
            // LoginID, DanWeiType.
            object[] args_down = new string[] { encoding, _BRIRALINConfig.SoftName, _BRIRALINConfig.AssID, dogNum, _BRIRALINConfig.LoginID, _BRIRALINConfig.DanWeiType };

            // Up to three attempts: the first two failures are logged and followed by a two-second
            // wait; the third is rethrown as a new exception carrying the URL and the last
            // message, without being logged here.
            int times = 3;
            while (true)
            {
                try
                {
                    try
                    {
                        return WSHelper.InvokeWebService(_BRIRALINConfig.DownData_ServerURL, address, method, args_down).ToString();
                    }
                    catch (Exception ex)
                    {
                        if (--times > 0)
                        {
                            ServiceManager.LoggerFacade.Error(ex);
                            Thread.Sleep(2000);
                        }
                        else
                        {
                            throw new Exception("调用获取企业库接口GetAllQyInfo失败：" + _BRIRALINConfig.DownData_ServerURL + ex.Message.ToString());
                        }
                    }
                }
                finally
                { //获取服务器系统时间
                    // The finally runs after each attempt, including caught failures and the final
                    // throw, so every attempt is followed by a forced GetSysDate, which can itself
                    // take three tries; its failure is logged and swallowed so it never replaces
                    // the main result or error.
                    try
                    {
                        _XuZhou_BRIRALINUtilHelper._SysDate = GetSysDate(true);
                    }
                    catch (Exception sysDateEx)
                    {
                        ServiceManager.LoggerFacade.Error(sysDateEx);
                    }
                }
            }
        }

        /// <summary>
        /// 扩展的企业库web服务GetUserTypeList
        /// </summary>
        /// <returns></returns>
        public string GetUserTypeList()
        {
            string address = "HuaiAnToolWebServiceService";
            string method = "GetUserTypeList";
            // Sends fixed credentials. Only the server URL comes from _BRIRALINConfig.
            object[] args_down = new string[] { "<AUTH_HASH>", "EPOINT", "", "<DOG_NUMBER>", "", "" };
            // Same three-attempt pattern as GetAllQyInfo, but nothing is refreshed afterwards.
            int times = 3;
            while (true)
            {
                try
                {
                    return WSHelper.InvokeWebService(_BRIRALINConfig.DownData_ServerURL, address, method, args_down).ToString();
                }
                catch (Exception ex)
                {
                    if (--times > 0)
                    {
                        ServiceManager.LoggerFacade.Error(ex);
                        Thread.Sleep(2000);
                    }
                    else
                    {
                        throw new Exception("调用获取企业库接口GetSysDate失败：" + _BRIRALINConfig.DownData_ServerURL + ex.Message.ToString());
                    }
                }
            }
        }



        //获取服务器系统时间
        public string GetSysDate(bool isMustGetDate = false)
        {
            // Forced calls always query the server; otherwise unforced calls reach the server only
            // while the cached static value is empty.
            if (isMustGetDate || string.IsNullOrEmpty(_SysDate))
            {
                string address = "HuaiAnToolWebServiceService";
                string method = "GetSysDate";
                // The method takes no parameters, so an empty array is sent.
                object[] args = new string[0];
                int times = 3;
                while (true)
                {
                    try
                    {
                        // Each space in the returned text becomes %20 before caching, so "a b" is
                        // stored as "a%20b"; the cache is written only on success, so a failed
                        // refresh keeps the previous value.
                        _SysDate = WSHelper.InvokeWebService(_BRIRALINConfig.DownData_ServerURL, address, method, args).ToString().Replace(" ", "%20");
                        return _SysDate;
                    }
                    catch (Exception ex)
                    {
                        if (--times > 0)
                        {
                            ServiceManager.LoggerFacade.Error(ex);
                            Thread.Sleep(2000);
                        }
                        else
                        {
                            throw new Exception("调用获取企业库接口GetSysDate失败：" + _BRIRALINConfig.DownData_ServerURL + ex.Message.ToString());
                        }
                    }
                }
            }
            else
            {
                return _SysDate;
            }
        }

        /// <summary>
        /// Parsing is done entirely by the helper built in the constructor.
        /// </summary>
        public QYK企业 InitQYKQYInfo(XmlNode mainNode)
        {
            return _XuZhou_BRIRALINUtilHelper.InitQYKQYInfo(mainNode);
        }

        public QYK企业 MergeBRIRALINItem(QYK企业 sourceBRIRALIN, QYK企业 destBRIRALIN)
        {
            return _XuZhou_BRIRALINUtilHelper.MergeBRIRALINItem(sourceBRIRALIN, destBRIRALIN);
        }

        /// <summary>
        /// A null service result becomes an empty string; after the third failure the service's
        /// message is replaced by a fixed text about the network and the lock.
        /// </summary>
        public string GetHyScanFileOnServer(string FileIds)
        {
            string address = "HuaiAnToolWebServiceService";
            string method = "GetHyScanFileOnServer";
            object[] args = new string[] { FileIds };
            int times = 3;
            while (true)
            {
                try
                {
                    object result = WSHelper.InvokeWebService(_BRIRALINConfig.DownData_ServerURL, address, method, args);
                    if (result == null)
                        return "";
                    else
                        return result.ToString();
                }
                catch (Exception ex)
                {
                    if (--times > 0)
                    {
                        ServiceManager.LoggerFacade.Error(ex);
                        Thread.Sleep(2000);
                    }
                    else
                    {
                        throw new Exception("企业库扫描件下载失败：请检查网络是否正常并确保已插入可用的CA锁！");
                    }
                }
            }
        }

        /// <summary>
        /// Downloads fileName piece by piece at increasing offsets and writes the pieces in order
        /// to zipOutPath, which FileMode.Create creates or overwrites.
        /// </summary>
        public void getImgPDFs(string fileName, int datasLength, string zipOutPath)
        {
            FileStream fsWrite = new FileStream(zipOutPath, FileMode.Create);
            try
            {
                //每次循环获取数据的个数
                int loopCnt = datasLength / 262144 + 1;
                // The count is datasLength / 262144 + 1, the last piece taking the remainder:
                // 600000 bytes gives pieces of 262144, 262144 and 75712 at offsets 0, 262144 and
                // 524288; an exact multiple makes the last request ask for 0 bytes.
                for (int i = 1; i <= loopCnt; i++)
                {
                    int dataLength = 262144;
                    if (i == loopCnt)
                    {
                        dataLength = datasLength % 262144;
                    }
                    // The as-cast expects a byte array from the service, and the written length is
                    // the array's own length, not dataLength.
                    byte[] oneDats = this.getOneDats(fileName, dataLength, (i - 1) * 262144) as byte[];
                    fsWrite.Write(oneDats, 0, oneDats.Length);
                }
            }
            catch (Exception)
            {

                throw;
            }
            finally
            {
                // Flush and close run on success and failure alike, so a failed download still
                // leaves a closed, partly written file.
                fsWrite?.Flush();
                fsWrite?.Close();
            }
        }



        /// <summary>
        /// Asks for dataLength bytes of fileName starting at byte Index; the integers go as object
        /// arguments, and the result is returned untyped, null included.
        /// </summary>
        private object getOneDats(string fileName, int dataLength, int Index)
        {
            string address = "HuaiAnToolWebServiceService";
            string method = "GetHyScanFileStepsByte";
            object[] args = new object[] { fileName, dataLength, Index };
            int times = 3;
            while (true)
            {
                try
                {
                    object result = WSHelper.InvokeWebService(_BRIRALINConfig.DownData_ServerURL, address, method, args);
                    if (result == null)
                        return null;
                    else
                        return result;
                }
                catch (Exception ex)
                {
                    if (--times > 0)
                    {
                        ServiceManager.LoggerFacade.Error(ex);
                        Thread.Sleep(2000);
                    }
                    else
                    {
                        throw new Exception("获取企业库失败：请检查网络是否正常并确保已插入CA锁！");
                    }
                }
            }
        }

        /// <summary>
        /// The service's result is ignored; only a failure after three attempts reaches the caller.
        /// </summary>
        public void HyScanFileDownFinish(string fileName)
        {
            string address = "HuaiAnToolWebServiceService";
            string method = "HyScanFileDownFinish";
            object[] args = new string[] { fileName };
            int times = 3;
            while (true)
            {
                try
                {
                    WSHelper.InvokeWebService(_BRIRALINConfig.DownData_ServerURL, address, method, args);
                    return;
                }
                catch (Exception ex)
                {
                    if (--times > 0)
                    {
                        ServiceManager.LoggerFacade.Error(ex);
                        Thread.Sleep(2000);
                    }
                    else
                    {
                        throw new Exception("获取企业库失败：请检查网络是否正常并确保已插入CA锁！");
                    }
                }
            }
        }

        /// <summary>
        /// Collects picture file IDs from every company in G7BRIRALIN. Each chapter's IDs go into
        /// EachChapterNameAndImgFileID under a fixed chapter name, and all IDs also go into one
        /// combined list. Duplicates are kept.
        /// </summary>
        public BRIRALIN_FJInfo GetBRIRALINFileIds()
        {
            // sbAllImg gathers every ID across all companies and sections; qFj maps each chapter
            // name to that chapter's IDs.
            StringBuilder sbAllImg = new StringBuilder();
            BRIRALIN_FJInfo qFj = new BRIRALIN_FJInfo();
            // tempFileIDs is cleared before each section, so it holds one section of one company;
            // the chapter entry then grows company by company.
            string tempFileIDs = string.Empty;
            foreach (var qyItem in G7BRIRALIN.企业)
            {
                //募集方案和资质文件
                tempFileIDs = "";
                // Here and in the credit and litigation sections PicFileIDs is read from the
                // selected item itself; the other sections read it from a nested attachment
                // selection of each item.
                foreach (var item in qyItem.企业资质.Selection)
                {
                    if (!string.IsNullOrEmpty(item.PicFileIDs))
                    {
                        sbAllImg.Append(item.PicFileIDs + ",");
                        tempFileIDs += item.PicFileIDs + ",";
                    }
                }
                // A chapter key is added only when an ID was found, so empty chapters never
                // appear; chapter values keep a trailing comma, so IDs "a" and "b" give "a,b,".
                if (!string.IsNullOrEmpty(tempFileIDs))
                {
                    if (qFj.EachChapterNameAndImgFileID.ContainsKey("投标人基本情况信息"))
                        qFj.EachChapterNameAndImgFileID["投标人基本情况信息"] = qFj.EachChapterNameAndImgFileID["投标人基本情况信息"] + tempFileIDs;
                    else
                        qFj.EachChapterNameAndImgFileID.Add("投标人基本情况信息", tempFileIDs);
                }

                //项目负责人
                tempFileIDs = "";
                foreach (var item in qyItem.项目负责人.Selection)
                {
                    foreach (var img in item.基本证件.Selection)
                    {
                        if (!string.IsNullOrEmpty(img.PicFileIDs))
                        {
                            sbAllImg.Append(img.PicFileIDs + ",");
                            tempFileIDs += img.PicFileIDs + ",";
                        }
                    }
                }
                if (!string.IsNullOrEmpty(tempFileIDs))
                {
                    if (qFj.EachChapterNameAndImgFileID.ContainsKey("项目经理基本信息"))
                        qFj.EachChapterNameAndImgFileID["项目经理基本信息"] = qFj.EachChapterNameAndImgFileID["项目经理基本信息"] + tempFileIDs;
                    else
                        qFj.EachChapterNameAndImgFileID.Add("项目经理基本信息", tempFileIDs);
                }

                //企业经营资质
                tempFileIDs = "";
                foreach (var item in qyItem.企业经营资质.Selection)
                {
                    foreach (var img in item.附件列表.Selection)
                    {
                        if (!string.IsNullOrEmpty(img.PicFileIDs))
                        {
                            sbAllImg.Append(img.PicFileIDs + ",");
                            tempFileIDs += img.PicFileIDs + ",";
                        }
                    }
                }
                if (!string.IsNullOrEmpty(tempFileIDs))
                {
                    if (qFj.EachChapterNameAndImgFileID.ContainsKey("企业经营资质"))
                        qFj.EachChapterNameAndImgFileID["企业经营资质"] = qFj.EachChapterNameAndImgFileID["企业经营资质"] + tempFileIDs;
                    else
                        qFj.EachChapterNameAndImgFileID.Add("企业经营资质", tempFileIDs);
                }


                //项目管理人员信息
                tempFileIDs = "";
                foreach (var item in qyItem.项目管理人员.Selection)
                {
                    foreach (var img in item.基本证件.Selection)
                    {
                        if (!string.IsNullOrEmpty(img.PicFileIDs))
                        {
                            sbAllImg.Append(img.PicFileIDs + ",");
                            tempFileIDs += img.PicFileIDs + ",";
                        }
                    }
                }
                if (!string.IsNullOrEmpty(tempFileIDs))
                {
                    if (qFj.EachChapterNameAndImgFileID.ContainsKey("项目管理人员信息"))
                        qFj.EachChapterNameAndImgFileID["项目管理人员信息"] = qFj.EachChapterNameAndImgFileID["项目管理人员信息"] + tempFileIDs;
                    else
                        qFj.EachChapterNameAndImgFileID.Add("项目管理人员信息", tempFileIDs);
                }

                //财务状况
                tempFileIDs = "";
                foreach (var item in qyItem.财务状况.Selection)
                {
                    foreach (var img in item.附件.Selection)
                    {
                        if (!string.IsNullOrEmpty(img.PicFileIDs))
                        {
                            sbAllImg.Append(img.PicFileIDs + ",");
                            tempFileIDs += img.PicFileIDs + ",";
                        }
                    }
                }
                if (!string.IsNullOrEmpty(tempFileIDs))
                {
                    if (qFj.EachChapterNameAndImgFileID.ContainsKey("财务信息"))
                        qFj.EachChapterNameAndImgFileID["财务信息"] = qFj.EachChapterNameAndImgFileID["财务信息"] + tempFileIDs;
                    else
                        qFj.EachChapterNameAndImgFileID.Add("财务信息", tempFileIDs);
                }
                //企业信誉--企业信誉
                tempFileIDs = "";
                foreach (var img in qyItem.企业信誉.Selection)
                {
                    if (!string.IsNullOrEmpty(img.PicFileIDs))
                    {
                        sbAllImg.Append(img.PicFileIDs + ",");
                        tempFileIDs += img.PicFileIDs + ",";
                    }
                }
                if (!string.IsNullOrEmpty(tempFileIDs))
                {
                    if (qFj.EachChapterNameAndImgFileID.ContainsKey("信誉相关材料"))
                        qFj.EachChapterNameAndImgFileID["信誉相关材料"] = qFj.EachChapterNameAndImgFileID["信誉相关材料"] + tempFileIDs;
                    else
                        qFj.EachChapterNameAndImgFileID.Add("信誉相关材料", tempFileIDs);
                }
                //诉讼仲裁情况
                tempFileIDs = "";
                foreach (var item in qyItem.诉讼仲裁.Selection)
                {
                    if (!string.IsNullOrEmpty(item.PicFileIDs))
                    {
                        sbAllImg.Append(item.PicFileIDs + ",");
                        tempFileIDs += item.PicFileIDs + ",";
                    }
                }
                if (!string.IsNullOrEmpty(tempFileIDs))
                {
                    if (qFj.EachChapterNameAndImgFileID.ContainsKey("诉讼及仲裁情况"))
                        qFj.EachChapterNameAndImgFileID["诉讼及仲裁情况"] = qFj.EachChapterNameAndImgFileID["诉讼及仲裁情况"] + tempFileIDs;
                    else
                        qFj.EachChapterNameAndImgFileID.Add("诉讼及仲裁情况", tempFileIDs);
                }

                //在建项目和新承接项目信息
                tempFileIDs = "";
                foreach (var item in qyItem.正在施工项目和新承接项目情况.Selection)
                {
                    foreach (var img in item.附件.Selection)
                    {
                        if (!string.IsNullOrEmpty((img.PicFileIDs)))
                        {
                            sbAllImg.Append(img.PicFileIDs + ",");
                            tempFileIDs += img.PicFileIDs + ",";
                        }
                    }
                }
                if (!string.IsNullOrEmpty(tempFileIDs))
                {
                    if (qFj.EachChapterNameAndImgFileID.ContainsKey("在建项目和新承接项目信息"))
                        qFj.EachChapterNameAndImgFileID["在建项目和新承接项目信息"] = qFj.EachChapterNameAndImgFileID["在建项目和新承接项目信息"] + tempFileIDs;
                    else
                        qFj.EachChapterNameAndImgFileID.Add("在建项目和新承接项目信息", tempFileIDs);
                }

                //业绩信息 
                tempFileIDs = "";
                foreach (var item in qyItem.企业业绩.Selection)
                {
                    foreach (var img in item.附件.Selection)
                    {
                        if (!string.IsNullOrEmpty(img.PicFileIDs))
                        {
                            sbAllImg.Append(img.PicFileIDs + ",");
                            tempFileIDs += img.PicFileIDs + ",";
                        }
                    }
                }
                if (!string.IsNullOrEmpty(tempFileIDs))
                {
                    if (qFj.EachChapterNameAndImgFileID.ContainsKey("业绩信息"))
                        qFj.EachChapterNameAndImgFileID["业绩信息"] = qFj.EachChapterNameAndImgFileID["业绩信息"] + tempFileIDs;
                    else
                        qFj.EachChapterNameAndImgFileID.Add("业绩信息", tempFileIDs);
                }
            }

            // Only the combined list loses its final comma: IDs "a" and "b" give "a,b", and no IDs
            // give an empty string.
            qFj.AllImgFileIDs = sbAllImg.ToString().TrimEnd(',');
            return qFj;
        }
    }
}
