/*
 * Calls the remote ToolWebServiceService through WSHelper.InvokeWebService at the configured
 * DownData_ServerURL, and collects scanned-file ids from the loaded company data. The constructor
 * picks the server address and SN from the region's 专业标识, may swap in the region's own host, and
 * hands the same config to BrasaDex_BRIRALINUtilHelper, which the parse and merge calls delegate
 * to. Each remote call makes up to three attempts, logging and sleeping two seconds after each of
 * the first two failures, and throws a wrapped exception on the third. GetAllQyInfo refreshes the
 * server time that it shares with the util helper after every attempt. getImgPDFs builds a local
 * file from server chunks fetched by offset.
 */
using TORVIVO.CompanyPkg;
using TORVIVO.Framework;
using System;
using System.IO;
using System.Text;
using System.Threading;
using System.Windows;
using System.Xml;

namespace TORVIVO.ComnBidderV5
{
    /// <summary>
    /// An instance holds one config chosen at construction, and ServiceManager.Region is read only
    /// then, so a later region change does not move an existing instance to another server.
    /// </summary>
    public class BrasaDex_BRIRALINWebServiceHelper : IQYKWebService
    {
        /// <summary>
        /// Chunk size in bytes for scan downloads (256 × 1024); getImgPDFs uses it both as the
        /// request length and as the step between offsets.
        /// </summary>
        private const int HyscanFjFileSize = 262144;

        /// <summary>
        /// Cached server time string filled by GetSysDate; while it is null or empty, the next
        /// GetSysDate call asks the server.
        /// </summary>
        private string _SysDate { get; set; }

        public BRIRALINConfig _BRIRALINConfig { get; set; }
        /// <summary>
        /// Built once in the constructor from the same config object, so it works against the same
        /// server URL and SN; GetAllQyInfo writes the server time into its _SysDate.
        /// </summary>
        public BrasaDex_BRIRALINUtilHelper _BrasaDex_BRIRALINUtilHelper { get; private set; }

        public BrasaDex_BRIRALINWebServiceHelper()
        {
            // AssID and LoginID start empty and are sent that way by GetAllQyInfo; the URLs and SN
            // are filled in below.
            BRIRALINConfig _config = new BRIRALINConfig
            {
                SoftName = "BRALETOR",
                AssID = "",
                LoginID = "",
                DanWeiType = "13",//[单位类型]固定为: 13

            };

            // Only these two exact 专业标识 values select the first server and SN; any other region,
            // including a null identifier, takes the else branch.
            if (ServiceManager.Region.专业标识 == "江苏无锡.水利.通用类无范本" || //水利系统下,无范本的正式服务器
                ServiceManager.Region.专业标识 == "江苏无锡.水利.施工无范本")
            {
                _config.DownData_ServerURL = "http://203.0.113.10:2091/BriralinWebService/services/WebService";
                _config.ImgViewer_ServerURL = "http://203.0.113.10:2091/ScanViewer/showImMirror?";
                _config.SN = "YOUR_SN_1";
            }
            else
            {
                _config.DownData_ServerURL = "http://203.0.113.10:2092/BriralinWebService_BrasaDex/services/WebService";
                _config.ImgViewer_ServerURL = "http://203.0.113.10:2092/ScanViewer/showImMirror?";
                _config.SN = "YOUR_SN_2";
            }
            // The server is the region's 企业库地址 (its add-in JSON) when it names one; the paths stay the platform's.
            if (!string.IsNullOrEmpty(ServiceManager.Region.企业库地址))
            {
                _config.DownData_ServerURL = ServiceManager.Region.企业库地址.TrimEnd('/') + _config.DownData_ServerURL.Substring(_config.DownData_ServerURL.IndexOf('/', 8));
                _config.ImgViewer_ServerURL = ServiceManager.Region.企业库地址.TrimEnd('/') + _config.ImgViewer_ServerURL.Substring(_config.ImgViewer_ServerURL.IndexOf('/', 8));
            }

            _BRIRALINConfig = _config;
            _BrasaDex_BRIRALINUtilHelper = new BrasaDex_BRIRALINUtilHelper(_config);
        }

        public void CanGetQyInfo(string dogNum, string company)
        {

        }

        public void CanUseQyInfo(string dogNum, string company, XmlDocument xml)
        {

        }

        /// <summary>
        /// Fetches all enterprise-library data for one dog number and returns the service's reply
        /// through ToString; the request is signed with an MD5 built from SoftName, the dog number
        /// and SN.
        /// </summary>
        public string GetAllQyInfo(string dogNum)
        {
            // In development the passed dog number is replaced, and the replacement also feeds the
            // sign and the argument list below.
            if (ServiceManager.IsInDevelop)
            {
                dogNum = "DEV_DOG_NUMBER";
            }

            // With SoftName "BRALETOR", dog "D1" and SN "S9" this gives "##BRALETORD1##00**S9**".
            // The MD5 of that string is sent as the sign.
            string allSign = string.Format("##{0}{1}##00**{2}**", _BRIRALINConfig.SoftName, dogNum, _BRIRALINConfig.SN);

            string sign = MD5Helper.GetMD5FromString(allSign);

            string serviceName = "ToolWebServiceService";
            string mName = "GetAllQyInfo";

            // The remote method reads its arguments by position: sign, SoftName, AssID, dog
            // number, LoginID, then DanWeiType.
            object[] args = new object[] { sign, _BRIRALINConfig.SoftName,//对于要传的参数，如果对方是数组，那么这里记得类型使用 typof(string[]) 这种
                                            _BRIRALINConfig.AssID, dogNum, _BRIRALINConfig.LoginID,_BRIRALINConfig.DanWeiType };

            // i counts down 3, 2, 1, which gives three attempts; a successful call returns at
            // once.
            for (int i = 3; i > 0; i--)
            {
                try
                {
                    return WSHelper.InvokeWebService(_BRIRALINConfig.DownData_ServerURL, serviceName, mName, args).ToString();
                }
                catch (Exception e)
                {
                    // On the third failure the exception is wrapped with the server URL and the
                    // original message and is not logged here; earlier failures are logged and
                    // retried.
                    if (i <= 1)
                        throw new Exception("调用获取企业库接口GetAllQyInfo失败：" + _BRIRALINConfig.DownData_ServerURL + e.Message.ToString());
                    ServiceManager.LoggerFacade.Error(e);

                    // The pause comes before the finally block, so each failed attempt waits two
                    // seconds and then refreshes the server time.
                    Thread.Sleep(2000);
                }
                finally
                {
                    // Runs after every attempt, whether it succeeded or failed, and forces a fresh
                    // server time into the helper.
                    try
                    {
                        // Because this sits in finally, it also runs after a successful return. A
                        // failure here is only logged, so it cannot replace the attempt's result
                        // or exception. GetSysDate(true) can itself retry three times, which adds
                        // delay to every attempt.
                        this._BrasaDex_BRIRALINUtilHelper._SysDate = this.GetSysDate(true);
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
        /// 获取服务器系统时间
        /// eg:2024-09-29 14:14:54
        /// </summary>
        /// <returns></returns>
        public string GetSysDate(bool isMustGetDate = false)
        {
            // The server is asked only when the caller forces it or when no value is cached;
            // otherwise the cached string comes back without a call.
            if (isMustGetDate || string.IsNullOrEmpty(this._SysDate)) //只需获取一次
            {
                string serviceName = "ToolWebServiceService";
                string mName = "GetSysDate";
                object[] args = new object[0];

                for (int i = 3; i > 0; i--)
                {
                    try
                    {
                        // The reply is cached and returned with spaces turned into %20, so a value
                        // 'A B' becomes 'A%20B'. This encoded form is what later calls and the
                        // util helper receive.
                        return this._SysDate = WSHelper.InvokeWebService(_BRIRALINConfig.DownData_ServerURL, serviceName, mName, args).ToString().Replace(" ","%20");
                    }
                    catch (Exception e)
                    {
                        if (i <= 1)
                            throw new Exception("调用获取企业库接口GetSysDate失败：" + _BRIRALINConfig.DownData_ServerURL + e.Message.ToString());
                        ServiceManager.LoggerFacade.Error(e);
                        Thread.Sleep(2000);
                    }
                }
            }

            // Reached only when a cached value exists and the refresh was not forced, because the
            // loop above either returns or throws.
            return this._SysDate;
        }

        /// <summary>
        /// 疑问我们根据企业名称拿到的企业库数据不止可以有1条，并且其他情况下也会出现出错的情况
        /// </summary>
        /// <param name="mainNode"></param>
        /// <returns></returns>
        public QYK企业 InitQYKQYInfo(XmlNode mainNode)
        {
            // Parsing is done by the util helper built in the constructor, which shares this
            // instance's config.
            return this._BrasaDex_BRIRALINUtilHelper.InitQYKQYInfo(mainNode);
        }

        /// <summary>
        /// 合并：将源企业库数据合并到目标库数据中
        /// </summary>
        /// <param name="sourceBRIRALIN"></param>
        /// <param name="destBRIRALIN"></param>
        public QYK企业 MergeBRIRALINItem(QYK企业 sourceBRIRALIN, QYK企业 destBRIRALIN)
        {
            // Merging is delegated to the util helper, which decides how the source values land in
            // the destination.
            return this._BrasaDex_BRIRALINUtilHelper.MergeBRIRALINItem(sourceBRIRALIN, destBRIRALIN);
        }

        #region 下载扫描已经存在的企业库中的扫描信息

        /// <summary>
        /// Sends the file id list as a single argument. A null reply becomes an empty string and
        /// any other reply is returned through ToString. After the third failure the thrown message
        /// names neither the server nor the cause.
        /// </summary>
        public string GetHyScanFileOnServer(string FileIds)
        {
            string serviceName = "ToolWebServiceService";
            string mName = "GetHyScanFileOnServer";

            object[] args = new object[] { FileIds };

            for (int i = 3; i > 0; i--)
            {
                try
                {
                    object ret = WSHelper.InvokeWebService(_BRIRALINConfig.DownData_ServerURL, serviceName, mName, args);
                    if (ret == null)
                        return string.Empty;

                    return ret.ToString();
                }
                catch (Exception e)
                {
                    if (i <= 1)
                        throw new Exception("企业库扫描件下载失败：请检查网络是否正常并确保已插入可用的CA锁！");
                    ServiceManager.LoggerFacade.Error(e);
                    Thread.Sleep(2000);
                }
            }
            return string.Empty;
        }

        public void getImgPDFs(string fileName, int datasLength, string zipOutPath)
        {
            // FileMode.Create overwrites any existing file at zipOutPath; the stream is flushed
            // and closed in finally even when fetching a chunk fails.
            var outStream = new FileStream(zipOutPath, FileMode.Create);
            try
            {
                //需要分块下载，拿到总次数
                var totalCount = datasLength / HyscanFjFileSize + 1;
                // totalCount is datasLength / 262144 + 1 in integer division. For datasLength
                // 600000 that gives 2 + 1 = 3 requests, at offsets 0, 262144 and 524288, and the
                // last one asks for 600000 % 262144 = 75712 bytes.
                for (int i = 1; i <= totalCount; i++)
                {
                    int step = HyscanFjFileSize;
                    if (i == totalCount)
                        step = datasLength % HyscanFjFileSize;
                    // The reply is cast with as, and the whole returned array is written, so the
                    // file length follows what the server sends back rather than step.
                    var data = getOneDats(fileName, step, (i - 1) * HyscanFjFileSize) as byte[];
                    //有用的内容写入文件中
                    outStream.Write(data, 0, data.Length);

                }
            }
            catch (Exception ex)
            {
                throw;
            }
            finally
            {
                outStream?.Flush();
                outStream?.Close();
            }
        }

        /// <summary>
        /// Requests one chunk, passing the file name, the byte count and the start offset in that
        /// order. A null reply is passed back as null, and any other reply is returned as the raw
        /// object without a cast.
        /// </summary>
        private object getOneDats(string fileName, int dataLength, int Index)
        {
            string serviceName = "ToolWebServiceService";
            string mName = "GetHyScanFileStepsByte";
            var objs = new object[] { fileName, dataLength, Index };

            for (int i = 3; i > 0; i--)
            {
                try
                {
                    var rets = WSHelper.InvokeWebService(_BRIRALINConfig.DownData_ServerURL, serviceName, mName, objs);
                    if (rets == null)
                        return null;
                    return rets;
                }
                catch (Exception e)
                {
                    if (i <= 1)
                        throw new Exception("获取企业库失败：请检查网络是否正常并确保已插入CA锁！");
                    ServiceManager.LoggerFacade.Error(e);
                    Thread.Sleep(2000);
                }
            }

            return null;
        }

        /// <summary>
        /// Sends the file name and ignores any reply; it retries like the other calls and throws
        /// after the third failure.
        /// </summary>
        public void HyScanFileDownFinish(string fileName)
        {
            string serviceName = "ToolWebServiceService";
            string mName = "HyScanFileDownFinish";

            object[] args = new object[] { fileName };

            for (int i = 3; i > 0; i--)
            {
                try
                {
                    WSHelper.InvokeWebService(_BRIRALINConfig.DownData_ServerURL, serviceName, mName, args);
                    return;
                }
                catch (Exception e)
                {
                    if (i <= 1)
                        throw new Exception("获取企业库失败：请检查网络是否正常并确保已插入CA锁！");
                    ServiceManager.LoggerFacade.Error(e);
                    Thread.Sleep(2000);
                }
            }
        }
        #endregion
        #region 取附件
        /// <summary>
        /// Walks every company in G7BRIRALIN.企业 and collects the PicFileIDs of the selected items, once
        /// per chapter and once in total. Every id group is followed by a comma. Duplicate ids are
        /// kept.
        /// </summary>
        public BRIRALIN_FJInfo GetBRIRALINFileIds()
        {
            StringBuilder b = new StringBuilder();
            var fJInfo = new BRIRALIN_FJInfo();

            var id = string.Empty;
            // All companies write to the same chapter keys, so each chapter's value is the
            // concatenation of its ids across companies, in the order of G7BRIRALIN.企业.
            foreach (QYK企业 qyk企业 in G7BRIRALIN.企业)
            {
                // id is reset before each category, so it holds only that category's ids for the
                // current company; a category with no ids adds no key and leaves an existing one
                // unchanged.
                id = "";
                foreach (QYK企业资质 briralin in qyk企业.企业资质.Selection)
                {
                    if (!string.IsNullOrEmpty(briralin.PicFileIDs))
                    {
                        b.Append(briralin.PicFileIDs + ",");
                        id += briralin.PicFileIDs + ",";
                    }
                }
                if (!string.IsNullOrEmpty(id))
                {
                    if (fJInfo.EachChapterNameAndImgFileID.ContainsKey("投标人基本情况信息"))
                        fJInfo.EachChapterNameAndImgFileID["投标人基本情况信息"] += id;
                    else
                        fJInfo.EachChapterNameAndImgFileID.Add("投标人基本情况信息", id);
                }

                id = "";
                // For people, finances, projects and performance records, only the selected
                // attachments of selected entries are read, through two nested loops.
                foreach (QYK人员 briralin in qyk企业.项目负责人.Selection)
                {
                    foreach (QYK附件 qyk附件 in briralin.基本证件.Selection)
                    {
                        if (!string.IsNullOrEmpty(qyk附件.PicFileIDs))
                        {
                            b.Append(qyk附件.PicFileIDs + ",");
                            id += qyk附件.PicFileIDs + ",";
                        }
                    }
                }
                if (!string.IsNullOrEmpty(id))
                {
                    if (fJInfo.EachChapterNameAndImgFileID.ContainsKey("项目经理基本信息"))
                        fJInfo.EachChapterNameAndImgFileID["项目经理基本信息"] += id;
                    else
                        fJInfo.EachChapterNameAndImgFileID.Add("项目经理基本信息", id);
                }
                id = "";
                foreach (QYK人员 briralin in qyk企业.项目管理人员.Selection)
                {
                    foreach (QYK附件 qyk附件 in briralin.基本证件.Selection)
                    {
                        if (!string.IsNullOrEmpty(qyk附件.PicFileIDs))
                        {
                            b.Append(qyk附件.PicFileIDs + ",");
                            id += qyk附件.PicFileIDs + ",";
                        }
                    }
                }
                if (!string.IsNullOrEmpty(id))
                {
                    if (fJInfo.EachChapterNameAndImgFileID.ContainsKey("项目管理人员信息"))
                        fJInfo.EachChapterNameAndImgFileID["项目管理人员信息"] += id;
                    else
                        fJInfo.EachChapterNameAndImgFileID.Add("项目管理人员信息", id);
                }
                id = "";
                foreach (QYK企业财务状况 briralin in qyk企业.财务状况.Selection)
                {
                    foreach (QYK附件 qyk附件 in briralin.附件.Selection)
                    {
                        if (!string.IsNullOrEmpty(qyk附件.PicFileIDs))
                        {
                            b.Append(qyk附件.PicFileIDs + ",");
                            id += qyk附件.PicFileIDs + ",";
                        }
                    }
                }
                if (!string.IsNullOrEmpty(id))
                {
                    if (fJInfo.EachChapterNameAndImgFileID.ContainsKey("财务信息"))
                        fJInfo.EachChapterNameAndImgFileID["财务信息"] += id;
                    else
                        fJInfo.EachChapterNameAndImgFileID.Add("财务信息", id);
                }
                id = "";
                foreach (QYK企业诉讼仲裁 briralin in qyk企业.诉讼仲裁.Selection)
                {
                    if (!string.IsNullOrEmpty(briralin.PicFileIDs))
                    {
                        b.Append(briralin.PicFileIDs + ",");
                        id += briralin.PicFileIDs + ",";
                    }

                }
                if (!string.IsNullOrEmpty(id))
                {
                    if (fJInfo.EachChapterNameAndImgFileID.ContainsKey("诉讼仲裁"))
                        fJInfo.EachChapterNameAndImgFileID["诉讼仲裁"] += id;
                    else
                        fJInfo.EachChapterNameAndImgFileID.Add("诉讼仲裁", id);
                }
                id = "";
                foreach (QYK企业信誉 briralin in qyk企业.企业信誉.Selection)
                {
                    if (!string.IsNullOrEmpty(briralin.PicFileIDs))
                    {
                        b.Append(briralin.PicFileIDs + ",");
                        id += briralin.PicFileIDs + ",";
                    }
                }
                if (!string.IsNullOrEmpty(id))
                {
                    if (fJInfo.EachChapterNameAndImgFileID.ContainsKey("信誉相关材料"))
                        fJInfo.EachChapterNameAndImgFileID["信誉相关材料"] += id;
                    else
                        fJInfo.EachChapterNameAndImgFileID.Add("信誉相关材料", id);
                }
                id = "";
                foreach (QYK正在施工项目和新承接项目情况 briralin in qyk企业.正在施工项目和新承接项目情况.Selection)
                {
                    foreach (QYK附件 qyk附件 in briralin.附件.Selection)
                    {
                        if (!string.IsNullOrEmpty(qyk附件.PicFileIDs))
                        {
                            b.Append(qyk附件.PicFileIDs + ",");
                            id += qyk附件.PicFileIDs + ",";
                        }
                    }
                }
                if (!string.IsNullOrEmpty(id))
                {
                    if (fJInfo.EachChapterNameAndImgFileID.ContainsKey("在建项目和新承接项目信息"))
                        fJInfo.EachChapterNameAndImgFileID["在建项目和新承接项目信息"] += id;
                    else
                        fJInfo.EachChapterNameAndImgFileID.Add("在建项目和新承接项目信息", id);
                }
                id = "";
                foreach (QYK企业业绩 briralin in qyk企业.企业业绩.Selection)
                {
                    foreach (QYK附件 qyk附件 in briralin.附件.Selection)
                    {
                        if (!string.IsNullOrEmpty(qyk附件.PicFileIDs))
                        {
                            b.Append(qyk附件.PicFileIDs + ",");
                            id += qyk附件.PicFileIDs + ",";
                        }
                    }
                }
                if (!string.IsNullOrEmpty(id))
                {
                    if (fJInfo.EachChapterNameAndImgFileID.ContainsKey("业绩信息"))
                        fJInfo.EachChapterNameAndImgFileID["业绩信息"] += id;
                    else
                        fJInfo.EachChapterNameAndImgFileID.Add("业绩信息", id);
                }
                id = "";
                foreach (QYK其他投标用证明材料 briralin in qyk企业.其他投标用证明材料.Selection)
                {
                    if (!string.IsNullOrEmpty(briralin.PicFileIDs))
                    {
                        b.Append(briralin.PicFileIDs + ",");
                        id += briralin.PicFileIDs + ",";
                    }

                }
                if (!string.IsNullOrEmpty(id))
                {
                    if (fJInfo.EachChapterNameAndImgFileID.ContainsKey("其他投标用证明材料"))
                        fJInfo.EachChapterNameAndImgFileID["其他投标用证明材料"] += id;
                    else
                        fJInfo.EachChapterNameAndImgFileID.Add("其他投标用证明材料", id);
                }
            }
            // Only the combined string loses its trailing commas; chapter values keep theirs. If
            // ids 'a' and then 'b' appear only in 诉讼仲裁, that chapter holds 'a,b,' and
            // AllImgFileIDs is 'a,b'. With no ids at all, AllImgFileIDs is empty.
            fJInfo.AllImgFileIDs = b.ToString().TrimEnd(new char[] { ',' });
            return fJInfo;
        }
        #endregion
    }
}
