/*
 * Holds the settings for the regional company database and loads its implementation by reflection
 * from the region's module assembly. Static methods then forward calls to that implementation.
 * InitBRIRALINWebService must run first: it fills either the static service or the downloader.
 * Every forwarding method delegates straight to the service with no checks of its own.
 * BRIRALIN_FJInfo carries the file IDs the service returns, both as one list and grouped by
 * chapter name.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Xml;
using TORVIVO.CompanyPkg;
using TORVIVO.Framework;

namespace TORVIVO.ComnBidderV5
{
    /// <summary>
    /// A plain settings bag with settable properties. Nothing in this document reads or fills it.
    /// </summary>
    public class BRIRALINConfig
    {
        /// <summary>
        /// 类型，有YJ和行业，当前主要是为了取以前标书的值
        /// </summary>
        public string BRIRALINType { get; set; }

        /// <summary>
        /// 请求数据下载地址
        /// </summary>
        public string DownData_ServerURL { get; set; }

        /// <summary>
        /// 资质扫描了图片的URL   如果URL为空就是不存在，其他的几个URL也一样    
        /// </summary>
        public string ImgViewer_ServerURL { get; set; }

        /// <summary>
        /// 三部分需要用
        /// </summary>
        public string SoftName { get; set; }
        public string AssID { get; set; }
        public string LoginID { get; set; }
        public string SN { get; set; }
        
        /// <summary>
        /// 单位类型
        /// </summary>
        public string DanWeiType { get; set; }
    }

    /// <summary>
    /// Static entry point to the region's company database implementation. Every forwarding method
    /// below needs currentBRIRALINService set by InitBRIRALINWebService. If only a downloader was found, it
    /// stays null.
    /// </summary>
    public static class BRIRALINWebServiceAdapter
    {
        public static IQYKWebService currentBRIRALINService { get; private set; }
        /// <summary>
        /// Filled only by InitBRIRALINWebService, and only when the scan meets an IQYKDownload type
        /// before any IQYKWebService type that can be created.
        /// </summary>
        public static IQYKDownload CurrentDownloader { get; private set; }

        /// <summary>
        /// 照正常逻辑，应该程序启动时进行这个方法初始化，在ServiceManager_DMService类中进行加载
        /// </summary>
        public static void InitBRIRALINWebService()
        {
            //动态创建接口对象
            Assembly assem = Assembly.LoadFrom(ServiceManager.Region.模块);
            // Only the service is reset here. A downloader from an earlier call survives, and it
            // alone is enough to pass the final check.
            currentBRIRALINService = null;

            // Only public exported types are scanned, in the order the assembly reports them. The
            // first type that can be used ends the loop.
            Type[] aryType = assem.GetExportedTypes();
            foreach (var t in aryType)//逐个初始化类型信息,符合接口定义规则的初始化数据
            {
                try
                {
                    if (!(t != null && t.IsClass && t.IsPublic) || t.IsAbstract) continue;

                    // The downloader test comes first, so a type that implements both interfaces
                    // becomes the downloader only. Finding it stops the scan, which leaves the
                    // service null.
                    if (typeof(IQYKDownload).IsAssignableFrom(t))
                    {
                        CurrentDownloader = Activator.CreateInstance(t) as IQYKDownload;
                        break;
                    }
                    else if (typeof(IQYKWebService).IsAssignableFrom(t))
                    {
                        // Created by full name through the assembly. A null result does not break
                        // the loop, so the scan continues with the next type.
                        currentBRIRALINService = (IQYKWebService)assem.CreateInstance(t.FullName);
                        if (currentBRIRALINService != null)
                        {
                            break;
                        }
                    }
                }
                catch (Exception)
                { }
            }

            // Throws only when neither object was found. Succeeding with only a downloader still
            // leaves every forwarding method below without a service.
            if (currentBRIRALINService == null && CurrentDownloader==null)
                throw new Exception("本地区未开通企业库功能");
        }



        public static void CanGetQyInfo(string dogNum, string company)
        {
            currentBRIRALINService.CanGetQyInfo(dogNum, company);
        }

        public static void CanUseQyInfo(string dogNum, string company, XmlDocument xml)
        {
            currentBRIRALINService.CanUseQyInfo(dogNum, company, xml);
        }

        public static string GetAllQyInfo(string dogNum)
        {
            return currentBRIRALINService.GetAllQyInfo(dogNum);
        }

        public static string GetSysDate(bool isMustGetDate = false)
        {
            return currentBRIRALINService.GetSysDate(isMustGetDate);
        }

        /// <summary>
        /// (企业类型+企业ID  ) 初始化标书中EntID、EntName、QYType、JXType信息（注意信息只有经过初始化，标书中EntID、EntName、QYType、JXType信息才会存在）
        /// </summary>
        /// <param name="mainNode"></param>
        /// <returns></returns>
        public static TORVIVO.CompanyPkg.QYK企业 InitQYKQYInfo(XmlNode mainNode)
        {
            
            // The returned company object comes straight from the loaded service. No caching or
            // copying happens here.
            return currentBRIRALINService.InitQYKQYInfo(mainNode);
        }

        /// <summary>
        /// 合并  把最新的企业信息merge到旧的标书中，（需要排除的节点：1.图片节点）
        /// </summary>
        /// <param name="sourceBRIRALIN"></param>
        /// <param name="destBRIRALIN"></param>
        public static TORVIVO.CompanyPkg.QYK企业 MergeBRIRALINItem(TORVIVO.CompanyPkg.QYK企业 sourceBRIRALIN, TORVIVO.CompanyPkg.QYK企业 destBRIRALIN)
        {
            return currentBRIRALINService.MergeBRIRALINItem(sourceBRIRALIN, destBRIRALIN);
        }

        /// <summary>
        /// 在线下载扫描图片数据包
        /// </summary>
        public static string GetHyScanFileOnServer(string FileIds)
        {
            return currentBRIRALINService.GetHyScanFileOnServer(FileIds);
        }

        public static void getImgPDFs(string fileName, int datasLength, string zipOutPath)
        {
            currentBRIRALINService.getImgPDFs(fileName, datasLength, zipOutPath);
        }

        public static void HyScanFileDownFinish(string fileName)
        {
            currentBRIRALINService.HyScanFileDownFinish(fileName);
        }

        /// <summary>
        /// 通过接口获取fileids，顺带得到了每一节的名称和fileids键值对，以方便目录生成PDF那个方法取序
        /// </summary>
        /// <returns></returns>
        public static BRIRALIN_FJInfo GetBRIRALINFileIds()
        {
            return currentBRIRALINService.GetBRIRALINFileIds();
        }
    }

    /// <summary>
    /// Result of GetBRIRALINFileIds. The per-chapter dictionary starts empty rather than null.
    /// </summary>
    public class BRIRALIN_FJInfo
    {
        /// <summary>
        /// 所有的资质文件id
        /// </summary>
        public string AllImgFileIDs { set; get; }

        /// <summary>
        /// 每一节的名称和该节的资质图片fileids，key是节的名称，value是资质图片的fileids
        /// </summary>
        public Dictionary<string, string> EachChapterNameAndImgFileID { set; get; } = new Dictionary<string, string>();
        }
}
