/*
 * Calls a remote web service for enterprise-library data and scan files, and gathers attachment
 * IDs from the selected company data. Every remote call goes to DownData_ServerURL, which the
 * constructor builds. Each call names JiangSuToolWebServiceService and a method, and makes up to
 * three attempts with a two-second pause after each failure but the last. The last failure throws.
 * GetAllQyInfo sends a lower-case MD5 built from config values and the dog number, then refreshes
 * the util helper's server date. GetSysDate keeps its own cached date. getImgPDFs pulls a scan
 * file in fixed chunks through getOneDats, and HyScanFileDownFinish sends a file name back.
 * GetBRIRALINFileIds walks G7BRIRALIN.企业 and needs no remote call.
 */
using TORVIVO.CompanyPkg;
using TORVIVO.ComnBidderV5;
using TORVIVO.Framework;
using LoCalWSHelper = TORVIVO.CompanyPkg.WSHelper;
using System;
using System.Text;
using System.Xml;
using System.IO;
using System.Threading;

namespace TORVIVO.Bidder.RenroNor
{
    /// <summary>
    /// Holds one config and a util helper built from that same object. GetAllQyInfo writes the
    /// helper's _SysDate, while the _SysDate below is a separate private cache that only GetSysDate
    /// uses.
    /// </summary>
    public class ValsaNia_BRIRALINWebServiceHelper : IQYKWebService
    {
        /// <summary>
        /// Private cache of the last server date, with spaces already encoded. It stays empty until
        /// GetSysDate fetches a date.
        /// </summary>
        string _SysDate { get; set; }
        public BRIRALINConfig _BRIRALINConfig { get; set; }
        public ValsaNia_BRIRALINUtilHelper _ValsaNia_BRIRALINUtilHelper { get; private set; }

        public ValsaNia_BRIRALINWebServiceHelper()
        {
            // The server is the region's 企业库地址 (its add-in JSON); the platform's own address when the region names none.
            var 企业库地址 = string.IsNullOrEmpty(ServiceManager.Region?.企业库地址) ? "http://203.0.113.10:9006/" : ServiceManager.Region.企业库地址.TrimEnd('/') + "/";
            // DownData_ServerURL is the endpoint for every call in this class. The empty AssID and
            // LoginID and the DanWeiType go into GetAllQyInfo's argument list.
            BRIRALINConfig tem = new BRIRALINConfig()
            {
                DownData_ServerURL = 企业库地址 + "EpointWebService/services/WebService?wsdl&token=YOUR_TOKEN",
                ImgViewer_ServerURL = 企业库地址 + "TPBidder/showImMirror?",
                SoftName = "YOUR_SOFT_NAME",
                AssID = "",
                LoginID = "",
                SN = "YOUR_SERIAL_NUMBER",
                DanWeiType = "13",
            };

            _BRIRALINConfig = tem;
            // The util helper is built from the same config object that is stored in _BRIRALINConfig.
            _ValsaNia_BRIRALINUtilHelper = new ValsaNia_BRIRALINUtilHelper(tem);
        }


        public void CanGetQyInfo(string dogNum, string company)
        {
        }


        public void CanUseQyInfo(string dogNum, string company, XmlDocument xml)
        {

        }

        public string GetAllQyInfo(string dogNum)
        {
            // In a development build the caller's dog number is replaced, so both the hash and the
            // fourth argument use the fixed value.
            if (ServiceManager.IsInDevelop)
                dogNum = "1436903794";

            // The input is two asterisks, SoftName, the dog number, a literal 00, SN, then two
            // hashes. For example, SoftName A, dog 7 and SN B give **A700B##. Its MD5 in lower
            // case is the first argument, and the plain dog number is the fourth.
            string dog = string.Format("**{0}{1}00{2}##", _BRIRALINConfig.SoftName, dogNum, _BRIRALINConfig.SN);
            string data = MD5Helper.CreateMD5Hash(dog).ToLower();

            string url = "JiangSuToolWebServiceService";
            string method = "GetAllQyInfo";
            object[] objbyte = { data, _BRIRALINConfig.SoftName, _BRIRALINConfig.AssID, dogNum, _BRIRALINConfig.LoginID, _BRIRALINConfig.DanWeiType };
            // Attempts run with i = 3, 2 and 1. A failure at 3 or 2 is logged and followed by a
            // two-second sleep. A failure at 1 throws a message that holds the server URL and the
            // inner message.
            for (int i = 3; i > 0; i--)
            {
                try
                {
                    return LoCalWSHelper.InvokeWebService(_BRIRALINConfig.DownData_ServerURL, url, method, objbyte).ToString();
                }
                catch (Exception ex)
                {
                    if (i <= 1)
                        throw new Exception("调用获取企业库接口GetAllQyInfo失败：" + _BRIRALINConfig.DownData_ServerURL + ex.Message.ToString());

                    ServiceManager.LoggerFacade.Error(ex);
                    System.Threading.Thread.Sleep(2000);
                }
                finally
                {
                    try
                    {
                        // This finally block runs after every attempt, a successful return
                        // included, so each attempt forces a fresh date into the util helper.
                        // GetSysDate(true) may itself try three times. A date failure is only
                        // logged, so it never replaces the main call's result or exception.
                        _ValsaNia_BRIRALINUtilHelper._SysDate = this.GetSysDate(true);
                    }
                    catch (Exception sysDateEx)
                    {
                        ServiceManager.LoggerFacade.Error(sysDateEx);
                    }
                }
            }
            return "";
        }


        /// <summary>
        /// Returns the cached date unless isMustGetDate is true or nothing is cached yet. A
        /// successful fetch overwrites _SysDate. A third failure throws and leaves the earlier
        /// cached value as it was.
        /// </summary>
        public string GetSysDate(bool isMustGetDate = false)
        {
            if (isMustGetDate || string.IsNullOrEmpty(_SysDate))
            {
                string url = "JiangSuToolWebServiceService";
                string method = "GetSysDate";
                object[] objbyte = { };

                for (int i = 3; i > 0; i--)
                {
                    try
                    {
                        // Each space becomes %20, the URL encoding of a space. break ends the
                        // retry loop at the first success.
                        _SysDate = LoCalWSHelper.InvokeWebService(_BRIRALINConfig.DownData_ServerURL, url, method, objbyte).ToString().Replace(" ", "%20");
                        break;
                    }
                    catch (Exception ex)
                    {
                        if (i <= 1)
                            throw new Exception("调用获取企业库接口GetSysDate失败：" + _BRIRALINConfig.DownData_ServerURL + ex.Message.ToString());

                        ServiceManager.LoggerFacade.Error(ex);
                        System.Threading.Thread.Sleep(2000);
                    }
                }
            }

            return _SysDate;
        }


        /// <summary>
        /// InitQYKQYInfo and MergeBRIRALINItem only delegate to the util helper, which was built
        /// from the same config object.
        /// </summary>
        public QYK企业 InitQYKQYInfo(XmlNode mainNode)
        {
            return _ValsaNia_BRIRALINUtilHelper.InitQYKQYInfo(mainNode);
        }

        public QYK企业 MergeBRIRALINItem(QYK企业 sourceBRIRALIN, QYK企业 destBRIRALIN)
        {
            return _ValsaNia_BRIRALINUtilHelper.MergeBRIRALINItem(sourceBRIRALIN, destBRIRALIN);
        }

        /// <summary>
        /// Returns the service's answer for the given file IDs as a string, or an empty string when
        /// the service returns null. Unlike GetAllQyInfo, its final error names the network and the
        /// CA lock instead of the URL.
        /// </summary>
        public string GetHyScanFileOnServer(string FileIds)
        {
            string url = "JiangSuToolWebServiceService";
            string method = "GetHyScanFileOnServer";
            object[] objbyte = { FileIds };
            object tem;
            for (int i = 3; i > 0; i--)
            {
                try
                {
                    tem = LoCalWSHelper.InvokeWebService(_BRIRALINConfig.DownData_ServerURL, url, method, objbyte);
                    if (tem == null) return "";
                    return tem.ToString();
                }
                catch (Exception ex)
                {
                    if (i <= 1)
                        throw new Exception("企业库扫描件下载失败：请检查网络是否正常并确保已插入可用的CA锁！");
                    ServiceManager.LoggerFacade.Error(ex);
                    System.Threading.Thread.Sleep(2000);
                }
            }
            return "";
        }

        public void getImgPDFs(string fileName, int datasLength, string zipOutPath)
        {

            // FileMode.Create truncates any existing file at zipOutPath, so a failure leaves only
            // the chunks written before it.
            FileStream fs = new FileStream(zipOutPath, FileMode.Create);
            try
            {

                // Chunks are 262144 bytes each. With datasLength 600000, count = 2 + 1 = 3. Chunks
                // 1 and 2 ask for 262144 bytes at offsets 0 and 262144, and chunk 3 asks for
                // 600000 % 262144 = 75712 bytes at offset 524288.
                int tailNum = 262144;
                int count = (datasLength / tailNum) + 1;
                string message = string.Empty;
                for (int i = 1; i <= count; i++)
                {
                    int bytesToRead = 262144;
                    int endNum = i * 262144;
                    if (i == count)
                    {
                        bytesToRead = datasLength % 262144;
                    }
                    // Chunks are written in request order, so the file is the server's chunks
                    // joined end to end. Each write uses the length the server returned, not
                    // bytesToRead.
                    byte[] readBytes = getOneDats(fileName, bytesToRead, (i - 1) * 262144) as byte[];
                    fs.Write(readBytes, 0, readBytes.Length);
                }
            }
            catch (Exception)
            {
                throw;
            }
            finally
            {
                // The stream is flushed and closed whether or not a chunk failed, and the catch
                // above rethrows the exception unchanged.
                fs?.Flush();
                fs?.Close();
            }


        }

        /// <summary>
        /// Asks for dataLength bytes of fileName starting at Index. It returns the raw object, or
        /// null when the service returns null, and getImgPDFs casts that object to byte[].
        /// </summary>
        private object getOneDats(string fileName, int dataLength, int Index)
        {
            string url = "JiangSuToolWebServiceService";
            string method = "GetHyScanFileStepsByte";
            object[] objbyte = { fileName, dataLength, Index };
            object tem;

            for (int i = 3; i > 0; i--)
            {
                try
                {
                    tem = LoCalWSHelper.InvokeWebService(_BRIRALINConfig.DownData_ServerURL, url, method, objbyte);
                    if (tem == null) return null;
                    return tem;

                }
                catch (Exception ex)
                {
                    if (i <= 1)
                        throw new Exception("获取企业库失败：请检查网络是否正常并确保已插入CA锁！");
                    ServiceManager.LoggerFacade.Error(ex);
                    System.Threading.Thread.Sleep(2000);
                }
            }
            return null;
        }


        /// <summary>
        /// Sends fileName to the service with the same three-attempt retry. A success returns at
        /// once and gives no result.
        /// </summary>
        public void HyScanFileDownFinish(string fileName)
        {
            string url = "JiangSuToolWebServiceService";
            string method = "HyScanFileDownFinish";
            object[] objbyte = { fileName };

            for (int i = 3; i > 0; i--)
            {
                try
                {
                    LoCalWSHelper.InvokeWebService(_BRIRALINConfig.DownData_ServerURL, url, method, objbyte);
                    return;
                }
                catch (Exception ex)
                {
                    if (i <= 1)
                        throw new Exception("获取企业库失败：请检查网络是否正常并确保已插入CA锁！");
                    ServiceManager.LoggerFacade.Error(ex);
                    System.Threading.Thread.Sleep(2000);
                }
            }
        }


        /// <summary>
        /// Collects attachment IDs for every company in G7BRIRALIN.企业, keeping only selected items, both
        /// as one combined list and per chapter name.
        /// </summary>
        public BRIRALIN_FJInfo GetBRIRALINFileIds()
        {
            // zij gathers every ID from all companies and chapters. tem is cleared before each
            // chapter of each company and holds only that chapter's IDs for the current company.
            StringBuilder zij = new StringBuilder();
            BRIRALIN_FJInfo fj = new BRIRALIN_FJInfo();
            string tem = string.Empty;

            foreach (QYK企业 item in G7BRIRALIN.企业)
            {
                tem = "";
                // Only items in each collection's Selection are read, and an empty PicFileIDs is
                // skipped. Each kept value gets a trailing comma in both zij and tem.
                foreach (QYK企业资质 item4 in item.企业资质.Selection) //投标人基本情况信息
                {
                    if (!string.IsNullOrEmpty(item4.PicFileIDs))
                    {
                        zij.Append(item4.PicFileIDs + ",");
                        tem += item4.PicFileIDs + ",";
                    }
                }
                if (!string.IsNullOrEmpty(tem))
                {
                    // The chapter keys are shared across companies, so a later company's IDs are
                    // appended to the same chapter string. A chapter with no IDs from any company
                    // gets no key at all.
                    if (fj.EachChapterNameAndImgFileID.ContainsKey("投标人基本情况信息"))
                        fj.EachChapterNameAndImgFileID["投标人基本情况信息"] += tem;
                    else
                        fj.EachChapterNameAndImgFileID.Add("投标人基本情况信息", tem);
                }


                tem = "";
                // For people, the IDs come one level deeper, from the selected 基本证件 attachments of
                // each selected person.
                foreach (QYK人员 item124 in item.项目负责人.Selection) //项目经理基本信息
                {
                    foreach (QYK附件 item5 in item124.基本证件.Selection)
                    {
                        if (!string.IsNullOrEmpty(item5.PicFileIDs))
                        {
                            zij.Append(item5.PicFileIDs + ",");
                            tem += item5.PicFileIDs + ",";
                        }
                    }
                }
                if (!string.IsNullOrEmpty(tem))
                {
                    if (fj.EachChapterNameAndImgFileID.ContainsKey("项目经理基本信息"))
                        fj.EachChapterNameAndImgFileID["项目经理基本信息"] += tem;
                    else
                        fj.EachChapterNameAndImgFileID.Add("项目经理基本信息", tem);
                }



                tem = "";
                foreach (QYK人员 item12 in item.项目管理人员.Selection) //项目管理人员信息
                {
                    foreach (QYK附件 item13 in item12.基本证件.Selection)
                    {
                        if (!string.IsNullOrEmpty(item13.PicFileIDs))
                        {
                            zij.Append(item13.PicFileIDs + ",");
                            tem += item13.PicFileIDs + ",";
                        }
                    }
                }
                if (!string.IsNullOrEmpty(tem))
                {
                    if (fj.EachChapterNameAndImgFileID.ContainsKey("项目管理人员信息"))
                        fj.EachChapterNameAndImgFileID["项目管理人员信息"] += tem;
                    else
                        fj.EachChapterNameAndImgFileID.Add("项目管理人员信息", tem);
                }

                tem = "";
                // The financial, in-progress project, performance and other-proof chapters also
                // read the selected 附件 of each selected record. 企业资质 and 企业信誉 hold PicFileIDs
                // directly.
                foreach (QYK企业财务状况 item3 in item.财务状况.Selection) //财务信息
                {
                    foreach (QYK附件 item4 in item3.附件.Selection)
                    {
                        if (!string.IsNullOrEmpty(item4.PicFileIDs))
                        {
                            zij.Append(item4.PicFileIDs + ",");
                            tem += item4.PicFileIDs + ",";
                        }
                    }
                }
                if (!string.IsNullOrEmpty(tem))
                {
                    if (fj.EachChapterNameAndImgFileID.ContainsKey("财务信息"))
                        fj.EachChapterNameAndImgFileID["财务信息"] += tem;
                    else
                        fj.EachChapterNameAndImgFileID.Add("财务信息", tem);
                }

                tem = "";
                foreach (QYK企业信誉 item6 in item.企业信誉.Selection) //信誉相关材料
                {
                    if (!string.IsNullOrEmpty(item6.PicFileIDs))
                    {
                        zij.Append(item6.PicFileIDs + ",");
                        tem += item6.PicFileIDs + ",";
                    }
                }
                if (!string.IsNullOrEmpty(tem))
                {
                    if (fj.EachChapterNameAndImgFileID.ContainsKey("信誉相关材料"))
                        fj.EachChapterNameAndImgFileID["信誉相关材料"] += tem;
                    else
                        fj.EachChapterNameAndImgFileID.Add("信誉相关材料", tem);
                }

                tem = "";
                foreach (QYK正在施工项目和新承接项目情况 itema in item.正在施工项目和新承接项目情况.Selection)//在建项目和新承接项目信息
                {
                    foreach (QYK附件 item4 in itema.附件.Selection)
                    {
                        if (!string.IsNullOrEmpty(item4.PicFileIDs))
                        {
                            zij.Append(item4.PicFileIDs + ",");
                            tem += item4.PicFileIDs + ",";
                        }
                    }
                }
                if (!string.IsNullOrEmpty(tem))
                {
                    if (fj.EachChapterNameAndImgFileID.ContainsKey("在建项目和新承接项目信息"))
                        fj.EachChapterNameAndImgFileID["在建项目和新承接项目信息"] += tem;
                    else
                        fj.EachChapterNameAndImgFileID.Add("在建项目和新承接项目信息", tem);
                }

                tem = "";
                foreach (QYK企业业绩 item1 in item.企业业绩.Selection) //业绩信息
                {
                    foreach (QYK附件 item4 in item1.附件.Selection)
                    {
                        if (!string.IsNullOrEmpty(item4.PicFileIDs))
                        {
                            zij.Append(item4.PicFileIDs + ",");
                            tem += item4.PicFileIDs + ",";
                        }
                    }
                }
                if (!string.IsNullOrEmpty(tem))
                {
                    if (fj.EachChapterNameAndImgFileID.ContainsKey("业绩信息"))
                        fj.EachChapterNameAndImgFileID["业绩信息"] += tem;
                    else
                        fj.EachChapterNameAndImgFileID.Add("业绩信息", tem);
                }

                tem = "";
                foreach (QYK其他投标用证明材料 item2 in item.其他投标用证明材料.Selection)//其他投标用证明材料
                {
                    foreach (QYK附件 item3 in item2.附件.Selection)
                    {
                        if (!string.IsNullOrEmpty(item3.PicFileIDs))
                        {
                            zij.Append(item3.PicFileIDs + ",");
                            tem += item3.PicFileIDs + ",";
                        }
                    }
                }
                if (!string.IsNullOrEmpty(tem))
                {
                    if (fj.EachChapterNameAndImgFileID.ContainsKey("其他投标用证明材料"))
                        fj.EachChapterNameAndImgFileID["其他投标用证明材料"] += tem;
                    else
                        fj.EachChapterNameAndImgFileID.Add("其他投标用证明材料", tem);
                }

            }
            // Only the combined list loses its final comma, while chapter values keep theirs. For
            // example, company 1 with 业绩信息 IDs 11 and 12 and company 2 with 13 give the chapter
            // "11,12,13," and AllImgFileIDs "11,12,13".
            fj.AllImgFileIDs = zij.ToString().TrimEnd(',');
            return fj;
        }


    }
}
