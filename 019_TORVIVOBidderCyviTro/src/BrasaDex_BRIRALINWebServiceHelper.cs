using TORVIVO.CompanyPkg;
using TORVIVO.ComnBidderV5;
using TORVIVO.Framework;
using System;
using System.Diagnostics;
using System.IO;
using System.Text;
using System.Xml;
using TaiZhou_BRIRALINUtilHelper = TORVIVO.Bidder.ZenvaLor.RegionBRIRALINUtilHelper;

namespace TORVIVO.Bidder.CyviTro
{
    public class BrasaDex_BRIRALINWebServiceHelper : IQYKWebService
    {

        private string _SysDate { get; set; }


        public BRIRALINConfig _BRIRALINConfig { get; set; }
        public TaiZhou_BRIRALINUtilHelper _TaiZhou_BRIRALINUtilHelper { get; private set; }

        public BrasaDex_BRIRALINWebServiceHelper()
        {

            #region 企业库服务参数
            // The server is the region's 企业库地址 (its add-in JSON); the platform's own address when the region names none.
            var 企业库地址 = string.IsNullOrEmpty(ServiceManager.Region?.企业库地址) ? "http://briralin.example:8082/" : ServiceManager.Region.企业库地址.TrimEnd('/') + "/";
            BRIRALINConfig qyk配置 = new BRIRALINConfig()
            {
                DownData_ServerURL = 企业库地址 + "EpointWebService/services/WebService",
                ImgViewer_ServerURL = 企业库地址 + "TPBidder/showImMirror?",

                SN = "YOUR_BRIRALIN_SN",
                SoftName = "BRALETOR",
                AssID = "",
                LoginID = "",
                DanWeiType = "13"

            };
            this._BRIRALINConfig = qyk配置;
            #endregion

            #region  创建台州用到的企业库工具对象

            this._TaiZhou_BRIRALINUtilHelper = new TaiZhou_BRIRALINUtilHelper(qyk配置);

            #endregion
        }

        public void CanGetQyInfo(string dogNum, string company)
        {

        }
        public void CanUseQyInfo(string dogNum, string company, System.Xml.XmlDocument xml)
        {

        }

        public string GetAllQyInfo(string dogNum)
        {
#if DEBUG
            if (ServiceManager.IsInDevelop)
                dogNum = "YOUR_DEV_DOG_NUM";
#endif
            string param = string.Format("**{0}{1}00{2}##", this._BRIRALINConfig.SoftName, dogNum, this._BRIRALINConfig.SN);
            string md5Key = MD5Helper.CreateMD5Hash(param).ToLower();
            int l = md5Key.Length;
            string str1 = md5Key[l - 1].ToString(); string str2 = md5Key[l - 2].ToString(); string userKey = md5Key.Substring(2, l - 4); string str3 = md5Key[0].ToString(); string str4 = md5Key[1].ToString();
            string validateCode = str1 + str2 + userKey + str4 + str3;

            validateCode = Convert.ToBase64String(Encoding.Default.GetBytes(validateCode));

            string WebServiceName = "TaiZhouToolWebServiceService";
            string methodName = "GetAllQyInfo";
            object[] objArr = { validateCode, this._BRIRALINConfig.SoftName, this._BRIRALINConfig.AssID, dogNum, this._BRIRALINConfig.LoginID, _BRIRALINConfig.DanWeiType };

            if (ServiceManager.IsDebug)
            {
                string strParam = string.Format("validateCode:{0}，SoftName:{1}，AssID: {2}，dogNum:{3} ，LoginID:{4}，DanWeiType:{5}", "***", this._BRIRALINConfig.SoftName, this._BRIRALINConfig.AssID, dogNum, this._BRIRALINConfig.LoginID, _BRIRALINConfig.DanWeiType);
                ServiceManager.LogDebug(string.Format("{0}企业库请求参数：{1}", DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"), JsonHelper.SerializeObject(strParam)));
                Debug.WriteLine(string.Format("{0}企业库请求参数：{1}", DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"), JsonHelper.SerializeObject(strParam)));
            }

            int reTryCount = 3;
            while (true)
            {
                try
                {
                    return (CompanyPkg.WSHelper.InvokeWebService(this._BRIRALINConfig.DownData_ServerURL, WebServiceName, methodName, objArr)).ToString();
                }
                catch (Exception ex)
                {
                    if (--reTryCount > 0)
                    {
                        ServiceManager.LoggerFacade.Error(ex);

                        System.Threading.Thread.Sleep(2000);
                    }
                    else
                        throw new Exception("调用获取企业库接口GetAllQyInfo失败：" + this._BRIRALINConfig.DownData_ServerURL + ex.Message.ToString());
                }
                finally
                {
                    try
                    {
                        this._TaiZhou_BRIRALINUtilHelper._SysDate = GetSysDate(true);
                    }
                    catch (Exception sysDateEx)
                    {
                        ServiceManager.LoggerFacade.Error(sysDateEx);
                    }
                }
            }
        }


        public string GetSysDate(bool isMustGetDate = false)
        {
            if (isMustGetDate || string.IsNullOrEmpty(_SysDate))
            {
                string WebServiceName = "TaiZhouToolWebServiceService";
                string methodName = "GetSysDate";
                object[] objArr = { };

                int reTryCount = 3;
                while (true)
                {
                    try
                    {
                        _SysDate = (CompanyPkg.WSHelper.InvokeWebService(this._BRIRALINConfig.DownData_ServerURL, WebServiceName, methodName, objArr)).ToString().Replace(" ", "%20");
                        return _SysDate;
                    }
                    catch (Exception ex)
                    {
                        if (--reTryCount > 0)
                        {
                            ServiceManager.LoggerFacade.Error(ex);

                            System.Threading.Thread.Sleep(2000);
                        }
                        else
                            throw new Exception("调用获取企业库接口GetSysDate失败：" + this._BRIRALINConfig.DownData_ServerURL + ex.Message.ToString());
                    }
                }
            }
            return _SysDate;
        }

        public CompanyPkg.QYK企业 InitQYKQYInfo(System.Xml.XmlNode mainNode)
        {
            return this._TaiZhou_BRIRALINUtilHelper.InitQYKQYInfo(mainNode); ;
        }


        /// <summary>
        /// 根据合并规则智能合并数据
        /// </summary>
        /// <param name="sourceBRIRALIN"></param>
        /// <param name="destBRIRALIN"></param>
        /// <returns></returns>
        public QYK企业 MergeBRIRALINItem(CompanyPkg.QYK企业 sourceBRIRALIN, CompanyPkg.QYK企业 destBRIRALIN)
        {
            return this._TaiZhou_BRIRALINUtilHelper.MergeBRIRALINItem(sourceBRIRALIN, destBRIRALIN);
        }
        public string GetHyScanFileOnServer(string FileIds)
        {
            string WebServiceName = "TaiZhouToolWebServiceService";
            string methodName = "GetHyScanFileOnServer";
            object[] objArr = { FileIds }; int reTryCount = 3;
            while (true)
            {
                try
                {
                    var result = CompanyPkg.WSHelper.InvokeWebService(this._BRIRALINConfig.DownData_ServerURL, WebServiceName, methodName, objArr);
                    if (result == null)
                    {
                        return "";
                    }
                    else
                    {
                        return result.ToString();
                    }
                }
                catch (Exception ex)
                {
                    if (--reTryCount > 0)
                    {
                        ServiceManager.LoggerFacade.Error(ex);
                        System.Threading.Thread.Sleep(2000);
                    }
                    else
                        throw new Exception("企业库扫描件下载失败：请检查网络是否正常并确保已插入可用的CA锁！");
                }
            }
        }

        public void getImgPDFs(string fileName, int datasLength, string zipOutPath)
        {
            #region 为了新服务接口分块获取

            FileStream fs = new FileStream(zipOutPath, FileMode.Create);
            try
            {
                int ySize = 262144;
                int yCount = datasLength / ySize + 1;

                for (int i = 1; i <= yCount; i++)
                {
                    var downYSize = 262144;
                    if (i == yCount)
                        downYSize = datasLength % 262144;


                    byte[] bb = getOneDats(fileName, downYSize, (i - 1) * 262144) as byte[];


                    fs.Write(bb, 0, bb.Length);
                }
            }
            catch (Exception)
            {

                throw;
            }
            finally
            {
                {
                    fs?.Flush();
                    fs?.Close();
                }
            }


            #endregion
        }

        private object getOneDats(string fileName, int dataLength, int Index)
        {
            string WebServiceName = "TaiZhouToolWebServiceService";
            string methodName = "GetHyScanFileStepsByte";
            object[] objArr = { fileName, dataLength, Index }; int reTryCount = 3;
            while (true)
            {
                try
                {
                    var result = CompanyPkg.WSHelper.InvokeWebService(this._BRIRALINConfig.DownData_ServerURL, WebServiceName, methodName, objArr);
                    if (result == null)
                    {
                        return null;
                    }
                    return result;
                }
                catch (Exception ex)
                {
                    if (--reTryCount > 0)
                    {
                        ServiceManager.LoggerFacade.Error(ex);

                        System.Threading.Thread.Sleep(2000);
                    }
                    else
                        throw new Exception("获取企业库失败：请检查网络是否正常并确保已插入CA锁！");
                }
            }
        }
        public void HyScanFileDownFinish(string fileName)
        {
            string WebServiceName = "TaiZhouToolWebServiceService";
            string methodName = "HyScanFileDownFinish";
            object[] objArr = { fileName }; int reTryCount = 3;
            while (true)
            {
                try
                {
                    var result = CompanyPkg.WSHelper.InvokeWebService(this._BRIRALINConfig.DownData_ServerURL, WebServiceName, methodName, objArr);
                    return;
                }
                catch (Exception ex)
                {
                    if (--reTryCount > 0)
                    {
                        ServiceManager.LoggerFacade.Error(ex);
                        System.Threading.Thread.Sleep(2000);
                    }
                    else
                        throw new Exception("获取企业库失败：请检查网络是否正常并确保已插入CA锁！");
                }
            }
        }


        /// <summary>
        /// 企业库资料需要的附件IDs
        /// </summary>
        /// <returns></returns>
        public TORVIVO.ComnBidderV5.BRIRALIN_FJInfo GetBRIRALINFileIds()
        {

            var fileIds = new StringBuilder();
            TORVIVO.ComnBidderV5.BRIRALIN_FJInfo briralin_FJInfo = new TORVIVO.ComnBidderV5.BRIRALIN_FJInfo();
            string oneExtIn = string.Empty;

            foreach (var item_briralin in G7BRIRALIN.企业)
            {
                // 投标人基本情况信息  企业资质信息
                oneExtIn = "";
                foreach (var item in item_briralin.企业资质.Selection)
                {
                    if (!string.IsNullOrEmpty(item.PicFileIDs))
                    {
                        fileIds.Append(item.PicFileIDs + ",");
                        oneExtIn = oneExtIn + item.PicFileIDs + ",";
                    }
                }
                if (!string.IsNullOrEmpty(oneExtIn))
                {
                    if (briralin_FJInfo.EachChapterNameAndImgFileID.ContainsKey("投标人基本情况信息"))
                        briralin_FJInfo.EachChapterNameAndImgFileID["投标人基本情况信息"] += oneExtIn;
                    else
                        briralin_FJInfo.EachChapterNameAndImgFileID.Add("投标人基本情况信息", oneExtIn);
                }


                // 项目经理基本信息  项目负责人信息
                oneExtIn = "";
                foreach (var item in item_briralin.项目负责人.Selection)
                {
                    foreach (var item1 in item.基本证件.Selection)
                    {
                        if (!string.IsNullOrEmpty(item1.PicFileIDs))
                        {
                            fileIds.Append(item1.PicFileIDs + ",");
                            oneExtIn = oneExtIn + item1.PicFileIDs + ",";
                        }

                    }
                }

                if (!string.IsNullOrEmpty(oneExtIn))
                {
                    if (briralin_FJInfo.EachChapterNameAndImgFileID.ContainsKey("项目经理基本信息"))
                        briralin_FJInfo.EachChapterNameAndImgFileID["项目经理基本信息"] += oneExtIn;
                    else
                        briralin_FJInfo.EachChapterNameAndImgFileID.Add("项目经理基本信息", oneExtIn);
                }


                // 项目管理人员信息  项目管理人员信息
                oneExtIn = "";
                foreach (var item in item_briralin.项目管理人员.Selection)
                {
                    foreach (var item1 in item.基本证件.Selection)
                    {
                        if (!string.IsNullOrEmpty(item1.PicFileIDs))
                        {
                            fileIds.Append(item1.PicFileIDs + ",");
                            oneExtIn = oneExtIn + item1.PicFileIDs + ",";
                        }

                    }
                }
                if (!string.IsNullOrEmpty(oneExtIn))
                {
                    if (briralin_FJInfo.EachChapterNameAndImgFileID.ContainsKey("项目管理人员信息"))
                        briralin_FJInfo.EachChapterNameAndImgFileID["项目管理人员信息"] += oneExtIn;
                    else
                        briralin_FJInfo.EachChapterNameAndImgFileID.Add("项目管理人员信息", oneExtIn);
                }


                // 财务信息  财务状况
                oneExtIn = "";
                foreach (var item in item_briralin.财务状况.Selection)
                {
                    foreach (var item1 in item.附件.Selection)
                    {
                        if (!string.IsNullOrEmpty(item1.PicFileIDs))
                        {
                            fileIds.Append(item1.PicFileIDs + ",");
                            oneExtIn = oneExtIn + item1.PicFileIDs + ",";
                        }

                    }
                }
                if (!string.IsNullOrEmpty(oneExtIn))
                {
                    if (briralin_FJInfo.EachChapterNameAndImgFileID.ContainsKey("财务信息"))
                        briralin_FJInfo.EachChapterNameAndImgFileID["财务信息"] += oneExtIn;
                    else
                        briralin_FJInfo.EachChapterNameAndImgFileID.Add("财务信息", oneExtIn);
                }


                // 诉讼仲裁  诉讼仲裁
                oneExtIn = "";
                foreach (var item in item_briralin.诉讼仲裁.Selection)
                {
                    if (!string.IsNullOrEmpty(item.PicFileIDs))
                    {
                        fileIds.Append(item.PicFileIDs + ",");
                        oneExtIn = oneExtIn + item.PicFileIDs + ",";
                    }
                }
                if (!string.IsNullOrEmpty(oneExtIn))
                {
                    if (briralin_FJInfo.EachChapterNameAndImgFileID.ContainsKey("诉讼仲裁"))
                        briralin_FJInfo.EachChapterNameAndImgFileID["诉讼仲裁"] += oneExtIn;
                    else
                        briralin_FJInfo.EachChapterNameAndImgFileID.Add("诉讼仲裁", oneExtIn);
                }


                // 信誉相关材料 企业信誉
                oneExtIn = "";
                foreach (var item in item_briralin.企业信誉.Selection)
                {
                    if (!string.IsNullOrEmpty(item.PicFileIDs))
                    {
                        fileIds.Append(item.PicFileIDs + ",");
                        oneExtIn = oneExtIn + item.PicFileIDs + ",";
                    }
                }
                if (!string.IsNullOrEmpty(oneExtIn))
                {
                    if (briralin_FJInfo.EachChapterNameAndImgFileID.ContainsKey("信誉相关材料"))
                        briralin_FJInfo.EachChapterNameAndImgFileID["信誉相关材料"] += oneExtIn;
                    else
                        briralin_FJInfo.EachChapterNameAndImgFileID.Add("信誉相关材料", oneExtIn);
                }


                // 在建项目和新承接项目信息  在建项目和新承接项目信息
                oneExtIn = "";
                foreach (var item in item_briralin.正在施工项目和新承接项目情况.Selection)
                {
                    foreach (var item1 in item.附件.Selection)
                    {
                        if (!string.IsNullOrEmpty(item1.PicFileIDs))
                        {
                            fileIds.Append(item1.PicFileIDs + ",");
                            oneExtIn = oneExtIn + item1.PicFileIDs + ",";
                        }

                    }
                }
                if (!string.IsNullOrEmpty(oneExtIn))
                {
                    if (briralin_FJInfo.EachChapterNameAndImgFileID.ContainsKey("在建项目和新承接项目信息"))
                        briralin_FJInfo.EachChapterNameAndImgFileID["在建项目和新承接项目信息"] += oneExtIn;
                    else
                        briralin_FJInfo.EachChapterNameAndImgFileID.Add("在建项目和新承接项目信息", oneExtIn);
                }


                // 业绩信息  企业业绩
                oneExtIn = "";
                foreach (var item in item_briralin.企业业绩.Selection)
                {
                    foreach (var item1 in item.附件.Selection)
                    {
                        if (!string.IsNullOrEmpty(item1.PicFileIDs))
                        {
                            fileIds.Append(item1.PicFileIDs + ",");
                            oneExtIn = oneExtIn + item1.PicFileIDs + ",";
                        }

                    }
                }
                if (!string.IsNullOrEmpty(oneExtIn))
                {
                    if (briralin_FJInfo.EachChapterNameAndImgFileID.ContainsKey("业绩信息"))
                        briralin_FJInfo.EachChapterNameAndImgFileID["业绩信息"] += oneExtIn;
                    else
                        briralin_FJInfo.EachChapterNameAndImgFileID.Add("业绩信息", oneExtIn);
                }


                // 其他投标用证明材料 其他投标用证明材料
                oneExtIn = "";
                foreach (var item in item_briralin.其他投标用证明材料.Selection)
                {
                    if (!string.IsNullOrEmpty(item.PicFileIDs))
                    {
                        fileIds.Append(item.PicFileIDs + ",");
                        oneExtIn = oneExtIn + item.PicFileIDs + ",";
                    }
                }
                if (!string.IsNullOrEmpty(oneExtIn))
                {
                    if (briralin_FJInfo.EachChapterNameAndImgFileID.ContainsKey("其他投标用证明材料"))
                        briralin_FJInfo.EachChapterNameAndImgFileID["其他投标用证明材料"] += oneExtIn;
                    else
                        briralin_FJInfo.EachChapterNameAndImgFileID.Add("其他投标用证明材料", oneExtIn);
                }
            }
            briralin_FJInfo.AllImgFileIDs = fileIds.ToString().TrimEnd(',');
            return briralin_FJInfo;
        }
    }
}
